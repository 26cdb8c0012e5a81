namespace velranor.View
{
    partial class DsnCheckPage
    {
        private System.Windows.Forms.Label label_file;
        private System.Windows.Forms.CheckedListBox list_items;
        private System.Windows.Forms.Button btn_check;
        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.Button btn_auto;
        private System.Windows.Forms.Button btn_jump;
        private System.Windows.Forms.TreeView tree_errors;
        private System.Windows.Forms.Label label_state;

        private void InitializeComponent()
        {
            this.label_file = new System.Windows.Forms.Label();
            this.list_items = new System.Windows.Forms.CheckedListBox();
            this.btn_check = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.btn_auto = new System.Windows.Forms.Button();
            this.btn_jump = new System.Windows.Forms.Button();
            this.tree_errors = new System.Windows.Forms.TreeView();
            this.label_state = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.label_file.Location = new System.Drawing.Point(10, 8);
            this.label_file.Size = new System.Drawing.Size(500, 18);
            this.list_items.CheckOnClick = true;
            this.list_items.Location = new System.Drawing.Point(10, 30);
            this.list_items.Size = new System.Drawing.Size(160, 200);
            this.list_items.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.list_items_ItemCheck);
            this.btn_check.Location = new System.Drawing.Point(10, 240);
            this.btn_check.Size = new System.Drawing.Size(78, 25);
            this.btn_check.Text = "一键检查";
            this.btn_check.Click += new System.EventHandler(this.btn_check_Click);
            this.btn_cancel.Location = new System.Drawing.Point(92, 240);
            this.btn_cancel.Size = new System.Drawing.Size(78, 25);
            this.btn_cancel.Text = "取消";
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            this.btn_auto.Location = new System.Drawing.Point(10, 270);
            this.btn_auto.Size = new System.Drawing.Size(78, 25);
            this.btn_auto.Text = "自动处理";
            this.btn_auto.Click += new System.EventHandler(this.btn_auto_Click);
            this.btn_jump.Location = new System.Drawing.Point(92, 270);
            this.btn_jump.Size = new System.Drawing.Size(78, 25);
            this.btn_jump.Text = "跳转";
            this.btn_jump.Click += new System.EventHandler(this.btn_jump_Click);
            this.tree_errors.HideSelection = false;
            this.tree_errors.Location = new System.Drawing.Point(180, 30);
            this.tree_errors.Size = new System.Drawing.Size(330, 265);
            this.label_state.Location = new System.Drawing.Point(10, 303);
            this.label_state.Size = new System.Drawing.Size(500, 18);
            this.ClientSize = new System.Drawing.Size(520, 328);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label_file, this.list_items, this.btn_check, this.btn_cancel, this.btn_auto, this.btn_jump, this.tree_errors, this.label_state });
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "设计检查";
            this.ResumeLayout(false);
        }
    }
}
