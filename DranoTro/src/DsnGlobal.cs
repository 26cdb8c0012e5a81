/*
 * Decodes records from a schematic file's byte array into graph objects and appends each one to
 * the Parts list of the project's last page. Each parser takes the array and an index into it,
 * reads fields in order, and returns the index just after the record, so a caller can chain calls
 * over a stream of records. All multi-byte fields go through ReadLength, which reads
 * little-endian. Most records end the same way: FindPicSplit looks for a four-byte marker, then a
 * u32-prefixed string and 8 more bytes are skipped. The project must already have a page when a
 * parser runs, and ParseProperty also needs a part on that page.
 */
using DranoTro.Model;
using SkiaSharp;
using System;
using System.Drawing;
using System.Linq;

namespace DranoTro
{
    public static partial class DsnGlobal
    {
        /// <summary>
        /// One shared paint object, set up for round-capped, anti-aliased white strokes and
        /// centered 12-unit text. A StrokeWidth of 0 gives Skia hairline strokes. Because the field
        /// is public, static and mutable, any change to it is seen by every later user.
        /// </summary>
        public static SKPaint Paint = new SKPaint { StrokeCap = SKStrokeCap.Round, StrokeJoin = SKStrokeJoin.Round, StrokeWidth = 0, Color = SKColors.White, IsStroke = true, TextAlign = SKTextAlign.Center, TextSize = 12, IsAntialias = true };

        /// <summary>
        /// Scans at most len bytes from currentIndex for a fixed four-byte marker and returns the
        /// index where it starts. When there is no match it returns currentIndex - 4, so the
        /// caller's usual "+= 4" leaves the position where it was. For currentIndex below 4 the
        /// uint subtraction wraps, and the later addition wraps back.
        /// </summary>
        private static uint FindPicSplit(byte[] bytes, uint currentIndex, uint len)
        {
            for (uint i = currentIndex; i < currentIndex + len; i++)
            {
                // bytes.Length - 4 is an int, so this comparison widens both sides to long. For an
                // array shorter than 4 bytes the limit is negative and the scan stops on the first
                // pass. The check keeps the four reads below from running off the end of the
                // array.
                if (i >= bytes.Length - 4)
                {
                    return currentIndex - 4;
                }

                if (bytes[i] == 0xff && bytes[i + 1] == 0xe4 && bytes[i + 2] == 0x5c && bytes[i + 3] == 0x39)
                {
                    return i;
                }
            }

            return currentIndex - 4;
        }

        /// <summary>
        /// Reads len bytes as a little-endian unsigned number. The loop starts at the highest
        /// address and shifts each earlier byte in below it. For bytes 34 12 with len 2 it adds
        /// 0x12 first, then computes 0x1200 + 0x34 = 0x1234. If len is above 4, the bytes at the
        /// highest addresses are shifted out of the 32-bit result.
        /// </summary>
        public static uint ReadLength(byte[] bytes, uint currentIndex, uint len = 4)
        {
            uint arrLen = 0;
            for (int i = 0; i < len; i++)
            {
                arrLen <<= 8;
                // With i = 0 this reads the last byte of the field, the most significant one. Any
                // index past the array throws IndexOutOfRangeException.
                arrLen += bytes[currentIndex + len - i - 1];
            }

            return arrLen;
        }

        /// <summary>
        /// Reads a property record tagged 0x27 and stores its two signed 16-bit values on the last
        /// part of the last page. Where they go depends on what the record's type key maps to in
        /// project.PropertyDict. Under any other tag it consumes nothing and returns the index
        /// unchanged.
        /// </summary>
        private static uint ParseProperty(byte[] bytes, uint currentIndex, SchProject project)
        {
            // A non-matching tag lets a caller try another parser at the same position.
            if (bytes[currentIndex] != 0x27)
            {
                return currentIndex;
            }

            currentIndex += 1;

            var arrLen = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("Property subCount:" + arrLen);

            // The u32 just read sets the scan window. If the marker is found, the index moves past
            // it; otherwise the index stays after the count.
            currentIndex = FindPicSplit(bytes, currentIndex, (uint)arrLen);
            currentIndex += 4;

            ///原理图实例的类型，字符串长度
            var len1 = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            ///跳过字符串
            currentIndex += len1;

            //前面都是字符串标识符，从这个字段开始后面才是正式属性。是多个连续的且重复结构的值
            var typestr = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("type str:" + typestr);

            // Casting through short sign-extends the 16-bit value, so 0xFFF6 becomes -10 rather
            // than 65526.
            var x = (int)(short)ReadLength(bytes, currentIndex, 2);
            currentIndex += 2;
            Console.WriteLine("x:" + (short)x);
            var y = (int)(short)ReadLength(bytes, currentIndex, 2);
            currentIndex += 2;
            Console.WriteLine("y:" + (short)y);

            var unknown1 = bytes[currentIndex++];
            Console.WriteLine("unknown1:" + unknown1);
            var unknown2 = bytes[currentIndex++];
            Console.WriteLine("unknown2:" + unknown2);
            var unknown3 = bytes[currentIndex++];
            Console.WriteLine("unknown3:" + unknown3);

            // Skips three more bytes that are not decoded, which finishes the fixed layout after
            // the three logged bytes.
            currentIndex += 2;
            currentIndex++;

            // Enumerable.Last throws InvalidOperationException if there are no pages or the last
            // page has no parts. The property is always applied to the part added most recently.
            PartData partData = project.Pages.Last().Parts.Last();

            if (partData is SchPartData schPartData)
            {
                // The u32 read as typestr is the lookup key. When the key is not found, neither
                // branch below matches and the part is left unchanged.
                project.PropertyDict.TryGetValue(typestr, out var res);
                Console.WriteLine("partProperty:" + res);

                if (res == "Reference")
                {
                    // The pair is stored as text joined by an underscore, for example x = -10 and
                    // y = 25 give "-10_25".
                    schPartData.Propertys.Reference = x.ToString() + "_" + y.ToString();
                }
                if (res == "Value")
                {
                    schPartData.Propertys.Value = x.ToString() + "_" + y.ToString();
                }
            }

            return currentIndex;
        }

