/*
 * Reads the reply to a configured HttpWebRequest and hands it to a callback, and encodes request
 * bodies as UTF-8. Each callback call echoes back the action and key strings stored at
 * construction, so replies can be matched to requests. A successful reply is reported with the
 * server's ResultCode header as its code. An HTTP error reply is reported with its status code
 * instead, and a failure with no response is rethrown to the caller.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Web;
using CommonUtility.Extension;

namespace EDA_Frame.NewHttpClient
{
    public class NewHttpMessage
    {
        private HttpClientInfo httpInfo;
        private string actionId;
        private string keyId;
        /// <summary>
        /// If info is null the constructor returns before any field is set, so actionId and keyId
        /// stay null and the callback receives nulls.
        /// </summary>
        public NewHttpMessage(HttpWebRequest req, HttpClientInfo info, string _actionId, string _keyId)
        {
            if (null == info) return;            
            httpInfo = info;
            actionId = _actionId;
            keyId = _keyId;
        }

        /// <summary>
        /// The caller uses the length of the returned array as ContentLength.
        /// </summary>
        public byte[] PackData(string paramString, short encryType = 0)
        {
            return Encoding.UTF8.GetBytes(paramString);
        }

        public void ReadMessage(HttpWebRequest req, Action<string, string, int, string> processDataCallback)
        {
            StringBuilder log = new StringBuilder();
            HttpWebResponse webResponse = null;
            Stream returnStream = null;
            System.IO.MemoryStream memoryStream = null;
            int resultCode = 0;
            try
            {
                log.AppendFormat("请求时间:{0:yyyy-MM-dd HH:mm:ss.fff}{1}", DateTime.Now, Environment.NewLine);

                // GetResponse throws WebException for error statuses such as 404 or 500, which
                // moves control to the catch block.
                webResponse = (HttpWebResponse)req.GetResponse();

                returnStream = webResponse.GetResponseStream();

                // This header value, not the HTTP status, becomes the code given to the callback
                // on success.
                resultCode = webResponse.Headers.Get("ResultCode").ToInt32(); //服务器包体处理返回的结果
                int bodyEncrytType = webResponse.Headers.Get("BodyEncryptType").ToInt32(); //包体加密方式

                log.AppendFormat("请求结束时间:{0:yyyy-MM-dd HH:mm:ss.fff}{1}", DateTime.Now, Environment.NewLine);
                log.AppendFormat("PackageResultCode={0}{1}", resultCode, Environment.NewLine);
                log.AppendFormat("ResultMessage={0}{1}", System.Web.HttpUtility.UrlDecode(webResponse.Headers.Get("ResultMessage")), Environment.NewLine);

                log.AppendFormat("BodyEncryptType={0}{1}", bodyEncrytType, Environment.NewLine);


                memoryStream = new System.IO.MemoryStream();
                byte[] buffer = new byte[255];
                // Copies the body in chunks of at most 255 bytes until Read returns 0; for
                // example, a 600-byte body can arrive as 255, 255 and 90 bytes.
                int read = returnStream.Read(buffer, 0, buffer.Length);
                while (read > 0)
                {
                    memoryStream.Write(buffer, 0, read);
                    read = returnStream.Read(buffer, 0, buffer.Length);
                }
                buffer = memoryStream.ToArray();

                string decryStr =Encoding.UTF8.GetString(buffer);
                Console.WriteLine(decryStr);

                // The arguments are action id, body, code and key id; the client passes path as
                // the action id and command as the key id.
                processDataCallback(actionId, decryStr, resultCode, keyId);
            }
            catch (WebException ex)
            {
                // When a response exists, its HTTP status replaces ResultCode, so a 500 reply
                // reaches the callback as code 500 with the error body; otherwise the exception
                // propagates.
                if (ex.Response != null)
                {
                    using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                    {
                        // 可以通过 response.StatusCode 获取状态码
                        Console.WriteLine($"服务器返回状态码：{(int)response.StatusCode} {response.StatusDescription}");

                        // 读取响应流
                        using (Stream errorResponseStream = response.GetResponseStream())
                        {
                            using (StreamReader reader = new StreamReader(errorResponseStream, Encoding.UTF8))
                            {
                                string errorContent = reader.ReadToEnd();
                                Console.WriteLine("服务器返回的详细错误信息：");
                                Console.WriteLine(errorContent);

                                processDataCallback(actionId, errorContent, (int)response.StatusCode, keyId);
                            }
                        }
                    }
                }
                else
                {
                    // 没有响应，可能是服务器未响应或者网络错误
                    throw ex;
                }
            }
            finally
            {
                // On the WebException path these three are still null, so only the objects of a
                // successful read are closed here.
                if (memoryStream != null)
                    memoryStream.Close();
                if (returnStream != null)
                    returnStream.Close();
                if (webResponse != null)
                    webResponse.Close();
            }

        }
    }
}
