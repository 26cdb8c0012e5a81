using velranor.Controller;
using velranor.Model;

namespace velranor.Handler
{
    /// <summary>
    /// Routes the registration replies to UserRegisterCtrl.
    /// </summary>
    class UserRegisterHandler : BaseHandler
    {
        public override void InitHandler()
        {
            RegisterHandler(HttpAccountCmd.IsAvailabNickname, IsAvailabNickname);
            RegisterHandler(HttpAccountCmd.IsAvailabAccount, IsAvailabAccount);
            RegisterHandler(HttpAccountCmd.Register, Register);
            RegisterHandler(HttpAccountCmd.RegisterWithWx, RegisterWithWx);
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
            Global.GetCtr<UserRegisterCtrl>().Register_Result(resultCode, JsonHelper.FromJSON<UserData>(o.ToString()));
        }

        void RegisterWithWx(object o, int resultCode, string keyId)
        {
            Global.GetCtr<UserRegisterCtrl>().RegisterWithWx_Result(resultCode, JsonHelper.FromJSON<UserData>(o.ToString()));
        }
    }
}