        /// <summary>
        /// Reads a text record tagged 0x31. It skips the header name, reads a position, three u32
        /// fields and a length-prefixed string, and appends a SchTextGraph. Under any other tag it
        /// returns the index unchanged.
        /// </summary>
        private static uint ParseText(byte[] bytes, uint currentIndex, SchProject project)
        {
            // Same tag-check pattern as ParseProperty: on a mismatch nothing is consumed.
            if (bytes[currentIndex] != 0x31)
            {
                return currentIndex;
            }
            currentIndex += 1;

            var arrLen = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("Text arrLen:" + arrLen);

            currentIndex = FindPicSplit(bytes, currentIndex, (uint)arrLen);
            currentIndex += 4;

            ///字符串长度，本体
            var len1 = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            ///跳过字符串，本体
            currentIndex += len1;


            // In the default unchecked context, casting the u32 to int keeps its bits, so
            // 0xFFFFFFFF comes out as -1.
            var px = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("Text px:" + px);
            var py = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("Text py:" + py);
            
            var a1 = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("unknown3:" + a1);
            var a2 = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("unknown2:" + a2);
            var a3 = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("unknown1:" + a3);
            // This string's length is a 2-byte field, unlike the 4-byte length of the header name
            // above.
            var str0len = ReadLength(bytes, currentIndex, 2);
            currentIndex += 2;
            // Encoding.Default is UTF-8 on .NET Core and later, and the system ANSI code page on
            // .NET Framework, so non-ASCII text can decode differently between runtimes.
            var str0 = System.Text.Encoding.Default.GetString(bytes, (int)currentIndex, (int)str0len);
            currentIndex += str0len;
            Console.WriteLine("Text str0:" + str0);

            ///跳过结构体尾部
            currentIndex += 1;


            SchTextGraph schGraph = new SchTextGraph();

            // The graph is added before its fields are set. Since the list holds the same object,
            // the assignments below still show up in the page.
            project.Pages.Last().Parts.Add(schGraph);

            schGraph.PartType = "SchTextGraph";
            schGraph.Text = str0;
            schGraph.StartPoint = new float[2] { px, py };
            // The second of the three u32 fields counts quarter turns, so a2 = 3 gives Rotation
            // 270.
            schGraph.Rotation = (int)a2 * 90;
            return currentIndex;
        }

        /// <summary>
        /// Reads a text record with no tag byte and adds a SchTextGraph holding both a start and an
        /// end point. A hard end bound taken from the length field caps how far the index can move.
        /// </summary>
        private static uint ParseTextIndexed(byte[] bytes, uint currentIndex, SchProject project)
        {
            var arrLen = (uint)ReadLength(bytes, currentIndex, 4);
            // The stored length is widened by 8 before use, and that widened value is also the
            // marker scan window below.
            arrLen = arrLen + 8;
            currentIndex += 4;
            Console.WriteLine("TextIndexed arrLen:" + arrLen);

            // Example: a length field of 40 at offset 100 gives arrLen 48 and currentIndex 104, so
            // idxend = 104 + 48 + 4 = 156.
            var idxend = currentIndex + arrLen + 4;
            // Skips a 4-byte field that is not decoded.
            currentIndex += 4;

            // The two values read here are only logged and are not stored in the graph.
            var purenum = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("Text px:" + purenum);
            var purenum2 = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("Text py:" + purenum2);
            var ex = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine ex:" + ex);
            var ey = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine ey:" + ey);

            // The start point comes after the end point in this layout, so the order of these
            // reads must match it.
            var sx = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine sx:" + sx);
            var sy = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine sy:" + sy);

            var s4 = ReadLength(bytes, currentIndex, 2);
            currentIndex += 2;
            Console.WriteLine("unknown1:" + s4);
            // Skips two bytes between the logged 2-byte value and the string length.
            currentIndex += 2;
            var str0len = ReadLength(bytes, currentIndex, 2);
            currentIndex += 2;
            var str0 = System.Text.Encoding.Default.GetString(bytes, (int)currentIndex, (int)str0len);
            currentIndex += str0len;
            currentIndex += 1;
            Console.WriteLine("Text str0:" + str0);

            // The marker search starts after the text string, and arrLen (length + 8) bounds it.
            currentIndex = FindPicSplit(bytes, currentIndex, arrLen);
            currentIndex += 4;

            ///字符串长度，本体
            var len1 = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            ///跳过字符串，本体
            currentIndex += len1;
            ///跳过结构体尾部，并整定结束位置
            currentIndex += 8;
            // The clamp can only move the index back to idxend, never past it, even when the
            // skipped name string is longer than the record allows.
            if(currentIndex > idxend)
            {
                currentIndex = idxend;
            }

            SchTextGraph schGraph = new SchTextGraph();

            project.Pages.Last().Parts.Add(schGraph);

            schGraph.PartType = "SchTextGraph";
            schGraph.Text = str0;
            schGraph.StartPoint = new float[2] { sx, sy };
            schGraph.EndPoint = new float[2] { ex, ey };
            schGraph.Rotation = 0;
            schGraph.Mirror = false;
            return currentIndex;
        }

