namespace velranor.View
{
    partial class ForgetPWPage
    {
        private System.Windows.Forms.Label label_phone;
        private System.Windows.Forms.TextBox text_phone;
        private System.Windows.Forms.Button btn_code;
        private System.Windows.Forms.Label label_code;
        private System.Windows.Forms.TextBox text_code;
        private System.Windows.Forms.Button btn_check;
        private System.Windows.Forms.Label label_pwd;
        private System.Windows.Forms.TextBox text_pwd;
        private System.Windows.Forms.Button btn_reset;
        private System.Windows.Forms.Label label_msg;

        private void InitializeComponent()
        {
            this.label_phone = new System.Windows.Forms.Label();
            this.text_phone = new System.Windows.Forms.TextBox();
            this.btn_code = new System.Windows.Forms.Button();
            this.label_code = new System.Windows.Forms.Label();
            this.text_code = new System.Windows.Forms.TextBox();
            this.btn_check = new System.Windows.Forms.Button();
            this.label_pwd = new System.Windows.Forms.Label();
            this.text_pwd = new System.Windows.Forms.TextBox();
            this.btn_reset = new System.Windows.Forms.Button();
            this.label_msg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.label_phone.AutoSize = true;
            this.label_phone.Location = new System.Drawing.Point(15, 18);
            this.label_phone.Text = "手机号";
            this.text_phone.Location = new System.Drawing.Point(90, 15);
            this.text_phone.Size = new System.Drawing.Size(120, 21);
            this.btn_code.Location = new System.Drawing.Point(215, 13);
            this.btn_code.Size = new System.Drawing.Size(95, 25);
            this.btn_code.Text = "发送验证码";
            this.btn_code.Click += new System.EventHandler(this.btn_code_Click);
            this.label_code.AutoSize = true;
            this.label_code.Location = new System.Drawing.Point(15, 53);
            this.label_code.Text = "验证码";
            this.text_code.Location = new System.Drawing.Point(90, 50);
            this.text_code.Size = new System.Drawing.Size(120, 21);
            this.btn_check.Location = new System.Drawing.Point(215, 48);
            this.btn_check.Size = new System.Drawing.Size(95, 25);
            this.btn_check.Text = "验证";
            this.btn_check.Click += new System.EventHandler(this.btn_check_Click);
            this.label_pwd.AutoSize = true;
            this.label_pwd.Location = new System.Drawing.Point(15, 88);
            this.label_pwd.Text = "新密码";
            this.text_pwd.Location = new System.Drawing.Point(90, 85);
            this.text_pwd.Size = new System.Drawing.Size(120, 21);
            this.text_pwd.UseSystemPasswordChar = true;
            this.btn_reset.Enabled = false;
            this.btn_reset.Location = new System.Drawing.Point(215, 83);
            this.btn_reset.Size = new System.Drawing.Size(95, 25);
            this.btn_reset.Text = "重置密码";
            this.btn_reset.Click += new System.EventHandler(this.btn_reset_Click);
            this.label_msg.ForeColor = System.Drawing.Color.Red;
            this.label_msg.Location = new System.Drawing.Point(15, 120);
            this.label_msg.Size = new System.Drawing.Size(295, 20);
            this.ClientSize = new System.Drawing.Size(325, 150);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label_phone, this.text_phone, this.btn_code, this.label_code, this.text_code, this.btn_check, this.label_pwd, this.text_pwd, this.btn_reset, this.label_msg });
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "忘记密码";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
