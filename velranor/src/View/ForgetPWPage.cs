/*
 * Takes the user through a password reset with ForgetPWCtrl: a code sent to the phone, the code
 * checked, then a reset with the token that the check returned. The token arrives through
 * Lock_Control and is kept in temptoken. btn_reset starts disabled in the designer and is enabled
 * only once a token is held. Error codes from the controller are shown as text looked up in
 * Global.MsgLang.
 */
using System;
using System.Windows.Forms;
using velranor.Controller;

namespace velranor.View
{
    /// <summary>
    /// Reset a forgotten password: an SMS code to the phone, the code checked, then the new
    /// password set with the token the check gave.
    /// </summary>
    public partial class ForgetPWPage : BaseDialog
    {
        /// <summary>
        /// Null until a check succeeds and never cleared afterwards, so any later unlocking
        /// Lock_Control enables reset again.
        /// </summary>
        private string temptoken;

        public ForgetPWPage()
        {
            InitializeComponent();
        }

        private ForgetPWCtrl Ctrl => Global.GetCtr<ForgetPWCtrl>();

        public override void RegisterListen()
        {
            Listen(ViewCmd.ForgetPW_ShowError, args => label_msg.Text = Global.MsgLang[args[0].ToString()]);
            Listen(ViewCmd.Lock_Control, args =>
            {
                bool unlocked = (bool)args[0];
                btn_check.Enabled = unlocked;
                // false disables both buttons. true without a held token leaves reset disabled.
                btn_reset.Enabled = unlocked && temptoken != null;
                if (unlocked && args.Length > 1 && args[1] is string token)
                {
                    temptoken = token;
                    btn_reset.Enabled = true;
                    label_msg.Text = "验证通过，请输入新密码";
                }
            });
            Listen(ViewCmd.Login_ChangePassWord, args =>
            {
                // Code 0 means success and closes the page with OK. Any other code is looked up in
                // MsgLang.
                if ((int)args[0] == 0)
                {
                    MessageBox.Show(this, "密码已重置", Text);
                    DialogResult = DialogResult.OK;
                    Close();
                    return;
                }
                label_msg.Text = Global.MsgLang[args[0].ToString()];
            });
        }

        private void btn_code_Click(object sender, EventArgs e)
        {
            label_msg.Text = string.Empty;
            Ctrl.SendVerifyCode(text_phone.Text.Trim());
        }

        private void btn_check_Click(object sender, EventArgs e)
        {
            label_msg.Text = string.Empty;
            Ctrl.CheckVerifyCode(text_code.Text.Trim(), text_phone.Text.Trim());
        }

        private void btn_reset_Click(object sender, EventArgs e)
        {
            label_msg.Text = string.Empty;
            // The password is not trimmed, unlike the phone number and code, so spaces in it
            // count.
            Ctrl.ResetPassword(temptoken, text_pwd.Text, text_phone.Text.Trim());
        }
    }
}