        /// <summary>
        /// Reads a line record and adds a SchLineGraph from its start and end points. Lengths 24
        /// and 32 take the short layout; any other length also carries two extra u32 fields, which
        /// are read and logged.
        /// </summary>
        private static uint ParseTextLine(byte[] bytes, uint currentIndex, SchProject project)
        {
            var arrLen = (uint)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine arrLen:" + arrLen);
            // int.MaxValue marks a length not listed in the switch, which sends it to the long
            // layout below.
            var bitlen = int.MaxValue;
            switch (arrLen)
            {
                case 24:
                    bitlen = 24;
                    break;
                case 32:
                    bitlen = 32;
                    break;
                default:
                    break;
            }
            // Skips a 4-byte field that is not decoded.
            currentIndex += 4;

            int sx = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine sx:" + sx);
            int sy = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine sy:" + sy);
            int ex = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine ex:" + ex);
            int ey = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine ey:" + ey);

            // Only int.MaxValue passes, so the 8 extra bytes are read for every length except 24
            // and 32, including 32 itself.
            if (bitlen > 32)
            {
                var t0 = ReadLength(bytes, currentIndex, 4);
                currentIndex += 4;
                Console.WriteLine("LineWidth1:" + t0);
                var t1 = ReadLength(bytes, currentIndex, 4);
                currentIndex += 4;
                Console.WriteLine("LineWidth2:" + t1);
            }

            // The marker search window is the full length from the record header, starting after
            // whatever fields were read.
            currentIndex = FindPicSplit(bytes, currentIndex, arrLen);
            currentIndex += 4;

            ///字符串长度，本体
            var len1 = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            ///跳过字符串，本体
            currentIndex += len1;
            ///跳过结构体尾部，并整定结束位置
            currentIndex += 8;

            SchLineGraph schGraph = new SchLineGraph();

            project.Pages.Last().Parts.Add(schGraph);

            schGraph.PartType = "SchLineGraph";
            schGraph.StartPoint = new float[2] { sx, sy };
            schGraph.EndPoint = new float[2] { ex, ey };
            schGraph.LineStyle = "Normal";
            // Line width and style are fixed here. The two values read in the long layout are not
            // carried into the graph.
            schGraph.LineWidth = 0;
            schGraph.Rotation = 0;
            schGraph.Mirror = false;
            return currentIndex;
        }

