namespace velranor.View
{
    partial class MarketPage
    {
        private System.Windows.Forms.Button btn_param;
        private System.Windows.Forms.Button btn_publish;
        private System.Windows.Forms.Button btn_bought;
        private System.Windows.Forms.Button btn_market;
        private System.Windows.Forms.Button btn_mine;
        private System.Windows.Forms.Button btn_price;
        private System.Windows.Forms.Button btn_pay;
        private System.Windows.Forms.Button btn_fetch;
        private System.Windows.Forms.Button btn_shop;
        private System.Windows.Forms.TextBox text_name;
        private System.Windows.Forms.TextBox text_desc;
        private System.Windows.Forms.TextBox text_price;
        private System.Windows.Forms.TextBox text_minprice;
        private System.Windows.Forms.ListBox list_resources;
        private System.Windows.Forms.Label label_msg;

        private void InitializeComponent()
        {
            this.btn_param = new System.Windows.Forms.Button();
            this.btn_publish = new System.Windows.Forms.Button();
            this.btn_bought = new System.Windows.Forms.Button();
            this.btn_market = new System.Windows.Forms.Button();
            this.btn_mine = new System.Windows.Forms.Button();
            this.btn_price = new System.Windows.Forms.Button();
            this.btn_pay = new System.Windows.Forms.Button();
            this.btn_fetch = new System.Windows.Forms.Button();
            this.btn_shop = new System.Windows.Forms.Button();
            this.text_name = new System.Windows.Forms.TextBox();
            this.text_desc = new System.Windows.Forms.TextBox();
            this.text_price = new System.Windows.Forms.TextBox();
            this.text_minprice = new System.Windows.Forms.TextBox();
            this.list_resources = new System.Windows.Forms.ListBox();
            this.label_msg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.btn_param.Location = new System.Drawing.Point(10, 40);
            this.btn_param.Size = new System.Drawing.Size(80, 25);
            this.btn_param.Text = "服务器参数";
            this.btn_param.Click += new System.EventHandler(this.btn_param_Click);
            this.btn_publish.Location = new System.Drawing.Point(95, 40);
            this.btn_publish.Size = new System.Drawing.Size(80, 25);
            this.btn_publish.Text = "发布资源";
            this.btn_publish.Click += new System.EventHandler(this.btn_publish_Click);
            this.btn_bought.Location = new System.Drawing.Point(180, 40);
            this.btn_bought.Size = new System.Drawing.Size(80, 25);
            this.btn_bought.Text = "已购资源";
            this.btn_bought.Click += new System.EventHandler(this.btn_bought_Click);
            this.btn_market.Location = new System.Drawing.Point(265, 40);
            this.btn_market.Size = new System.Drawing.Size(80, 25);
            this.btn_market.Text = "市场资源";
            this.btn_market.Click += new System.EventHandler(this.btn_market_Click);
            this.btn_mine.Location = new System.Drawing.Point(350, 40);
            this.btn_mine.Size = new System.Drawing.Size(80, 25);
            this.btn_mine.Text = "我的上传";
            this.btn_mine.Click += new System.EventHandler(this.btn_mine_Click);
            this.btn_price.Location = new System.Drawing.Point(10, 280);
            this.btn_price.Size = new System.Drawing.Size(80, 25);
            this.btn_price.Text = "价格";
            this.btn_price.Click += new System.EventHandler(this.btn_price_Click);
            this.btn_pay.Location = new System.Drawing.Point(95, 280);
            this.btn_pay.Size = new System.Drawing.Size(80, 25);
            this.btn_pay.Text = "余额支付";
            this.btn_pay.Click += new System.EventHandler(this.btn_pay_Click);
            this.btn_fetch.Location = new System.Drawing.Point(180, 280);
            this.btn_fetch.Size = new System.Drawing.Size(80, 25);
            this.btn_fetch.Text = "取到EDA";
            this.btn_fetch.Click += new System.EventHandler(this.btn_fetch_Click);
            this.btn_shop.Location = new System.Drawing.Point(265, 280);
            this.btn_shop.Size = new System.Drawing.Size(80, 25);
            this.btn_shop.Text = "网店";
            this.btn_shop.Click += new System.EventHandler(this.btn_shop_Click);
            this.text_name.Location = new System.Drawing.Point(10, 10);
            this.text_name.Size = new System.Drawing.Size(140, 21);
            this.text_desc.Location = new System.Drawing.Point(155, 10);
            this.text_desc.Size = new System.Drawing.Size(160, 21);
            this.text_price.Location = new System.Drawing.Point(320, 10);
            this.text_price.Size = new System.Drawing.Size(60, 21);
            this.text_minprice.Location = new System.Drawing.Point(385, 10);
            this.text_minprice.Size = new System.Drawing.Size(60, 21);
            this.list_resources.Location = new System.Drawing.Point(10, 70);
            this.list_resources.Size = new System.Drawing.Size(435, 200);
            this.label_msg.Location = new System.Drawing.Point(10, 315);
            this.label_msg.Size = new System.Drawing.Size(435, 36);
            this.ClientSize = new System.Drawing.Size(455, 360);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.btn_param, this.btn_publish, this.btn_bought, this.btn_market, this.btn_mine, this.btn_price, this.btn_pay, this.btn_fetch, this.btn_shop, this.text_name, this.text_desc, this.text_price, this.text_minprice, this.list_resources, this.label_msg });
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "市场";
            this.ResumeLayout(false);
        }
    }
}
