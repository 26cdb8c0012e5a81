using CommonUtility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CloudService
{
    public class User
    {
        public long Id;
        public string CountryCode = "86";
        public string Phone = string.Empty;
        public string Password = string.Empty;
        public string Nickname = string.Empty;
        public string Truename = string.Empty;
        public string Faceicon = string.Empty;
        public string UnionId = string.Empty;
        /// <summary>
        /// The new API's token, given at sign-in.
        /// </summary>
        public string Token;
        /// <summary>
        /// Nobody is VIP unless a test's own call makes them so.
        /// </summary>
        public bool Vip;
    }

    public partial class CloudServer
    {
        public const int CodePhoneTaken = 2001;
        public const int CodeNoUser = 2002;
        public const int CodeWrongPassword = 2003;
        public const int CodeWrongSmsCode = 2004;
        public const int CodeNicknameTaken = 2005;
        public const int CodeBadToken = 2006;

        private readonly List<User> users = new List<User>();
        private readonly Dictionary<string, string> smsCodes = new Dictionary<string, string>();
        private readonly Dictionary<string, string> resetTokens = new Dictionary<string, string>();
        private readonly Dictionary<string, string> wxCodes = new Dictionary<string, string>();
        private readonly Dictionary<string, List<string>> offlineMessages = new Dictionary<string, List<string>>();
        private string updateVersion;
        private string updateUrl;
        private long nextUserId = 10001;

        private void RegisterAccount()
        {
            OldAction("SendVerifyCode", SendVerifyCode, true);
            OldAction("CheckVerifyCode", CheckVerifyCode, true);
            OldAction("ResetPassword", ResetPassword, true);
            OldAction("IsAvailabNickname", r => users.Any(u => u.Nickname == r.Str("nickname")) ? Reply.Fail(CodeNicknameTaken, "昵称已被使用") : Reply.Ok(), true);
            OldAction("IsAvailabAccount", r => FindUser(r.Str("phonenumber")) != null ? Reply.Fail(CodePhoneTaken, "手机号已注册") : Reply.Ok(), true);
            OldAction("Register", r => Register(r, string.Empty), true);
            OldAction("RegisterWithWx", r => Register(r, r.Str("unionid")), true);
            OldAction("Login", Login, true);
            OldAction("WxWebGetCode", WxWebGetCode, true);
            OldAction("GetUserInfo", r => Reply.Ok(UserInfo(r.User)));
            OldAction("Cancel", r => { r.Session.User = null; return Reply.Ok(); });
            OldAction("ChangePassWord", r =>
            {
                if (r.User.Password != r.Str("oldpassword"))
                {
                    return Reply.Fail(CodeWrongPassword, "密码错误");
                }
                r.User.Password = r.Str("newpassword");
                return Reply.Ok();
            });
            OldAction("UploadFaceicon", r =>
            {
                string key = "faceicon/" + r.User.Id + "-" + Guid.NewGuid().ToString("N").Substring(0, 8) + "." + r.Str("extname").TrimStart('.');
                objects[key] = Convert.FromBase64String(r.Str("picdata"));
                r.User.Faceicon = BaseAddress + "oss/" + key;
                return Reply.Ok(new { url = r.User.Faceicon });
            });
            NewAction("api/login", r =>
            {
                User user = FindUser(r.Str("phonenumber"));
                if (user == null)
                {
                    return Reply.Fail(CodeNoUser, "用户不存在");
                }
                return user.Password == r.Str("password") ? Reply.Ok(LoginData(user)) : Reply.Fail(CodeWrongPassword, "密码错误");
            }, true);
            NewAction("api/wxlogin", r =>
            {
                sessions.TryGetValue(r.Str("session"), out Session session);
                return session?.User == null ? Reply.Fail(CodeBadToken, "会话无效") : Reply.Ok(LoginData(session.User));
            }, true);
        }

        private User FindUser(string phone)
        {
            return users.FirstOrDefault(u => u.Phone == phone);
        }

        /// <summary>
        /// Makes a user directly, as a test's own setup.
        /// </summary>
        public User AddUser(string phone, string password, string nickname)
        {
            lock (stateLock)
            {
                var user = new User { Id = nextUserId++, Phone = phone, Password = password, Nickname = nickname };
                users.Add(user);
                return user;
            }
        }

        public User GetUser(string phone)
        {
            lock (stateLock)
            {
                return FindUser(phone);
            }
        }

        /// <summary>
        /// The SMS code last sent to the phone (also written to the console).
        /// </summary>
        public string LastSmsCode(string phone)
        {
            lock (stateLock)
            {
                smsCodes.TryGetValue(phone, out string code);
                return code;
            }
        }

        private static string RandomDigits(int count)
        {
            var bytes = new byte[count];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }
            return new string(bytes.Select(b => (char)('0' + b % 10)).ToArray());
        }

        private Reply SendVerifyCode(Request r)
        {
            string phone = r.Str("phonenumber");
            string code = RandomDigits(6);
            smsCodes[phone] = code;
            Console.WriteLine("SMS to +" + r.Str("phonecountrycode") + " " + phone + ": " + code);
            return Reply.Ok(new { validatecode = string.Empty });
        }

        private Reply CheckVerifyCode(Request r)
        {
            string phone = r.Str("phonenumber");
            if (!smsCodes.TryGetValue(phone, out string code) || code != r.Str("code"))
            {
                return Reply.Fail(CodeWrongSmsCode, "验证码错误");
            }
            smsCodes.Remove(phone);
            string token = Guid.NewGuid().ToString("N");
            resetTokens[phone] = token;
            return Reply.Ok(new { temptoken = token });
        }

        private Reply ResetPassword(Request r)
        {
            string phone = r.Str("phonenumber");
            User user = FindUser(phone);
            if (user == null)
            {
                return Reply.Fail(CodeNoUser, "用户不存在");
            }
            if (!resetTokens.TryGetValue(phone, out string token) || token != r.Str("temptoken"))
            {
                return Reply.Fail(CodeBadToken, "请重新验证手机号");
            }
            resetTokens.Remove(phone);
            user.Password = r.Str("password");
            return Reply.Ok();
        }

        private Reply Register(Request r, string unionId)
        {
            string phone = r.Str("phonenumber");
            if (FindUser(phone) != null)
            {
                return Reply.Fail(CodePhoneTaken, "手机号已注册");
            }
            if (!smsCodes.TryGetValue(phone, out string code) || code != r.Str("code"))
            {
                return Reply.Fail(CodeWrongSmsCode, "验证码错误");
            }
            smsCodes.Remove(phone);
            var user = new User
            {
                Id = nextUserId++,
                Phone = phone,
                CountryCode = r.Str("phonecountrycode").Length > 0 ? r.Str("phonecountrycode") : "86",
                Password = r.Str("password"),
                Nickname = r.Str("nickname").Length > 0 ? r.Str("nickname") : phone,
                UnionId = unionId
            };
            users.Add(user);
            return Reply.Ok(UserData(user, null));
        }

        private Reply Login(Request r)
        {
            User user = FindUser(r.Str("phonenumber"));
            if (user == null)
            {
                return Reply.Fail(CodeNoUser, "用户不存在");
            }
            if (user.Password != r.Str("password"))
            {
                return Reply.Fail(CodeWrongPassword, "密码错误");
            }
            r.Session.User = user;
            return Reply.Ok(UserData(user, r.Session));
        }

        private object UserInfo(User user)
        {
            return new
            {
                truename = user.Truename,
                nickname = user.Nickname,
                faceicon = user.Faceicon,
                signature = string.Empty,
                sex = 0,
                phonecountrycode = user.CountryCode,
                phonenumber = user.Phone,
                email = string.Empty,
                birthday = string.Empty
            };
        }

        private object UserData(User user, Session session)
        {
            return new
            {
                userid = user.Id,
                sessionId = session?.Id ?? string.Empty,
                autoLoginToken = string.Empty,
                userInfo = UserInfo(user)
            };
        }

        private object LoginData(User user)
        {
            user.Token = Guid.NewGuid().ToString("N");
            return new
            {
                token = user.Token,
                user = new { id = user.Id, phoneCountryCode = user.CountryCode, phoneNumber = user.Phone, nickname = user.Nickname, avatar = user.Faceicon },
                vip = new { active = user.Vip, remainingDays = 0, planMembers = 0 },
                meta = new { serverTime = DateTime.Now, unreadMsg = offlineMessages.TryGetValue(user.Id.ToString(), out var waiting) ? waiting.Count : 0 }
            };
        }

        private Reply WxWebGetCode(Request r)
        {
            string code = Guid.NewGuid().ToString("N").Substring(0, 12);
            wxCodes[code] = string.Empty;
            return Reply.Ok(new { url = BaseAddress + "wx/" + code, code });
        }

        /// <summary>
        /// The WeChat account of a phone's user scans the QR code of code: the WeChat hub tells the
        /// waiting program. A known user gets a session of the old API, signed in, with its key.
        /// </summary>
        public void WeChatScan(string code, string phone)
        {
            object data;
            lock (stateLock)
            {
                if (code == null || !wxCodes.ContainsKey(code))
                {
                    return;
                }
                wxCodes.Remove(code);
                User user = FindUser(phone ?? string.Empty);
                if (user == null)
                {
                    data = new { sessionid = string.Empty, alreadyregister = false, tripleDesKey = string.Empty, userInfo = new { userid = -1, unionid = "wx" + code } };
                }
                else
                {
                    var session = new Session { Id = Guid.NewGuid().ToString("N"), Rsa = new RSACryptoServiceProvider(1024), User = user, TripleDesKey = GenerateKey() };
                    sessions[session.Id] = session;
                    data = new
                    {
                        sessionid = session.Id,
                        alreadyregister = true,
                        tripleDesKey = session.TripleDesKey,
                        userInfo = new { userid = user.Id, nickname = user.Nickname, faceicon = user.Faceicon, phonecountrycode = user.CountryCode, phonenumber = user.Phone, unionid = user.UnionId }
                    };
                }
            }
            SendToHub("WxHubService", code, "LoginNotice", JsonConvert.SerializeObject(new { code = 200, msg = "ok", data }));
        }

        private static string GenerateKey()
        {
            var bytes = new byte[24];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }
            return new string(bytes.Select(b => (char)(48 + b % 79)).ToArray());
        }

        /// <summary>
        /// Sends a notice to a user on the notice hub, or keeps it for GetOutlineMsg when the user
        /// is not connected.
        /// </summary>
        public void Notify(long userId, string method, object message)
        {
            string text = JsonConvert.SerializeObject(message);
            if (SendToHub("NoticeHubService", userId.ToString(), method, text) == 0)
            {
                lock (stateLock)
                {
                    if (!offlineMessages.TryGetValue(userId.ToString(), out var list))
                    {
                        list = new List<string>();
                        offlineMessages[userId.ToString()] = list;
                    }
                    list.Add(text);
                }
            }
        }

        private List<string> TakeOfflineMessages(string userId)
        {
            if (!offlineMessages.TryGetValue(userId, out var list))
            {
                return new List<string>();
            }
            offlineMessages.Remove(userId);
            return list;
        }

        /// <summary>
        /// Offers a new version of the program, the file stored for download.
        /// </summary>
        public void PublishUpdate(string version, string fileName, byte[] file)
        {
            lock (stateLock)
            {
                objects["update/" + fileName] = file;
                updateVersion = version;
                updateUrl = BaseAddress + "oss/update/" + fileName;
            }
        }

        private object UpdateOffer(string version)
        {
            lock (stateLock)
            {
                if (updateVersion == null || new Version(updateVersion) <= new Version(version ?? "0.0"))
                {
                    return new { code = 1, msg = "已是最新版本", data = new { url = string.Empty, desc = string.Empty } };
                }
                return new { code = 0, msg = "ok", data = new { url = updateUrl, desc = "版本 " + updateVersion } };
            }
        }
    }
}
