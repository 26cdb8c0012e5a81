using DranoTro;
using DranoTro.Model;
using SkiaSharp;
using System.IO;
using System.Linq;
using Xunit;

namespace velranor.Tests
{
    public class DranoTroTests
    {
        [Fact]
        public void CreatePad_KeepsOneDefinitionPerOutline()
        {
            var pcb = new PcbData();
            var first = pcb.CreatePad("Rec~20~10~0", "top");
            var same = pcb.CreatePad("Rec~20~10~0", "top");
            var other = pcb.CreatePad("Rec~30~10~0", "top");

            Assert.Same(first, same);
            Assert.NotEqual(first.PadName, other.PadName);
            Assert.Equal(2, pcb.Paddefs.Count);
        }

        [Fact]
        public void PreparedPage_DrawsItsWiresBoxesTextAndJunctions()
        {
            var page = new SchPageData { PageName = "PAGE1" };
            page.Parts.Add(new SchLineGraph { PartType = "Wire", StartPoint = new float[] { 0, 0 }, EndPoint = new float[] { 200, 0 }, Color = "#000000" });
            page.Parts.Add(new SchBoxGraph { PartType = "Box", StartPoint = new float[] { 20, 20 }, EndPoint = new float[] { 80, 60 }, Color = "#000000" });
            page.Parts.Add(new SchEllipseGraph { PartType = "Ellipse", StartPoint = new float[] { 120, 20 }, EndPoint = new float[] { 180, 60 }, Color = "#000000" });
            page.Parts.Add(new SchTextGraph { PartType = "Text", StartPoint = new float[] { 100, 90 }, Text = "VCC", Color = "#000000" });
            page.Parts.Add(new SchJunctionGraph { PartType = "Junction", StartPoint = new float[] { 200, 0 }, Color = "#000000" });
            var project = new SchProject();
            project.Pages.Add(page);

            DsnGlobal.GetPagesViewData(project);

            Assert.Equal(new[] { 200f, 60f, 60f }, new[] { page.Parts[0].Graph.Path.Bounds.Width, page.Parts[1].Graph.Path.Bounds.Width, page.Parts[2].Graph.Path.Bounds.Width });
            Assert.True(page.Parts[3].Graph.Path.PointCount > 0 && page.Parts[4].Graph.Path.Bounds.Width > 0);
            using (SKBitmap picture = page.GetBitmap(400, 300, SKColors.White))
            {
                File.WriteAllBytes(Path.Combine(Path.GetTempPath(), "dranotro-page.png"), picture.Encode(SKEncodedImageFormat.Png, 100).ToArray());
                Assert.True(picture.Pixels.Count(p => p != SKColors.White) > 100);
            }
        }
    }
}
