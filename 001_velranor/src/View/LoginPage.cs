using System;
using System.Drawing;
using System.Windows.Forms;
using velranor.Controller;

namespace velranor.View
{
    /// <summary>
    /// Sign in with phone number and password; closes once signed in.
    /// </summary>
    public class LoginPage : BaseDialog
    {
        private readonly TextBox text_phone = new TextBox();
        private readonly TextBox text_pwd = new TextBox { UseSystemPasswordChar = true };
        private readonly CheckBox check_remember = new CheckBox { Text = "记住密码" };
        private readonly Button btn_Login = new Button { Text = "登录" };
        private readonly Label label_msg = new Label { ForeColor = Color.Red };

        public LoginPage()
        {
            Text = "登录";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 200);
            AddRow("手机号", text_phone, 15);
            AddRow("密码", text_pwd, 50);
            check_remember.Location = new Point(90, 85);
            btn_Login.Location = new Point(90, 115);
            label_msg.Location = new Point(15, 150);
            label_msg.Size = new Size(290, 40);
            Controls.AddRange(new Control[] { check_remember, btn_Login, label_msg });
            AcceptButton = btn_Login;
            btn_Login.Click += (s, e) => Global.GetCtr<UserLoginCtr>().Login(text_phone.Text.Trim(), text_pwd.Text, check_remember.Checked);
        }

        private void AddRow(string name, Control input, int top)
        {
            Controls.Add(new Label { Text = name, Location = new Point(15, top + 3), AutoSize = true });
            input.Location = new Point(90, top);
            input.Width = 200;
            Controls.Add(input);
        }

        public override void RegisterListen()
        {
            Listen(ViewCmd.Lock_Control, args => btn_Login.Enabled = (bool)args[0]);
            Listen(ViewCmd.Login_Update, args =>
            {
                if (Global.UserData.isLogin)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else if ((int)args[0] != 0)
                {
                    label_msg.Text = Global.MsgLang[args[0].ToString()];
                }
            });
        }
    }
}
