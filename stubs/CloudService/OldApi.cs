using CommonUtility;
using CommonUtility.Extension;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace CloudService
{
    /// <summary>
    /// A session of the old API: opened by InitSession with its own RSA key pair; SetKey then
    /// gives it the client's 3DES key; sign-in ties a user to it.
    /// </summary>
    public class Session
    {
        public string Id;
        public RSACryptoServiceProvider Rsa;
        public string TripleDesKey;
        public User User;
    }

    /// <summary>
    /// What an old-API action answers: a result code (0 is success), the reply body and its message.
    /// </summary>
    public class Reply
    {
        public int Code;
        public object Data;
        public string Message = string.Empty;

        public static Reply Ok(object data = null)
        {
            return new Reply { Data = data ?? new { } };
        }

        public static Reply Fail(int code, string message)
        {
            return new Reply { Code = code, Message = message };
        }
    }

    /// <summary>
    /// One old-API request: its session, the signed-in user, and its JSON body.
    /// </summary>
    public class Request
    {
        public Session Session;
        public JObject Body;
        public User User => Session?.User;

        public string Str(string name)
        {
            return (string)Body[name] ?? string.Empty;
        }

        public long Long(string name)
        {
            JToken token = Body[name];
            return token == null || token.Type == JTokenType.Null ? 0 : Convert.ToInt64((object)((JValue)token).Value);
        }
    }

    public partial class CloudServer
    {
        /// <summary>
        /// The keys both sides of the old API know: the special 3DES key and the sign keys.
        /// </summary>
        internal const string SpecialTripleDesKey = "<SPECIAL_TRIPLE_DES_KEY>";
        private const string ProtocolKey = "<PROTOCOL_KEY>";
        private const string StatProtocolKey = "<STAT_PROTOCOL_KEY>";

        /// <summary>
        /// The session is unknown (e.g. from before a restart): the client opens a new one and
        /// signs in again.
        /// </summary>
        public const int CodeSessionInvalid = 1;
        public const int CodeSignInvalid = 1002;
        public const int CodeBodyInvalid = 1003;
        public const int CodeNoAction = 1004;
        public const int CodeNotSignedIn = 1005;

        private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        private readonly Dictionary<string, Func<Request, Reply>> oldActions = new Dictionary<string, Func<Request, Reply>>();

        /// <summary>
        /// Actions that answer without a signed-in user.
        /// </summary>
        private readonly HashSet<string> openActions = new HashSet<string>();

        private void OldAction(string name, Func<Request, Reply> action, bool open = false)
        {
            oldActions[name] = action;
            if (open)
            {
                openActions.Add(name);
            }
        }

        private void ServeOldApi(HttpListenerContext context, string path)
        {
            string action = path.Split('/').Last();
            var request = context.Request;
            if (action == "InitSession")
            {
                ReplyOld(context.Response, InitSession(), 0, null);
                return;
            }
            if (action == "UpdateProgram")
            {
                WriteJson(context.Response, UpdateOffer(request.QueryString["version"]));
                return;
            }

            Session session;
            lock (stateLock)
            {
                sessions.TryGetValue(Uri.UnescapeDataString(request.Headers["SessionId"] ?? string.Empty), out session);
            }
            if (session == null)
            {
                ReplyOld(context.Response, Reply.Fail(CodeSessionInvalid, "会话无效"), 0, null);
                return;
            }

            short type = 0;
            string json;
            if (request.HttpMethod == "GET")
            {
                var body = new JObject();
                foreach (string key in request.QueryString.AllKeys.Where(k => k != null))
                {
                    body[key] = request.QueryString[key];
                }
                json = body.ToString(Formatting.None);
            }
            else
            {
                json = Decrypt(ReadBody(request), session, out type);
                if (json == null)
                {
                    ReplyOld(context.Response, Reply.Fail(CodeBodyInvalid, "无法解密"), 0, session);
                    return;
                }
                string sign = (request.Headers["PID"] + request.Headers["MT"] + Header(request, "DivideVersion") + Header(request, "CPU")
                    + Header(request, "BIOS") + session.Id + Header(request, "ProtocolVersion") + json.Trim()
                    + (path.ToLower().IndexOf("stat") > 0 ? StatProtocolKey : ProtocolKey)).HashToMD5Hex();
                if (sign != request.Headers["Sign"])
                {
                    ReplyOld(context.Response, Reply.Fail(CodeSignInvalid, "签名错误"), 0, session);
                    return;
                }
            }

            Reply reply;
            if (action == "SetKey")
            {
                session.TripleDesKey = (string)JObject.Parse(json)["Key"];
                reply = Reply.Ok();
                type = 0;
            }
            else if (!oldActions.TryGetValue(action, out var run))
            {
                reply = Reply.Fail(CodeNoAction, "没有此操作");
            }
            else if (session.User == null && !openActions.Contains(action))
            {
                reply = Reply.Fail(CodeNotSignedIn, "未登录");
            }
            else
            {
                JToken parsed = JToken.Parse(json.Length == 0 ? "{}" : json);
                var req = new Request { Session = session, Body = parsed as JObject ?? new JObject() };
                lock (stateLock)
                {
                    reply = run(req);
                }
            }
            Log("old /" + path + " " + json + " -> " + reply.Code);
            ReplyOld(context.Response, reply, type, session);
        }

        /// <summary>
        /// Forgets every session, as a restart of the service would.
        /// </summary>
        public void DropSessions()
        {
            lock (stateLock)
            {
                sessions.Clear();
            }
        }

        /// <summary>
        /// Whether the session has been given its 3DES key (SetKey).
        /// </summary>
        public bool SessionKeyed(string sessionId)
        {
            lock (stateLock)
            {
                return sessions.TryGetValue(sessionId, out Session session) && session.TripleDesKey != null;
            }
        }

        private static string Header(HttpListenerRequest request, string name)
        {
            return Uri.UnescapeDataString(request.Headers[name] ?? string.Empty);
        }

        private Reply InitSession()
        {
            var session = new Session { Id = Guid.NewGuid().ToString("N"), Rsa = new RSACryptoServiceProvider(1024) };
            lock (stateLock)
            {
                sessions[session.Id] = session;
            }
            RSAParameters key = session.Rsa.ExportParameters(false);
            return Reply.Ok(new
            {
                SessionId = session.Id,
                Modulus = Convert.ToBase64String(key.Modulus),
                Exponent = Convert.ToBase64String(key.Exponent),
                TerminalId = session.Id.Substring(0, 8),
                ForceVerifyId = string.Empty
            });
        }

        /// <summary>
        /// The body as the client encrypted it, tried in turn: plain JSON, gzip (1), 3DES then
        /// gzip (3), the session's 3DES key (6), the special key (5, 7), RSA (4).
        /// </summary>
        private static string Decrypt(byte[] body, Session session, out short type)
        {
            type = 0;
            if (body.Length == 0)
            {
                return string.Empty;
            }
            if (body.Length > 2 && body[0] == 0x1f && body[1] == 0x8b)
            {
                byte[] unzipped = GZipUtility.DeCompress(body);
                if (IsJson(unzipped, out string text))
                {
                    type = 1;
                    return text;
                }
                if (TryTripleDes(session.TripleDesKey, unzipped, out text))
                {
                    type = 3;
                    return text;
                }
                if (TryTripleDes(SpecialTripleDesKey, unzipped, out text))
                {
                    type = 7;
                    return text;
                }
                return null;
            }
            if (IsJson(body, out string plain))
            {
                return plain;
            }
            if (TryTripleDes(session.TripleDesKey, body, out plain))
            {
                type = 6;
                return plain;
            }
            if (TryTripleDes(SpecialTripleDesKey, body, out plain))
            {
                type = 5;
                return plain;
            }
            try
            {
                type = 4;
                return Encoding.UTF8.GetString(session.Rsa.Decrypt(body, false));
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        private static bool TryTripleDes(string key, byte[] data, out string text)
        {
            text = null;
            if (string.IsNullOrEmpty(key) || data.Length % 8 != 0)
            {
                return false;
            }
            try
            {
                return IsJson(CryptographyUtility.TripleDesDecrypt(key, null, data, Encoding.UTF8), out text);
            }
            catch (CryptographicException)
            {
                return false;
            }
        }

        private static bool IsJson(byte[] data, out string text)
        {
            text = Encoding.UTF8.GetString(data).Replace("\0", string.Empty);
            try
            {
                JToken.Parse(text);
                return true;
            }
            catch (JsonException)
            {
                return false;
            }
        }

        /// <summary>
        /// Answers in the body encryption the request came in (plain where the client cannot
        /// read that one back), with the ResultCode, BodyEncryptType and ResultMessage headers.
        /// </summary>
        private static void ReplyOld(HttpListenerResponse response, Reply reply, short type, Session session)
        {
            if (type == 4 || type == 7)
            {
                type = 0;
            }
            byte[] body = new byte[0];
            if (reply.Code == 0)
            {
                byte[] json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply.Data));
                switch (type)
                {
                    case 1:
                        body = GZipUtility.Compress(json);
                        break;
                    case 3:
                        body = GZipUtility.Compress(CryptographyUtility.TripleDesEncrypt(session.TripleDesKey, null, json, Encoding.UTF8));
                        break;
                    case 5:
                        body = CryptographyUtility.TripleDesEncrypt(SpecialTripleDesKey, null, json, Encoding.UTF8);
                        break;
                    case 6:
                        body = CryptographyUtility.TripleDesEncrypt(session.TripleDesKey, null, json, Encoding.UTF8);
                        break;
                    default:
                        body = json;
                        break;
                }
            }
            response.Headers["ResultCode"] = reply.Code.ToString();
            response.Headers["BodyEncryptType"] = type.ToString();
            response.Headers["ResultMessage"] = Uri.EscapeDataString(reply.Message);
            Write(response, body, "application/octet-stream");
        }
    }
}
