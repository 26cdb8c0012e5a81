namespace velranor.View
{
    partial class SymEditer
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btn_Close;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private SchViewer schViewer1;
        private System.Windows.Forms.Panel panel_cal;
        private System.Windows.Forms.TextBox textBox_mm;
        private System.Windows.Forms.TextBox textBox_mils;
        public System.Windows.Forms.Label label30;
        private System.Windows.Forms.Panel Panel_miniViewer;
        private PcbViewer pcbViewer1;
        private SchViewer_SysPro schViewer_SysPro1;
        private PcbViewer_SysPro pcbViewer_SysPro1;
        private PcbViewer_PinPro pcbViewer_PinPro1;
        private PcbViewer_PathPro pcbViewer_PathPro1;
        private PcbViewer_CirclePro pcbViewer_CirclePro1;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymEditer));
            this.btn_Close = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.textBox_mm = new System.Windows.Forms.TextBox();
            this.textBox_mils = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.schViewer1 = new SchViewer();
            this.schViewer_SysPro1 = new SchViewer_SysPro();
            this.pcbViewer_SysPro1 = new PcbViewer_SysPro();
            this.pcbViewer_PinPro1 = new PcbViewer_PinPro();
            this.pcbViewer_PathPro1 = new PcbViewer_PathPro();
            this.pcbViewer_CirclePro1 = new PcbViewer_CirclePro();
            this.panel_cal = new System.Windows.Forms.Panel();
            this.Panel_miniViewer = new System.Windows.Forms.Panel();
            this.pcbViewer1 = new PcbViewer();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel_cal.SuspendLayout();
            this.Panel_miniViewer.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_Close
            // 
            this.btn_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Close.BackColor = System.Drawing.Color.Black;
            this.btn_Close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Close.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btn_Close.FlatAppearance.BorderSize = 0;
            this.btn_Close.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkRed;
            this.btn_Close.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.btn_Close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Close.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_Close.Image = global::velranor.Properties.Resources.btn_Close_1;
            this.btn_Close.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btn_Close.Location = new System.Drawing.Point(114, 2);
            this.btn_Close.Margin = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.btn_Close.Name = "btn_Close";
            this.btn_Close.Size = new System.Drawing.Size(30, 25);
            this.btn_Close.TabIndex = 20;
            this.btn_Close.UseVisualStyleBackColor = false;
            this.btn_Close.Click += new System.EventHandler(this.btn_Close_Click);
            // 
            // textBox_mm
            // 
            this.textBox_mm.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.textBox_mm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox_mm.ForeColor = System.Drawing.Color.Gray;
            this.textBox_mm.Location = new System.Drawing.Point(85, 0);
            this.textBox_mm.Name = "textBox_mm";
            this.textBox_mm.Size = new System.Drawing.Size(59, 21);
            this.textBox_mm.TabIndex = 3;
            this.textBox_mm.Text = "mm";
            this.textBox_mm.Click += new System.EventHandler(this.textBox_mils_mm_Click);
            this.textBox_mm.TextChanged += new System.EventHandler(this.textBox_mils_mm_TextChanged);
            this.textBox_mm.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Value_Num_KeyPress);
            this.textBox_mm.Leave += new System.EventHandler(this.textBox_mils_mm_Leave);
            // 
            // textBox_mils
            // 
            this.textBox_mils.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.textBox_mils.Dock = System.Windows.Forms.DockStyle.Left;
            this.textBox_mils.ForeColor = System.Drawing.Color.Gray;
            this.textBox_mils.Location = new System.Drawing.Point(0, 0);
            this.textBox_mils.Name = "textBox_mils";
            this.textBox_mils.Size = new System.Drawing.Size(60, 21);
            this.textBox_mils.TabIndex = 2;
            this.textBox_mils.Text = "mils";
            this.textBox_mils.Click += new System.EventHandler(this.textBox_mils_mm_Click);
            this.textBox_mils.TextChanged += new System.EventHandler(this.textBox_mils_mm_TextChanged);
            this.textBox_mils.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Value_Num_KeyPress);
            this.textBox_mils.Leave += new System.EventHandler(this.textBox_mils_mm_Leave);
            // 
            // label30
            // 
            this.label30.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.label30.Dock = System.Windows.Forms.DockStyle.Left;
            this.label30.ForeColor = System.Drawing.SystemColors.Control;
            this.label30.Location = new System.Drawing.Point(60, 0);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(25, 21);
            this.label30.TabIndex = 4;
            this.label30.Text = "<->";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = System.Drawing.Color.LightGray;
            this.splitContainer1.Panel1.Controls.Add(this.schViewer1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.BackColor = System.Drawing.Color.Black;
            this.splitContainer1.Panel2.Controls.Add(this.schViewer_SysPro1);
            this.splitContainer1.Panel2.Controls.Add(this.pcbViewer_SysPro1);
            this.splitContainer1.Panel2.Controls.Add(this.pcbViewer_PinPro1);
            this.splitContainer1.Panel2.Controls.Add(this.pcbViewer_PathPro1);
            this.splitContainer1.Panel2.Controls.Add(this.pcbViewer_CirclePro1);
            this.splitContainer1.Panel2.Controls.Add(this.panel_cal);
            this.splitContainer1.Panel2.Controls.Add(this.btn_Close);
            this.splitContainer1.Panel2.Controls.Add(this.Panel_miniViewer);
            this.splitContainer1.Panel2.Padding = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.splitContainer1.Size = new System.Drawing.Size(650, 460);
            this.splitContainer1.SplitterDistance = 502;
            this.splitContainer1.TabIndex = 23;
            // 
            // schViewer1
            // 
            this.schViewer1.AllowDrop = true;
            this.schViewer1.BackColor = System.Drawing.Color.LightGray;
            this.schViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.schViewer1.EditModel = SchEditModel.SymMouse;
            this.schViewer1.IsSymSel = false;
            this.schViewer1.IsToGrid = true;
            this.schViewer1.Location = new System.Drawing.Point(0, 0);
            this.schViewer1.MouseObjs = ((System.Collections.Generic.List<object>)(resources.GetObject("schViewer1.MouseObjs")));
            this.schViewer1.Name = "schViewer1";
            this.schViewer1.PageNum = 0;
            this.schViewer1.schProject = null;
            this.schViewer1.SelObjs = ((System.Collections.Generic.List<object>)(resources.GetObject("schViewer1.SelObjs")));
            this.schViewer1.ShowGrid = false;
            this.schViewer1.Size = new System.Drawing.Size(502, 460);
            this.schViewer1.TabIndex = 1;
            this.schViewer1.Click += new System.EventHandler(this.SchViewer1_Click);
            this.schViewer1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.schViewer1_KeyDown);
            // 
            // schViewer_SysPro1
            // 
            this.schViewer_SysPro1.AllowDrop = true;
            this.schViewer_SysPro1.BackColor = System.Drawing.Color.Black;
            this.schViewer_SysPro1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.schViewer_SysPro1.Location = new System.Drawing.Point(0, 30);
            this.schViewer_SysPro1.Name = "schViewer_SysPro1";
            this.schViewer_SysPro1.Size = new System.Drawing.Size(144, 334);
            this.schViewer_SysPro1.TabIndex = 2;
            // 
            // pcbViewer_SysPro1
            // 
            this.pcbViewer_SysPro1.AllowDrop = true;
            this.pcbViewer_SysPro1.BackColor = System.Drawing.Color.Black;
            this.pcbViewer_SysPro1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcbViewer_SysPro1.Location = new System.Drawing.Point(0, 30);
            this.pcbViewer_SysPro1.Name = "pcbViewer_SysPro1";
            this.pcbViewer_SysPro1.Size = new System.Drawing.Size(144, 334);
            this.pcbViewer_SysPro1.TabIndex = 25;
            // 
            // pcbViewer_PinPro1
            // 
            this.pcbViewer_PinPro1.AllowDrop = true;
            this.pcbViewer_PinPro1.BackColor = System.Drawing.Color.Black;
            this.pcbViewer_PinPro1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcbViewer_PinPro1.Location = new System.Drawing.Point(0, 30);
            this.pcbViewer_PinPro1.Name = "pcbViewer_PinPro1";
            this.pcbViewer_PinPro1.Size = new System.Drawing.Size(144, 334);
            this.pcbViewer_PinPro1.TabIndex = 26;
            // 
            // pcbViewer_PathPro1
            // 
            this.pcbViewer_PathPro1.AllowDrop = true;
            this.pcbViewer_PathPro1.BackColor = System.Drawing.Color.Black;
            this.pcbViewer_PathPro1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcbViewer_PathPro1.Location = new System.Drawing.Point(0, 30);
            this.pcbViewer_PathPro1.Name = "pcbViewer_PathPro1";
            this.pcbViewer_PathPro1.Size = new System.Drawing.Size(144, 334);
            this.pcbViewer_PathPro1.TabIndex = 27;
            // 
            // pcbViewer_CirclePro1
            // 
            this.pcbViewer_CirclePro1.AllowDrop = true;
            this.pcbViewer_CirclePro1.BackColor = System.Drawing.Color.Black;
            this.pcbViewer_CirclePro1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcbViewer_CirclePro1.Location = new System.Drawing.Point(0, 30);
            this.pcbViewer_CirclePro1.Name = "pcbViewer_CirclePro1";
            this.pcbViewer_CirclePro1.Size = new System.Drawing.Size(144, 334);
            this.pcbViewer_CirclePro1.TabIndex = 28;
            // 
            // panel_cal
            // 
            this.panel_cal.Controls.Add(this.textBox_mm);
            this.panel_cal.Controls.Add(this.label30);
            this.panel_cal.Controls.Add(this.textBox_mils);
            this.panel_cal.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_cal.Location = new System.Drawing.Point(0, 364);
            this.panel_cal.Name = "panel_cal";
            this.panel_cal.Size = new System.Drawing.Size(144, 21);
            this.panel_cal.TabIndex = 23;
            // 
            // Panel_miniViewer
            // 
            this.Panel_miniViewer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Panel_miniViewer.Controls.Add(this.pcbViewer1);
            this.Panel_miniViewer.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Panel_miniViewer.Location = new System.Drawing.Point(0, 385);
            this.Panel_miniViewer.Name = "Panel_miniViewer";
            this.Panel_miniViewer.Size = new System.Drawing.Size(144, 75);
            this.Panel_miniViewer.TabIndex = 24;
            // 
            // pcbViewer1
            // 
            this.pcbViewer1.AllowDrop = true;
            this.pcbViewer1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.pcbViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcbViewer1.EditModel = PCBEditModel.SymViewer;
            this.pcbViewer1.Grid = 5F;
            this.pcbViewer1.IsCanEdit = false;
            this.pcbViewer1.IsSymSel = false;
            this.pcbViewer1.IsToGrid = true;
            this.pcbViewer1.Location = new System.Drawing.Point(0, 0);
            this.pcbViewer1.MouseObjs = ((System.Collections.Generic.List<object>)(resources.GetObject("pcbViewer1.MouseObjs")));
            this.pcbViewer1.Name = "pcbViewer1";
            this.pcbViewer1.pcbData = null;
            this.pcbViewer1.SelObjs = ((System.Collections.Generic.List<object>)(resources.GetObject("pcbViewer1.SelObjs")));
            this.pcbViewer1.ShowGrid = false;
            this.pcbViewer1.Size = new System.Drawing.Size(144, 75);
            this.pcbViewer1.TabIndex = 0;
            this.pcbViewer1.unit = "mm";
            this.pcbViewer1.Zoom = new float[] {
        1F,
        0F,
        0F,
        1F,
        15F};
            this.pcbViewer1.Click += new System.EventHandler(this.PcbViewer1_Click);
            this.pcbViewer1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.pcbViewer1_KeyDown);
            // 
            // SymEditer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ClientSize = new System.Drawing.Size(650, 460);
            this.Controls.Add(this.splitContainer1);
            this.Name = "SymEditer";
            this.Text = "SymEditer";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel_cal.ResumeLayout(false);
            this.panel_cal.PerformLayout();
            this.Panel_miniViewer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
