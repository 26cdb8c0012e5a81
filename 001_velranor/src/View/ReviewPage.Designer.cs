namespace velranor.View
{
    partial class ReviewPage
    {
        private System.Windows.Forms.Button btn_share;
        private System.Windows.Forms.Button btn_mine;
        private System.Windows.Forms.Button btn_delshare;
        private System.Windows.Forms.Button btn_token;
        private System.Windows.Forms.Button btn_open;
        private System.Windows.Forms.Button btn_pins;
        private System.Windows.Forms.Button btn_pin;
        private System.Windows.Forms.Button btn_readpin;
        private System.Windows.Forms.Button btn_close;
        private System.Windows.Forms.Button btn_delpin;
        private System.Windows.Forms.TextBox text_name;
        private System.Windows.Forms.TextBox text_desc;
        private System.Windows.Forms.TextBox text_code;
        private System.Windows.Forms.TextBox text_pin;
        private System.Windows.Forms.ListBox list_shares;
        private System.Windows.Forms.ListBox list_pins;
        private System.Windows.Forms.ListBox list_design;
        private System.Windows.Forms.Label label_msg;

        private void InitializeComponent()
        {
            this.btn_share = new System.Windows.Forms.Button();
            this.btn_mine = new System.Windows.Forms.Button();
            this.btn_delshare = new System.Windows.Forms.Button();
            this.btn_token = new System.Windows.Forms.Button();
            this.btn_open = new System.Windows.Forms.Button();
            this.btn_pins = new System.Windows.Forms.Button();
            this.btn_pin = new System.Windows.Forms.Button();
            this.btn_readpin = new System.Windows.Forms.Button();
            this.btn_close = new System.Windows.Forms.Button();
            this.btn_delpin = new System.Windows.Forms.Button();
            this.text_name = new System.Windows.Forms.TextBox();
            this.text_desc = new System.Windows.Forms.TextBox();
            this.text_code = new System.Windows.Forms.TextBox();
            this.text_pin = new System.Windows.Forms.TextBox();
            this.list_shares = new System.Windows.Forms.ListBox();
            this.list_pins = new System.Windows.Forms.ListBox();
            this.list_design = new System.Windows.Forms.ListBox();
            this.label_msg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.btn_share.Location = new System.Drawing.Point(10, 40);
            this.btn_share.Size = new System.Drawing.Size(80, 25);
            this.btn_share.Text = "分享设计";
            this.btn_share.Click += new System.EventHandler(this.btn_share_Click);
            this.btn_mine.Location = new System.Drawing.Point(95, 40);
            this.btn_mine.Size = new System.Drawing.Size(80, 25);
            this.btn_mine.Text = "我的分享";
            this.btn_mine.Click += new System.EventHandler(this.btn_mine_Click);
            this.btn_delshare.Location = new System.Drawing.Point(180, 40);
            this.btn_delshare.Size = new System.Drawing.Size(80, 25);
            this.btn_delshare.Text = "删除分享";
            this.btn_delshare.Click += new System.EventHandler(this.btn_delshare_Click);
            this.btn_token.Location = new System.Drawing.Point(265, 40);
            this.btn_token.Size = new System.Drawing.Size(80, 25);
            this.btn_token.Text = "分享到库";
            this.btn_token.Click += new System.EventHandler(this.btn_token_Click);
            this.btn_open.Location = new System.Drawing.Point(10, 205);
            this.btn_open.Size = new System.Drawing.Size(80, 25);
            this.btn_open.Text = "打开分享码";
            this.btn_open.Click += new System.EventHandler(this.btn_open_Click);
            this.btn_pins.Location = new System.Drawing.Point(95, 205);
            this.btn_pins.Size = new System.Drawing.Size(80, 25);
            this.btn_pins.Text = "批注列表";
            this.btn_pins.Click += new System.EventHandler(this.btn_pins_Click);
            this.btn_pin.Location = new System.Drawing.Point(180, 205);
            this.btn_pin.Size = new System.Drawing.Size(80, 25);
            this.btn_pin.Text = "添加批注";
            this.btn_pin.Click += new System.EventHandler(this.btn_pin_Click);
            this.btn_readpin.Location = new System.Drawing.Point(265, 205);
            this.btn_readpin.Size = new System.Drawing.Size(80, 25);
            this.btn_readpin.Text = "查看批注";
            this.btn_readpin.Click += new System.EventHandler(this.btn_readpin_Click);
            this.btn_close.Location = new System.Drawing.Point(350, 205);
            this.btn_close.Size = new System.Drawing.Size(80, 25);
            this.btn_close.Text = "关闭批注";
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            this.btn_delpin.Location = new System.Drawing.Point(435, 205);
            this.btn_delpin.Size = new System.Drawing.Size(80, 25);
            this.btn_delpin.Text = "删除批注";
            this.btn_delpin.Click += new System.EventHandler(this.btn_delpin_Click);
            this.text_name.Location = new System.Drawing.Point(10, 10);
            this.text_name.Size = new System.Drawing.Size(140, 21);
            this.text_desc.Location = new System.Drawing.Point(155, 10);
            this.text_desc.Size = new System.Drawing.Size(200, 21);
            this.text_code.Location = new System.Drawing.Point(360, 10);
            this.text_code.Size = new System.Drawing.Size(80, 21);
            this.text_pin.Location = new System.Drawing.Point(445, 10);
            this.text_pin.Size = new System.Drawing.Size(80, 21);
            this.list_shares.Location = new System.Drawing.Point(10, 70);
            this.list_shares.Size = new System.Drawing.Size(200, 125);
            this.list_design.Location = new System.Drawing.Point(220, 70);
            this.list_design.Size = new System.Drawing.Size(300, 125);
            this.list_pins.Location = new System.Drawing.Point(10, 235);
            this.list_pins.Size = new System.Drawing.Size(510, 100);
            this.label_msg.Location = new System.Drawing.Point(10, 340);
            this.label_msg.Size = new System.Drawing.Size(510, 36);
            this.ClientSize = new System.Drawing.Size(530, 380);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.btn_share, this.btn_mine, this.btn_delshare, this.btn_token, this.btn_open, this.btn_pins, this.btn_pin, this.btn_readpin, this.btn_close, this.btn_delpin, this.text_name, this.text_desc, this.text_code, this.text_pin, this.list_shares, this.list_pins, this.list_design, this.label_msg });
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "设计审查";
            this.ResumeLayout(false);
        }
    }
}
