namespace velranor.View
{
    partial class DsnToolsPage
    {
        private System.Windows.Forms.Label label_file;
        private System.Windows.Forms.ListBox list_pages;
        private System.Windows.Forms.Label label_type;
        private System.Windows.Forms.NumericUpDown num_type;
        private System.Windows.Forms.Button btn_stick;
        private System.Windows.Forms.Button btn_port;
        private System.Windows.Forms.Button btn_offpage;
        private System.Windows.Forms.Button btn_adjust;
        private System.Windows.Forms.Button btn_rename;
        private System.Windows.Forms.Button btn_module;
        private System.Windows.Forms.Button btn_symbol;
        private System.Windows.Forms.TextBox text_prefix;
        private System.Windows.Forms.TextBox text_value;
        private System.Windows.Forms.TextBox text_package;
        private System.Windows.Forms.Button btn_part;
        private System.Windows.Forms.ListBox list_log;

        private void InitializeComponent()
        {
            this.label_file = new System.Windows.Forms.Label();
            this.list_pages = new System.Windows.Forms.ListBox();
            this.label_type = new System.Windows.Forms.Label();
            this.num_type = new System.Windows.Forms.NumericUpDown();
            this.btn_stick = new System.Windows.Forms.Button();
            this.btn_port = new System.Windows.Forms.Button();
            this.btn_offpage = new System.Windows.Forms.Button();
            this.btn_adjust = new System.Windows.Forms.Button();
            this.btn_rename = new System.Windows.Forms.Button();
            this.btn_module = new System.Windows.Forms.Button();
            this.btn_symbol = new System.Windows.Forms.Button();
            this.text_prefix = new System.Windows.Forms.TextBox();
            this.text_value = new System.Windows.Forms.TextBox();
            this.text_package = new System.Windows.Forms.TextBox();
            this.btn_part = new System.Windows.Forms.Button();
            this.list_log = new System.Windows.Forms.ListBox();
            ((System.ComponentModel.ISupportInitialize)(this.num_type)).BeginInit();
            this.SuspendLayout();
            this.label_file.Location = new System.Drawing.Point(10, 8);
            this.label_file.Size = new System.Drawing.Size(500, 18);
            this.list_pages.Location = new System.Drawing.Point(10, 30);
            this.list_pages.Size = new System.Drawing.Size(200, 95);
            this.label_type.AutoSize = true;
            this.label_type.Location = new System.Drawing.Point(220, 33);
            this.label_type.Text = "类型";
            this.num_type.Location = new System.Drawing.Point(260, 30);
            this.num_type.Size = new System.Drawing.Size(50, 21);
            this.num_type.Maximum = 9;
            this.btn_stick.Location = new System.Drawing.Point(220, 60);
            this.btn_stick.Size = new System.Drawing.Size(90, 25);
            this.btn_stick.Text = "吸附切换";
            this.btn_stick.Click += new System.EventHandler(this.btn_stick_Click);
            this.btn_port.Location = new System.Drawing.Point(315, 30);
            this.btn_port.Size = new System.Drawing.Size(95, 25);
            this.btn_port.Text = "端口类型";
            this.btn_port.Click += new System.EventHandler(this.btn_port_Click);
            this.btn_offpage.Location = new System.Drawing.Point(415, 30);
            this.btn_offpage.Size = new System.Drawing.Size(95, 25);
            this.btn_offpage.Text = "页外连接类型";
            this.btn_offpage.Click += new System.EventHandler(this.btn_offpage_Click);
            this.btn_adjust.Location = new System.Drawing.Point(315, 60);
            this.btn_adjust.Size = new System.Drawing.Size(95, 25);
            this.btn_adjust.Text = "调整位号";
            this.btn_adjust.Click += new System.EventHandler(this.btn_adjust_Click);
            this.btn_rename.Location = new System.Drawing.Point(415, 60);
            this.btn_rename.Size = new System.Drawing.Size(95, 25);
            this.btn_rename.Text = "重命名位号";
            this.btn_rename.Click += new System.EventHandler(this.btn_rename_Click);
            this.btn_module.Location = new System.Drawing.Point(220, 95);
            this.btn_module.Size = new System.Drawing.Size(90, 25);
            this.btn_module.Text = "放置模块";
            this.btn_module.Click += new System.EventHandler(this.btn_module_Click);
            this.btn_symbol.Location = new System.Drawing.Point(315, 95);
            this.btn_symbol.Size = new System.Drawing.Size(90, 25);
            this.btn_symbol.Text = "符号编辑";
            this.btn_symbol.Click += new System.EventHandler(this.btn_symbol_Click);
            this.text_prefix.Location = new System.Drawing.Point(10, 135);
            this.text_prefix.Size = new System.Drawing.Size(60, 21);
            this.text_value.Location = new System.Drawing.Point(75, 135);
            this.text_value.Size = new System.Drawing.Size(90, 21);
            this.text_package.Location = new System.Drawing.Point(170, 135);
            this.text_package.Size = new System.Drawing.Size(140, 21);
            this.btn_part.Location = new System.Drawing.Point(315, 133);
            this.btn_part.Size = new System.Drawing.Size(95, 25);
            this.btn_part.Text = "放置库元件";
            this.btn_part.Click += new System.EventHandler(this.btn_part_Click);
            this.list_log.Location = new System.Drawing.Point(10, 165);
            this.list_log.Size = new System.Drawing.Size(500, 150);
            this.ClientSize = new System.Drawing.Size(520, 325);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label_file, this.list_pages, this.label_type, this.num_type, this.btn_stick, this.btn_port, this.btn_offpage, this.btn_adjust, this.btn_rename, this.btn_module, this.btn_symbol, this.text_prefix, this.text_value, this.text_package, this.btn_part, this.list_log });
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "原理图工具";
            ((System.ComponentModel.ISupportInitialize)(this.num_type)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
