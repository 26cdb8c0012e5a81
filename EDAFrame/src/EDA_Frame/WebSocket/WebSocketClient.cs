/*
 * Keeps a SignalR hub connection open for notices and hands every message to the handler manager
 * with code 0, the same call HTTP replies go through. InitWebSocketClientInfo fills the shared
 * WebSocketClientInfo and starts a background connect. Each connect builds a new HubConnection,
 * adds headers through WebSocketMessage, subscribes to three hub events and starts. When the
 * connection drops, StateChange closes it and connects again unless setExitFlag has set a non-zero
 * flag.
 */
using velranor.Manager;
using EDA_Frame.HttpClient;
using CommonUtility.Extension;
using Microsoft.AspNet.SignalR.Client;
using System;
using System.Text;
using Newtonsoft.Json;
using Microsoft.AspNet.SignalR.Client.Transports;
using Microsoft.AspNet.SignalR.Client.Http;

namespace EDA_Frame.WebSocket
{
    /// <summary>
    /// Field set for the hub clients. ServiceBytesPwdHelper has a Decrypt overload that reads its
    /// keys.
    /// </summary>
    public class WebSocketClientInfo
    {
        public string pid;
        public string mt;
        public string divideVersion;
        public string cpu;
        public string bios;
        public string sessionId;
        public string protocolVersion;
        public string userId;
        public string paramString;
        public string protocolKey;
        public string sign;
        public string tripleDesKey;
        public string speTripleDesKey;
        public string TerminalId;
        public string Exponent;
        public string Modulus;
    }

    public class WebSocketClient : Singleton<WebSocketClient>
    {
        private WebSocketClientInfo info = new WebSocketClientInfo();
        /// <summary>
        /// Static, so all instances share it. closeWebSocket sets it to null and each connect
        /// replaces it.
        /// </summary>
        public static HubConnection Connection { get; set; }
        private static IHubProxy HubProxy { get; set; }
        /// <summary>
        /// Only the first entry is used.
        /// </summary>
        public string[] serverUrlList = new string[] { "http://socket.eda-notice.example/" };
        private System.Threading.Thread th_Connect;
        /// <summary>
        /// Non-zero stops StateChange from reconnecting.
        /// </summary>
        private int exitFlag = 0;

        public void InitWebSocketClientInfo(string strPid, string strMT, string strServiceVer, string strVer, string strUserId, string sessionId)
        {
            info.pid = strPid.Trim();
            info.mt = strMT.Trim();
            info.divideVersion = strVer.Trim();
            info.protocolVersion = strServiceVer.Trim();
            info.userId = strUserId.Trim();
            info.cpu = MachineInfo.cpuId().Trim();
            info.bios = MachineInfo.biosId().Trim();
            info.sessionId = sessionId.Trim();
            info.TerminalId = string.Empty;
            info.protocolKey = "YOUR_PROTOCOL_KEY";
            // Sign is the MD5 hex of pid, mt, divideVersion, userId, protocolVersion and
            // protocolKey; unlike the HTTP sign it leaves out cpu, bios and the session id. It is
            // set before connectAsync because the header copies it. The try catches only what
            // connectAsync throws before its first await.
            System.Threading.Thread th_Connect = new System.Threading.Thread(() =>
            {
                try
                {
                    string tmpParamString = info.pid + info.mt + info.divideVersion + info.userId + info.protocolVersion + info.protocolKey;
                    info.sign = tmpParamString.HashToMD5Hex();
                    connectAsync();
                }
                catch (Exception e)
                {
                    APPDebug.Log(e.ToString());
                }
            });
            th_Connect.IsBackground = true;
            th_Connect.Start();
        }

