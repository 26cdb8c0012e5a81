using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace CloudService
{
    /// <summary>
    /// One new-API request: the user its token names, its JSON body and its query.
    /// </summary>
    public class NewRequest
    {
        public User User;
        public JObject Body;
        public System.Collections.Specialized.NameValueCollection Query;
        /// <summary>
        /// The parts of the address after the action's own path, e.g. a share code.
        /// </summary>
        public string[] Rest;

        public string Str(string name)
        {
            return (string)Body[name] ?? Query[name] ?? string.Empty;
        }

        public long Long(string name)
        {
            string text = Str(name);
            return long.TryParse(text, out long value) ? value : 0;
        }
    }

    public partial class CloudServer
    {
        private readonly Dictionary<string, Func<NewRequest, Reply>> newActions = new Dictionary<string, Func<NewRequest, Reply>>();
        private readonly HashSet<string> newOpenActions = new HashSet<string>();

        /// <summary>
        /// A new-API action at "api/..." (the address less the host); longer addresses under it
        /// reach it too, with the extra parts in Rest.
        /// </summary>
        private void NewAction(string path, Func<NewRequest, Reply> action, bool open = false)
        {
            newActions[path] = action;
            if (open)
            {
                newOpenActions.Add(path);
            }
        }

        private void ServeNewApi(HttpListenerContext context, string path)
        {
            var request = context.Request;
            string json = Encoding.UTF8.GetString(ReadBody(request));
            string[] parts = path.Split('/');
            string found = null;
            for (int n = parts.Length; n > 0 && found == null; n--)
            {
                string candidate = string.Join("/", parts.Take(n));
                if (newActions.ContainsKey(candidate))
                {
                    found = candidate;
                }
            }
            Reply reply;
            User user;
            lock (stateLock)
            {
                user = users.FirstOrDefault(u => u.Token != null && u.Token == request.Headers["Authorization"]);
            }
            if (found == null)
            {
                reply = Reply.Fail(404, "没有此操作");
            }
            else if (user == null && !newOpenActions.Contains(found))
            {
                reply = Reply.Fail(401, "未登录");
            }
            else
            {
                var req = new NewRequest
                {
                    User = user,
                    Body = json.Trim().StartsWith("{") ? JObject.Parse(json) : new JObject(),
                    Query = request.QueryString,
                    Rest = parts.Skip(found.Split('/').Length).ToArray()
                };
                lock (stateLock)
                {
                    reply = newActions[found](req);
                }
            }
            Log("new /" + path + request.Url.Query + " " + json + " -> " + reply.Code);
            WriteJson(context.Response, new { code = reply.Code == 0 ? 200 : reply.Code, message = reply.Code == 0 ? "ok" : reply.Message, data = reply.Data });
        }
    }
}