        /// <summary>
        /// Reads a box record's corners plus optional line and fill fields, and adds a SchBoxGraph.
        /// An end bound taken from the length caps the returned index.
        /// </summary>
        private static uint ParseBox(byte[] bytes, uint currentIndex, SchProject project)
        {
            /// 前4字节是结构体的总长度
            var structureLen = (uint)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;

            // Example: structureLen 40 with the length field at offset 200 gives currentIndex 204
            // and dstend = 204 + 40 + 4 + 8 = 256.
            var dstend = currentIndex + structureLen + 4 + 8;
            Console.WriteLine("TextLine arrLen:" + structureLen);

            // Only 24, 32 or int.MaxValue can result. So length 24 reads no style fields, 32 reads
            // line style and width, and any other length reads all four.
            var bitlen = int.MaxValue;
            switch (structureLen)
            {
                case 24:
                    bitlen = 24;
                    break;
                case 32:
                    bitlen = 32;
                    break;
                default:
                    break;
            }

            currentIndex += 4;

            //起始点
            var sx = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine sx:" + sx);
            var sy = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine sy:" + sy);
            //末尾点
            var ex = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine ex:" + ex);
            var ey = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine ey:" + ey);

            ///线宽、线型、填充样式、指示线样式
            uint linestyle = 0, linewidth = 0;
            // These are the values used when the record is too short to carry them: fill style 1,
            // hatch 0, line style and width 0.
            uint fillstyle = 1;
            uint hatchstyle = 0;


            // Holds for 32 and for unlisted lengths.
            if (bitlen >= 32)
            {
                linestyle = ReadLength(bytes, currentIndex, 4);
                currentIndex += 4;
                Console.WriteLine("LineWidth1:" + linestyle);
                linewidth = ReadLength(bytes, currentIndex, 4);
                currentIndex += 4;
                Console.WriteLine("LineWidth2:" + linewidth);
            }

            // Since 40 is never assigned in the switch, only unlisted lengths (int.MaxValue) reach
            // this branch.
            if (bitlen >= 40)
            {
                fillstyle = ReadLength(bytes, currentIndex, 4);
                currentIndex += 4;
                Console.WriteLine("Linestyle:" + fillstyle);
                hatchstyle = ReadLength(bytes, currentIndex, 4);
                currentIndex += 4;
                Console.WriteLine("hatchstype:" + hatchstyle);
            }

            currentIndex = FindPicSplit(bytes, currentIndex, structureLen);
            currentIndex += 4;

            ///字符串长度，本体
            var len1 = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            ///跳过字符串，本体
            currentIndex += len1;
            ///跳过结构体尾部，并整定结束位置
            currentIndex += 8;
            // As in ParseTextIndexed, this can only pull the index back to dstend.
            if (currentIndex > dstend)
            {
                currentIndex = dstend;
            }

            SchBoxGraph schGraph = new SchBoxGraph();

            project.Pages.Last().Parts.Add(schGraph);

            schGraph.PartType = "SchBoxGraph";
            schGraph.StartPoint = new float[2] { sx, sy };
            schGraph.EndPoint = new float[2] { ex, ey };
            // The styles are stored as their decimal text, so a raw value of 2 becomes "2".
            schGraph.LineStyle = linestyle.ToString();
            schGraph.LineWidth = (int)linewidth;
            schGraph.FillStyle = fillstyle.ToString();
            schGraph.HatchStyle = hatchstyle.ToString();
            schGraph.Rotation = 0;
            schGraph.Mirror = false;
            return currentIndex;
        }

        /// <summary>
        /// Reads an arc record: a bounding box plus start and end points. It builds an SVG-style
        /// arc path string, using underscores between the numbers of each pair, and stores it in a
        /// SchSvgGraph.
        /// </summary>
        private static uint ParseSvg(byte[] bytes, uint currentIndex, SchProject project)
        {
            /// 前4字节是结构体的总长度
            var structureLen = (uint)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine arrLen:" + structureLen);

            // Length 40 reads no style fields. Length 48 and any unlisted length read line style
            // and width.
            var bitlen = int.MaxValue;
            switch (structureLen)
            {
                case 40:
                    bitlen = 40;
                    break;
                case 48:
                    bitlen = 48;
                    break;
                default:
                    break;
            }

            currentIndex += 4;

            //起始点
            var sx = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine sx:" + sx);
            var sy = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine sy:" + sy);
            //末尾点
            var ex = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine ex:" + ex);
            var ey = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine ey:" + ey);

            // These are the arc's start point (x1, y1) and end point (x2, y2), which come after
            // the bounding box.
            var x1 = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("Arc x1:" + x1);
            var y1 = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("Arc y1:" + y1);
            var x2 = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("Arc x2:" + x2);
            var y2 = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("Arc y2:" + y2);

            int cx = 0;
            int cy = 0;
            int arcx = 0;
            int arcy = 0;
            // The center and radii come from the bounding box using integer division. For a box
            // from (0,0) to (101,100), the center is (50,50), arcx is 50 and arcy is 50.
            cx = (sx + ex) / 2;
            cy = (sy + ey) / 2;
            arcx = (sx > ex) ? (sx - ex) / 2 : (ex - sx) / 2;
            arcy = (sy > ey) ? (sy - ey) / 2 : (ey - sy) / 2;
            int islagArc = 0;

            // Math.Atan2 returns angles in (-π, π], so the difference lies between -360 and 360
            // degrees. With center (50,50), p1 = (0,40) is about -168.7° and p2 = (0,60) is about
            // 168.7°. The difference is 337.4, above 180, so the flag is 1.
            if (Math.Abs((float)((Math.Atan2(y2 - cy, x2 - cx) - Math.Atan2(y1 - cy, x1 - cx)) * 180 / Math.PI)) > 180)
            {
                islagArc = 1;
            }
            ///线宽、线型、填充样式、指示线样式
            uint linestyle = 0, linewidth = 0;

            // This reads 8 bytes for lengths 48 and unlisted ones, but not for 40.
            if (bitlen >= 48)
            {
                linestyle = ReadLength(bytes, currentIndex, 4);
                currentIndex += 4;
                Console.WriteLine("LineWidth1:" + linestyle);
                linewidth = ReadLength(bytes, currentIndex, 4);
                currentIndex += 4;
                Console.WriteLine("LineWidth2:" + linewidth);
            }

            currentIndex = FindPicSplit(bytes, currentIndex, structureLen);
            currentIndex += 4;

            ///字符串长度，本体
            var len1 = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            ///跳过字符串，本体
            currentIndex += len1;
            ///跳过结构体尾部，并整定结束位置
            currentIndex += 8;

            SchSvgGraph schGraph = new SchSvgGraph();

            project.Pages.Last().Parts.Add(schGraph);

            schGraph.PartType = "SchSvgGraph";
            schGraph.LineStyle = linestyle.ToString();
            schGraph.LineWidth = (int)linewidth;
            schGraph.StartPoint = new float[2] { sx, sy };
            schGraph.EndPoint = new float[2] { ex, ey };
            schGraph.Rotation = 0;
            schGraph.Mirror = false;
            // The layout is M x1_y1 A rx_ry rotation large-arc-flag sweep-flag x2_y2, with
            // rotation and sweep fixed at 0. For example, p1 (100,50), radii 50 and p2 (50,0) give
            // "M100_50 A50_50 0 0 0 50_0".
            schGraph.Svg = "M" + x1.ToString() + "_" + y1.ToString() + " A" + arcx.ToString() + "_" + arcy.ToString() + " 0 " + islagArc.ToString() + " 0 " + x2.ToString() + "_" + y2.ToString();
            return currentIndex;
        }

