/*
 * Drives the forgot-password flow by phone. SendVerifyCode asks the account service for a code,
 * CheckVerifyCode submits it, and ResetPassword sends the new password with the temptoken the
 * check handed to the view. Each step validates its input locally first, and on failure reports an
 * error key to the view through ForgetPW_ShowError and returns false without a request. The
 * *_Result methods handle the service's later answers: a nonzero code is shown as an error, and
 * Lock_Control messages lock and unlock the view around the check and the reset.
 */
using System.Collections.Generic;
using velranor.Model;

namespace velranor.Controller
{
    public class ForgetPWCtrl : BaseCtr
    {
        /// <summary>
        /// 发送验证码
        /// </summary>
        /// <param name="phonenumber">手机号 11位数字</param>
        /// <returns></returns>
        public bool SendVerifyCode(string phonenumber, string phonecountrycode = "86")
        {
            // Only the number is validated; phonecountrycode, which defaults to "86", is sent as
            // given.
            if (!Validate.IsValidMobile(phonenumber))   //先检测手机号是否正确
            {
                Global.SendViewCmd(ViewCmd.ForgetPW_ShowError, "PhoneError");
                return false;
            }

            // The anonymous type takes its property names from the parameters, so renaming a
            // parameter renames the field handed to SendHttpClient.
            object data = new { phonecountrycode, phonenumber };
            // A false return shows "CodeSendFail". A nonzero code reported later through
            // SendVerifyCode_Result is shown separately.
            if (Global.SendHttpClient(HttpAccountCmd.SendVerifyCode, data, 5) == true)     //先发送验证码
            {
                return true;
            }
            else
            {
                Global.SendViewCmd(ViewCmd.ForgetPW_ShowError, "CodeSendFail");
                return false;
            }
        }

        /// <summary>
        /// 验证验证码是否正确
        /// </summary>
        /// <param name="code">验证码</param>
        /// <param name="phonenumber"></param>
        /// <param name="phonecountrycode"></param>
        /// <returns></returns>
        public bool CheckVerifyCode(string code, string phonenumber, string phonecountrycode = "86")
        {
            if (!Validate.IsValidMobile(phonenumber))   //先检测手机号是否正确
            {
                Global.SendViewCmd(ViewCmd.ForgetPW_ShowError, "PhoneError");
                return false;
            }
            // Only the empty string is caught here; a null code passes this check.
            if (code == string.Empty)
            {
                Global.SendViewCmd(ViewCmd.ForgetPW_ShowError, "CodeEmpty");
                return false;
            }

            object data = new { phonenumber, phonecountrycode, code };
            if (Global.SendHttpClient(HttpAccountCmd.CheckVerifyCode, data, 6) == false)     //校验验证码
            {
                Global.SendViewCmd(ViewCmd.ForgetPW_ShowError, "CodeCheckFail");
                return false;
            }
            else
            {
                // The view stays locked until CheckVerifyCode_Result unlocks it with the token for
                // the new password.
                Global.SendViewCmd(ViewCmd.Lock_Control, false);
                return true;
            }
        }

        /// <summary>
        /// 重置密码
        /// </summary>
        /// <param name="temptoken"></param>
        /// <param name="password"></param>
        /// <param name="phonenumber"></param>
        /// <param name="phonecountrycode"></param>
        /// <returns></returns>
        public bool ResetPassword(string temptoken, string password, string phonenumber, string phonecountrycode = "86")
        {
            // A password rejected by UserRegisterCtrl.IsAvailabPwd shows error key "5005", and no
            // request is made.
            if (!Global.GetCtr<UserRegisterCtrl>().IsAvailabPwd(password))
            {
                Global.SendViewCmd(ViewCmd.ForgetPW_ShowError, "5005");
                return false;
            }

            object data = new { phonenumber, phonecountrycode, temptoken, password };
            if (Global.SendHttpClient(HttpAccountCmd.ResetPassword, data, 6) == false)     //重置密码
            {
                Global.SendViewCmd(ViewCmd.ForgetPW_ShowError, "ForgetPW_Fail");
                return false;
            }
            else
            {
                Global.SendViewCmd(ViewCmd.Lock_Control, false);
                return true;
            }
        }

        /// <summary>
        /// Zero shows nothing. Any other code is shown with its number as the error key; for
        /// example, 1002 becomes "1002".
        /// </summary>
        public void SendVerifyCode_Result(int resultCode)
        {
            if (resultCode != 0)
            {
                Global.SendViewCmd(ViewCmd.ForgetPW_ShowError, resultCode.ToString());
            }
        }

        /// <summary>
        /// Unlocks the view; a passed check hands it the token that ResetPassword takes.
        /// </summary>
        public void CheckVerifyCode_Result(int resultCode, Dictionary<string, string> dic)
        {
            // The error is shown but the method does not return, so the view is unlocked either
            // way.
            if (resultCode != 0)
            {
                Global.SendViewCmd(ViewCmd.ForgetPW_ShowError, resultCode.ToString());
            }
            string temptoken = null;
            // A null dic or a missing "temptoken" key leaves temptoken null, and the view is then
            // unlocked with a null token.
            dic?.TryGetValue("temptoken", out temptoken);
            Global.SendViewCmd(ViewCmd.Lock_Control, true, temptoken);
        }

        /// <summary>
        /// Whatever the code, this unlocks the view and forwards the code wrapped in a one-element
        /// object array. The Login_ChangePassWord handler decides between success and failure.
        /// </summary>
        public void ResetPassword_Result(int resultCode)
        {
            Global.SendViewCmd(ViewCmd.Lock_Control, true);
            Global.SendViewCmd(ViewCmd.Login_ChangePassWord, new object[] { resultCode });
        }

        /// <summary>
        /// No per-port state is held here, so there is nothing to release.
        /// </summary>
        public override void DestroyCtr(int ClientPort)
        {

        }
    }
}
