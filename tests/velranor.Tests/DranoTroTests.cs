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

        /// <summary>
        /// An Altium schematic: stream FileHeader, each record a little-endian length (with its
        /// NUL) and |KEY=VALUE| text; the header's RECORD counts the records after it.
        /// </summary>
        private static string SchDoc(params string[] records)
        {
            var data = new MemoryStream();
            foreach (string record in new[] { "|HEADER=Schematic|RECORD=" + records.Length }.Concat(records))
            {
                byte[] text = System.Text.Encoding.UTF8.GetBytes(record + "\0");
                data.Write(System.BitConverter.GetBytes(text.Length), 0, 4);
                data.Write(text, 0, text.Length);
            }
            string path = Path.Combine(Path.GetTempPath(), "velranor-tests", "filter.SchDoc");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Delete(path);
            using (var root = OpenMcdf.RootStorage.Create(path))
            using (var stream = root.CreateStream("FileHeader"))
            {
                stream.Write(data.ToArray(), 0, (int)data.Length);
            }
            return path;
        }

        [Fact]
        public void AltiumSchematic_ReadsPartsPinsWiresAndJunctions()
        {
            string path = SchDoc(
                "|RECORD=31|WIDTH=1000|HEIGHT=800|",
                "|RECORD=1|SOURCELIBRARYNAME=Misc.SchLib|LOCATION.X=100|LOCATION.Y=200|CURRENTPARTID=1|DESIGNITEMID=RES|",
                "|RECORD=2|OWNERPARTID=1|NAME=1|DESIGNATOR=1|ELECTRICAL=4|PINCONGLOMERATE=0|PINLENGTH=20|LOCATION.X=80|LOCATION.Y=200|",
                "|RECORD=14|OWNERPARTID=1|LOCATION.X=100|LOCATION.Y=195|CORNER.X=140|CORNER.Y=205|COLOR=128|ISSOLID=F|AREACOLOR=0|",
                "|RECORD=44|",
                "|RECORD=27|LOCATIONCOUNT=2|LOCATION.X1=40|LOCATION.Y1=200|LOCATION.X2=80|LOCATION.Y2=200|LINEWIDTH=1|COLOR=128|",
                "|RECORD=29|LOCATION.X=60|LOCATION.Y=200|COLOR=128|");

            SchProject project = AltiumDesignerEDA.StreamMyProp(path, new SchProject());

            Assert.Equal("filter", project.Pages.Single().PageName);
            Assert.Equal(new[] { "POINTPART", "WIRE", "JUNCTION" }, project.Pages[0].Parts.Select(p => p.PartType));
            Assert.Equal(new[] { "PART_PIN", "BOX" }, project.Libs.Single().Datas.Select(p => p.PartType));
            DsnGlobal.GetPagesViewData(project);
            Assert.Equal(new[] { 40f, 40f }, new[] { project.Pages[0].Parts[1].Graph.Path.Bounds.Width, ((SchPartData)project.Pages[0].Parts[0]).Graph.Max(g => g.Path.Bounds.Width) });

            string prj = Path.ChangeExtension(path, ".PrjPcb");
            File.WriteAllText(prj, "[Design]\nVersion=1.0\n[Document1]\nDocumentPath=filter.SchDoc\n");
            Assert.Equal("filter.SchDoc", AltiumDesignerEDA.ParamPrjPcbFile(prj)["Document1"]["DocumentPath"]);
        }

        [Fact]
        public void Export_PageToPageModel_AndSavedJsonReloads()
        {
            var project = new SchProject { ProjectName = "export" };
            var page = new SchPageData { PageName = "PAGE1" };
            project.Pages.Add(page);
            page.Parts.Add(new SchLineGraph { PartType = "Line", StartPoint = new float[] { 0, 0 }, EndPoint = new float[] { 100, 0 }, LineWidth = 3, NetName = "VCC" });
            page.Parts.Add(new SchTextGraph { PartType = "Text", StartPoint = new float[] { 10, 10 }, Text = "note" });
            page.Parts.Add(new SchJunctionGraph { PartType = "Junction", StartPoint = new float[] { 50, 0 } });
            var reloaded = Newtonsoft.Json.JsonConvert.DeserializeObject<SchProject>(Newtonsoft.Json.JsonConvert.SerializeObject(DsnGlobal.GetPagesViewData(project)), new JsonPartDataConverter());

            DsnPageModel model = DsnGlobal.DsnDataConvertToDsnPageModel(reloaded, "PAGE1");

            Assert.Equal(new[] { "Net", "Text", "Junction" }, model.children.Select(c => c.Name));
            Assert.Equal("VCC", model.children[0].Property["Net"]);
        }
    }
}
