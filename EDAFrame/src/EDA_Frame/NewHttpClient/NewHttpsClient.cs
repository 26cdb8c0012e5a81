/*
 * Sends GET and POST requests to a fixed base address and routes every reply or failure through
 * processDataCallback to the handler manager. Each send builds its URL from the base, path,
 * command and an optional query made from an object's public properties. It attaches the shared
 * token as the Authorization header and lets NewHttpMessage read the reply. Requests run on
 * background threads but are serialized by one lock, which also guards the shared info body and
 * lastUrl.
 */
using CommonUtility;
using CommonUtility.Extension;
using System;
using System.Net;
using System.IO;
using System.Web;
using System.Threading;
using System.Linq;
using velranor.Manager;

namespace EDA_Frame.NewHttpClient
{    
    /// <summary>
    /// Token and paramString are the only fields read or written by the client code here.
    /// </summary>
    public class HttpClientInfo
    {
        public string protocolVersion;
        public string paramString;
        public string protocolKey;
        public string tripleDesKey;
        public string speTripleDesKey;
        public string token = string.Empty;
    }


    public class NewHttpsClient : Singleton<EDA_Frame.NewHttpClient.NewHttpsClient>
    {
        /// <summary>
        /// Path and command are appended with no separator added, so path must carry its own
        /// slashes.
        /// </summary>
        public static string NewApiServiceAddress = "https://newapi.service.example/";

        public void InitHttpsClientInfo(string strPid, string strMT, string strServiceVer, string strVer)
        {
        }

        public void InitSession(Action<string, string, int, string> dataCallback)
        {
  
        }

        public void SetToken(string token)
        {
            info.token = token;
        }

        public void SendGetHttps(string path, Object param, string command, short encryType = 0)
        {

            // The method returns at once, and the result arrives only through processDataCallback
            // on the new thread.
            new Thread(() =>
            {
                // Holding oLock lets only one request run at a time, in whatever order the threads
                // acquire it.
                lock (oLock)
                {
                    try
                    {

                        string url = NewApiServiceAddress;
                        if (param != null)
                        {
                            // Each public property becomes a query pair; new { id = 5, name = "a
                            // b" } with path "user/" and command "get" gives base +
                            // "user/get?id=5&name=a%20b", and a null value is sent as Null.
                            var properties = param.GetType().GetProperties();

                            url = string.Format("{0}{1}{2}?{3}", url, path, command, string.Join("&", properties.Select(p => {
                                var value = p.GetValue(param);
                                return $"{p.Name}={Uri.EscapeDataString((value ?? "Null").ToString())}";
                            })));
                        }
                        else
                        {
                            url = string.Format("{0}{1}{2}", url, path, command);
                        }

                        APPDebug.Log("Url:" + url);
                        HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
                        req.ServicePoint.Expect100Continue = false;

                        req.ContentType = "application/octet-stream";
                        req.Headers.Add("Authorization", info.token);
                        req.Accept = "*/*";
                        req.Method = "GET";
                        req.Timeout = 10000;

                        NewHttpMessage message = new NewHttpMessage(req, info, path, command);
                        // ReadMessage blocks until the reply is read, so the lock is held for the
                        // whole round trip.
                        message.ReadMessage(req, processDataCallback);

                    }
                    catch (Exception ex)
                    {

                        // Any failure, including one rethrown by ReadMessage, is reported with
                        // code 1 and the exception message.
                        processDataCallback(path, ex.Message, 1, command);
                    }
                }
            })
            { IsBackground = true }.Start();

        }


        public void SendPostHttps(string path, Object param, string command, short encryType = 0, Object headerParam = null)
        {
            new Thread(() =>
            {
                lock (oLock)
                {
                    // lastUrl is rebuilt for each POST as base + path + command and is replaced
                    // when headerParam supplies a query.
                    lastUrl = NewApiServiceAddress;

                    lastUrl += path;
                    lastUrl += command;
                    
                    if (headerParam != null)
                    {
                        var properties = headerParam.GetType().GetProperties();

                        // Unlike GET, null values here become empty strings rather than Null.
                        lastUrl = string.Format("{0}{1}{2}?{3}", NewApiServiceAddress, path, command, string.Join("&", properties.Select(p => {
                            return $"{p.Name}={Uri.EscapeDataString((p.GetValue(headerParam) ?? string.Empty).ToString())}";
                        })));
                    }


                    try
                    {    
                        string url = lastUrl;
                        Console.WriteLine(url);
                        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                        req.Method = "POST";
                        req.Timeout = 15000;
                        req.Headers.Add("Authorization", info.token);
                        req.ServicePoint.Expect100Continue = false;
                        req.ContentType = "application/json";
                        req.Accept = "*/*";
                        info.paramString = param.ToJson().Trim();

                        Console.WriteLine(info.paramString);

                         NewHttpMessage message = new NewHttpMessage(req, info, path, command);
                         byte[] packData = message.PackData(info.paramString,encryType);
                        // ContentLength must be set before GetRequestStream, because
                        // HttpWebRequest rejects changing it once the body stream is open.
                        req.ContentLength = packData.Length;

                        using var reqStream = req.GetRequestStream();
                        reqStream.Write(packData, 0, packData.Length);
                        reqStream.Close();
                        message.ReadMessage(req, processDataCallback);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        if (ex != null)
                        {
                            processDataCallback(path, ex.Message, 1, command);
                        }
                    }
                }

            })
            { IsBackground = true }.Start();

        }

        /// <summary>
        /// Forwards to the handler manager with command first and path last, reversing the order in
        /// which this method receives them.
        /// </summary>
        public void processDataCallback(string path, string resultStr, int resultCode, string command)
        {
            Singleton<IHandlerMgr>.getInstance().SendHttpHandler(command, resultStr, resultCode, path);
        }

        HttpClientInfo info = new HttpClientInfo();

        private object oLock = new object();

        private string lastUrl = "";
        

    }
}
