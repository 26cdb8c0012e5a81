namespace velranor.View
{
    partial class LoginPage
    {
        private System.Windows.Forms.Label label_phone;
        private System.Windows.Forms.TextBox text_phone;
        private System.Windows.Forms.Label label_pwd;
        private System.Windows.Forms.TextBox text_pwd;
        private System.Windows.Forms.CheckBox check_remember;
        private System.Windows.Forms.Button btn_Login;
        private System.Windows.Forms.Label label_msg;
        private System.Windows.Forms.LinkLabel link_register;
        private System.Windows.Forms.LinkLabel link_forget;
        private System.Windows.Forms.LinkLabel link_wx;

        private void InitializeComponent()
        {
            this.label_phone = new System.Windows.Forms.Label();
            this.text_phone = new System.Windows.Forms.TextBox();
            this.label_pwd = new System.Windows.Forms.Label();
            this.text_pwd = new System.Windows.Forms.TextBox();
            this.check_remember = new System.Windows.Forms.CheckBox();
            this.btn_Login = new System.Windows.Forms.Button();
            this.label_msg = new System.Windows.Forms.Label();
            this.link_register = new System.Windows.Forms.LinkLabel();
            this.link_forget = new System.Windows.Forms.LinkLabel();
            this.link_wx = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            this.label_phone.AutoSize = true;
            this.label_phone.Location = new System.Drawing.Point(15, 18);
            this.label_phone.Text = "手机号";
            this.text_phone.Location = new System.Drawing.Point(90, 15);
            this.text_phone.Size = new System.Drawing.Size(200, 21);
            this.label_pwd.AutoSize = true;
            this.label_pwd.Location = new System.Drawing.Point(15, 53);
            this.label_pwd.Text = "密码";
            this.text_pwd.Location = new System.Drawing.Point(90, 50);
            this.text_pwd.Size = new System.Drawing.Size(200, 21);
            this.text_pwd.UseSystemPasswordChar = true;
            this.check_remember.AutoSize = true;
            this.check_remember.Location = new System.Drawing.Point(90, 82);
            this.check_remember.Text = "记住密码";
            this.btn_Login.Location = new System.Drawing.Point(90, 110);
            this.btn_Login.Size = new System.Drawing.Size(200, 28);
            this.btn_Login.Text = "登录";
            this.btn_Login.Click += new System.EventHandler(this.btn_Login_Click);
            this.label_msg.ForeColor = System.Drawing.Color.Red;
            this.label_msg.Location = new System.Drawing.Point(15, 145);
            this.label_msg.Size = new System.Drawing.Size(290, 20);
            this.link_register.AutoSize = true;
            this.link_register.Location = new System.Drawing.Point(15, 175);
            this.link_register.Text = "注册";
            this.link_register.Click += new System.EventHandler(this.link_register_Click);
            this.link_forget.AutoSize = true;
            this.link_forget.Location = new System.Drawing.Point(90, 175);
            this.link_forget.Text = "忘记密码";
            this.link_forget.Click += new System.EventHandler(this.link_forget_Click);
            this.link_wx.AutoSize = true;
            this.link_wx.Location = new System.Drawing.Point(200, 175);
            this.link_wx.Text = "微信登录";
            this.link_wx.Click += new System.EventHandler(this.link_wx_Click);
            this.AcceptButton = this.btn_Login;
            this.ClientSize = new System.Drawing.Size(320, 205);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label_phone, this.text_phone, this.label_pwd, this.text_pwd, this.check_remember, this.btn_Login, this.label_msg, this.link_register, this.link_forget, this.link_wx });
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "登录";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
