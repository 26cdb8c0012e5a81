/*
 * Checks the DranoTro readers, drawing and exporters on inputs built in memory. Schematic compound
 * files are assembled with OpenMcdf from text records, DSN files from little-endian byte helpers,
 * and both are read back into an SchProject. Each test calls DsnGlobal.GetPagesViewData before it
 * reads any Graph path or bitmap. Libraries export through DsnSchProjectConvertToDsnPartModel and
 * single pages through DsnDataConvertToDsnPageModel; JSON round trips need JsonPartDataConverter
 * so each part comes back as its concrete type.
 */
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
            // The outline string is the key: the same string returns the same definition, and a
            // different width makes a new one.
            var first = pcb.CreatePad("Rec~20~10~0", "top");
            var same = pcb.CreatePad("Rec~20~10~0", "top");
            var other = pcb.CreatePad("Rec~30~10~0", "top");

            Assert.Same(first, same);
            Assert.NotEqual(first.PadName, other.PadName);
            // Three calls made two definitions, because the second call reused the first.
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

            // Widths follow from the end points: the wire runs 0→200 (200), the box 20→80 (60),
            // the ellipse 120→180 (60).
            Assert.Equal(new[] { 200f, 60f, 60f }, new[] { page.Parts[0].Graph.Path.Bounds.Width, page.Parts[1].Graph.Path.Bounds.Width, page.Parts[2].Graph.Path.Bounds.Width });
            // Text and junction are only checked to have drawn something, as their size depends on
            // font and symbol.
            Assert.True(page.Parts[3].Graph.Path.PointCount > 0 && page.Parts[4].Graph.Path.Bounds.Width > 0);
            using (SKBitmap picture = page.GetBitmap(400, 300, SKColors.White))
            {
                // The PNG is written only so the drawing can be looked at; the assertion relies on
                // the pixel count.
                File.WriteAllBytes(ProgramFixture.TempFile("dranotro-page.png"), picture.Encode(SKEncodedImageFormat.Png, 100).ToArray());
                // More than 100 non-white pixels on a 400×300 white canvas shows the shapes were
                // painted.
                Assert.True(picture.Pixels.Count(p => p != SKColors.White) > 100);
            }
        }

        /// <summary>
        /// An Altium schematic: stream FileHeader, each record a little-endian length (with its
        /// NUL) and |KEY=VALUE| text; the header's WEIGHT counts the records after it.
        /// </summary>
        internal static string SchDoc(params string[] records)
        {
            var data = new MemoryStream();
            // The header record goes first and is not counted; Filter passes 15 records, so its
            // header says WEIGHT=15.
            foreach (string record in new[] { "|HEADER=Protel for Windows - Schematic Capture Binary File Version 5.0|WEIGHT=" + records.Length }.Concat(records))
            {
                byte[] text = System.Text.Encoding.UTF8.GetBytes(record + "\0");
                // The length includes the NUL: "|RECORD=44|" is 11 bytes, so 12 is written.
                // BitConverter uses machine order, which is little-endian on the usual platforms.
                data.Write(System.BitConverter.GetBytes(text.Length), 0, 4);
                data.Write(text, 0, text.Length);
            }
            // The fixed file name makes each call overwrite the same temp file, and the reader
            // takes the page name "filter" from it.
            string path = ProgramFixture.TempFile("filter.SchDoc");
            using (var root = OpenMcdf.RootStorage.Create(path))
            using (var stream = root.CreateStream("FileHeader"))
            {
                stream.Write(data.ToArray(), 0, (int)data.Length);
            }
            return path;
        }

        /// <summary>
        /// An Altium schematic with R1 and C1 from one library file, each its own symbol, a text,
        /// a wire with a junction, an ellipse and a polygon.
        /// </summary>
        private static string Filter() => SchDoc(
                "|RECORD=31|WIDTH=1000|HEIGHT=800|",
                "|RECORD=1|SOURCELIBRARYNAME=Misc.SchLib|LOCATION.X=100|LOCATION.Y=200|CURRENTPARTID=1|DESIGNITEMID=RES|",
                "|RECORD=2|OWNERPARTID=1|NAME=1|DESIGNATOR=1|ELECTRICAL=4|PINCONGLOMERATE=0|PINLENGTH=20|LOCATION.X=80|LOCATION.Y=200|",
                "|RECORD=14|OWNERPARTID=1|LOCATION.X=100|LOCATION.Y=195|CORNER.X=140|CORNER.Y=205|COLOR=128|ISSOLID=F|AREACOLOR=0|",
                "|RECORD=34|NAME=PARTDESIGNATOR|TEXT=R1|",
                "|RECORD=44|",
                "|RECORD=1|SOURCELIBRARYNAME=Misc.SchLib|LOCATION.X=300|LOCATION.Y=200|CURRENTPARTID=1|DESIGNITEMID=CAP|",
                "|RECORD=14|OWNERPARTID=1|LOCATION.X=300|LOCATION.Y=190|CORNER.X=310|CORNER.Y=210|COLOR=128|ISSOLID=F|AREACOLOR=0|",
                "|RECORD=34|NAME=PARTDESIGNATOR|TEXT=C1|",
                "|RECORD=44|",
                "|RECORD=4|LOCATION.X=100|LOCATION.Y=100|TEXT=FILTER|COLOR=0|",
                "|RECORD=27|LOCATIONCOUNT=2|LOCATION.X1=40|LOCATION.Y1=200|LOCATION.X2=80|LOCATION.Y2=200|LINEWIDTH=1|COLOR=128|",
                "|RECORD=29|LOCATION.X=60|LOCATION.Y=200|COLOR=128|",
                "|RECORD=8|LOCATION.X=300|LOCATION.Y=300|RADIUS=20|SECONDARYRADIUS=10|ISSOLID=F|COLOR=128|",
                "|RECORD=7|LOCATIONCOUNT=3|LOCATION.X1=400|LOCATION.Y1=400|LOCATION.X2=450|LOCATION.Y2=400|LOCATION.X3=450|LOCATION.Y3=430|LINEWIDTH=1|ISSOLID=F|COLOR=128|");

        [Fact]
        public void AltiumSchematic_ReadsPartsPinsWiresAndJunctions_EachPartWithItsOwnSymbol()
        {
            string path = Filter();
            // The reader fills the SchProject it is given; the test uses the project it returns.
            SchProject project = AltiumDesignerEDA.StreamMyProp(path, new SchProject());

            Assert.Equal("filter", project.Pages.Single().PageName);
            var parts = project.Pages[0].Parts;
            // Records carrying OWNERPARTID, the pin and the rectangles, go into the part's
            // library, so the page lists only these seven parts.
            Assert.Equal(new[] { "POINTPART", "POINTPART", "TEXT", "WIRE", "JUNCTION", "ELLIPSE", "POLYGON" }, parts.Select(p => p.PartType));
            Assert.Equal(new[] { "R1", "C1" }, parts.OfType<SchPartData>().Select(p => p.Propertys.Part_Reference));
            Assert.Equal(new[] { "PART_PIN", "BOX" }, project.Libs[0].Datas.Select(p => p.PartType));
            // Each part gets its own library, named by DESIGNITEMID, with the letter of its
            // designator as prefix: RES with R, CAP with C.
            Assert.Equal(new[] { "RES R", "CAP C" }, project.Libs.Select(l => l.PackageName + " " + l.PartPrefix));
            DsnGlobal.GetPagesViewData(project);
            // Traced widths: R1's rectangle 100→140 is 40, C1's 300→310 is 10, the wire 40→80 is
            // 40, the ellipse of radius 20 is 40, and the polygon 400→450 is 50.
            Assert.Equal(new[] { 40f, 10f, 40f, 40f, 50f }, new[] { ((SchPartData)parts[0]).Graph.Max(g => g.Path.Bounds.Width), ((SchPartData)parts[1]).Graph.Max(g => g.Path.Bounds.Width), parts[3].Graph.Path.Bounds.Width, parts[5].Graph.Path.Bounds.Width, parts[6].Graph.Path.Bounds.Width });
            Assert.True(parts[2].Graph.Path.PointCount > 0);

            string prj = Path.ChangeExtension(path, ".PrjPcb");
            // A minimal project file in INI form; the reader returns its sections by name, each a
            // map from key to value.
            File.WriteAllText(prj, "[Design]\nVersion=1.0\n[Document1]\nDocumentPath=filter.SchDoc\n");
            Assert.Equal("filter.SchDoc", AltiumDesignerEDA.ParamPrjPcbFile(prj)["Document1"]["DocumentPath"]);
        }

        [Fact]
        public void AltiumSchematic_FlagsUnicodeTextLabelsAndShapesInAndOutOfAPart()
        {
            SchProject project = AltiumDesignerEDA.StreamMyProp(SchDoc(
                "|RECORD=1|SOURCELIBRARYNAME=Misc.SchLib|PARTIDLOCKED=F|LOCATION.X=100|LOCATION.Y=200|CURRENTPARTID=1|DESIGNITEMID=RES|",
                "|RECORD=15|OWNERPARTID=1|LOCATION.X=110|LOCATION.Y=210|XSIZE=20|YSIZE=10|COLOR=128|ISSOLID=F|",
                "|RECORD=11|OWNERPARTID=1|LOCATION.X=100|LOCATION.Y=200|RADIUS=10|SECONDARYRADIUS=10|STARTANGLE=0|ENDANGLE=180|LINEWIDTH=1|COLOR=128|",
                "|RECORD=14|OWNERPARTID=1|LOCATION.X=90|LOCATION.Y=195|CORNER.X=110|CORNER.Y=205|COLOR=128|ISSOLID=T|AREACOLOR=0|",
                "|RECORD=34|NAME=PARTDESIGNATOR|TEXT=R1|",
                "|RECORD=44|",
                "|RECORD=4|LOCATION.X=100|LOCATION.Y=100|u_space_FEFFTEXT=滤波器|TEXT=FILTER|COLOR=0|",
                "|RECORD=13|LOCATION.X=10|LOCATION.Y=10|CORNER.X=60|CORNER.Y=10|LINEWIDTH=1|COLOR=255|",
                "|RECORD=17|LOCATION.X=300|LOCATION.Y=100|TEXT=GND|COLOR=255|ISHIDDEN=T|IOTYPE=0|",
                "|RECORD=18|LOCATION.X=400|LOCATION.Y=100|NAME=OUT|COLOR=255|AREACOLOR=65535|SWAPPEDCOLOR=10|"), new SchProject());

            var parts = project.Pages.Single().Parts;
            Assert.Equal("R1", parts.OfType<SchPartData>().First().Propertys.Part_Reference);
            // The text record carries both a Unicode field and TEXT, and the Unicode one is the
            // text kept.
            Assert.Equal("滤波器", parts.OfType<SchTextGraph>().Single().Text);
            // A square inside the part is placed from the part's point; a line outside any part
            // stands on the page as written.
            SchBoxGraph square = project.Libs.First().Datas.OfType<SchBoxGraph>().First();
            // The square at 110,210 in the part at 100,200 starts at 10,10; its sizes 20 and 10
            // give the end 10+20, 10−10, that is 30,0.
            Assert.Equal(new[] { 10f, 10f, 30f, 0f }, square.StartPoint.Concat(square.EndPoint));
            SchLineGraph line = parts.OfType<SchLineGraph>().Single();
            Assert.Equal(new[] { 10f, 10f, 60f, 10f }, line.StartPoint.Concat(line.EndPoint));
            // ISHIDDEN=T on the label gives a NETLABEL library whose value is not shown.
            Assert.False(project.Libs.Single(l => l.Type == "NETLABEL").ValueVisable);
            // COLOR=255 comes out as "#ff0000", so the low byte of the number is read as red.
            Assert.Equal("#ff0000", project.Libs.Single(l => l.Type == "BRIDGING").Datas[1].Color);
            // The libraries export: the part's with its arc and filled body, and the labels'.
            Assert.Contains("SVGARC", DsnGlobal.DsnSchProjectConvertToDsnPartModel(project).lib[0].children.Select(c => c.Name));
        }

        [Fact]
        public void AltiumDesign_SavedAsJson_ReloadsWhole_DrawsTheSame_AndExports()
        {
            SchProject read = AltiumDesignerEDA.StreamMyProp(Filter(), new SchProject());
            // Without JsonPartDataConverter the lists of base-typed parts could not be rebuilt as
            // their concrete types.
            SchProject reloaded = Newtonsoft.Json.JsonConvert.DeserializeObject<SchProject>(Newtonsoft.Json.JsonConvert.SerializeObject(read), new JsonPartDataConverter());
            // Types are compared, not just counts, because the drawing and export depend on the
            // concrete class.
            Assert.Equal(read.Pages[0].Parts.Select(p => p.GetType()), reloaded.Pages[0].Parts.Select(p => p.GetType()));
            Assert.Equal(read.Libs.SelectMany(l => l.Datas).Select(p => p.GetType()), reloaded.Libs.SelectMany(l => l.Datas).Select(p => p.GetType()));
            DsnGlobal.GetPagesViewData(read);
            DsnGlobal.GetPagesViewData(reloaded);
            using (SKBitmap before = read.Pages[0].GetBitmap(300, 200, SKColors.White))
            using (SKBitmap after = reloaded.Pages[0].GetBitmap(300, 200, SKColors.White))
            {
                // Identical pixels show the reloaded project keeps every value that drawing uses.
                Assert.Equal(before.Pixels, after.Pixels);
            }

            Assert.Equal(new[] { "R", "C" }, DsnGlobal.DsnSchProjectConvertToDsnPartModel(read).lib.Select(l => l.Property["Prefix"]));
            DsnPageModel page = DsnGlobal.DsnDataConvertToDsnPageModel(read, "filter");
            // The ellipse and polygon on the page do not appear among the page model's children.
            Assert.Equal(new[] { "Part", "Part", "Text", "Line", "Junction" }, page.children.Select(c => c.Name));
            // RES keeps its pin and rectangle, CAP only its rectangle, since Filter gives CAP no
            // pin.
            Assert.Equal(new[] { "RES: sch_pin sch_box", "CAP: sch_box" }, page.lib.Select(l => l.Name + ": " + string.Join(" ", l.children.Select(c => c.Name))));
        }

        [Fact]
        public void Board_AtAWholeBoardView_DrawsAndPicksThePadsOfAPlacedFootprint()
        {
            var pcb = new PcbData();
            pcb.Layers.Add(new PcbLayer { Name = "top", Color = "#C00000" });
            PcbPaddefData pad = pcb.CreatePad("Rec~1.6~0.9~0", "top");
            var symbol = new PcbSymbolData { Name = "R0603", Father = pcb };
            // The pin's path is built from the pad's first graph, placed at 10,10, with the pad's
            // drill.
            symbol.Pins.Add(new PcbPinViaData { PinNum = "1", Paddef = pad, Graphs = { new PcbPathData(pad.Graphs[0], pcb.Layers, false, 0, new float[] { 10, 10 }, pad.Drill) } });
            pcb.Symbols.Add(symbol);

            pcb.DrawToLayer(200, 200, new float[] { 1, 100, 100 }, true);

            // Picking at 10,10, where the pin was placed, must return the footprint that owns the
            // pad.
            Assert.Contains(symbol, pcb.GeMouseObjs(new SKPoint(10, 10)));
        }

        private static byte[] Bytes(params object[] parts)
        {
            var data = new MemoryStream();
            foreach (object part in parts)
            {
                // A byte array goes in as it is, a string as ASCII, anything else is unboxed as
                // int and cut to one byte, so 300 would write 44 and a boxed long would throw.
                byte[] bytes = part is byte[] b ? b : part is string s ? System.Text.Encoding.ASCII.GetBytes(s) : new[] { (byte)(int)part };
                data.Write(bytes, 0, bytes.Length);
            }
            return data.ToArray();
        }

        /// <summary>
        /// The value is cut to 16 bits before conversion, so 70000 writes 4464.
        /// </summary>
        private static byte[] U16(int value) => System.BitConverter.GetBytes((ushort)value);
        private static byte[] U32(int value) => System.BitConverter.GetBytes(value);
        /// <summary>
        /// A 16-bit length, the ASCII text, then a zero byte: Str("RES") is 03 00 52 45 53 00, six
        /// bytes.
        /// </summary>
        private static byte[] Str(string text) => Bytes(U16(text.Length), text, 0);
        private static byte[] Zeros(int count) => new byte[count];

        /// <summary>
        /// A DSN record: tag, length, four bytes, the FF E4 5C 39 prefix, an empty skipped block,
        /// then the body; the length counts what follows it less four.
        /// </summary>
        private static byte[] Record(int tag, params object[] body)
        {
            byte[] inner = Bytes(body);
            // The four zero bytes, the prefix and the empty block make 12 bytes before the body,
            // so an empty body gets length 8.
            return Bytes(tag, U32(8 + inner.Length), Zeros(4), new byte[] { 0xFF, 0xE4, 0x5C, 0x39 }, U32(0), inner);
        }

        private static byte[] Wire(int net, int x1, int y1, int x2, int y2, int junction) =>
            Record(0x14, U32(net), Zeros(4), U32(0), U32(x1), U32(y1), U32(x2), U32(y2), junction, U16(0), U16(0), U32(0), U32(0));

        private static byte[] PartInstance(string reference, int x, int y, int orientation) =>
            Bytes(0x0D, U32(0), Zeros(32), U16(0), Zeros(4), U32(0), U32(2), U32(1), Str("RES"), U32(0), Zeros(8),
                U16(x), U16(y), 0, orientation, Zeros(2), U16(0), 0, Str(reference), U32(0), Zeros(10), U16(0), Str(""), 0, 0);

        /// <summary>
        /// A DSN compound file: the property strings (under the name the reader opens), a library
        /// holding the symbol RES (a box, a text, pins A and B numbered 1 and 2) and one page,
        /// PAGE1, with four wires (a junction where the first two meet, and one where the fourth
        /// starts on the middle of the first) and R1, R2; beside it a stream that starts like a
        /// page but has no prefix, which is not a page.
        /// </summary>
        private static string Dsn(string name, bool withProperties, string pageStorage)
        {
            // The rectangle runs from 10,0 to 50,20.
            byte[] box = Bytes(0x28, 0, U32(40), Zeros(4), U32(10), U32(0), U32(50), U32(20), Zeros(16), Zeros(4), U32(0));
            byte[] text = Bytes(0x2e, 0, U32(46), Zeros(4), Zeros(16), U32(20), U32(30), U16(0), Zeros(2), Str("RES-TXT"), Zeros(4), U32(0));
            byte[] symbol = Record(0x18, Str("RES"), Str("RES.Normal"), U32(0), U16(2), box, text, U32(0), U16(60), U16(20), U16(2),
                Record(26, Str("A"), U32(10), U32(10), U32(0), U32(10), U16(0), U16(0), U32(0), U32(0), U16(0)),
                Record(26, Str("B"), U32(50), U32(10), U32(60), U32(10), U16(0), U16(0), U32(0), U32(0), U16(0)),
                U16(0), Str(""), Str(""), Str("R"), Str("1k"), 0, 0);
            // The numbers "1" and "2" attach to pins A and B in order, giving A1 and B2.
            byte[] numbers = Record(0x20, Str(""), Str("RES"), U16(2), Str("1"), 0, Str("2"), 0);
            byte[] library = Bytes(U16(1), Record(0x06, Str("RES"), Str(""), U16(0), U16(1), symbol),
                Record(0x1F, Str("RES"), Str(""), Str(""), Str(""), Str(""), U16(1), numbers));
            // The values "10k" and "RES.Normal" are read from here into each part's Value and the
            // library's PartSource.
            byte[] properties = Bytes(Zeros(48), U16(1), U16(0), Zeros(8), Bytes(Enumerable.Repeat(Str(""), 8).ToArray()), Zeros(156),
                U32(3), Str("10k"), Str("RES.Normal"), Str("ID1"), U16(0), Zeros(8), Str(""));
            // Wires 1 and 2 meet at 100,10 and wire 4 starts at 50,10 on wire 1, while wire 3 at y
            // 200 touches none of them.
            byte[] page = Record(0x0A, Str("PAGE1"), Str(""), U32(0), U32(0), Zeros(16), U32(1100), U32(850), U32(0), Zeros(16), Zeros(48),
                Zeros(4 + 4 + 8 + 4 + 36), U16(0), U16(0), U16(0), U16(0),
                U16(4), Wire(1, 10, 10, 100, 10, 0), Wire(2, 100, 10, 100, 60, 1), Wire(3, 200, 200, 300, 200, 0), Wire(4, 50, 10, 50, 60, 1),
                U16(2), PartInstance("R1", 100, 100, 0), PartInstance("R2", 200, 100, 1), Zeros(12));

            string path = ProgramFixture.TempFile(name);
            using (var root = OpenMcdf.RootStorage.Create(path))
            {
                void Write(OpenMcdf.Storage storage, string stream, byte[] data)
                {
                    using (var s = storage.CreateStream(stream)) s.Write(data, 0, data.Length);
                }
                Write(root, "FileHeader", Zeros(4));
                // Written only when withProperties is set; without it the parts get no Value.
                if (withProperties) Write(root, "\u0001]ocumentOptions", properties);
                Write(root.CreateStorage("Library"), "RES", library);
                // The last storage name varies ("P1" or "Image") so that reading by page name can
                // be tested apart from the default storage.
                OpenMcdf.Storage pages = root.CreateStorage("Storage").CreateStorage("S1").CreateStorage(pageStorage);
                Write(pages, "PAGE1", page);
                // A bare 0x0A and a length with no prefix; the Single checks on Pages fail if the
                // reader takes it as a page.
                Write(pages, "NOTE", Bytes(0x0A, U32(4), Zeros(12)));
            }
            return path;
        }

        [Fact]
        public void DsnDesign_ReadsLibraryPagePartsWiresAndJoinsNets()
        {
            // With only a path, every page in the page storage is read.
            SchProject project = DsnGlobal.StreamProperties(Dsn("filter.DSN", true, "P1"));

            SchPartLibData lib = project.Libs.Single();
            Assert.Equal(new[] { "R", "RES.Normal" }, new[] { lib.PartPrefix, lib.PartSource });
            Assert.Equal(new[] { "A1", "B2" }, lib.Datas.OfType<SchLibPinGraph>().Select(p => p.PinName + p.PinNum));
            Assert.Equal("RES-TXT", lib.Datas.OfType<SchTextGraph>().Single().Text);
            SchPageData page = project.Pages.Single();
            Assert.Equal(new[] { "PAGE1", "1100", "850" }, new[] { page.PageName, page.PageSize.Width.ToString(), page.PageSize.Height.ToString() });
            var parts = page.Parts.OfType<SchPartData>().ToList();
            // Both parts get 10k from the property stream; R2's orientation byte 1 becomes 90
            // degrees.
            Assert.Equal(new[] { "R1 10k 0", "R2 10k 90" }, parts.Select(p => p.Propertys.Reference + " " + p.Propertys.Value + " " + p.Rotation));
            // The first junction is where the first two wires meet.
            Assert.Equal(new[] { 100f, 10f }, page.Parts.OfType<SchJunctionGraph>().First().StartPoint);
            var wires = page.Parts.OfType<SchLineGraph>().ToList();
            // Wires 0, 1 and 3 touch, so they share one net name; wire 2 gets another.
            Assert.Equal(new[] { wires[0].NetName, wires[0].NetName }, new[] { wires[1].NetName, wires[3].NetName });
            Assert.NotEqual(wires[0].NetName, wires[2].NetName);

            DsnGlobal.GetPagesViewData(project);
            Assert.True(lib.Datas.OfType<SchLibPinGraph>().All(p => p.Graph.Path.Bounds.Width == 10));
        }

        [Fact]
        public void DsnDesign_OnePageByName_WithoutThePropertyStream()
        {
            // Naming PAGE1 reads that page even though it sits in the storage named Image.
            SchProject project = DsnGlobal.StreamProperties(Dsn("image.DSN", false, "Image"), "PAGE1");

            Assert.Equal("PAGE1", project.Pages.Single().PageName);
            Assert.Equal(new[] { "R1", "R2" }, project.Pages[0].Parts.OfType<SchPartData>().Select(p => p.Propertys.Reference));
            Assert.All(project.Pages[0].Parts.OfType<SchPartData>(), p => Assert.Null(p.Propertys.Value));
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
            page.Parts.Add(new SchPartData { PartType = "Part", StartPoint = new float[] { 60, 40 }, Propertys = new SchPartLibData { PackageName = "RES", Part_Reference = "R1" } });
            project.Libs.Add(new SchPartLibData { PackageName = "RES", PartPrefix = "R", Value = "1k", BoundingBox = new float[] { 0, 0, 40, 20 } });
            // GetPagesViewData returns the project, so its result is serialized directly.
            var reloaded = Newtonsoft.Json.JsonConvert.DeserializeObject<SchProject>(Newtonsoft.Json.JsonConvert.SerializeObject(DsnGlobal.GetPagesViewData(project)), new JsonPartDataConverter());

            DsnPageModel model = DsnGlobal.DsnDataConvertToDsnPageModel(reloaded, "PAGE1");

            // A line carrying a net name exports as "Net", not "Line".
            Assert.Equal(new[] { "Net", "Text", "Junction", "Part" }, model.children.Select(c => c.Name));
            Assert.Equal("VCC", model.children[0].Property["Net"]);
            // The junction is placed as the text is, 40 right of it and 10 lower.
            int[] text = model.children[1].Data["Position"].Split(',').Select(int.Parse).ToArray();
            Assert.Equal((text[0] + 40) + "," + (text[1] + 10), model.children[2].Data["Position"]);
            // The library's reference is its prefix R followed by '?', not the R1 of the instance
            // on the page.
            Assert.Equal("R?", model.lib.Single().Property["PartReference"]);
        }

        [Fact]
        public void Export_TurnedSymbols_MultiPartNames_AndPinsInWholeUnitsOnTheGrid()
        {
            var project = new SchProject { ProjectName = "symbols" };
            var page = new SchPageData { PageName = "PAGE1" };
            project.Pages.Add(page);
            var key = new SchPartData { PartType = "Symbol.IEC.Custom", StartPoint = new float[] { 100, 40 }, Rotation = 90, Propertys = new SchPartLibData { PackageName = "SW", Value = "KEY" } };
            page.Parts.Add(key);
            page.Parts.Add(new SchPartData { PartType = "Part", StartPoint = new float[] { 60, 40 }, Propertys = new SchPartLibData { PackageName = "OPA", Part_Reference = "U1" } });
            project.Libs.Add(new SchPartLibData { PackageName = "SW", BoundingBox = new float[] { 0, 0, 20, 10 } });
            // Two parts of one symbol whose value has a slash; an odd width; a line reaching 3
            // further left than the pin.
            for (int index = 0; index < 2; index++)
            {
                var opa = new SchPartLibData { PackageName = "OPA", PartPrefix = "U", Value = "OPA/2", PartIndex = index, BoundingBox = new float[] { 0, 0, 41, 20 } };
                opa.Datas.Add(new SchLineGraph { PartType = "Line", StartPoint = new float[] { -23, 0 }, EndPoint = new float[] { 17, 0 } });
                opa.Datas.Add(new SchBoxGraph { PartType = "Box", StartPoint = new float[] { -10, 0 }, EndPoint = new float[] { 10, 20 } });
                opa.Datas.Add(new SchLibPinGraph { PartType = "Pin", StartPoint = new float[] { -10, 10 }, EndPoint = new float[] { -20, 10 }, PinName = "IN", PinNum = "1" });
                project.Libs.Add(opa);
            }
            DsnGlobal.GetPagesViewData(project);

            DsnPageModel model = DsnGlobal.DsnDataConvertToDsnPageModel(project, "PAGE1");
            // Rotation 90 exports as orientation "3", and the part's own Rotation stays 90.
            Assert.Equal(new[] { "3", "90" }, new[] { model.children[0].Data["Orient"], key.Rotation.ToString() });
            DsnPartPinLib placed = model.lib.First(l => l.children.Any(c => c.Name == "sch_pin"));
            Assert.Equal("0:0", placed.children.Single(c => c.Name == "sch_pin").Data["Location"]);
            // Coordinates shift by 20 so that the pin's outer end at x −20 becomes 0 and the
            // rectangle's right edge at 10 becomes 30; the line reaching −23 does not set the
            // shift.
            Assert.Equal("30", placed.children.Single(c => c.Name == "sch_box").Property["EndX"]);
            var parts = DsnGlobal.DsnSchProjectConvertToDsnPartModel(project).lib.Where(l => l.Property["Prefix"] == "U").ToList();
            // The two PartIndex entries sharing the value "OPA/2" export as parts A and B.
            Assert.Equal(new[] { "A", "B" }, parts.Select(l => l.Designator));
            // The pin's end, the leftmost, lands on the 10 grid from the symbol's corner.
            Assert.Equal(0, int.Parse(parts[0].children.Single(c => c.Name == "PIN").Data["Location.XY"].Split(':')[0]) % 10);

            // An arc's values are read alike whatever the system's number format.
            var arc = new SchProject();
            // The arc uses decimals like 10.5, which de-DE would write and read with a comma.
            arc.Libs.Add(new SchPartLibData { Value = "ARC", BoundingBox = new float[4], Datas = { new SchSvgGraph { PartType = "Svg", Svg = "M0,0A10.5,10.5,0,0,1,21,0" } } });
            string Exported() => DsnGlobal.DsnSchProjectConvertToDsnPartModel(arc).lib.Single().children.Single().Property["Location.X"];
            string invariant = Exported();
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                // A culture-dependent parse or format would change the exported X under de-DE.
                Assert.Equal(invariant, Exported());
            }
            finally
            {
                // The original culture is restored so later tests on this thread are not affected.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void DsnLibrary_ExportsAsPartModel()
        {
            SchProject project = DsnGlobal.StreamProperties(Dsn("part.DSN", true, "P1"));

            DsnPartPinLib lib = DsnGlobal.DsnSchProjectConvertToDsnPartModel(project).lib.Single();

            // The prefix comes from the symbol, and the footprint property is present but empty.
            Assert.Equal(new[] { "R", "" }, new[] { lib.Property["Prefix"], lib.Property["JLC_Footprint"] });
            // Each pin exports with its name A or B as default value.
            Assert.Equal(new[] { "A", "B" }, lib.children.Where(c => c.Name == "PIN").Select(c => c.Property["DefaultValue"]));
            Assert.Equal(4, lib.children.Count);
        }
    }
}