        /// <summary>
        /// Reads an ellipse record with four u32 values and optional line and fill fields, and adds
        /// a SchEllipseGraph. Its length switch and defaults follow the same scheme as ParseBox.
        /// </summary>
        private static uint ParseEllipse(byte[] bytes, uint currentIndex, SchProject project)
        {
            /// 前4字节是结构体的总长度
            var structureLen = (uint)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine arrLen:" + structureLen);

            // Unlike ParseBox, 40 is listed here. So 24 reads no style fields, 32 reads line
            // fields only, and 40 or any unlisted length reads line and fill fields.
            var bitlen = int.MaxValue;
            switch (structureLen)
            {
                case 24:
                    bitlen = 24;
                    break;
                case 32:
                    bitlen = 32;
                    break;
                case 40:
                    bitlen = 40;
                    break;
                default:
                    break;
            }

            currentIndex += 4;

            var x = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine sx:" + x);
            var y = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine sy:" + y);
            var w = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine ex:" + w);
            var h = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine ey:" + h);

            ///线宽、线型、填充样式、指示线样式
            uint linestyle = 0, linewidth = 0;
            uint fillstyle = 1;
            uint hatchstyle = 0;

            // Holds for 32, 40 and unlisted lengths.
            if (bitlen >= 32)
            {
                linestyle = ReadLength(bytes, currentIndex, 4);
                currentIndex += 4;
                Console.WriteLine("LineWidth1:" + linestyle);
                linewidth = ReadLength(bytes, currentIndex, 4);
                currentIndex += 4;
                Console.WriteLine("LineWidth2:" + linewidth);
            }

            if (bitlen >= 40)
            {
                fillstyle = ReadLength(bytes, currentIndex, 4);
                currentIndex += 4;
                Console.WriteLine("Linestyle:" + fillstyle);
                hatchstyle = ReadLength(bytes, currentIndex, 4);
                currentIndex += 4;
                Console.WriteLine("hatchstype:" + hatchstyle);
            }

            currentIndex = FindPicSplit(bytes, currentIndex, structureLen);
            currentIndex += 4;

            ///字符串长度，本体
            var len1 = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            ///跳过字符串，本体
            currentIndex += len1;
            ///跳过结构体尾部，并整定结束位置
            currentIndex += 8;

            SchEllipseGraph schGraph = new SchEllipseGraph();

            project.Pages.Last().Parts.Add(schGraph);

            schGraph.PartType = "SchEllipseGraph";
            // The third and fourth values are stored unchanged as the end point.
            schGraph.StartPoint = new float[2] { (float)x, (float)y };
            schGraph.EndPoint = new float[2] { (float)w, (float)h };
            schGraph.LineStyle = linestyle.ToString();
            schGraph.LineWidth = (int)linewidth;
            schGraph.FillStyle = fillstyle.ToString();
            schGraph.HatchStyle = hatchstyle.ToString();
            schGraph.Rotation = 0;
            schGraph.Mirror = false;
            return currentIndex;
        }

