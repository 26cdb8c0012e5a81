/*
 * Each account reply arrives as (text, result code, keyId) through the cloud overload of
 * RegisterHandler and is forwarded without keyId. The availability checks, SendVerifyCode and
 * ResetPassword read only resultCode and ignore the body, so a null or empty body makes no
 * difference to them; Register, RegisterWithWx and CheckVerifyCode also parse the body.
 */
using velranor.Controller;
using velranor.Model;

namespace velranor.Handler
{
    /// <summary>
    /// Routes the registration replies to UserRegisterCtrl, and the SMS code and password reset
    /// replies to ForgetPWCtrl.
    /// </summary>
    class UserRegisterHandler : BaseHandler
    {
        public override void InitHandler()
        {
            RegisterHandler(HttpAccountCmd.IsAvailabNickname, IsAvailabNickname);
            RegisterHandler(HttpAccountCmd.IsAvailabAccount, IsAvailabAccount);
            RegisterHandler(HttpAccountCmd.Register, Register);
            RegisterHandler(HttpAccountCmd.RegisterWithWx, RegisterWithWx);
            RegisterHandler(HttpAccountCmd.SendVerifyCode, SendVerifyCode);
            RegisterHandler(HttpAccountCmd.CheckVerifyCode, CheckVerifyCode);
            RegisterHandler(HttpAccountCmd.ResetPassword, ResetPassword);
        }

        void IsAvailabNickname(object o, int resultCode, string keyId)
        {
            Global.GetCtr<UserRegisterCtrl>().IsAvailabNickname_Result(resultCode);
        }

        void IsAvailabAccount(object o, int resultCode, string keyId)
        {
            Global.GetCtr<UserRegisterCtrl>().IsAvailabAccount_Result(resultCode);
        }

        void Register(object o, int resultCode, string keyId)
        {
            // Both registration routes parse the body as UserData, the same type the old sign-in
            // reply is parsed into.
            Global.GetCtr<UserRegisterCtrl>().Register_Result(resultCode, JsonHelper.FromJSON<UserData>(o.ToString()));
        }

        void RegisterWithWx(object o, int resultCode, string keyId)
        {
            Global.GetCtr<UserRegisterCtrl>().RegisterWithWx_Result(resultCode, JsonHelper.FromJSON<UserData>(o.ToString()));
        }

        void SendVerifyCode(object o, int resultCode, string keyId)
        {
            Global.GetCtr<ForgetPWCtrl>().SendVerifyCode_Result(resultCode);
        }

        void CheckVerifyCode(object o, int resultCode, string keyId)
        {
            // The verification reply is read as a flat map of string keys to string values and
            // passed on after resultCode.
            Global.GetCtr<ForgetPWCtrl>().CheckVerifyCode_Result(resultCode, JsonHelper.FromJSON<System.Collections.Generic.Dictionary<string, string>>(o.ToString()));
        }

        void ResetPassword(object o, int resultCode, string keyId)
        {
            Global.GetCtr<ForgetPWCtrl>().ResetPassword_Result(resultCode);
        }
    }
}
