using EDA_Frame.HttpClient;
using EDA_Frame.WebSocket;
using velranor.Controller;
using velranor.Model;

namespace velranor.Handler
{
    /// <summary>
    /// Routes the account replies (sign-in on both clients, profile, sign-out, password, avatar,
    /// WeChat code) to UserLoginCtr, and the old client's request to sign in again. A sign-in
    /// connects the notice hub, a sign-out leaves it, a WeChat code waits for its scan on the
    /// WeChat hub.
    /// </summary>
    class UserLoginHandler : BaseHandler
    {
        public override void InitHandler()
        {
            RegisterHandler(HttpAccountCmd.Login, Login);
            RegisterHandler(NewHttpsAccountCmd.login, NewLogin);
            RegisterHandler(NewHttpsAccountCmd.wxlogin, NewLogin);
            RegisterHandler(HttpAccountCmd.GetUserInfo, GetUserInfo);
            RegisterHandler(HttpAccountCmd.Cancel, Cancel);
            RegisterHandler(HttpAccountCmd.ChangePassWord, ChangePassWord);
            RegisterHandler(HttpAccountCmd.UploadFaceicon, UploadFaceicon);
            RegisterHandler(HttpAccountCmd.WxWebGetCode, WxWebGetCode);
            RegisterHandler(HttpNoticeCmd.NeedRelogin, NeedRelogin);
        }

        void Login(object o, int resultCode, string keyId)
        {
            Global.GetCtr<UserLoginCtr>().Login_Result(resultCode, JsonHelper.FromJSON<UserData>(o.ToString()));
            if (resultCode == 0 && Global.UserData.isLogin)
            {
                string userId = Global.UserData.userid.ToString();
                string sessionId = Global.UserData.sessionId;
                // The market resources the user bought or uploaded, which decide what the EDA
                // plug-in may fetch, and the user's companies (the current one) come with the user.
                Global.GetCtr<MarketCtl>().GetBuyedResource14003();
                Global.GetCtr<MarketCtl>().GetUploadResource14005();
                Global.GetCtr<CompanyMgrCtr>().GetCompanyList14104();
                // The hub connection of an earlier sign-in goes first, without reconnecting; stopping
                // it waits on the hub, so this is left off the reply's thread.
                new System.Threading.Thread(() =>
                {
                    WebSocketClient.getInstance().setExitFlag(1);
                    WebSocketClient.getInstance().closeWebSocket();
                    WebSocketClient.getInstance().setExitFlag(0);
                    WebSocketClient.getInstance().InitWebSocketClientInfo(Global.GetAppPid(), Global.GetAppMT(), Global.GetServiceAgreementVer(), Global.GetAppVersion(), userId, sessionId);
                }) { IsBackground = true }.Start();
            }
        }

        void NewLogin(object o, int resultCode, string keyId)
        {
            Global.GetCtr<UserLoginCtr>().Login_Result(resultCode, JsonHelper.FromJSON<NewHttps_Return>(o.ToString()));
        }

        void GetUserInfo(object o, int resultCode, string keyId)
        {
            Global.GetCtr<UserLoginCtr>().GetUserInfo_Result(JsonHelper.FromJSON<UserInfo>(o.ToString()), resultCode, keyId);
        }

        void Cancel(object o, int resultCode, string keyId)
        {
            Global.GetCtr<UserLoginCtr>().ExitLogin_Result(resultCode);
            if (resultCode == 0)
            {
                // The market resources the user bought or uploaded, which decide what the EDA
                // plug-in may fetch, go with the user.
                Global.GetCtr<MarketCtl>().buyedFileList.Clear();
                Global.GetCtr<MarketCtl>().uploadFileList.Clear();
                // Stopping the hub connection waits on the hub, so it is left off this reply's thread.
                new System.Threading.Thread(WebSocketClient.getInstance().closeWebSocket) { IsBackground = true }.Start();
            }
        }

        void ChangePassWord(object o, int resultCode, string keyId)
        {
            Global.GetCtr<UserLoginCtr>().ChangePassWord_Result(resultCode);
        }

        void UploadFaceicon(object o, int resultCode, string keyId)
        {
            Global.GetCtr<UserLoginCtr>().UploadFaceicon_Result(resultCode, JsonHelper.FromJSON<UploadFaceiconResult>(o.ToString()));
        }

        void WxWebGetCode(object o, int resultCode, string keyId)
        {
            WxWebGetCodeInfo info = JsonHelper.FromJSON<WxWebGetCodeInfo>(o.ToString());
            if (resultCode == 0)
            {
                WxHubServiceClient.getInstance().InitWxHubServiceClientInfo(Global.GetAppPid(), Global.GetAppMT(), Global.GetServiceAgreementVer(), Global.GetAppVersion(), info.code, HttpClient.getInstance().SessionId);
            }
            Global.GetCtr<UserLoginCtr>().WxWebGetCode_Result(info, resultCode, keyId);
        }

        void NeedRelogin(object o, int resultCode, string keyId)
        {
            Global.GetCtr<UserLoginCtr>().NeedRelogin();
        }
    }
}
