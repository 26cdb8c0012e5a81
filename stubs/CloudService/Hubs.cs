using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace CloudService
{
    /// <summary>
    /// A connection to one of the notice hubs (SignalR 2, over server-sent events or long
    /// polling). UserId is the header the client connected with: a user id on NoticeHubService,
    /// a WeChat code on WxHubService.
    /// </summary>
    public class HubConnection
    {
        public string Token;
        public string Hub;
        public string UserId;
        internal Stream Events;
        internal readonly Queue<string> Pending = new Queue<string>();
    }

    public partial class CloudServer
    {
        private readonly Dictionary<string, HubConnection> hubConnections = new Dictionary<string, HubConnection>();
        private long messageId;

        private void ServeHub(HttpListenerContext context, string verb)
        {
            var request = context.Request;
            string token = request.QueryString["connectionToken"];
            HubConnection conn = null;
            if (token != null)
            {
                lock (hubConnections)
                {
                    hubConnections.TryGetValue(token, out conn);
                }
            }
            switch (verb)
            {
                case "negotiate":
                    {
                        var hub = JArray.Parse(request.QueryString["connectionData"] ?? "[]").FirstOrDefault();
                        conn = new HubConnection
                        {
                            Token = Guid.NewGuid().ToString("N"),
                            Hub = hub == null ? string.Empty : (string)(hub["Name"] ?? hub["name"]),
                            UserId = request.Headers["UserId"] ?? string.Empty
                        };
                        lock (hubConnections)
                        {
                            hubConnections[conn.Token] = conn;
                        }
                        WriteJson(context.Response, new
                        {
                            Url = "/signalr",
                            ConnectionToken = conn.Token,
                            ConnectionId = conn.Token,
                            KeepAliveTimeout = 20.0,
                            DisconnectTimeout = 30.0,
                            ConnectionTimeout = 110.0,
                            TryWebSockets = false,
                            ProtocolVersion = request.QueryString["clientProtocol"] ?? "1.5",
                            TransportConnectTimeout = 5.0,
                            LongPollDelay = 0.0
                        });
                        Log("hub " + conn.Hub + " negotiated for " + conn.UserId);
                        break;
                    }
                case "connect":
                case "reconnect":
                    if (conn == null)
                    {
                        context.Response.StatusCode = 404;
                        context.Response.Close();
                    }
                    else if (request.QueryString["transport"] == "serverSentEvents")
                    {
                        ServeEvents(context, conn);
                    }
                    else
                    {
                        WriteJson(context.Response, new { C = NextId(), S = 1, M = new object[0] });
                    }
                    break;
                case "poll":
                    ServePoll(context, conn);
                    break;
                case "start":
                    WriteJson(context.Response, new { Response = "started" });
                    break;
                case "ping":
                    WriteJson(context.Response, new { Response = "pong" });
                    break;
                case "send":
                    {
                        string form = Encoding.UTF8.GetString(ReadBody(request));
                        JObject call = JObject.Parse(HttpUtility.ParseQueryString(form)["data"]);
                        if (conn != null)
                        {
                            HubInvoked(conn, (string)call["M"], (JArray)call["A"]);
                        }
                        WriteJson(context.Response, new { I = (string)call["I"] });
                        break;
                    }
                case "abort":
                    if (conn != null)
                    {
                        lock (hubConnections)
                        {
                            hubConnections.Remove(conn.Token);
                        }
                        // The event stream ends, as the client waits for it to.
                        lock (conn)
                        {
                            try
                            {
                                conn.Events?.Close();
                            }
                            catch (Exception ex) when (ex is IOException || ex is HttpListenerException || ex is ObjectDisposedException)
                            {
                            }
                            conn.Events = null;
                        }
                    }
                    context.Response.Close();
                    break;
                default:
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    break;
            }
        }

        private string NextId()
        {
            return "d-" + Interlocked.Increment(ref messageId);
        }

        private void ServeEvents(HttpListenerContext context, HubConnection conn)
        {
            var response = context.Response;
            response.ContentType = "text/event-stream";
            response.SendChunked = true;
            Stream stream = response.OutputStream;
            lock (conn)
            {
                conn.Events = stream;
                WriteEvent(stream, "initialized");
                WriteEvent(stream, JsonConvert.SerializeObject(new { C = NextId(), S = 1, M = new object[0] }));
                while (conn.Pending.Count > 0)
                {
                    WriteEvent(stream, conn.Pending.Dequeue());
                }
            }
            try
            {
                for (int tick = 1; ; tick++)
                {
                    Thread.Sleep(200);
                    lock (conn)
                    {
                        if (conn.Events != stream)
                        {
                            response.Close();
                            return;
                        }
                        if (tick % 50 == 0)
                        {
                            WriteEvent(stream, "{}");
                        }
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is HttpListenerException || ex is ObjectDisposedException)
            {
                lock (hubConnections)
                {
                    hubConnections.Remove(conn.Token);
                }
                Log("hub " + conn.Hub + " of " + conn.UserId + " closed");
            }
        }

        private static void WriteEvent(Stream stream, string data)
        {
            byte[] bytes = Encoding.UTF8.GetBytes("data: " + data + "\n\n");
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        private void ServePoll(HttpListenerContext context, HubConnection conn)
        {
            var messages = new List<JToken>();
            // A poll with no pending messages returns an empty message list after about five
            // seconds (50 waits of 100 ms) in this stub, unlike SignalR 2, which holds a long poll
            // open until a message arrives or the connection timeout passes (110 seconds, the
            // value negotiate reports).
            for (int wait = 0; conn != null && wait < 50; wait++)
            {
                lock (conn)
                {
                    while (conn.Pending.Count > 0)
                    {
                        messages.AddRange((JArray)JObject.Parse(conn.Pending.Dequeue())["M"]);
                    }
                }
                if (messages.Count > 0)
                {
                    break;
                }
                Thread.Sleep(100);
            }
            WriteJson(context.Response, new { C = NextId(), M = messages });
        }

        /// <summary>
        /// Whether a client is connected to the hub with that user id.
        /// </summary>
        public bool HubConnected(string hub, string userId)
        {
            lock (hubConnections)
            {
                return hubConnections.Values.Any(c => string.Equals(c.Hub, hub, StringComparison.OrdinalIgnoreCase) && c.UserId == userId && c.Events != null);
            }
        }

        /// <summary>
        /// Calls method on the client side of every connection to hub made with that user id.
        /// </summary>
        public int SendToHub(string hub, string userId, string method, string message)
        {
            string text = JsonConvert.SerializeObject(new { C = NextId(), M = new[] { new { H = hub, M = method, A = new[] { message } } } });
            List<HubConnection> targets;
            lock (hubConnections)
            {
                targets = hubConnections.Values.Where(c => string.Equals(c.Hub, hub, StringComparison.OrdinalIgnoreCase) && c.UserId == userId).ToList();
            }
            foreach (HubConnection conn in targets)
            {
                lock (conn)
                {
                    if (conn.Events != null)
                    {
                        try
                        {
                            WriteEvent(conn.Events, text);
                            continue;
                        }
                        catch (Exception ex) when (ex is IOException || ex is HttpListenerException || ex is ObjectDisposedException)
                        {
                            conn.Events = null;
                        }
                    }
                    conn.Pending.Enqueue(text);
                }
            }
            Log("hub " + hub + " " + method + " to " + userId + " (" + targets.Count + " connections): " + message);
            return targets.Count;
        }

        /// <summary>
        /// The client called a hub method: GetOutlineMsg hands over what waited for the user.
        /// </summary>
        private void HubInvoked(HubConnection conn, string method, JArray args)
        {
            Log("hub " + conn.Hub + " call " + method + " from " + conn.UserId);
            if (method == "GetOutlineMsg")
            {
                List<string> waiting;
                lock (stateLock)
                {
                    waiting = TakeOfflineMessages(conn.UserId);
                }
                foreach (string message in waiting)
                {
                    SendToHub(conn.Hub, conn.UserId, "GetOutlineMsg", message);
                }
            }
        }
    }
}
