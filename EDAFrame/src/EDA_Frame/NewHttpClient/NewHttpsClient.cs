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

        public void SendGetHttps(string _classId, Object paramString, string keyId, short encryType = 0)
        {

            new Thread(() =>
            {
                lock (oLock)
                {
                    try
                    {

                        string url = NewApiServiceAddress;
                        if (paramString != null)
                        {
                            var properties = paramString.GetType().GetProperties();

                            url = string.Format("{0}{1}{2}?{3}", url, _classId, keyId, string.Join("&", properties.Select(p => {
                                var value = p.GetValue(paramString);
                                return $"{p.Name}={Uri.EscapeDataString((value ?? "Null").ToString())}";
                            })));
                        }
                        else
                        {
                            url = string.Format("{0}{1}{2}", url, _classId, keyId);
                        }

                        APPDebug.Log("Url:" + url);
                        HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
                        req.ServicePoint.Expect100Continue = false;

                        req.ContentType = "application/octet-stream";
                        req.Headers.Add("Authorization", info.token);
                        req.Accept = "*/*";
                        req.Method = "GET";
                        req.Timeout = 10000;

                        NewHttpMessage message = new NewHttpMessage(req, info, _classId, keyId);
                        message.ReadMessage(req, processDataCallback);

                    }
                    catch (Exception ex)
                    {

                        processDataCallback(_classId, ex.Message, 1, keyId);
                    }
                }
            })
            { IsBackground = true }.Start();

        }


        public void SendPostHttps(string _classId, Object paramString, string keyId, short encryType = 0, Object headerParam = null)
        {
            new Thread(() =>
            {
                lock (oLock)
                {
                    lastUrl = NewApiServiceAddress;

                    lastUrl += _classId;
                    lastUrl += keyId;
                    
                    if (headerParam != null)
                    {
                        var properties = headerParam.GetType().GetProperties();

                        lastUrl = string.Format("{0}{1}{2}?{3}", NewApiServiceAddress, _classId, keyId, string.Join("&", properties.Select(p => {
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
                        info.paramString = paramString.ToJson().Trim();

                        Console.WriteLine(info.paramString);

                         NewHttpMessage message = new NewHttpMessage(req, info, _classId, keyId);
                         byte[] packData = message.PackData(info.paramString,encryType);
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
                            processDataCallback(_classId, ex.Message, 1, keyId);
                        }
                    }
                }

            })
            { IsBackground = true }.Start();

        }

        public void processDataCallback(string actionId, string resultStr, int resultCode, string keyId)
        {
            Singleton<IHandlerMgr>.getInstance().SendHttpHandler(keyId, resultStr, resultCode, actionId);
        }

        HttpClientInfo info = new HttpClientInfo();

        private object oLock = new object();

        private string lastUrl = "";
        

    }
}
