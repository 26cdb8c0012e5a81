using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace CloudService
{
    /// <summary>
    /// The stand-in's HTTP side: the old API (/{service}/{action}), the new JSON API (/api/...),
    /// the notice hubs (/signalr/...), object storage (/oss/{bucket}/{key}) and the calls a try
    /// or a test makes (/debug/...).
    /// </summary>
    public partial class CloudServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly object stateLock = new object();

        public string BaseAddress { get; }

        public CloudServer(int port)
        {
            BaseAddress = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseAddress);
            RegisterAccount();
            RegisterBom();
            RegisterContacts();
            RegisterCompany();
            RegisterLibrary();
            RegisterMarket();
            RegisterOutsourcing();
            RegisterReview();
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
                    {
                        return;
                    }
                    new Thread(() => Serve(context)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private void Serve(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.Trim('/');
            try
            {
                string first = path.Split('/')[0];
                switch (first)
                {
                    case "signalr":
                        ServeHub(context, path.Substring(first.Length).Trim('/'));
                        break;
                    case "api" when path.StartsWith("api/products/"):
                        ServePartSymbols(context, path.Split('/')[2]);
                        break;
                    case "api":
                        ServeNewApi(context, path);
                        break;
                    case "oss":
                        ServeStorage(context, path.Substring(first.Length).Trim('/'));
                        break;
                    case "debug":
                        ServeDebug(context, path.Substring(first.Length).Trim('/'));
                        break;
                    case "marketplace":
                        ServePrices(context);
                        break;
                    default:
                        ServeOldApi(context, path);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log("Error on /" + path + ": " + ex);
                try
                {
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        internal static void Log(string text)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " [cloud] " + text);
        }

        internal static byte[] ReadBody(HttpListenerRequest request)
        {
            using (var body = new MemoryStream())
            {
                request.InputStream.CopyTo(body);
                return body.ToArray();
            }
        }

        internal static void Write(HttpListenerResponse response, byte[] data, string contentType)
        {
            response.ContentType = contentType;
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
            response.Close();
        }

        internal static void WriteJson(HttpListenerResponse response, object data)
        {
            Write(response, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data)), "application/json; charset=utf-8");
        }

        #region Object storage
        private readonly Dictionary<string, byte[]> objects = new Dictionary<string, byte[]>();

        /// <summary>
        /// The address an object is stored and fetched under.
        /// </summary>
        public string ObjectUrl(string bucket, string key)
        {
            return BaseAddress + "oss/" + bucket + "/" + key;
        }

        private void ServeStorage(HttpListenerContext context, string key)
        {
            var response = context.Response;
            if (context.Request.HttpMethod == "PUT")
            {
                byte[] data = ReadBody(context.Request);
                string md5 = context.Request.Headers["Content-MD5"];
                if (md5 != null && md5 != Convert.ToBase64String(System.Security.Cryptography.MD5.Create().ComputeHash(data)))
                {
                    response.StatusCode = 400;
                    response.Close();
                    return;
                }
                lock (stateLock)
                {
                    objects[key] = data;
                }
                Log("Stored " + key + " (" + data.Length + " bytes)");
                response.StatusCode = 200;
                response.Close();
                return;
            }
            byte[] found;
            lock (stateLock)
            {
                objects.TryGetValue(key, out found);
            }
            if (found == null)
            {
                response.StatusCode = 404;
                response.Close();
                return;
            }
            Write(response, found, "application/octet-stream");
        }
        #endregion

        private void ServeDebug(HttpListenerContext context, string name)
        {
            var query = context.Request.QueryString;
            switch (name)
            {
                case "wxscan":
                    WeChatScan(query["code"], query["phone"]);
                    WriteJson(context.Response, new { ok = true });
                    break;
                case "category":
                    WriteJson(context.Response, new { cateid = AddCategory(long.Parse(query["company"]), query["name"], long.Parse(query["parent"] ?? "0")) });
                    break;
                case "company":
                    WriteJson(context.Response, new { companyid = AddCompany(query["name"], query["admin"]) });
                    break;
                case "dropsessions":
                    DropSessions();
                    WriteJson(context.Response, new { ok = true });
                    break;
                case "publish":
                    PublishUpdate(query["version"], query["name"], ReadBody(context.Request));
                    WriteJson(context.Response, new { ok = true });
                    break;
                default:
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    break;
            }
        }
    }
}
