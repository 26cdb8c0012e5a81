/*
 * A UI test that writes a symbol file holding one page box and one footprint pad and opens the
 * symbol editor on it from the schematic tools page. It then checks three things: both viewers
 * draw, a click on the small view swaps the two views, and the mils box converts its value into
 * the millimetre box.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using velranor.View;
using Xunit;

namespace velranor.Tests
{
    [Collection("Program")]
    public class SymEditerTests
    {
        /// <summary>
        /// One page "SYM" with one box, plus PCB data with one layer "top" and one filled child on
        /// it, so each viewer has exactly something to draw.
        /// </summary>
        private const string Symbol = @"{""Pages"":[{""PageName"":""SYM"",""Parts"":[{""PartType"":""Box"",""StartPoint"":[-20,-8],""EndPoint"":[20,8],""Color"":""#000080""}]}],
            ""PcbData"":{""Layers"":[{""Name"":""top"",""Color"":""#C00000""}],""Children"":[{""Layer"":""top"",""Color"":""#C00000"",""IsFill"":true,""XY"":[0,0],""Data"":""Rec~1.6~0.9~0""}]}}";

        /// <summary>
        /// Renders the control into a bitmap and counts the pixels whose colour differs from the
        /// control's BackColor; zero means the viewer drew nothing.
        /// </summary>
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
        public void Editor_OpenedOnASymbolWithItsFootprint_DrawsBoth_SwapsThemOnAClick_AndConvertsMils()
        {
            // Opened from the schematic tools page on a symbol file with its footprint.
            string file = ProgramFixture.TempFile("symbol.json");
            File.WriteAllText(file, Symbol);
            using (var tools = new DsnToolsPage())
            {
                tools.Show();
                // The click opens a file dialog, which PickFile answers with the temporary symbol
                // file.
                ProgramFixture.PickFile(file, () => ProgramFixture.Click(tools, "符号编辑"));
                var editor = Application.OpenForms.OfType<SymEditer>().Single();
                var sch = ProgramFixture.All(editor).OfType<SchViewer>().First();
                var pcb = ProgramFixture.All(editor).OfType<PcbViewer>().First();
                Assert.True(Painted(sch) > 0 && Painted(pcb) > 0);

                // A click on the small view (raised on the control, as a user's click raises it)
                // brings the footprint into the large one.
                Control large = sch.Parent, small = pcb.Parent;
                // OnClick is protected on Control, so reflection is the way to raise it from
                // outside.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pcb, new object[] { System.EventArgs.Empty });
                // After the swap each viewer sits in the panel the other one had.
                Assert.Equal(new[] { large, small }, new[] { pcb.Parent, sch.Parent });

                var mils = (TextBox)editor.Controls.Find("textBox_mils", true).Single();
                var mm = (TextBox)editor.Controls.Find("textBox_mm", true).Single();
                mils.Focus();
                mils.Text = "100";
                // 100 mils × 0.0254 = 2.54 mm.
                Assert.Equal("2.54mm", mm.Text);
                mils.Text = "-";
                // A text that is no number leaves the last converted value in the millimetre box.
                Assert.Equal("2.54mm", mm.Text);
                // A click takes its own unit off the box, whatever the view's unit, so what is
                // typed after it converts.
                mils.Text = "100mils";
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mils, new object[] { System.EventArgs.Empty });
                mils.AppendText("0");
                // "100" plus the appended "0" is 1000 mils, and 1000 × 0.0254 = 25.4 mm.
                Assert.Equal("25.4mm", mm.Text);
                editor.Close();
            }
        }
    }
}