        /// <summary>
        /// Reacts only to Disconnected. It stops any reconnect thread it started before, closes the
        /// old connection, then connects again on a new background thread with a fresh sign.
        /// </summary>
        private void StateChange(StateChange state)
        {
            if (state.NewState != ConnectionState.Disconnected) return;
            if (exitFlag != 0) return;
            // 如果还存在一个重连接线程，则停掉它
            if (th_Connect != null && th_Connect.IsAlive)
            {
                th_Connect.Abort();
            }
            closeWebSocket();
            th_Connect = new System.Threading.Thread(() =>
            {
                try
                {
                    string tmpParamString = info.pid + info.mt + info.divideVersion + info.userId + info.protocolVersion + info.protocolKey;
                    info.sign = tmpParamString.HashToMD5Hex();
                    connectAsync();
                }
                catch (Exception e)
                {
                    APPDebug.Log(e.ToString());
                }
            });
            th_Connect.IsBackground = true;
            th_Connect.Start();
        }

        /// <summary>
        /// A new HubConnection each time, so event handlers and headers are attached to the new
        /// object. Headers must be added before Start.
        /// </summary>
        private async void connectAsync()
        {
            Connection = new HubConnection(serverUrlList[0]);
            new WebSocketMessage(Connection, info);
            Connection.StateChanged += StateChange;
            HubProxy = Connection.CreateHubProxy("NoticeHubService");
            HubProxy.On<string>("LoginNotice", (msg) =>
            {
                // Mode 0 turns the text into UTF-8 bytes and back again, so data equals msg.
                string data = ServiceBytesPwdHelper.Decrypt(Encoding.UTF8.GetBytes(msg), 0, info);
                RecvMsg("LoginNotice", data);
            });
            HubProxy.On<string>("ReceiveMsg", (msg) =>
            {
                string data = ServiceBytesPwdHelper.Decrypt(Encoding.UTF8.GetBytes(msg), 0, info);
                RecvMsg("ReceiveMsg", data);
            });
            HubProxy.On<string>("GetOutlineMsg", (msg) =>
            {
                string data = ServiceBytesPwdHelper.Decrypt(Encoding.UTF8.GetBytes(msg), 0, info);
                RecvMsg("GetOutlineMsg", data);
            });
            try
            {
                await Connection.Start();
                // Asks the hub for GetOutlineMsg once per successful start.
                await HubProxy.Invoke("GetOutlineMsg");
            }
            catch (Exception e)
            {
                APPDebug.Log(e.ToString());
            }
        }

        /// <summary>
        /// Forwards with code 0 and an empty key, so handlers tell these apart from HTTP replies
        /// only by cmdId.
        /// </summary>
        private static void RecvMsg(string cmdId, string message)
        {
            Singleton<IHandlerMgr>.getInstance().SendHttpHandler(cmdId, message, 0, string.Empty);
        }

        /// <summary>
        /// Stops the connection and clears the static reference; the next connectAsync creates a
        /// new one.
        /// </summary>
        public void closeWebSocket()
        {
            if (Connection != null)
            {
                Connection.Stop();
                Connection = null;
            }
        }
        
        /// <summary>
        /// Set it to non-zero before closing on exit, so the Disconnected event that follows does
        /// not start a reconnect.
        /// </summary>
        public void setExitFlag(int Flag)
        {
            exitFlag = Flag;
        }
    }

    /// <summary>
    /// Used only for what its constructor does to the connection; connectAsync does not keep the
    /// object.
    /// </summary>
    public class WebSocketMessage
    {
        private WebSocketClientInfo webInfo;
        public WebSocketMessage(HubConnection con, WebSocketClientInfo info)
        {
            if (info == null)
            {
                return;
            }
            webInfo = info;

            // Seven headers, which take effect only when added before Connection.Start.
            con.Headers.Add("PID", info.pid);
            con.Headers.Add("MT", info.mt);
            con.Headers.Add("DivideVersion", info.divideVersion.HeaderEscape());
            con.Headers.Add("SessionId", info.sessionId.HeaderEscape());
            con.Headers.Add("ProtocolVersion", info.protocolVersion.HeaderEscape());
            con.Headers.Add("UserId", info.userId);
            con.Headers.Add("Sign", info.sign);
        }
        /// <summary>
        /// Stores info without touching any connection.
        /// </summary>
        public WebSocketMessage(WebSocketClientInfo info)
        {
            if (info == null)
            {
                return;
            }
            webInfo = info;
        }
    }

}
