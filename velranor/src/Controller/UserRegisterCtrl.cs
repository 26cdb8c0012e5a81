/*
 * Tracks whether a registration form is valid through three flags: nickname (checkUser), password
 * (checkPwd) and phone (checkPhone). The flags are set by local checks and by server replies in
 * the *_Result methods. Register sends only when all three are true, and RegisterWithWx needs
 * phone and password. InitRegisterData clears the flags for a new form. Outcomes reach the view
 * through Global.SendViewCmd, either as server result codes or as strings such as "PhoneError" and
 * "RegisterError".
 */
using velranor.Model;
using EDA_Frame.HttpClient;
using System.Text.RegularExpressions;

namespace velranor.Controller
{
    public class UserRegisterCtrl : BaseCtr
    {
        /// <summary>
        /// The setters are private, so only this class's checks and reply handlers change the
        /// flags.
        /// </summary>
        public bool checkUser { get; private set; } = false;
        public bool checkPwd { get; private set; } = false;
        public bool checkPhone { get; private set; } = false;

        public void InitRegisterData()
        {
            checkUser = false;
            checkPhone = false;
            checkPwd = false;
        }

        /// <summary>
        /// Returns false with no view message unless checkPhone was already set. An invalid number
        /// reports "PhoneError" but leaves checkPhone as it was.
        /// </summary>
        public bool SendVerifyCode(string phonenumber, string phonecountrycode = "86")
        {
            if (!checkPhone)
            {
                return false;
            }
            if (!Validate.IsValidMobile(phonenumber))
            {
                Global.SendViewCmd(ViewCmd.Register_IsAvailabAccount, new object[] { "PhoneError" });
                return false;
            }
            var pars = new { phonecountrycode, phonenumber };
            Global.SendHttpClient(HttpAccountCmd.SendVerifyCode, pars, (short)HttpManager.eHttpSocketWinId.eHttpView);

            return true;
        }
        public bool IsAvailabPwd(string pwd)
        {
            // The first character must be a letter, followed by 5 to 17 letters, digits, "_" or
            // "." (6 to 18 in all). "a12345" passes, "1abcdef" fails on its first character and
            // "abcde" is too short.
            Regex regex = new Regex(@"^[a-zA-Z][a-zA-Z0-9_\.]{5,17}$");

            Match match = regex.Match(pwd);
            checkPwd = match.Success;
            return match.Success;
        }

        public void IsAvailabNickname_Result(int resultCode)
        {
            if (resultCode == 0)
            {
                checkUser = true;
            }
            else
            {
                checkUser = false;
            }
            Global.SendViewCmd(ViewCmd.Register_IsAvailabNickname, new object[] { resultCode });
        }

        /// <summary>
        /// An invalid name clears checkUser and reports "NickError" with no request. For a valid
        /// name, the flag waits for IsAvailabNickname_Result.
        /// </summary>
        public void IsAvailabNickname(string nickname)
        {
            if (Validate.IsValidUserName(nickname))
            {
                var pars = new { nickname };
                Global.SendHttpClient(HttpAccountCmd.IsAvailabNickname, pars, (short)HttpManager.eHttpSocketWinId.eHttpDefault);
            }
            else
            {
                checkUser = false;
                Global.SendViewCmd(ViewCmd.Register_IsAvailabNickname, new object[] { "NickError" });
            }
        }

        /// <summary>
        /// checkPhone is set true up front. An invalid number clears it only when setCheckFlag is
        /// true, so with false the method returns false while the flag stays true.
        /// </summary>
        public bool IsAvailabPhoneNumber(string phonenumber, bool setCheckFlag, string phonecountrycode = "86")
        {
            checkPhone = true;
            if (!Validate.IsValidMobile(phonenumber))
            {
                if (setCheckFlag)
                {
                    checkPhone = false;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// A valid number does not set checkPhone here; the server reply sets it in
        /// IsAvailabAccount_Result.
        /// </summary>
        public void IsAvailabAccount(string phonenumber, string phonecountrycode = "86")
        {
            if (!Validate.IsValidMobile(phonenumber))
            {
                checkPhone = false;
                Global.SendViewCmd(ViewCmd.Register_IsAvailabAccount, new object[] { "PhoneError" });
                return;
            }

            var pars = new { phonecountrycode, phonenumber };
            Global.SendHttpClient(HttpAccountCmd.IsAvailabAccount, pars, (short)HttpManager.eHttpSocketWinId.eHttpDefault);
        }

        public void IsAvailabAccount_Result(int resultCode)
        {
            if (resultCode == 0)
            {
                checkPhone = true;
            }
            else
            {
                checkPhone = false;
            }
            Global.SendViewCmd(ViewCmd.Register_IsAvailabAccount, new object[] { resultCode });
        }
        /// <summary>
        /// The control is locked only if the request was sent, and Register_Result unlocks it. If
        /// any flag is false, "RegisterError" is reported and nothing is sent.
        /// </summary>
        public void Register(string user, string phone, string pwd, string validatecode)
        {
            if (checkPhone && checkPwd && checkUser)
            {
                var pars = new { password = pwd, phonenumber = phone, phonecountrycode = "86", code = validatecode, nickname = user };
                if (Global.SendHttpClient(HttpAccountCmd.Register, pars, (short)HttpManager.eHttpSocketWinId.eHttpService))
                {
                    Global.SendViewCmd(ViewCmd.Lock_Control, new object[] { false });
                }
            }
            else
            {
                Global.SendViewCmd(ViewCmd.Register_Result, new object[] { "RegisterError" });
            }
        }
        public void Register_Result(int resultCode, UserData userInfo)
        {
            // The control is unlocked before the result code goes to the view.
            Global.SendViewCmd(ViewCmd.Lock_Control, new object[] { true });
            Global.SendViewCmd(ViewCmd.Register_Result, new object[] { resultCode });
        }

        /// <summary>
        /// Any empty field returns silently. The nickname flag is not needed here, and the WeChat
        /// unionid is sent in its place.
        /// </summary>
        public void RegisterWithWx(string phonenumber, string password, string code, WxGetAccessTokenInfo WxInfo)
        {
            if (phonenumber.Length == 0 || password.Length == 0 || code.Length == 0) return;

            if (checkPhone && checkPwd)
            {
                var pars = new { password, phonenumber, code, WxInfo.userInfo.unionid };
                Global.SendHttpClient(HttpAccountCmd.RegisterWithWx, pars, (short)HttpManager.eHttpSocketWinId.eHttpService);
            }
            else
            {
                Global.SendViewCmd(ViewCmd.Register_Result, new object[] { "RegisterError" });
            }
        }

        public void RegisterWithWx_Result(int resultCode, UserData userData)
        {
            Global.SendViewCmd(ViewCmd.RegisterWithWx, new object[] { resultCode, userData });
        }


        public override void DestroyCtr(int ClientPort)
        {
        }
    }
}
