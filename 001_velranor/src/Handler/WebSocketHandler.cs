using EDA_Frame.HttpClient;
using velranor.Controller;
using velranor.Manager;
using velranor.Model;

namespace velranor.Handler
{
    /// <summary>
    /// Routes what the notice hubs pass on to the controllers of their messages. A WeChat scan
    /// (WxLoginNotice) signs a registered user in on the session it brings, and hands an
    /// unregistered one to the WeChat page for registration.
    /// </summary>
    class WebSocketHandler : BaseHandler
    {
        public override void InitHandler()
        {
            RegisterHandler(HttpNoticeCmd.WxLoginNotice, WxLoginNotice);
        }

        void WxLoginNotice(object o, int resultCode, string keyId)
        {
            WechatLoginNoticeInfo notice = JsonHelper.FromJSON<WechatLoginNoticeInfo>(o.ToString());
            WxGetAccessTokenInfo wx = notice.data;
            if (notice.code != 200 || !wx.alreadyregister)
            {
                Global.SendViewCmd(ViewCmd.WxGetCode, (int)notice.code, wx);
                return;
            }
            HttpClient.getInstance().SetSession(wx.sessionid);
            HttpClient.getInstance().SetKey(wx.tripleDesKey);
            var info = new UserInfo
            {
                nickname = wx.userInfo.nickname,
                faceicon = wx.userInfo.faceicon,
                phonecountrycode = wx.userInfo.phonecountrycode,
                phonenumber = wx.userInfo.phonenumber
            };
            // The scan's user arrives as the old client's sign-in reply, then signs in on the new.
            IHandlerMgr.getInstance().SendHttpHandler(HttpAccountCmd.Login.ToString(), JsonHelper.ToJSON(new { userid = wx.userInfo.userid, sessionId = wx.sessionid, userInfo = info }), 0, string.Empty);
            Global.GetCtr<UserLoginCtr>().wxlogin(wx.sessionid);
        }
    }
}
