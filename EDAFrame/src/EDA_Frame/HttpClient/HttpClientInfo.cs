/*
 * Plain data holders with public fields and no logic. HttpClientInfo is the mutable state that
 * HttpClient fills and HttpMessage and ServiceBytesPwdHelper read: identity values, the session
 * values from InitSession, the two Triple DES keys, and the current request's JSON body, protocol
 * key and sign. HttpProxy groups proxy settings.
 */
using CommonUtility;

namespace EDA_Frame.HttpClient
{
    public class HttpProxy
    {
        public bool startProxy;
        public string proxyIP = string.Empty;
        public string port = string.Empty;
        public string userName = string.Empty;
        public string password = string.Empty;
        public string region=string.Empty;
    }

    public class HttpClientInfo
    {
        public string pid;
        public string mt;
        public string divideVersion;
        public string cpu;
        public string bios;
        public string sessionId;
        public string protocolVersion;
        public string paramString;
        public string protocolKey;
        public string sign;
        public string tripleDesKey;
        public string speTripleDesKey;
        public string OrderSerial;
        public string OrderSign;
        public string Modulus;
        public string Exponent;
        public string TerminalId;
        public string ForceVerifyId;
    }
}
