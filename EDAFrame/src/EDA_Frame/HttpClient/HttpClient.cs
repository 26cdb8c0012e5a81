/*
 * Sends requests to a fixed list of service endpoints on background threads and passes the replies
 * to callbacks, one of which also drives the session handshake. SendHttp builds a signed POST
 * whose body ServiceBytesPwdHelper packs in the chosen mode, and SendGetHttp builds a GET with an
 * optional query string. Both take oLock and hand the response to HttpMessage.ReadMessage, which
 * reads the result headers, decodes the body and calls back. processDataCallback turns a
 * successful InitSession reply into session fields, then SetKey generates a Triple DES key and
 * posts it RSA-packed. HttpClientInfo is the state all these steps read and write.
 */
using CommonUtility;
using CommonUtility.Extension;
using velranor.Manager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace EDA_Frame.HttpClient

{

    /// <summary>
    /// Used through Singleton, so one instance holds the session. Every request thread locks oLock
    /// for the whole send and read, so requests run one at a time even though each call starts its
    /// own thread.
    /// </summary>
    public class HttpClient : Singleton<EDA_Frame.HttpClient.HttpClient>

    {
        /// <summary>
        /// Overwrites the id sent in the SessionId header and mixed into the next POST signature; a
        /// successful InitSession reply in processDataCallback overwrites it again.
        /// </summary>
        public void SetSession(string sessionId) 
        {
            info.sessionId = sessionId;
        }

        public string SessionId { get { return info.sessionId; } }

        /// <summary>
        /// Whether the session's key is accepted, so a sign-in sent now is read with it.
        /// </summary>
        public bool KeyAccepted { get; private set; }

        /// <summary>
        /// Each HttpMessage keeps a reference to this same object, so values written here by
        /// InitHttpClientInfo, processDataCallback or SetKey are seen by every later request.
        /// </summary>
        HttpClientInfo info = new HttpClientInfo();

        // Private vars for relogin is needed
       
        private HttpServiceUrlEnum lastUrl = HttpServiceUrlEnum.apiaccount;
        /// <summary>
        /// The last* fields are written under oLock at the start of each SendHttp thread, so they
        /// describe the newest POST even when it fails. processDataCallback copies them into the
        /// save* fields when a reply has code 1.
        /// </summary>
        private string lastActionId = "";
        private object lastObject = new object();
        private string lastKeyId = "";
        /// <summary>
        /// Set to 1 when a failure after a session exists starts a new InitSession. While it is 1,
        /// SetKey tags its request "NeedRelogin". Any non-InitSession reply whose code is not 1
        /// resets it to 0.
        /// </summary>
        private int reloginFlag = 0; // need relogin flag: 0 - no relogin 1 - relogin

        // Save 
        private HttpServiceUrlEnum saveUrl = HttpServiceUrlEnum.apiaccount;
        /// <summary>
        /// Written by processDataCallback from the matching last* field whenever a reply reports
        /// code 1.
        /// </summary>
        private string saveActionId = "";
        private object saveObject = new object();
        private string saveKeyId = "";
        private short lastEncryType = 0;
        private short saveEncryType = 0;


        /// <summary>
        /// Shared by SendGetHttp and SendHttp, so at most one request of either kind is sent and
        /// read at a time; later threads wait in start order as the runtime grants the lock.
        /// </summary>
        private object oLock = new object();
        /// <summary>
        /// Indexed by the integer value of HttpServiceUrlEnum, so enum order and array order must
        /// agree. A value past the end throws inside the request thread and is reported with code
        /// 1. The entry without a trailing slash gets one added before the action id.
        /// </summary>
        public string[] urlList = new string[] {  "https://api.service.example/base/",
                                                  "https://api.service.example/account/",
                                                  "https://stat.service.example/stat/",
                                                  "https://api.service.example/contacts/",
                                                  "https://api.service.example/pcb/",
                                                  "https://api.service.example/boom/",
                                                  "https://api.service.example/common/",
                                                  "https://api.service.example/market/",
                                                  "https://api.service.example/company/",
                                                  "https://api.service.example/component/",
                                                  "https://api.service.example/vips",
                                                  "https://api.service.example/itemreview/",
                                                  "https://api.service.example/librarymodule/",
                                                  "https://api.service.example/layout/"
                                                };

        // http请求参数初始化
        public void InitHttpClientInfo(string strPid,string strMT, string strServiceVer, string strVer)
        {
            // Must run before any send, because SendHttp and the HttpMessage headers read these
            // fields; a null argument throws on Trim. Session and terminal ids start empty, so the
            // first InitSession carries empty SessionId and TerminalId headers.
            info.pid = strPid.Trim();
            info.mt = strMT.Trim();
            info.divideVersion = strVer.Trim();
            info.protocolVersion = strServiceVer.Trim();
            // The machine ids go into both the headers and the POST signature string.
            info.cpu =MachineInfo.cpuId().Trim();
            info.bios =MachineInfo.biosId().Trim();
            info.sessionId = string.Empty;
            info.TerminalId = string.Empty;
            // Fixed key used by encode modes 5 and 7 and decode mode 5. It is independent of the
            // session key set by SetKey.
            info.speTripleDesKey = "<SPECIAL_TRIPLE_DES_KEY>";
        }

        /// <summary>
        /// 发送get方式请求
        /// </summary>
        /// <param name="urlEnum"></param>
        /// <param name="_actionId"></param>
        /// <param name="paramString"></param>
        /// <param name="keyId"></param>
        /// <param name="dataCallback"></param>
        public void SendGetHttp(HttpServiceUrlEnum urlEnum, String _actionId, String paramString, string keyId, Action<string, string, int, string> dataCallback = null, short encryType = 0)
        {
            // With no callback given, the GET reply goes through processDataCallback and takes
            // part in the session handling like a POST reply.
            if (dataCallback == null)
            {
                dataCallback = processDataCallback;
            }

            // The call returns at once; the result arrives only through the callback, on this
            // background thread, which doesn't keep the process alive.
            new Thread(() =>
            {
                lock (oLock)
                {
                    try
                    {
                        string url = urlList[(int)urlEnum];
                        if (!url.EndsWith("/"))
                        {
                            url += "/";
                        }
                        // A null paramString gives entry + action, and any other value gives entry
                        // + action + "?" + paramString. For example, the entry ending "vips" with
                        // action "List" and "p=1" becomes ".../vips/List?p=1", and an empty string
                        // leaves a bare "?".
                        if (paramString != null)
                        {
                            url = string.Format("{0}{1}?{2}", url, _actionId, paramString);
                        }
                        else
                        {
                            url = string.Format("{0}{1}", url, _actionId);
                        }

                       APPDebug.Log("Url:"+url);
                        HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
                        // Stops the request from waiting for a 100-Continue answer before sending.
                        req.ServicePoint.Expect100Continue = false;

                        req.ContentType = "application/octet-stream";
                        req.Method = "GET";
                        // A 10-second limit, against 15 seconds for POST.
                        req.Timeout = 10000;

                        // The headers include info.sign as it stands; GET does not compute a new
                        // one, so it carries the value from the latest POST, or null before any
                        // POST.
                        HttpMessage message = new HttpMessage(req, info, _actionId, keyId);
                        message.ReadMessage(req, dataCallback);
                    }
                    catch (Exception ex)
                    {
                        // A timeout, an HTTP error status thrown by GetResponse, or a bad URL each
                        // reach the callback with code 1 and the exception message as the result.
                        dataCallback(_actionId, ex.Message, 1, keyId);
                    }
                }
            }) { IsBackground = true }.Start();

        }


        /// <summary>
        /// 发送http请求
        /// </summary>
        /// <param name="urlEnum">发送地址</param>
        /// <param name="_actionId">行为</param>
        /// <param name="paramString">参数</param>
        /// <param name="keyId">外部传入的回调代号</param>
        /// <param name="dataCallback"></param>
        public void SendHttp(HttpServiceUrlEnum urlEnum, String _actionId, Object param, string keyId, Action<string, string, int, string> dataCallback = null, short encryType = 0)
        {
            // Returns without starting a thread or calling back.
            if (info == null) return;

            if (dataCallback == null)
            {
                dataCallback = processDataCallback;
            }


            new Thread(() =>
            {
                lock (oLock)
                {
                    // Recorded before the try, so a failure below still leaves them describing
                    // this request.
                    lastUrl = urlEnum;
                    lastActionId = _actionId;
                    lastObject = param;
                    lastKeyId = keyId;
                    lastEncryType = encryType;

                    try
                    {
                        string url = urlList[(int)urlEnum];
                        if (!url.EndsWith("/"))
                        {
                            url += "/";
                        }
                        url = url + _actionId;

                        APPDebug.Log(url);
                        // Any URL containing "SetKey" makes the handler manager receive a "SetKey"
                        // event with code 0 before the key is actually sent.
                        if (url.Contains("SetKey"))
                        {
                            Singleton<IHandlerMgr>.getInstance().SendHttpHandler("SetKey", "", 0, "");
                        }

                        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                        req.ServicePoint.Expect100Continue = false;

                        // Reset on every POST. It is swapped for the stat key when "stat" appears
                        // anywhere after the first character of the lowercased URL.
                        info.protocolKey = "<PROTOCOL_KEY>";
                        if (url.ToLower().IndexOf("stat") > 0)
                        {
                            info.protocolKey = "<STAT_PROTOCOL_KEY>";
                        }
                        info.paramString = param.ToJson().Trim();
                        // Sign is the MD5 hex of these nine values joined with no separator. The
                        // JSON text is signed before packing, not the encrypted bytes, so changing
                        // the field order, the trimming or the JSON form changes the Sign.
                        string tmpStr = info.pid + info.mt + info.divideVersion + info.cpu + info.bios + info.sessionId + info.protocolVersion + info.paramString + info.protocolKey;

                        info.sign = tmpStr.HashToMD5Hex();
                        // Must come after info.sign is set, because the constructor copies the
                        // current sign into the header.
                        HttpMessage message = new HttpMessage(req, info, _actionId, keyId);
                        // The bytes depend on encryType. Mode 4 needs Modulus and Exponent from an
                        // earlier InitSession. A mode Encry does not handle yields null, and the
                        // Length read below then throws into the catch.
                        byte[] packData = message.PackData(info.paramString, encryType);
                        req.ContentType = "application/octet-stream";
                        req.ContentLength = packData.Length;
                        req.Method = "POST";
                        req.Timeout = 15000;

                        // The body is written and the stream closed before ReadMessage calls
                        // GetResponse; the response cannot be read while the request stream is
                        // open.
                        var reqStream = req.GetRequestStream();
                        reqStream.Write(packData, 0, packData.Length);
                        reqStream.Close();
                        // The reply goes to processDataCallback whatever dataCallback is. The
                        // given callback is used only in the catch below, when InitSession fails.
                        message.ReadMessage(req, processDataCallback);
                    }
                    catch (Exception ex)
                    {
                        if (ex != null)
                        {
                            // A failed InitSession goes to dataCallback, which defaults to
                            // processDataCallback and so retries. Other failures go straight to
                            // processDataCallback.
                            if ("InitSession" == _actionId)
                            {
                                dataCallback(_actionId, ex.Message, 1, keyId);                               
                            }
                            else
                            {                                
                                processDataCallback(_actionId, ex.Message, 1, keyId);
                            }
                        }
                    }
                }

            })
            { IsBackground = true }.Start();

        }

        /// <summary>
        /// Static count of InitSession failures in a row. A successful InitSession resets it, and
        /// so does any other reply whose code is not 1.
        /// </summary>
        static int initCount = 0;
        /// <summary>
        /// With a key given, it only stores the key for modes 3 and 6 and sends nothing. Without
        /// one, it stores a fresh 24-character key before the server has answered; KeyAccepted
        /// shows whether the server took it.
        /// </summary>
        public void SetKey(string key = null)
        {
            if (key != null)
            { 
                info.tripleDesKey = key;
            }
            else 
            { 
                info.tripleDesKey = ServiceBytesPwdHelper.Generate3DesKey();
               
                {
                    object s = new
                    {
                        Key = info.tripleDesKey
                    };
                   // Mode 4 RSA-packs the JSON holding the key. The keyId "NeedRelogin" marks the
                   // reply while reloginFlag is set, and processDataCallback uses it to send the
                   // sign-in notice.
                   SendHttp(HttpServiceUrlEnum.apiaccount, "SetKey", s, reloginFlag != 0 ? "NeedRelogin" : "",null,4);                   
                }
            }
           
        }
        /// <summary>
        /// Runs on a request thread that still holds oLock. Each SendHttp call made here starts a
        /// thread that waits until this request releases the lock, so nothing deadlocks, and the
        /// follow-up runs after this one.
        /// </summary>
        public void processDataCallback(string actionId, string resultStr, int resultCode, string keyId)
        {
            
            APPDebug.Log(">>指令("+ actionId + ")返回：" + resultStr);
            if ("InitSession" == actionId)
            {
                if (0 == resultCode)
                {                   
                    initCount = 0;
                    // Only these five keys are copied. A key missing from the reply leaves the old
                    // value, such as Modulus and Exponent from an earlier session.
                    Dictionary<string, object> objs = resultStr.ToJsonObject<Dictionary<string, object>>();
                    foreach (string key in objs.Keys)
                    {                        
                        
                        if (key == "SessionId")
                        {
                            info.sessionId = objs["SessionId"].ToString().Trim();
                        }
                        else if (key == "Modulus")
                            info.Modulus = objs["Modulus"].ToString().Trim();
                        else if (key == "Exponent")
                            info.Exponent = objs["Exponent"].ToString().Trim();
                        else if (key == "TerminalId")
                        {
                            info.TerminalId = objs["TerminalId"].ToString();
                        }
                        else if (key == "ForceVerifyId")
                        {
                            info.ForceVerifyId = objs["ForceVerifyId"].ToString();
                        }
                    }
                    // Cleared before the new key is sent, so it reads false until that key's
                    // SetKey reply arrives with code 0. An InitSession success returns here and is
                    // never forwarded to the handler manager.
                    KeyAccepted = false;
                    SetKey();
                    return;
                }
                else
                {
                    // The old value is compared before it is increased. Failures seen at counts 0
                    // to 3 retry, and the fifth failure in a row (count 4) resets the count and
                    // stops silently, so five attempts are made in all.
                    if (initCount++ > 3)
                    {
                        initCount = 0;
                        return;
                    }
                    // The retry passes no callback, so its failure comes back here and the count
                    // goes on.
                    SendHttp(HttpServiceUrlEnum.apiaccount, "InitSession", new
                    {
                        AccountId = ""
                    }, "",null,0);
                }
            }
            else
            {
                // Code 1 covers both the failures set by the catch blocks and a server ResultCode
                // of 1, which arrives with an empty result. Either way the handler manager hears
                // of the failure first.
                if (resultCode == 1)
                {
                    saveUrl = lastUrl;
                    saveEncryType = lastEncryType;
                    saveActionId = lastActionId;
                    saveKeyId = lastKeyId;
                    saveObject = lastObject;
                    Singleton<IHandlerMgr>.getInstance().SendHttpHandler(actionId, resultStr, resultCode, keyId);
                    // The session is lost: a new one, after which NeedRelogin signs in again.
                    if (reloginFlag == 0 && info.sessionId.Length > 0)
                    {
                        // Only one relogin round at a time, and only once a session id exists.
                        // Failures before the first InitSession succeeds, or while the flag is
                        // already 1, start nothing new.
                        reloginFlag = 1;
                        SendHttp(HttpServiceUrlEnum.apiaccount, "InitSession", new { AccountId = "" }, "", null, 0);
                    }
                    return;
                }
                initCount = 0;
                // Only a SetKey reply with code 0 sets it; once true, it stays true until the next
                // successful InitSession clears it.
                KeyAccepted |= "SetKey" == actionId && resultCode == 0;
                // A new session signs in again once its key is accepted, so the sign-in is sent with that key.
                if ("SetKey" == actionId && keyId == "NeedRelogin")
                {
                    reloginFlag = 0;
                    // This reply is forwarded as "NeedRelogin" in place of "SetKey", and the flag
                    // is cleared.
                    Singleton<IHandlerMgr>.getInstance().SendHttpHandler("NeedRelogin", resultStr, resultCode, keyId);
                    return;
                }
                // Every other reply is forwarded unchanged, and the relogin flag is cleared.
                reloginFlag = 0;
                Singleton<IHandlerMgr>.getInstance().SendHttpHandler(actionId, resultStr, resultCode, keyId);
            }
        }

    }

    /// <summary>
    /// Built once per request. The constructor writes the headers from the shared info, PackData
    /// encodes the body, and ReadMessage blocks for the response, decodes it and calls back.
    /// </summary>
    public class HttpMessage
    {
        private EDA_Frame.HttpClient.HttpClientInfo httpInfo;
        private string actionId;
        private string keyId;
        public HttpMessage(System.Net.HttpWebRequest req, EDA_Frame.HttpClient.HttpClientInfo info, string _actionId, string _keyId)
        {
            // With null info no headers are added and no fields are set.
            if (null == info) return;
            actionId = _actionId;
            keyId = _keyId;
            httpInfo = info;
            //增加消息头
            req.Headers.Add("PID", info.pid);
            req.Headers.Add("MT", info.mt);
            // Five values go through HeaderEscape; PID, MT, TerminalId and Sign are added as they
            // are.
            req.Headers.Add("DivideVersion", info.divideVersion.HeaderEscape());
            req.Headers.Add("BIOS", info.bios.HeaderEscape());
            req.Headers.Add("CPU", info.cpu.HeaderEscape());
            req.Headers.Add("SessionId", info.sessionId.HeaderEscape());
            req.Headers.Add("ProtocolVersion", info.protocolVersion.HeaderEscape());
            req.Headers.Add("TerminalId", info.TerminalId);       
            req.Headers.Add("Sign", info.sign);
        }

        public byte[] PackData(string paramString, short encryType = 0)
        {
            // Keys are read from the shared info at packing time, not when the message was built.
            return ServiceBytesPwdHelper.Encry(paramString, encryType, httpInfo);
        }

        public void ReadMessage(HttpWebRequest req, Action<string, string, int, string> processDataCallback)
        {
            StringBuilder log = new StringBuilder();
            HttpWebResponse webResponse = null;
            Stream returnStream = null;
            System.IO.MemoryStream memoryStream = null;
            try
            {
                log.AppendFormat("请求时间:{0:yyyy-MM-dd HH:mm:ss.fff}{1}", DateTime.Now, Environment.NewLine);

                // Blocks until the response or the timeout. A timeout or an error status throws,
                // and the exception passes through the catch below to the sender's catch.
                webResponse = (HttpWebResponse)req.GetResponse();

                returnStream = webResponse.GetResponseStream();

                // The server's result travels in headers, not the HTTP status; ResultCode 0 means
                // the body holds data in the BodyEncryptType mode.
                int resultCode = webResponse.Headers.Get("ResultCode").ToInt32(); //服务器包体处理返回的结果
                int bodyEncrytType = webResponse.Headers.Get("BodyEncryptType").ToInt32(); //包体加密方式

                log.AppendFormat("请求结束时间:{0:yyyy-MM-dd HH:mm:ss.fff}{1}", DateTime.Now, Environment.NewLine);
                log.AppendFormat("PackageResultCode={0}{1}", resultCode, Environment.NewLine);
                log.AppendFormat("ResultMessage={0}{1}", System.Web.HttpUtility.UrlDecode(webResponse.Headers.Get("ResultMessage")), Environment.NewLine);

                log.AppendFormat("BodyEncryptType={0}{1}", bodyEncrytType, Environment.NewLine);


                memoryStream = new System.IO.MemoryStream();
                byte[] buffer = new byte[255];
                // Copies the body in 255-byte chunks until Read returns 0, since a read may return
                // fewer bytes than asked. A 600-byte body reads as 255, 255, 90, then 0.
                int read = returnStream.Read(buffer, 0, buffer.Length);
                while (read > 0)
                {
                    memoryStream.Write(buffer, 0, read);
                    read = returnStream.Read(buffer, 0, buffer.Length);
                }
                buffer = memoryStream.ToArray();

                string decryStr = string.Empty;
                // Decoded only for ResultCode 0 with a non-empty body; otherwise the callback gets
                // an empty string.
                if (resultCode == 0 && buffer != null && buffer.Length > 0)
                {
                    decryStr = ServiceBytesPwdHelper.Decrypt(buffer, (short)bodyEncrytType, httpInfo);
                    log.AppendFormat("请求返回值={1}{0}{1}", decryStr, Environment.NewLine);
                }

                // The callback runs inside the try. An exception it throws is rethrown too, and
                // SendHttp then reports it as a code 1 failure for the same action.
                processDataCallback(actionId, decryStr, resultCode, keyId);
            }
            catch (Exception ex)
            {
                throw ex;
            }
          
            finally
            {
                // Closed in the reverse order of opening, even when reading or the callback
                // throws.
                if (memoryStream != null)
                    memoryStream.Close();
                if (returnStream != null)
                    returnStream.Close();
                if (webResponse != null)
                    webResponse.Close();
            }

        }
    }

    #region 消息加解密类
    /// <summary>
    /// Maps a mode number to a body encoding: 0 is plain UTF-8, 1 gzip, 6 Triple DES with the
    /// session key, 3 Triple DES then gzip, 5 Triple DES with the fixed special key. Only encoding
    /// has 4 (RSA) and 7 (special-key Triple DES then gzip).
    /// </summary>
    public class ServiceBytesPwdHelper
    {
        public static string Decrypt(byte[] repArr, short encryType, EDA_Frame.HttpClient.HttpClientInfo info)
        {
            string repStr = string.Empty;
            // An unhandled mode, including 4 and 7, returns an empty string.
            switch (encryType)
            {
                case 0://二进制不使用加密  测试API数据发布使用，正式不开放
                    repStr = Encoding.UTF8.GetString(repArr);
                    break;
                case 1://zip加密 
                    repStr = CommonUtility.GZipUtility.DeCompressStringFromArray(repArr);
                    break;
                case 6://3des加密
                    repStr = Encoding.UTF8.GetString(CryptographyUtility.TripleDesDecrypt(info.tripleDesKey, null, repArr, Encoding.UTF8));
                    break;
                case 3://先3des后gzip压缩
                    // Mode 3 undoes Encry in reverse: gunzip first, then decrypt.
                    byte[] gzipDecBuff = CommonUtility.GZipUtility.DeCompress(repArr);
                    byte[] tripleDesDecBuff = CommonUtility.CryptographyUtility.TripleDesDecrypt(info.tripleDesKey, null, gzipDecBuff, Encoding.UTF8);
                    repStr = Encoding.UTF8.GetString(tripleDesDecBuff);
                    break;
                case 5://3des特殊key加解密
                    // Any NUL characters are removed from the mode 5 text.
                    repStr = Encoding.UTF8.GetString(CryptographyUtility.TripleDesDecrypt(info.speTripleDesKey, null, repArr, Encoding.UTF8)).Replace("\0", string.Empty);
                    break;
            }
            return repStr;
        }

        /// <summary>
        /// The same mapping, reading keys from WebSocketClientInfo. The hub clients call it only
        /// with mode 0, so for them it is a plain UTF-8 decode.
        /// </summary>
        public static string Decrypt(byte[] repArr, short encryType, EDA_Frame.WebSocket.WebSocketClientInfo info)
        {
            string repStr = string.Empty;
            switch (encryType)
            {
                case 0://二进制不使用加密  测试API数据发布使用，正式不开放
                    repStr = Encoding.UTF8.GetString(repArr);
                    break;
                case 1://zip加密 
                    repStr = CommonUtility.GZipUtility.DeCompressStringFromArray(repArr);
                    break;
                case 6://3des加密
                    repStr = Encoding.UTF8.GetString(CryptographyUtility.TripleDesDecrypt(info.tripleDesKey, null, repArr, Encoding.UTF8));
                    break;
                case 3://先3des后gzip压缩
                    byte[] gzipDecBuff = CommonUtility.GZipUtility.DeCompress(repArr);
                    byte[] tripleDesDecBuff = CommonUtility.CryptographyUtility.TripleDesDecrypt(info.tripleDesKey, null, gzipDecBuff, Encoding.UTF8);
                    repStr = Encoding.UTF8.GetString(tripleDesDecBuff);
                    break;
                case 5://3des特殊key加解密
                    repStr = Encoding.UTF8.GetString(CryptographyUtility.TripleDesDecrypt(info.speTripleDesKey, null, repArr, Encoding.UTF8)).Replace("\0", string.Empty);
                    break;
            }
            return repStr;
        }

        /// <summary>
        /// Encodes UTF-8 text in the given mode using ECB with no IV for every Triple DES case. An
        /// unhandled mode returns null.
        /// </summary>
        public static byte[] Encry(string paramString, short encryType, EDA_Frame.HttpClient.HttpClientInfo info)
        {
            byte[] packData = null; byte[] paramBytes = Encoding.UTF8.GetBytes(paramString);
            switch (encryType)
            {
                case 0://二进制不使用加密  测试API数据发布使用，正式不开放
                    packData = paramBytes;
                    break;
                case 1://zip加密
                    packData = CommonUtility.GZipUtility.Compress(paramBytes);
                    break;
                case 6://3des加密
                    packData = CommonUtility.CryptographyUtility.TripleDesEncrypt(info.tripleDesKey, null, paramBytes, Encoding.UTF8, System.Security.Cryptography.CipherMode.ECB);
                    break;
                case 3://先3des再gzip压缩
                    packData = CommonUtility.GZipUtility.Compress(CommonUtility.CryptographyUtility.TripleDesEncrypt(info.tripleDesKey, null, paramBytes, Encoding.UTF8, System.Security.Cryptography.CipherMode.ECB));
                    break;
                case 4://rsa
                    // RSA uses Modulus and Exponent from the InitSession reply, so mode 4 only
                    // works after a successful InitSession.
                    packData = CryptographyUtility.RsaEncryptByParameters(paramString, info.Modulus, info.Exponent);
                    break;
                case 5://3des特殊key加解密
                    packData = CommonUtility.CryptographyUtility.TripleDesEncrypt(info.speTripleDesKey, null, paramBytes, Encoding.UTF8, System.Security.Cryptography.CipherMode.ECB);
                    break;
                case 7://zip&3des特殊key加解密
                    packData = CommonUtility.GZipUtility.Compress(CommonUtility.CryptographyUtility.TripleDesEncrypt(info.speTripleDesKey, null, paramBytes, Encoding.UTF8, System.Security.Cryptography.CipherMode.ECB));
                    break;
            }
            return packData;
        }

        /// <summary>
        /// The same mapping for raw bytes. Mode 4 turns the bytes back into UTF-8 text first,
        /// because the RSA helper takes a string.
        /// </summary>
        public static byte[] Encry(byte[] paramString, short encryType, EDA_Frame.HttpClient.HttpClientInfo info)
        {
            byte[] packData = null; byte[] paramBytes = paramString;
            switch (encryType)
            {
                case 0://二进制不使用加密  测试API数据发布使用，正式不开放
                    packData = paramBytes;
                    break;
                case 1://zip加密
                    packData = CommonUtility.GZipUtility.Compress(paramBytes);
                    break;
                case 6://3des加密
                    packData = CommonUtility.CryptographyUtility.TripleDesEncrypt(info.tripleDesKey, null, paramBytes, Encoding.UTF8, System.Security.Cryptography.CipherMode.ECB);
                    break;
                case 3://先3des再gzip压缩
                    packData = CommonUtility.GZipUtility.Compress(CommonUtility.CryptographyUtility.TripleDesEncrypt(info.tripleDesKey, null, paramBytes, Encoding.UTF8, System.Security.Cryptography.CipherMode.ECB));
                    break;
                case 4://rsa
                    packData = CryptographyUtility.RsaEncryptByParameters(Encoding.UTF8.GetString(paramString), info.Modulus, info.Exponent);
                    break;
                case 5://3des特殊key加解密
                    packData = CommonUtility.CryptographyUtility.TripleDesEncrypt(info.speTripleDesKey, null, paramBytes, Encoding.UTF8, System.Security.Cryptography.CipherMode.ECB);
                    break;
               
                case 7://zip&3des特殊key加解密
                    packData = CommonUtility.GZipUtility.Compress(CommonUtility.CryptographyUtility.TripleDesEncrypt(info.speTripleDesKey, null, paramBytes, Encoding.UTF8, System.Security.Cryptography.CipherMode.ECB));
                    break;
            }
            return packData;
        }

        /// <summary>
        /// Builds a 24-character key from RandomNumberGenerator. Each character is 48 + byte % 79,
        /// in the range '0' (48) to '~' (126); a byte of 200 gives 200 % 79 = 42, which is 90, 'Z'.
        /// None of these is whitespace, so Trim keeps all 24.
        /// </summary>
        public static string Generate3DesKey()
        {
            StringBuilder sb = new StringBuilder();
            using (var random = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                byte[] randomByte = new byte[1];
                for (int num = 0; num < 24; num++)
                {
                    random.GetBytes(randomByte);
                    char ch = (char)(48 + randomByte[0] % 79);//随机生成这种类型的数字[48,126]
                    sb.Append(ch);
                }
            }
            return sb.ToString().Trim();
        }
    }
    #endregion
}