        /// <summary>
        /// Reads a closed polygon: optional style fields, then a 2-byte point count and that many
        /// 16-bit points. It turns them into a path string that ends in " z" and adds it as a
        /// SchSvgGraph.
        /// </summary>
        private static uint ParseSvgPoly(byte[] bytes, uint currentIndex, SchProject project)
        {
            string svg = string.Empty;
            /// 每一个记录的字节长度，所以在SvgGraph上下一级的结构体这个值相等。
            var structureLen = (uint)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("PolyLine arrLen:" + structureLen);

            // Same scheme as ParseBox: 24 reads no style fields, 32 reads line style and width,
            // and any other length also reads fill and hatch.
            var bitlen = int.MaxValue;
            switch (structureLen)
            {
                case 24:
                    bitlen = 24;
                    break;
                case 32:
                    bitlen = 32;
                    break;
                default:
                    break;
            }

            currentIndex += 4;

            ///线宽、线型、填充样式、指示线样式
            uint linestyle = 0, linewidth = 0;
            uint fillstyle = 1;
            uint hatchstyle = 0;


            if (bitlen >= 32)
            {
                linestyle = ReadLength(bytes, currentIndex, 4);
                currentIndex += 4;
                Console.WriteLine("LineWidth1:" + linestyle);
                linewidth = ReadLength(bytes, currentIndex, 4);
                currentIndex += 4;
                Console.WriteLine("LineWidth2:" + linewidth);
            }

            if (bitlen >= 40)
            {
                fillstyle = ReadLength(bytes, currentIndex, 4);
                currentIndex += 4;
                Console.WriteLine("Linestyle:" + fillstyle);
                hatchstyle = ReadLength(bytes, currentIndex, 4);
                currentIndex += 4;
                Console.WriteLine("hatchstype:" + hatchstyle);
            }

            // A count of 0 skips the loop and leaves the path as "M z".
            var pointCount = ReadLength(bytes, currentIndex, 2);
            currentIndex += 2;
            Console.WriteLine("Polyline Point Num:" + pointCount);


            SchSvgGraph schSvgGraph = new SchSvgGraph();

            project.Pages.Last().Parts.Add(schSvgGraph);

            schSvgGraph.PartType = "SchSvgGraph";

            int y = 0;
            int x = 0;
            for (int i = 0; i < pointCount; i++)
            {
                // Each point stores y before x. Both are read as unsigned 16-bit values, so they
                // range from 0 to 65535 with no sign extension.
                y = (int)ReadLength(bytes, currentIndex, 2);
                currentIndex += 2;
                Console.WriteLine("y:" + y);
                x = (int)ReadLength(bytes, currentIndex, 2);
                currentIndex += 2;
                Console.WriteLine("x:" + x);
                // Each point is prefixed with an underscore. Every point after the first is also
                // preceded by " L". Points (10,20) and (30,40) build "_10_20 L_30_40".
                if (i != 0)
                {
                    svg += " L";
                }
                svg = svg + "_" + x.ToString() + "_" + y.ToString();
            }

            currentIndex = FindPicSplit(bytes, currentIndex, structureLen);
            currentIndex += 4;

            ///字符串长度，本体
            var len1 = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            ///跳过字符串，本体
            currentIndex += len1;
            ///跳过结构体尾部，并整定结束位置
            currentIndex += 8;

            schSvgGraph.LineStyle = linestyle.ToString();
            schSvgGraph.LineWidth = (int)linewidth;
            schSvgGraph.FillStyle = fillstyle.ToString();
            schSvgGraph.HatchStyle = hatchstyle.ToString();
            schSvgGraph.Rotation = 0;
            schSvgGraph.Mirror = false;
            // The example above becomes "M_10_20 L_30_40 z". The trailing z closes the shape.
            schSvgGraph.Svg = "M" + svg + " z";
            return currentIndex;
        }

        /// <summary>
        /// Reads an open polyline with the same point layout as ParseSvgPoly. It never reads fill
        /// or hatch fields, and its path gets no closing " z".
        /// </summary>
        private static uint ParseSvgPolyObj(byte[] bytes, uint currentIndex, SchProject project)
        {
            string svg = string.Empty;
            /// 每一个记录的字节长度，所以在SvgGraph上下一级的结构体这个值相等。
            var structureLen = (uint)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("PolyLine arrLen:" + structureLen);

            var bitlen = int.MaxValue;
            switch (structureLen)
            {
                case 24:
                    bitlen = 24;
                    break;
                case 32:
                    bitlen = 32;
                    break;
                default:
                    break;
            }

            currentIndex += 4;

            ///线宽、线型、填充样式、指示线样式
            uint linestyle = 0, linewidth = 0;


            // Holds for 32 and unlisted lengths. Even for long records only 8 bytes are read here,
            // against 16 in ParseSvgPoly, so the point count is read right after line style and
            // width.
            if (bitlen >= 32)
            {
                linestyle = ReadLength(bytes, currentIndex, 4);
                currentIndex += 4;
                Console.WriteLine("LineWidth1:" + linestyle);
                linewidth = ReadLength(bytes, currentIndex, 4);
                currentIndex += 4;
                Console.WriteLine("LineWidth2:" + linewidth);
            }

            var pointCount = ReadLength(bytes, currentIndex, 2);
            currentIndex += 2;
            Console.WriteLine("Polyline Point Num:" + pointCount);

            SchSvgGraph schSvgGraph = new SchSvgGraph();

            project.Pages.Last().Parts.Add(schSvgGraph);

            int y = 0;
            int x = 0;
            for (int i = 0; i < pointCount; i++)
            {
                y = (int)ReadLength(bytes, currentIndex, 2);
                currentIndex += 2;
                Console.WriteLine("y:" + y);
                x = (int)ReadLength(bytes, currentIndex, 2);
                currentIndex += 2;
                Console.WriteLine("x:" + x);
                if (i != 0)
                {
                    svg += " L";
                }
                svg = svg + "_" + x.ToString() + "_" + y.ToString();
            }

            schSvgGraph.PartType = "SchSvgGraph";
            schSvgGraph.LineStyle = linestyle.ToString();
            schSvgGraph.LineWidth = (int)linewidth;
            schSvgGraph.Rotation = 0;
            schSvgGraph.Mirror = false;
            // For points (10,20) and (30,40) the path is "M_10_20 L_30_40". With no points it is
            // just "M".
            schSvgGraph.Svg = "M" + svg;


            // The end-of-record handling comes after the graph is filled in; the resulting order
            // of fields is the same as in the other parsers.
            currentIndex = FindPicSplit(bytes, currentIndex, structureLen);
            currentIndex += 4;

            ///字符串长度，本体
            var len1 = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            ///跳过字符串，本体
            currentIndex += len1;
            ///跳过结构体尾部，并整定结束位置
            currentIndex += 8;

            return currentIndex;
        }

