/*
 * Modal picker that lists datasheet entries by name in a single-select grid and returns the chosen
 * one. A constructor stores the list, OpenView turns it into rows and each row keeps its entry in
 * Tag. Confirming copies the selected row's Tag into selectitem with DialogResult OK; closing
 * leaves it null with Cancel.
 */
using velranor.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace velranor.View
{
    public partial class SelectPartDialog : BaseDialog
    {
        private List<HttpsDatasheetStruct> fileList;
        /// <summary>
        /// Holds the confirmed entry after an OK result; it is null before confirmation and after
        /// Cancel.
        /// </summary>
        public HttpsDatasheetStruct selectitem = null;
        public SelectPartDialog(List<HttpsDatasheetStruct> list)
        {
            InitializeComponent();
            fileList = list;
        }
        /// <summary>
        /// Same as the other constructor but also replaces the default title text.
        /// </summary>
        public SelectPartDialog(string title, List<HttpsDatasheetStruct> list)
        {
            InitializeComponent();
            label_title.Text = title;
            fileList = list;
        }

        public override void OpenView()
        {
            base.OpenView();

            foreach (var item in fileList)
            {
                // Only the name is displayed; the entry goes in the row's Tag so the confirm
                // handler can return it.
                var index = DataGridView_file.Rows.Add(item.name);
                DataGridView_file.Rows[index].Tag = item;
            }

            //默认设为不选择
            this.DataGridView_file.ClearSelection();
            // Adding rows can leave the first row selected, so the selection is cleared and
            // confirm is disabled. With an empty list, confirm stays off and only close works.
            this.btn_Enter.Enabled = false;
        }

        public override void CloseView()
        {
            base.CloseView();
        }

        private void btn_Close_Click(object sender, EventArgs e)
        {
            selectitem = null;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void DataGridView_file_SelectionChanged(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one row is selected; confirm is enabled only while
            // one is.
            if (this.DataGridView_file.SelectedRows != null && this.DataGridView_file.SelectedRows.Count > 0)
                this.btn_Enter.Enabled = true;
            else
                this.btn_Enter.Enabled = false;
        }

        private void btn_Enter_Click(object sender, EventArgs e)
        {
            // Indexing [0] relies on confirm being enabled only when a row is selected.
            HttpsDatasheetStruct model = DataGridView_file.SelectedRows[0].Tag as HttpsDatasheetStruct;
            if (model == null)
                return;
            selectitem = model;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
    partial class SelectPartDialog
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private System.Windows.Forms.Button btn_Close;
        private System.Windows.Forms.Label label_title;
        private System.Windows.Forms.Button btn_Enter;
        private System.Windows.Forms.DataGridView DataGridView_file;
        private System.Windows.Forms.DataGridViewTextBoxColumn pdf;

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_Close = new System.Windows.Forms.Button();
            this.label_title = new System.Windows.Forms.Label();
            this.btn_Enter = new System.Windows.Forms.Button();
            this.DataGridView_file = new System.Windows.Forms.DataGridView();
            this.pdf = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridView_file)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_Close
            // 
            this.btn_Close.BackColor = System.Drawing.Color.Transparent;
            this.btn_Close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Close.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btn_Close.FlatAppearance.BorderSize = 0;
            this.btn_Close.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkRed;
            this.btn_Close.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.btn_Close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Close.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_Close.Image = global::velranor.Properties.Resources.btn_Close;
            this.btn_Close.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btn_Close.Location = new System.Drawing.Point(233, -2);
            this.btn_Close.Margin = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.btn_Close.Name = "btn_Close";
            this.btn_Close.Size = new System.Drawing.Size(30, 30);
            this.btn_Close.TabIndex = 18;
            this.btn_Close.UseVisualStyleBackColor = false;
            this.btn_Close.Click += new System.EventHandler(this.btn_Close_Click);
            // 
            // label_title
            // 
            this.label_title.AutoSize = true;
            this.label_title.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_title.Location = new System.Drawing.Point(5, 29);
            this.label_title.Name = "label_title";
            this.label_title.Size = new System.Drawing.Size(152, 16);
            this.label_title.TabIndex = 19;
            this.label_title.Text = "选择要打开的文件:";
            // 
            // btn_Enter
            // 
            this.btn_Enter.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btn_Enter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(151)))), ((int)(((byte)(93)))));
            this.btn_Enter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btn_Enter.Enabled = false;
            this.btn_Enter.FlatAppearance.BorderSize = 0;
            this.btn_Enter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Enter.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_Enter.ForeColor = System.Drawing.Color.White;
            this.btn_Enter.Location = new System.Drawing.Point(91, 259);
            this.btn_Enter.Name = "btn_Enter";
            this.btn_Enter.Size = new System.Drawing.Size(66, 28);
            this.btn_Enter.TabIndex = 23;
            this.btn_Enter.Text = "确认";
            this.btn_Enter.UseVisualStyleBackColor = false;
            this.btn_Enter.Click += new System.EventHandler(this.btn_Enter_Click);
            // 
            // DataGridView_file
            // 
            this.DataGridView_file.AllowUserToAddRows = false;
            this.DataGridView_file.AllowUserToDeleteRows = false;
            this.DataGridView_file.AllowUserToResizeRows = false;
            this.DataGridView_file.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DataGridView_file.BackgroundColor = System.Drawing.Color.White;
            this.DataGridView_file.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DataGridView_file.ColumnHeadersHeight = 35;
            this.DataGridView_file.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DataGridView_file.ColumnHeadersVisible = false;
            this.DataGridView_file.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.pdf});
            this.DataGridView_file.EnableHeadersVisualStyles = false;
            this.DataGridView_file.GridColor = System.Drawing.Color.WhiteSmoke;
            this.DataGridView_file.Location = new System.Drawing.Point(3, 48);
            this.DataGridView_file.MultiSelect = false;
            this.DataGridView_file.Name = "DataGridView_file";
            this.DataGridView_file.ReadOnly = true;
            this.DataGridView_file.RowHeadersVisible = false;
            this.DataGridView_file.RowHeadersWidth = 25;
            this.DataGridView_file.RowTemplate.Height = 23;
            this.DataGridView_file.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DataGridView_file.Size = new System.Drawing.Size(258, 205);
            this.DataGridView_file.TabIndex = 24;
            this.DataGridView_file.SelectionChanged += new System.EventHandler(this.DataGridView_file_SelectionChanged);
            // 
            // pdf
            // 
            this.pdf.HeaderText = "值";
            this.pdf.Name = "pdf";
            this.pdf.ReadOnly = true;
            // 
            // SelectPartDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(262, 295);
            this.Controls.Add(this.DataGridView_file);
            this.Controls.Add(this.btn_Enter);
            this.Controls.Add(this.label_title);
            this.Controls.Add(this.btn_Close);
            this.Name = "SelectPartDialog";
            this.Text = "SelectPartDialog";
            ((System.ComponentModel.ISupportInitialize)(this.DataGridView_file)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
