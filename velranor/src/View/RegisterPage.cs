/*
 * Runs the sign-up form against UserRegisterCtrl. Leaving the nickname or phone field asks the
 * controller to check it, and the reply arrives as an event; the password is checked locally. A
 * button sends the SMS code, and the register button submits either a plain registration or a
 * WeChat-bound one. Check replies only set or clear the single message label. A success reply
 * shows a box, sets DialogResult.OK and closes the page.
 */
using System;
using System.Windows.Forms;
using velranor.Controller;
using velranor.Model;

namespace velranor.View
{
    /// <summary>
    /// Register an account: nickname, phone number and password are checked as they are left,
    /// then an SMS code is sent and the account made. Given a WeChat scan, the account is made
    /// for that WeChat user.
    /// </summary>
    public partial class RegisterPage : BaseDialog
    {
        /// <summary>
        /// When this is null the sign-up is plain. When it is set, the nickname box is disabled and
        /// registration goes through RegisterWithWx, which takes no nickname.
        /// </summary>
        private readonly WxGetAccessTokenInfo wxInfo;

        public RegisterPage(WxGetAccessTokenInfo wxInfo = null)
        {
            InitializeComponent();
            this.wxInfo = wxInfo;
            text_nickname.Enabled = wxInfo == null;
        }

        private UserRegisterCtrl Ctrl => Global.GetCtr<UserRegisterCtrl>();

        public override void OpenView()
        {
            Ctrl.InitRegisterData();
        }

        public override void RegisterListen()
        {
            Listen(ViewCmd.Register_IsAvailabNickname, args => ShowCheck(args[0]));
            Listen(ViewCmd.Register_IsAvailabAccount, args => ShowCheck(args[0]));
            Listen(ViewCmd.ForgetPW_ShowError, args => ShowCheck(args[0]));
            // The controller's bool switches the register button on or off.
            Listen(ViewCmd.Lock_Control, args => btn_register.Enabled = (bool)args[0]);
            Listen(ViewCmd.Register_Result, args => Done(args[0]));
            Listen(ViewCmd.RegisterWithWx, args => Done(args[0]));
        }

        private void ShowCheck(object result)
        {
            // An int 0 clears the message. Any other result, int or not, is looked up in MsgLang
            // by its string form, so an int 3 looks up "3".
            label_msg.Text = result is int code && code == 0 ? string.Empty : Global.MsgLang[result.ToString()];
        }

        private void Done(object result)
        {
            if (result is int code && code == 0)
            {
                MessageBox.Show(this, "注册成功", Text);
                // Setting DialogResult lets a caller of ShowDialog tell a completed registration
                // from a closed form.
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            label_msg.Text = Global.MsgLang[result.ToString()];
        }

        private void text_nickname_Leave(object sender, EventArgs e)
        {
            Ctrl.IsAvailabNickname(text_nickname.Text.Trim());
        }

        private void text_phone_Leave(object sender, EventArgs e)
        {
            Ctrl.IsAvailabAccount(text_phone.Text.Trim());
        }

        private void text_pwd_Leave(object sender, EventArgs e)
        {
            // Unlike the nickname and phone checks, this one answers synchronously and sets the
            // label at once.
            label_msg.Text = Ctrl.IsAvailabPwd(text_pwd.Text) ? string.Empty : Global.MsgLang["5005"];
        }

        private void btn_code_Click(object sender, EventArgs e)
        {
            // A false return shows the phone error. A true return leaves the label unchanged,
            // because the code itself is sent by the controller.
            if (!Ctrl.SendVerifyCode(text_phone.Text.Trim()))
            {
                label_msg.Text = Global.MsgLang["PhoneError"];
            }
        }

        private void btn_register_Click(object sender, EventArgs e)
        {
            // Both branches send the same phone, password and code; only the plain branch sends
            // the nickname.
            if (wxInfo == null)
            {
                Ctrl.Register(text_nickname.Text.Trim(), text_phone.Text.Trim(), text_pwd.Text, text_code.Text.Trim());
            }
            else
            {
                Ctrl.RegisterWithWx(text_phone.Text.Trim(), text_pwd.Text, text_code.Text.Trim(), wxInfo);
            }
        }
    }
}