        /// <summary>
        /// Reads an embedded picture. Bare image data gets a BMP file header added in front. Data
        /// whose probe bytes read "RSRC" is searched at fixed offsets for JPEG or PNG signatures.
        /// The bytes are kept as an uppercase hex string in a SchPicGraph, which is added to the
        /// last page.
        /// </summary>
        private static uint ParsePic(byte[] bytes, uint currentIndex, SchProject project)
        {
            var structureLen = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("SchPic structureLen:" + structureLen);

            // Skips a 4-byte field that is not decoded.
            currentIndex += 4;

            var sx = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("Text px:" + sx);
            var sy = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("Text py:" + sy);
            var ex = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine ex:" + ex);
            var ey = (int)ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine ey:" + ey);
            // These four values are only logged; the graph keeps just the first two points.
            var sx2 = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine sx:" + sx2);
            var sy2 = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("TextLine sy:" + sy2);
            var picw = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("Pic picw:" + picw);
            var pich = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("Pic pich:" + pich);
            var picstrlen = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("Pic picstrlen:" + picstrlen);

            // The comparison is done as a long, so picstrlen can never be bigger than the bytes
            // left in the array.
            if (picstrlen > bytes.Length - currentIndex)
            {
                throw new ArgumentOutOfRangeException(nameof(bytes), "Picture length exceeds the remaining record data.");
            }

            // Always 14 bytes longer than the picture data, whichever branch runs below, so the
            // extracted images are followed by trailing zero bytes.
            byte[] bmpPs = new byte[picstrlen + 14];

            // Requires at least 178 bytes from currentIndex; otherwise Array.Copy throws. Trailing
            // NUL characters are trimmed, so the 8 probe bytes match only when they are "RSRC"
            // followed by four zeros.
            Array.Copy(bytes, currentIndex + 170, bmpPs, 0, 8);
            var picid = System.Text.Encoding.UTF8.GetString(bmpPs).TrimEnd((char)0);

            SchPicGraph schGraph = new SchPicGraph();
            // Here the data is treated as a bitmap without a file header, so the standard 14-byte
            // BMP file header is built in front of it.
            if (picid != "RSRC")
            {
                schGraph.PicType = "BMP";
                bmpPs[0] = (byte)'B';
                bmpPs[1] = (byte)'M';
                // Bytes 2 to 5 hold the total file size as little-endian. For picstrlen 1000 the
                // size is 1014 = 0x3F6, written as F6 03 00 00.
                bmpPs[2] = (byte)(((picstrlen + 14) / 0x1) & 0xff);
                bmpPs[3] = (byte)(((picstrlen + 14) / 0x100) & 0xff);
                bmpPs[4] = (byte)(((picstrlen + 14) / 0x10000) & 0xff);
                bmpPs[5] = (byte)(((picstrlen + 14) / 0x10000) / 0x100);
                bmpPs[6] = 0;
                bmpPs[7] = 0;
                bmpPs[8] = 0;
                bmpPs[9] = 0;
                // 0x36 is 54, the pixel data offset in a BMP file. That places the pixels after
                // this 14-byte header and a 40-byte info header.
                bmpPs[10] = 0x36;
                bmpPs[11] = 0;
                bmpPs[12] = 0;
                bmpPs[13] = 0;
                // This overwrites the probe bytes copied earlier, because the header already
                // filled positions 0 to 13.
                Array.Copy(bytes, currentIndex, bmpPs, 14, picstrlen);
                currentIndex += picstrlen;
            }
            else
            {
                // Clears the probe bytes, then reads the 5 bytes at offset 187 to check for an
                // image signature.
                Array.Clear(bmpPs, 0, bmpPs.Length);
                Array.Copy(bytes, currentIndex + 187, bmpPs, 0, 5);
                ///如果开头上postscript，那么之后就可以看出是什么类型的图片了。
                if (bmpPs[0] == 0xff && bmpPs[1] == 0xd8)///jpg
                {
                    // A JPEG starts with FF D8, so everything from offset 187 to the end of the
                    // data is kept. For picstrlen 1000 that is 813 bytes, followed by 201 zeros in
                    // the buffer.
                    schGraph.PicType = "JPG";
                    Array.Clear(bmpPs, 0, bmpPs.Length);
                    Array.Copy(bytes, currentIndex + 187, bmpPs, 0, picstrlen - 187);
                }
                else if (bmpPs[1] == 0x89 && bmpPs[2] == 0x50 && bmpPs[3] == 0x4E && bmpPs[4] == 0x47)///png
                {
                    // The PNG signature begins one byte later here, so the copy starts at 188 and
                    // is one byte shorter.
                    schGraph.PicType = "PNG";
                    Array.Clear(bmpPs, 0, bmpPs.Length);
                    Array.Copy(bytes, currentIndex + 187 + 1, bmpPs, 0, picstrlen - 187 - 1);
                }
                else if (bmpPs[0] == 0x89 && bmpPs[1] == 0x50 && bmpPs[2] == 0x4E && bmpPs[3] == 0x47)///png
                {
                    // The PNG signature starts exactly at offset 187.
                    schGraph.PicType = "PNG";
                    Array.Clear(bmpPs, 0, bmpPs.Length);
                    Array.Copy(bytes, currentIndex + 187, bmpPs, 0, picstrlen - 187);
                }
                else if (bmpPs[0] == 0x50 && bmpPs[1] == 0x4E && bmpPs[2] == 0x47)///png
                {
                    // Only "PNG" was seen at offset 187, so the copy starts one byte earlier, at
                    // 186, to include the byte before it.
                    schGraph.PicType = "PNG";
                    Array.Clear(bmpPs, 0, bmpPs.Length);
                    Array.Copy(bytes, currentIndex + 187 - 1, bmpPs, 0, picstrlen - 187 + 1);
                }
                // If none of the signatures match, PicType is not assigned and the buffer keeps
                // only the five probe bytes followed by zeros. Either way, the index moves past
                // the whole picture data.
                currentIndex += picstrlen;
            }

            // The marker search window here is the picture length rather than the record length.
            currentIndex = FindPicSplit(bytes, currentIndex, picstrlen);
            currentIndex += 4;

            ///字符串长度，本体
            var len1 = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            ///跳过字符串，本体
            currentIndex += len1;
            ///跳过结构体尾部，并整定结束位置
            currentIndex += 8;

            schGraph.PartType = "SchPicGraph";
            schGraph.StartPoint = new float[2] { sx, sy };
            schGraph.EndPoint = new float[2] { ex, ey };
            // BitConverter.ToString writes "42-4D-…", and removing the dashes gives "424D…", two
            // uppercase hex digits per byte.
            schGraph.Pic = BitConverter.ToString(bmpPs).Replace("-", string.Empty);
            // Unlike the other parsers, this one adds the graph only after all reads have
            // finished.
            project.Pages.Last().Parts.Add(schGraph);
            return currentIndex;
        }

