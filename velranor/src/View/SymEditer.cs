/*
 * A dialog for editing a symbol whose schematic and PCB viewers share one project. One viewer
 * fills the left split panel and the other sits in the small bottom panel; clicking the small one
 * swaps them and switches their edit modes. A mils/mm pair of text boxes converts lengths both
 * ways as the user types. Key presses in either viewer tell the host to refresh from the shared
 * project.
 */
using DranoTro;
using DranoTro.Model;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace velranor.View
{
    public partial class SymEditer : BaseDialog
    {
        public SymEditer(SchProject proj)
        {

            InitializeComponent();
            //设置数据
            this.schViewer1.schProject = proj;
            // The PCB viewer gets the project's own PcbData, so both viewers edit the same data,
            // and PcbData must not be null for the next line.
            this.pcbViewer1.pcbData = proj.PcbData;
            this.pcbViewer1.pcbData.Layers.ForEach(x => x.Isvisible = true);//强制显示所有层
            pcbViewer1.Grid = pcbViewer1.UnitConv("0.254mm");
            pcbViewer1.StartSymbolAlg();
        }
        private void SchViewer1_Click(object sender, EventArgs e)
        {
            // This acts only while the PCB viewer fills the main panel. Controls.Add moves a
            // control out of its current parent, so these two Adds swap the viewers.
            if (splitContainer1.Panel1.Controls.Contains(pcbViewer1))
            {
                splitContainer1.Panel1.Controls.Add(schViewer1);
                schViewer1.EditModel = SchEditModel.SymMouse;

                Panel_miniViewer.Controls.Add(pcbViewer1);
                pcbViewer1.EditModel = PCBEditModel.SymViewer;
            }
        }
        private void PcbViewer1_Click(object sender, EventArgs e)
        {
            // This mirrors SchViewer1_Click and acts only while the schematic fills the main
            // panel.
            if (splitContainer1.Panel1.Controls.Contains(schViewer1))
            {
                splitContainer1.Panel1.Controls.Add(pcbViewer1);
                pcbViewer1.EditModel = PCBEditModel.SymMouse;
                Panel_miniViewer.Controls.Add(schViewer1);
                schViewer1.EditModel = SchEditModel.SymViewer;

            }
        }

        private void btn_Close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Value_Num_KeyPress(object sender, KeyPressEventArgs e)
        {
            Global.KeyPress_Only_Float(sender, e);
        }
        #region mils mm转换
        private void textBox_mils_mm_Click(object sender, EventArgs e)
        {
            // ture/false 和 mm/mils 的切换
            TextBox sen = sender as TextBox;
            if (sen != null)
            {
                // Strips the unit suffix so the user edits a bare number, e.g. "25.4mils" becomes
                // "25.4".
                sen.Text = ((TextBox)sender).Text.Replace(sen == textBox_mils ? "mils" : "mm", "");
                sen.ForeColor = System.Drawing.Color.White;
            }
            ComboBox sen2 = sender as ComboBox;
            if (sen2 != null)
            {
                // A combo box strips the PCB viewer's current unit text instead.
                sen2.Text = ((ComboBox)sender).Text.Replace(pcbViewer1.unit, "");
                sen2.ForeColor = System.Drawing.Color.White;
            }
        }
        private void textBox_mils_mm_Leave(object sender, EventArgs e)
        {
            // mils和mm成对出现
            if ((TextBox)sender == textBox_mils)
            {
                if (!textBox_mils.Text.EndsWith("mils"))
                    textBox_mils.Text += "mils";
            }
            else
            {
                if (!textBox_mm.Text.EndsWith("mm"))
                    textBox_mm.Text += "mm";
            }
            // Both boxes return to gray, the same as their idle state in the designer.
            textBox_mils.ForeColor = System.Drawing.Color.Gray;
            textBox_mm.ForeColor = System.Drawing.Color.Gray;
        }
        private void textBox_mils_mm_TextChanged(object sender, EventArgs e)
        {
            // Writing the other box below also raises TextChanged. Without this focus check the
            // two boxes would keep rewriting each other.
            if (((TextBox)sender).Focused == false) return;
            // mils和mm数值一直正确
            float num;
            // Parsing fails while a suffix is still present, so nothing is converted until the
            // suffix has been cleared.
            if (float.TryParse(((TextBox)sender).Text, out num))
            {
                if ((TextBox)sender == textBox_mils)
                {
                    // For example, 100 mils becomes "2.54mm".
                    textBox_mm.Text = (0.0254f * num).ToString() + "mm";
                }
                else
                {
                    // For example, 1 mm becomes "39.3701mils".
                    textBox_mils.Text = (39.3701f * num).ToString() + "mils";
                }
                textBox_mm.ForeColor = System.Drawing.Color.White;
                textBox_mils.ForeColor = System.Drawing.Color.White;

            }
        }
        #endregion
        private void schViewer1_KeyDown(object sender, KeyEventArgs e)
        {
            //数据在IDE中 所以需要通过 消息通知IDE 刷新页面
            Global.SendViewCmd(ViewCmd.ChangePCBEditerData, schViewer1.schProject);
        }
        private void pcbViewer1_KeyDown(object sender, KeyEventArgs e)
        {
            // The PCB viewer sends the same notification, since it edits the same project.
            schViewer1_KeyDown(sender, e);
        }
    }
}
