namespace velranor.View
{
    partial class RegisterPage
    {
        private System.Windows.Forms.Label label_nickname;
        private System.Windows.Forms.TextBox text_nickname;
        private System.Windows.Forms.Label label_phone;
        private System.Windows.Forms.TextBox text_phone;
        private System.Windows.Forms.Label label_pwd;
        private System.Windows.Forms.TextBox text_pwd;
        private System.Windows.Forms.Label label_code;
        private System.Windows.Forms.TextBox text_code;
        private System.Windows.Forms.Button btn_code;
        private System.Windows.Forms.Button btn_register;
        private System.Windows.Forms.Label label_msg;

        private void InitializeComponent()
        {
            this.label_nickname = new System.Windows.Forms.Label();
            this.text_nickname = new System.Windows.Forms.TextBox();
            this.label_phone = new System.Windows.Forms.Label();
            this.text_phone = new System.Windows.Forms.TextBox();
            this.label_pwd = new System.Windows.Forms.Label();
            this.text_pwd = new System.Windows.Forms.TextBox();
            this.label_code = new System.Windows.Forms.Label();
            this.text_code = new System.Windows.Forms.TextBox();
            this.btn_code = new System.Windows.Forms.Button();
            this.btn_register = new System.Windows.Forms.Button();
            this.label_msg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.label_nickname.AutoSize = true;
            this.label_nickname.Location = new System.Drawing.Point(15, 18);
            this.label_nickname.Text = "昵称";
            this.text_nickname.Location = new System.Drawing.Point(90, 15);
            this.text_nickname.Size = new System.Drawing.Size(200, 21);
            this.text_nickname.Leave += new System.EventHandler(this.text_nickname_Leave);
            this.label_phone.AutoSize = true;
            this.label_phone.Location = new System.Drawing.Point(15, 53);
            this.label_phone.Text = "手机号";
            this.text_phone.Location = new System.Drawing.Point(90, 50);
            this.text_phone.Size = new System.Drawing.Size(200, 21);
            this.text_phone.Leave += new System.EventHandler(this.text_phone_Leave);
            this.label_pwd.AutoSize = true;
            this.label_pwd.Location = new System.Drawing.Point(15, 88);
            this.label_pwd.Text = "密码";
            this.text_pwd.Location = new System.Drawing.Point(90, 85);
            this.text_pwd.Size = new System.Drawing.Size(200, 21);
            this.text_pwd.UseSystemPasswordChar = true;
            this.text_pwd.Leave += new System.EventHandler(this.text_pwd_Leave);
            this.label_code.AutoSize = true;
            this.label_code.Location = new System.Drawing.Point(15, 123);
            this.label_code.Text = "验证码";
            this.text_code.Location = new System.Drawing.Point(90, 120);
            this.text_code.Size = new System.Drawing.Size(100, 21);
            this.btn_code.Location = new System.Drawing.Point(195, 118);
            this.btn_code.Size = new System.Drawing.Size(95, 25);
            this.btn_code.Text = "发送验证码";
            this.btn_code.Click += new System.EventHandler(this.btn_code_Click);
            this.btn_register.Location = new System.Drawing.Point(90, 155);
            this.btn_register.Size = new System.Drawing.Size(200, 28);
            this.btn_register.Text = "注册";
            this.btn_register.Click += new System.EventHandler(this.btn_register_Click);
            this.label_msg.ForeColor = System.Drawing.Color.Red;
            this.label_msg.Location = new System.Drawing.Point(15, 190);
            this.label_msg.Size = new System.Drawing.Size(290, 20);
            this.AcceptButton = this.btn_register;
            this.ClientSize = new System.Drawing.Size(320, 220);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label_nickname, this.text_nickname, this.label_phone, this.text_phone, this.label_pwd, this.text_pwd, this.label_code, this.text_code, this.btn_code, this.btn_register, this.label_msg });
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "注册";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
