using DranoTro.Model;
using Newtonsoft.Json;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using velranor.View;
using Xunit;

namespace velranor.Tests
{
    public class SymEditerTests
    {
        private const string Symbol = @"{""Pages"":[{""PageName"":""SYM"",""Parts"":[{""PartType"":""Box"",""StartPoint"":[-20,-8],""EndPoint"":[20,8],""Color"":""#000080""}]}],
            ""PcbData"":{""Layers"":[{""Name"":""top"",""Color"":""#C00000""}],""Children"":[{""Layer"":""top"",""Color"":""#C00000"",""IsFill"":true,""XY"":[0,0],""Data"":""Rec~1.6~0.9~0""}]}}";

        private static T Member<T>(SymEditer editor, string name)
        {
            return (T)typeof(SymEditer).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
        }

        private static int Painted(Control viewer)
        {
            using (var picture = new Bitmap(viewer.Width, viewer.Height))
            {
                viewer.DrawToBitmap(picture, new Rectangle(0, 0, viewer.Width, viewer.Height));
                int count = 0;
                for (int x = 0; x < picture.Width; x++)
                {
                    for (int y = 0; y < picture.Height; y++)
                    {
                        count += picture.GetPixel(x, y).ToArgb() != viewer.BackColor.ToArgb() ? 1 : 0;
                    }
                }
                return count;
            }
        }

        [Fact]
        public void Editor_DrawsSymbolAndFootprint_SwapsThemOnAClick_AndConvertsMils()
        {
            using (var editor = new SymEditer(JsonConvert.DeserializeObject<SchProject>(Symbol, new JsonPartDataConverter())))
            {
                editor.Show();
                var sch = Member<SchViewer>(editor, "schViewer1");
                var pcb = Member<PcbViewer>(editor, "pcbViewer1");
                Assert.Equal(0.254f, pcb.Grid, 3);
                Assert.True(Painted(sch) > 0 && Painted(pcb) > 0);

                typeof(SymEditer).GetMethod("PcbViewer1_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { pcb, System.EventArgs.Empty });
                Assert.Equal(new[] { Member<SplitContainer>(editor, "splitContainer1").Panel1, Member<Panel>(editor, "Panel_miniViewer") }, new Control[] { pcb.Parent, sch.Parent });

                var mils = Member<TextBox>(editor, "textBox_mils");
                var mm = Member<TextBox>(editor, "textBox_mm");
                mils.Focus();
                mils.Text = "100";
                Assert.Equal("2.54mm", mm.Text);
                mils.Text = "-";
                Assert.Equal("2.54mm", mm.Text);
            }
        }
    }
}
