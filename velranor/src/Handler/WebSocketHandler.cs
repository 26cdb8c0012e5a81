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
        /// <summary>
        /// Notice types (WebSocketLoginNoticeInfo.noticetype) beside 1, the WeChat scan.
        /// </summary>
        public const long FriendRequest = 2;
        public const long FriendAnswered = 3;

        public override void InitHandler()
        {
            RegisterHandler(HttpNoticeCmd.WxLoginNotice, WxLoginNotice);
            RegisterHandler(HttpNoticeCmd.LoginNotice, Notice);
            RegisterHandler(HttpNoticeCmd.ReceiveMsg, Notice);
            RegisterHandler(HttpNoticeCmd.GetOutlineMsg, Notice);
        }

        /// <summary>
        /// A notice of the notice hub, told now or kept for the user while away.
        /// </summary>
        void Notice(object o, int resultCode, string keyId)
        {
            WebSocketLoginNoticeInfo notice = JsonHelper.FromJSON<WebSocketLoginNoticeInfo>(o.ToString());
            switch (notice.noticetype)
            {
                case FriendRequest:
                    Global.GetCtr<ContactMgrCtr>().NewFriendList20004();
                    break;
                case FriendAnswered:
                    Global.GetCtr<ContactMgrCtr>().setChangePageFlag(1);
                    Global.GetCtr<ContactMgrCtr>().GetContactList20001();
                    break;
            }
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
