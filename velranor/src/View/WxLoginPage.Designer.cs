namespace velranor.View
{
    partial class WxLoginPage
    {
        private System.Windows.Forms.PictureBox picture_qr;
        private System.Windows.Forms.Label label_msg;

        private void InitializeComponent()
        {
            this.picture_qr = new System.Windows.Forms.PictureBox();
            this.label_msg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.picture_qr.Location = new System.Drawing.Point(40, 15);
            this.picture_qr.Size = new System.Drawing.Size(200, 200);
            this.picture_qr.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.label_msg.Location = new System.Drawing.Point(15, 225);
            this.label_msg.Size = new System.Drawing.Size(250, 20);
            this.label_msg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ClientSize = new System.Drawing.Size(280, 255);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.picture_qr, this.label_msg });
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "微信登录";
            this.ResumeLayout(false);
        }
    }
}
