namespace velranor.View
{
    partial class ProfilePage
    {
        private System.Windows.Forms.PictureBox picture_face;
        private System.Windows.Forms.Label label_info;
        private System.Windows.Forms.Button btn_face;
        private System.Windows.Forms.Label label_oldpwd;
        private System.Windows.Forms.TextBox text_oldpwd;
        private System.Windows.Forms.Label label_newpwd;
        private System.Windows.Forms.TextBox text_newpwd;
        private System.Windows.Forms.Button btn_pwd;
        private System.Windows.Forms.Button btn_exit;
        private System.Windows.Forms.Label label_msg;

        private void InitializeComponent()
        {
            this.picture_face = new System.Windows.Forms.PictureBox();
            this.label_info = new System.Windows.Forms.Label();
            this.btn_face = new System.Windows.Forms.Button();
            this.label_oldpwd = new System.Windows.Forms.Label();
            this.text_oldpwd = new System.Windows.Forms.TextBox();
            this.label_newpwd = new System.Windows.Forms.Label();
            this.text_newpwd = new System.Windows.Forms.TextBox();
            this.btn_pwd = new System.Windows.Forms.Button();
            this.btn_exit = new System.Windows.Forms.Button();
            this.label_msg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.picture_face.Location = new System.Drawing.Point(15, 15);
            this.picture_face.Size = new System.Drawing.Size(64, 64);
            this.picture_face.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picture_face.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_info.Location = new System.Drawing.Point(90, 15);
            this.label_info.Size = new System.Drawing.Size(260, 64);
            this.btn_face.Location = new System.Drawing.Point(15, 85);
            this.btn_face.Size = new System.Drawing.Size(64, 25);
            this.btn_face.Text = "换头像";
            this.btn_face.Click += new System.EventHandler(this.btn_face_Click);
            this.label_oldpwd.AutoSize = true;
            this.label_oldpwd.Location = new System.Drawing.Point(15, 125);
            this.label_oldpwd.Text = "原密码";
            this.text_oldpwd.Location = new System.Drawing.Point(90, 122);
            this.text_oldpwd.Size = new System.Drawing.Size(150, 21);
            this.text_oldpwd.UseSystemPasswordChar = true;
            this.label_newpwd.AutoSize = true;
            this.label_newpwd.Location = new System.Drawing.Point(15, 155);
            this.label_newpwd.Text = "新密码";
            this.text_newpwd.Location = new System.Drawing.Point(90, 152);
            this.text_newpwd.Size = new System.Drawing.Size(150, 21);
            this.text_newpwd.UseSystemPasswordChar = true;
            this.btn_pwd.Location = new System.Drawing.Point(250, 150);
            this.btn_pwd.Size = new System.Drawing.Size(100, 25);
            this.btn_pwd.Text = "修改密码";
            this.btn_pwd.Click += new System.EventHandler(this.btn_pwd_Click);
            this.btn_exit.Location = new System.Drawing.Point(250, 190);
            this.btn_exit.Size = new System.Drawing.Size(100, 25);
            this.btn_exit.Text = "退出登录";
            this.btn_exit.Click += new System.EventHandler(this.btn_exit_Click);
            this.label_msg.ForeColor = System.Drawing.Color.Red;
            this.label_msg.Location = new System.Drawing.Point(15, 190);
            this.label_msg.Size = new System.Drawing.Size(225, 20);
            this.ClientSize = new System.Drawing.Size(365, 230);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.picture_face, this.label_info, this.btn_face, this.label_oldpwd, this.text_oldpwd, this.label_newpwd, this.text_newpwd, this.btn_pwd, this.btn_exit, this.label_msg });
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "个人资料";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
