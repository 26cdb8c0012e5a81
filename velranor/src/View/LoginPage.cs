/*
 * Signs a user in from a modal dialog. OpenView refills the phone and password boxes from the
 * remembered settings, and the login button hands both to UserLoginCtr. The reply comes back
 * through the Login_Update listener, which either saves or clears the remembered sign-in and
 * closes with DialogResult.OK, or shows the error code's text. Registering, resetting a password
 * and WeChat sign-in each open their own modal dialog on top of this one.
 */
using System;
using System.Windows.Forms;
using velranor.Controller;

namespace velranor.View
{
    /// <summary>
    /// Sign in with phone number and password; closes once signed in. A remembered sign-in is
    /// kept in AppConfig.
    /// </summary>
    public partial class LoginPage : BaseDialog
    {
        public LoginPage()
        {
            InitializeComponent();
        }

        public override void OpenView()
        {
            check_remember.Checked = Global.AppCfg.RememberPwd == "1";
            if (check_remember.Checked)
            {
                text_phone.Text = Global.AppCfg.User;
                text_pwd.Text = Global.AppCfg.Pwd;
            }
        }

        public override void RegisterListen()
        {
            // Lock_Control carries a bool that becomes the login button's Enabled state.
            Listen(ViewCmd.Lock_Control, args => btn_Login.Enabled = (bool)args[0]);
            Listen(ViewCmd.Login_Update, args =>
            {
                if (Global.UserData.isLogin)
                {
                    // Only the user typed here is remembered, not one signed in by WeChat meanwhile.
                    if (Global.UserData.userInfo.phonenumber == text_phone.Text.Trim())
                    {
                        Remember();
                    }
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else if (args[0] is int code && code != 0)
                {
                    // A nonzero int code is looked up as a string key, e.g. code 12 reads
                    // MsgLang["12"]. Code 0 or a non-int first argument leaves the message as it
                    // is.
                    label_msg.Text = Global.MsgLang[code.ToString()];
                }
            });
        }

        private void Remember()
        {
            // One checkbox drives both remembering and auto-login. Unticking it blanks the stored
            // user and password before saving, so a later OpenView leaves the boxes empty.
            bool remember = check_remember.Checked;
            Global.AppCfg.RememberPwd = remember ? "1" : "0";
            Global.AppCfg.AutoLogin = remember ? "1" : "0";
            // The phone is stored trimmed and the password as typed, matching exactly what
            // btn_Login_Click sent.
            Global.AppCfg.User = remember ? text_phone.Text.Trim() : string.Empty;
            Global.AppCfg.Pwd = remember ? text_pwd.Text : string.Empty;
            AppConfig.getInstance().Save();
        }

        private void btn_Login_Click(object sender, EventArgs e)
        {
            // Clears the previous error so a stale message isn't left beside a new attempt.
            label_msg.Text = string.Empty;
            Global.GetCtr<UserLoginCtr>().Login(text_phone.Text.Trim(), text_pwd.Text, check_remember.Checked);
        }

        private void link_register_Click(object sender, EventArgs e)
        {
            using (var page = new RegisterPage())
            {
                page.ShowDialog(this);
            }
        }

        private void link_forget_Click(object sender, EventArgs e)
        {
            using (var page = new ForgetPWPage())
            {
                page.ShowDialog(this);
            }
        }

        private void link_wx_Click(object sender, EventArgs e)
        {
            using (var page = new WxLoginPage())
            {
                if (page.ShowDialog(this) == DialogResult.OK)
                {
                    // A WeChat sign-in that ends with OK also closes this dialog with OK, so the
                    // caller sees a successful sign-in either way.
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }
    }
}
