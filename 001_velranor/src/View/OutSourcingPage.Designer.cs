namespace velranor.View
{
    partial class OutSourcingPage
    {
        private System.Windows.Forms.TextBox text_orderid;
        private System.Windows.Forms.TextBox text_name;
        private System.Windows.Forms.TextBox text_desc;
        private System.Windows.Forms.TextBox text_connect;
        private System.Windows.Forms.TextBox text_price;
        private System.Windows.Forms.TextBox text_reason;
        private System.Windows.Forms.TextBox text_key;
        private System.Windows.Forms.FlowLayoutPanel panel_actions;
        private System.Windows.Forms.ListBox list_orders;
        private System.Windows.Forms.ListBox list_applies;
        private System.Windows.Forms.ListBox list_log;

        private void InitializeComponent()
        {
            this.text_orderid = new System.Windows.Forms.TextBox();
            this.text_name = new System.Windows.Forms.TextBox();
            this.text_desc = new System.Windows.Forms.TextBox();
            this.text_connect = new System.Windows.Forms.TextBox();
            this.text_price = new System.Windows.Forms.TextBox();
            this.text_reason = new System.Windows.Forms.TextBox();
            this.text_key = new System.Windows.Forms.TextBox();
            this.panel_actions = new System.Windows.Forms.FlowLayoutPanel();
            this.list_orders = new System.Windows.Forms.ListBox();
            this.list_applies = new System.Windows.Forms.ListBox();
            this.list_log = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            this.text_orderid.Location = new System.Drawing.Point(10, 10);
            this.text_orderid.Size = new System.Drawing.Size(70, 21);
            this.text_name.Location = new System.Drawing.Point(85, 10);
            this.text_name.Size = new System.Drawing.Size(110, 21);
            this.text_desc.Location = new System.Drawing.Point(200, 10);
            this.text_desc.Size = new System.Drawing.Size(140, 21);
            this.text_connect.Location = new System.Drawing.Point(345, 10);
            this.text_connect.Size = new System.Drawing.Size(100, 21);
            this.text_price.Location = new System.Drawing.Point(450, 10);
            this.text_price.Size = new System.Drawing.Size(60, 21);
            this.text_reason.Location = new System.Drawing.Point(515, 10);
            this.text_reason.Size = new System.Drawing.Size(100, 21);
            this.text_key.Location = new System.Drawing.Point(620, 10);
            this.text_key.Size = new System.Drawing.Size(140, 21);
            this.panel_actions.Location = new System.Drawing.Point(10, 40);
            this.panel_actions.Size = new System.Drawing.Size(750, 190);
            this.list_orders.Location = new System.Drawing.Point(10, 235);
            this.list_orders.Size = new System.Drawing.Size(370, 95);
            this.list_applies.Location = new System.Drawing.Point(390, 235);
            this.list_applies.Size = new System.Drawing.Size(370, 95);
            this.list_log.Location = new System.Drawing.Point(10, 335);
            this.list_log.Size = new System.Drawing.Size(750, 130);
            this.list_log.HorizontalScrollbar = true;
            this.ClientSize = new System.Drawing.Size(770, 475);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.text_orderid, this.text_name, this.text_desc, this.text_connect, this.text_price, this.text_reason, this.text_key, this.panel_actions, this.list_orders, this.list_applies, this.list_log });
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "外包";
            this.ResumeLayout(false);
        }
    }
}