        /// <summary>
        /// Walks past a pin assignment record and its nested per-pin entries, logging values
        /// without adding any part. The index it returns lets the caller continue with the next
        /// record.
        /// </summary>
        private static uint ParsePinAssign(byte[] bytes, uint currentIndex, SchProject project)
        {
            var arrLen = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            Console.WriteLine("PinAssign arrLen:" + arrLen);
            currentIndex += 4;

            // The search for the end-of-header marker is bounded by the record length, as in the
            // other parsers.
            currentIndex = FindPicSplit(bytes, currentIndex, (uint)arrLen);
            currentIndex += 4;

            ///字符串长度，本体
            var len1 = ReadLength(bytes, currentIndex, 4);
            currentIndex += 4;
            ///跳过字符串，本体
            currentIndex += len1;

            // These two 2-byte values are only logged.
            var sublen = ReadLength(bytes, currentIndex, 2);
            currentIndex += 2;
            Console.WriteLine("Text px:" + sublen);
            var sub1 = ReadLength(bytes, currentIndex, 2);
            currentIndex += 2;
            Console.WriteLine("Text py:" + sub1);
            var pinCount = ReadLength(bytes, currentIndex, 2);
            currentIndex += 2;
            Console.WriteLine("Pin count:" + pinCount);
            // Each pin entry is 3 bytes followed by a length-prefixed block, which
            // ParseSensitivePoint skips. A count of 0 goes straight to the trailing string.
            for (int i = 0; i < pinCount; i++)
            {
                currentIndex += 3;
                currentIndex = ParseSensitivePoint(bytes, currentIndex, project);
            }

            // A 2-byte length followed by the text, decoded with Encoding.Default like the strings
            // in the text parsers.
            var str1len = ReadLength(bytes, currentIndex, 2);
            currentIndex += 2;
            var str1 = System.Text.Encoding.Default.GetString(bytes, (int)currentIndex, (int)str1len);
            currentIndex += str1len;
            Console.WriteLine("str1:" + str1);

            // Skips one trailing byte and then the 8 bytes that end most records in this format.
            currentIndex += 1;
            currentIndex += 8;

            return currentIndex;
        }

        /// <summary>
        /// A pin's connection point in a pin assignment: a u32 length and that many bytes, which
        /// are skipped.
        /// </summary>
        private static uint ParseSensitivePoint(byte[] bytes, uint currentIndex, SchProject project)
        {
            // Example: a length of 6 read at offset 50 returns 50 + 4 + 6 = 60.
            var len = ReadLength(bytes, currentIndex, 4);
            return currentIndex + 4 + len;
        }
    }
}
