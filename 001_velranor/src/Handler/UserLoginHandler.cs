using velranor.Controller;
using velranor.Model;

namespace velranor.Handler
{
    /// <summary>
    /// Routes the account replies (sign-in on both clients, profile, sign-out, password, avatar,
    /// WeChat code) to UserLoginCtr, and the old client's request to sign in again.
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
            Global.GetCtr<UserLoginCtr>().WxWebGetCode_Result(JsonHelper.FromJSON<WxWebGetCodeInfo>(o.ToString()), resultCode, keyId);
        }

        void NeedRelogin(object o, int resultCode, string keyId)
        {
            Global.GetCtr<UserLoginCtr>().NeedRelogin();
        }
    }
}
