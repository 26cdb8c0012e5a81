/*
 * Decodes tagged binary records of a schematic into the SchProject model, each reader taking the
 * byte array and an offset and returning the offset just past what it consumed so a caller can
 * chain them. A reader whose tag byte does not match returns the offset unchanged. Most records
 * share one header: tag, 4-byte length, 4 marker bytes, an unknown block skipped with that length,
 * 4 more marker bytes, then a 4-byte length and a block skipped whole. Library readers append to
 * prj.Libs, and placement readers append to prj.Pages.Last() and resolve ids through
 * prj.PropertyDict, so a page and the property table must already be in place.
 */
using DranoTro.Model;
using System;
using System.Linq;
using System.Text;

namespace DranoTro
{
    public static partial class DsnGlobal
    {
        /// <summary>
        /// Reads a 0x22 record as a new library component definition: header, name and source
        /// strings, pins, size, outline lines and value entries, returning the offset just past all
        /// of them.
        /// </summary>
        private static uint Get0x22(byte[] array, uint begin, SchProject prj)
        {
            // A different tag byte returns begin unchanged, so a caller can see that nothing was
            // consumed and try another reader.
            if (array[begin] != 0x22)
            {
                //此格式无定义
                return begin;
            }
            begin += 1;
            // The 4-byte record length read here is later handed to SkipUnkown04 as its bound,
            // after begin has moved past the length and the first marker.
            uint length = ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("Get0x22" + length);
            begin += 4;//C0 00 00 C0
            begin = SkipUnkown04(array, begin, length);
            begin += 4;//C0 00 00 C0
            // A second 4-byte length counts a block that is skipped whole without being read.
            length = ReadLength(array, begin, 4);
            begin += 4;
            begin += length;
            // The name is a 2-byte length followed by that many bytes, decoded with
            // Encoding.Default, so non-ASCII bytes decode according to the runtime's default
            // encoding.
            length = ReadLength(array, begin, 2);
            begin += 2;
            string name = Encoding.Default.GetString(array, (int)begin, (int)length);
            begin += length;
            Console.WriteLine("name=" + name);
            // One byte after the name is skipped; the same string-then-one-byte pattern repeats
            // after the value below.
            begin += 1;
            length = ReadLength(array, begin, 2);//不为真长度
            begin += 2;
            string value = Encoding.Default.GetString(array, (int)begin, (int)length);
            begin += length;

            Console.WriteLine("value=" + value);
            begin += 1;
            // The 4-byte id is only written to the console and is not stored in the model.
            uint id = ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("id=" + id);

            // libData starts as null, so the branch below is always taken and each 0x22 record
            // appends a fresh library entry to prj.Libs.
            SchPartLibData libData = null;
            if (libData == null)
            {
                libData = new SchPartLibData();
                // PackageName drops every "_module" occurrence, e.g. "U1_module" becomes "U1",
                // while Value at the end keeps the full name.
                libData.PackageName = name.Replace("_module", string.Empty);
                libData.PartIndex = 0;
                libData.Type = SchPartTypeEnum.ProtelSchComponent;
                libData.PinNumberVisable=true;
                prj.Libs.Add(libData);
            }
            libData.PartSource = value;

            // The pin count is 2 bytes; GetPin consumes one pin and returns the offset after it,
            // so the pins have to be read in this order before the size fields.
            uint numberOfPins = ReadLength(array, begin, 2);
            begin += 2;
            for (int i = 0; i < numberOfPins; i++)
            {
                begin = GetPin(array, begin, prj);
            }

            //C0 00 00 C0
            begin += 4;

            // X and Y are 2-byte sizes that become a bounding box anchored at the origin, e.g.
            // X=40 and Y=30 give {0, 0, 40, 30}.
            uint X = ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("X=" + X);
            uint Y = ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("Y=" + Y);

            // The line count is read before the bounding box is set, but begin only moves past it
            // afterwards; both steps must stay before the loop so GetLine starts just after the
            // count.
            uint numberOfLines = ReadLength(array, begin, 2);

            libData.BoundingBox = new float[] { 0, 0, X, Y };
           
            begin += 2;
            for (int i = 0; i < numberOfLines; i++)
            {
                begin = GetLine(array, begin, prj);
            }

            // Each value entry is consumed by Get0xFF; ValueVisable becomes true only for two or
            // more entries, so a count of 0 or 1 hides the value.
            uint numofv = ReadLength(array, begin, 2);
            begin += 2;

            for (int i2 = 0; i2 < numofv; i2++)
            {
                begin = Get0xFF(array, begin, prj);
            }
            if(numofv > 1)
            { libData.ValueVisable = true; }
            else 
            {libData.ValueVisable = false; }
            libData.Value = name;
            return begin;
        }

        /// <summary>
        /// Same layout as the 0x22 reader with tag 0x23, except that the new library entry is typed
        /// as a power object.
        /// </summary>
        private static uint Get0x23(byte[] array, uint begin, SchProject prj)
        {
            if (array[begin] != 0x23)
            {
                //此格式无定义
                return begin;
            }
            begin += 1;
            // As in the 0x22 reader, this outer record length bounds the unknown block skipped a
            // few steps later.
            uint length = ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("Get0x23" + length);
            begin += 4;//C0 00 00 C0
            begin = SkipUnkown04(array, begin, length);
            begin += 4;//C0 00 00 C0
            length = ReadLength(array, begin, 4);
            begin += 4;
            begin += length;
            length = ReadLength(array, begin, 2);
            begin += 2;
            string name = Encoding.Default.GetString(array, (int)begin, (int)length);
            begin += length;
            Console.WriteLine("name=" + name);
            begin += 1;
            // The 2-byte count read here is used directly as the byte count for the value string
            // and for advancing begin.
            length = ReadLength(array, begin, 2);//不为真长度
            begin += 2;
            string value = Encoding.Default.GetString(array, (int)begin, (int)length);
            begin += length;
            Console.WriteLine("value=" + value);
            begin += 1;
            uint id = ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("id=" + id);
            

            // libData is always null at this test, so every 0x23 record adds its own library
            // entry.
            SchPartLibData libData = null;
            if (libData == null)
            {
                libData = new SchPartLibData();
                libData.PackageName = name.Replace("_module", string.Empty);
                libData.PartIndex = 0;
                libData.Type = SchPartTypeEnum.ProtelSchPowerObject;
                libData.PinNumberVisable = true;
                prj.Libs.Add(libData);
            }
            libData.PartSource = value;

            // Pins, size, outline lines and value entries follow in the same order as in the 0x22
            // reader; changing the order shifts every later offset.
            uint numberOfPins = ReadLength(array, begin, 2);
            begin += 2;
            for (int i = 0; i < numberOfPins; i++)
            {
                begin = GetPin(array, begin, prj);
            }

            //C0 00 00 C0
            begin += 4;

            uint X = ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("X=" + X);
            uint Y = ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("Y=" + Y);

            uint numberOfLines = ReadLength(array, begin, 2);

            // The bounding box spans from the origin to the 2-byte X and Y, e.g. 20 and 10 give
            // {0, 0, 20, 10}.
            libData.BoundingBox = new float[] { 0, 0, X, Y };

            begin += 2;
            for (int i = 0; i < numberOfLines; i++)
            {
                begin = GetLine(array, begin, prj);
            }

            uint numofv = ReadLength(array, begin, 2);
            begin += 2;

            for (int i2 = 0; i2 < numofv; i2++)
            {
                begin = Get0xFF(array, begin, prj);
            }
            // Two or more value entries make the value visible; zero or one hide it.
            if (numofv > 1)
            { libData.ValueVisable = true; }
            else
            { libData.ValueVisable = false; }
            libData.Value = name;
            return begin;
        }

        /// <summary>
        /// Reads a 0x17 record as a placed component on the last page: user properties by id, then
        /// name, placement point, orientation and value entries, then an optional nested record and
        /// a 9-byte tail.
        /// </summary>
        private static uint Get0x17(byte[] array, uint begin, SchProject prj)
        {
            if (array[begin] != 0x17)
            {
                //此格式无定义
                return begin;
            }
            begin += 1;
            uint length = ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("Get0x17" + length);
            begin += 4;//C0 00 00 C0
            // 19 fixed bytes after the marker are skipped; the port and power readers skip 10 at
            // this point instead.
            begin += 19;
            SchPartData part;
            part = new SchPartData();
            part.PartType = SchPartTypeEnum.ProtelSchComponent;
            // The part is attached to prj.Pages.Last() before its fields are filled, so a page
            // must already exist; Enumerable.Last throws InvalidOperationException on an empty
            // sequence.
            prj.Pages.Last().Parts.Add(part);
            uint numberOfProperys = ReadLength(array, begin, 2);
            begin += 2;
            for (int i = 0; i < numberOfProperys; i++)
            {

                // Each property is a pair of 4-byte ids resolved through prj.PropertyDict; the
                // string.Empty initial values are replaced by whatever TryGetValue writes to its
                // out argument, including when an id is missing.
                uint idname = ReadLength(array, begin, 4);
                begin += 4;
                uint idvalue = ReadLength(array, begin, 4);
                begin += 4;
                string ptname = string.Empty; string ptvalue = string.Empty;
                prj.PropertyDict.TryGetValue(idname, out ptname);
                prj.PropertyDict.TryGetValue(idvalue, out ptvalue);
                part.UserPropertys.Add(ptname, ptvalue);
                //no Skip
            }

            // Here SkipUnkown04 runs after the property pairs, whereas the library readers call it
            // straight after the first marker.
            begin = SkipUnkown04(array, begin,length);

            begin += 4;//C0 00 00 C0

            length = ReadLength(array, begin, 4);
            begin += 4;
            begin += length;

            // valueId and sourceId are 4-byte ids into prj.PropertyDict; the source is resolved
            // now and the value later, when the part's fields are set.
            uint valueId = ReadLength(array, begin, 4);
            begin += 4;
            uint sourceId = ReadLength(array, begin, 4);
            begin += 4;
            string partSource = string.Empty;
            prj.PropertyDict.TryGetValue(sourceId, out partSource);

            length = ReadLength(array, begin, 2);
            begin += 2;
            // The package name is a 2-byte length plus that many bytes, with one trailing byte
            // skipped after it.
            string name = Encoding.Default.GetString(array, (int)begin, (int)length);
            begin += length;
            begin += 1;

            Console.WriteLine("name=" + name);

            uint id = ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("id=" + id);

            // Six 2-byte fields follow in fixed order: lenth, style, text color, body color, then
            // the X and Y of the placement point, which becomes StartPoint.
            int lenth = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("lenth=" + lenth);

            int style = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("style=" + style);

            int textcolor = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("textcolor=" + textcolor);

            int bodycolor = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("bodycolor=" + bodycolor);

            int dot1X = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("dot1X=" + dot1X);
            int dot1Y = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("dot1Y=" + dot1Y);

            // area and Orientation are single bytes, and 2 more bytes are skipped after them.
            uint area = array[begin];
            begin += 1;
            Console.WriteLine("area=" + area);

            uint Orientation = array[begin];
            begin += 1;
            Console.WriteLine("Orientation=" + Orientation);

            begin += 2;

            // TryGetValue writes straight into part.Propertys.Value through the out argument.
            prj.PropertyDict.TryGetValue(valueId, out part.Propertys.Value);
            part.StartPoint = new float[2] { dot1X, dot1Y };
            // Bits 0 and 1 of Orientation count quarter turns and bit 2 sets the mirror flag, e.g.
            // 6 gives (6 & 3) * 90 = 180 degrees, mirrored; 1 gives 90 degrees, not mirrored.
            part.Rotation = ((int)Orientation & 3) * 90;
            part.Mirror = ((Orientation & 4u) != 0);
            part.Propertys.PackageName = name;
            part.Propertys.PartIndex = 0;
            part.Propertys.PartSource = partSource;

            // Value entries are passed over by SkipStringWithLength rather than parsed; as in the
            // library readers, ValueVisable is true only for two or more.
            uint numofv = ReadLength(array, begin, 2);
            begin += 2;
            for (int i2 = 0; i2 < numofv; i2++)
            {
                begin = SkipStringWithLength(array, begin, prj);
            }

            if (numofv > 1)
            { part.Propertys.ValueVisable = true; }
            else
            { part.Propertys.ValueVisable = false; }

            // One tag byte selects an optional nested record: only 0x02 is parsed, by Get2, and
            // any other value consumes just this byte.
            int callpart = array[begin];
            begin++;
            switch (callpart)
            {
                case 0x02:
                    begin = Get2(array, begin, prj);
                    break;
                case 0x21:
                    break;
                case 0x22:
                    break;
                case 0x23:
                    break;
                case 0x40://图片
                    break;
                case 0x4b://椭圆
                    break;
                default:
                    //不支持

                    break;
            }
            begin += 9;//标志位后面还有9个字节 

            return begin;
        }

        /// <summary>
        /// Reads a 0x25 record as a port part on the last page, with the same field layout as the
        /// component reader after a 10-byte skip but without setting ValueVisable or skipping a
        /// 9-byte tail.
        /// </summary>
        private static uint Get0x25(byte[] array, uint begin, SchProject prj)
        {
            if (array[begin] != 0x25)
            {
                //此格式无定义
                return begin;
            }
            begin += 1;
            uint length = ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("Get0x25" + length);
            begin += 4;//C0 00 00 C0
            // 10 fixed bytes are skipped here, against 19 in the component reader.
            begin += 10;
            // The page is fetched before parsing, so the port lands on whichever page was appended
            // most recently.
            SchPageData pageData = prj.Pages.Last();
            SchPartData part;
            part = new SchPartData();
            pageData.Parts.Add(part);
            part.PartType = SchPartTypeEnum.ProtelSchPort;
            // Property pairs are resolved through prj.PropertyDict exactly as in the component
            // reader.
            uint numberOfProperys = ReadLength(array, begin, 2);
            begin += 2;
            for (int i = 0; i < numberOfProperys; i++)
            {
                uint idname = ReadLength(array, begin, 4);
                begin += 4;
                uint idvalue = ReadLength(array, begin, 4);
                begin += 4;
                string ptname = string.Empty; string ptvalue = string.Empty;
                prj.PropertyDict.TryGetValue(idname, out ptname);
                prj.PropertyDict.TryGetValue(idvalue, out ptvalue);
                part.UserPropertys.Add(ptname, ptvalue);
                //no Skip
            }
            // The outer record length from the header bounds this skip as well.
            begin = SkipUnkown04(array, begin,length);
            begin += 4;//C0 00 00 C0

            length = ReadLength(array, begin, 4);
            begin += 4;
            begin += length;

            uint valueId = ReadLength(array, begin, 4);
            begin += 4;
            uint sourceId = ReadLength(array, begin, 4);
            begin += 4;
            string partSource = string.Empty;
            prj.PropertyDict.TryGetValue(sourceId, out partSource);

            length = ReadLength(array, begin, 2);
            begin += 2;
            string name = Encoding.Default.GetString(array, (int)begin, (int)length);
            begin += length;
            begin += 1;

            Console.WriteLine("name=" + name);

            uint id = ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("id=" + id);

            int lenth = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("lenth=" + lenth);

            int style = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("style=" + style);

            int textcolor = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("textcolor=" + textcolor);

            int bodycolor = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("bodycolor=" + bodycolor);

            int dot1X = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("dot1X=" + dot1X);
            int dot1Y = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("dot1Y=" + dot1Y);

            uint area = array[begin];
            begin += 1;
            Console.WriteLine("area=" + area);

            uint Orientation = array[begin];
            begin += 1;
            Console.WriteLine("Orientation=" + Orientation);

            // Two bytes after Orientation are skipped, matching the component and power readers.
            begin += 2;
            Console.WriteLine("area=" + area);

            // The value-entry count is read before the part's fields are set; the entries
            // themselves are skipped after.
            uint numofv = ReadLength(array, begin, 2);
            begin += 2;

            part.StartPoint = new float[2] { dot1X, dot1Y };
            // Rotation and mirror come from the orientation byte as in the component reader, e.g.
            // 7 gives 270 degrees, mirrored.
            part.Rotation = ((int)Orientation & 3) * 90;
            part.Mirror = ((Orientation & 4u) != 0);
            part.Propertys.PackageName = name;
            part.Propertys.PartIndex = 0;
            part.Propertys.PartSource = partSource;

            for (int i2 = 0; i2 < numofv; i2++)
            {
                begin = SkipStringWithLength(array, begin, prj);
            }

            int callpart= array[begin];
            begin ++;
            switch (callpart)
            {
                case 0x02:
                    begin = Get2(array, begin, prj);
                    break;
                case 0x21:
                    break;
                case 0x22:
                    break;
                case 0x23:
                    break;
                case 0x40://图片
                    break;
                case 0x4b://椭圆
                    break;
                default:
                    //不支持

                    break;
            }

            // The value is resolved only after the nested record, from the valueId read earlier in
            // the record.
            prj.PropertyDict.TryGetValue(valueId, out part.Propertys.Value);

            return begin;
        }

        /// <summary>
        /// Reads a 0x26 record as a power-object part on the last page; the layout matches the port
        /// reader, with a 10-byte skip, but here the value is set before the value entries and
        /// nested record are consumed.
        /// </summary>
        private static uint Get0x26(byte[] array, uint begin, SchProject prj)
        {
            if (array[begin] != 0x26)
            {
                //此格式无定义
                return begin;
            }
            begin += 1;
            uint length = ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("Get0x26" + length);
            begin += 4;//C0 00 00 C0
            begin += 10;
            SchPartData part;
            part = new SchPartData();
            // The part type is set before the part joins the last page's list.
            part.PartType = SchPartTypeEnum.ProtelSchPowerObject;
            prj.Pages.Last().Parts.Add(part);
            uint numberOfProperys = ReadLength(array, begin, 2);
            begin += 2;
            for (int i = 0; i < numberOfProperys; i++)
            {

                uint idname = ReadLength(array, begin, 4);
                begin += 4;
                uint idvalue = ReadLength(array, begin, 4);
                begin += 4;
                string ptname = string.Empty; string ptvalue = string.Empty;
                prj.PropertyDict.TryGetValue(idname, out ptname);
                prj.PropertyDict.TryGetValue(idvalue, out ptvalue);
                part.UserPropertys.Add(ptname, ptvalue);
                //no Skip
            }
            // The unknown block is bounded by the outer record length read from the header.
            begin = SkipUnkown04(array, begin,length);
            begin += 4;//C0 00 00 C0

            length = ReadLength(array, begin, 4);
            begin += 4;
            begin += length;

            uint valueId = ReadLength(array, begin, 4);
            begin += 4;
            uint sourceId = ReadLength(array, begin, 4);
            begin += 4;
            string partSource = string.Empty;
            prj.PropertyDict.TryGetValue(sourceId, out partSource);

            length = ReadLength(array, begin, 2);
            begin += 2;
            string name = Encoding.Default.GetString(array, (int)begin, (int)length);
            begin += length;
            begin += 1;

            Console.WriteLine("name=" + name);

            uint id = ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("id=" + id);

            int lenth = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("lenth=" + lenth);

            int style = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("style=" + style);

            int textcolor = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("textcolor=" + textcolor);

            int bodycolor = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("bodycolor=" + bodycolor);

            int dot1X = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("dot1X=" + dot1X);
            int dot1Y = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("dot1Y=" + dot1Y);

            uint area = array[begin];
            begin += 1;
            Console.WriteLine("area=" + area);

            uint Orientation = array[begin];
            begin += 1;
            Console.WriteLine("Orientation=" + Orientation);

            begin += 2;

            // The value comes from the valueId read after the skipped block.
            prj.PropertyDict.TryGetValue(valueId, out part.Propertys.Value);
            part.StartPoint = new float[2] { dot1X, dot1Y };
            part.Rotation = ((int)Orientation & 3) * 90;
            part.Mirror = ((Orientation & 4u) != 0);
            part.Propertys.PackageName = name;
            part.Propertys.PartIndex = 0;
            part.Propertys.PartSource = partSource;

            uint numofv = ReadLength(array, begin, 2);
            begin += 2;
            for (int i2 = 0; i2 < numofv; i2++)
            {
                begin = SkipStringWithLength(array, begin, prj);
            }

            // Only a 0x02 nested record is parsed; other tag values consume just this one byte.
            int callpart = array[begin];
            begin++;
            switch (callpart)
            {
                case 0x02:
                    begin = Get2(array, begin, prj);
                    break;
                case 0x21:
                    break;
                case 0x22:
                    break;
                case 0x23:
                    break;
                case 0x40://图片
                    break;
                case 0x4b://椭圆
                    break;
                default:
                    //不支持

                    break;
            }

            return begin;
        }

        /// <summary>
        /// Reads a 0x4D record as a text part on the last page, storing its type and placement
        /// point; the strings it reads are only logged.
        /// </summary>
        private static uint Get0x4D(byte[] array, uint begin, SchProject prj)
        {
            if (array[begin] != 0x4d)
            {
                //此格式无定义
                return begin;
            }
            begin += 1;
            uint length = ReadLength(array, begin, 4);//4D 1A 31 00 表示数据块后面的长度

            begin += 4;
            Console.WriteLine("Get0x4D" + length);

            begin += 4;//C0 00 00 C0
            begin = SkipUnkown04(array, begin, length);
            begin += 4;//C0 00 00 C0
            length = ReadLength(array, begin, 4);
            begin += 4;
            begin += length;

            // 8 bytes are skipped here, the same span where the part readers take their value and
            // source ids.
            begin += 8;

            length = ReadLength(array, begin, 2);
            begin += 2;
            string str3 = Encoding.Default.GetString(array, (int)begin, (int)length);
            begin += length;
            begin++;

            Console.WriteLine("value3=" + str3);

            uint id = ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("id=" + id);

            int lenth = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("lenth=" + lenth);

            int style = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("style=" + style);

            int textcolor = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("textcolor=" + textcolor);

            int bodycolor = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("bodycolor=" + bodycolor);

            int x = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("dot1X=" + x);

            int y = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("dot1Y=" + y);

            // The one-byte area is followed by 3 skipped bytes, the same span the part readers
            // cover with their orientation byte plus 2 skipped bytes.
            uint area = array[begin];
            begin += 1;
            Console.WriteLine("area=" + area);

            begin += 3;

            SchPageData pageData = prj.Pages.Last();

            // The text part is created with only its type and start point.
            var TextData = new SchPartData();
            TextData.PartType = SchPartTypeEnum.ProtelSchText;
            TextData.StartPoint = new float[] { x, y };
            pageData.Parts.Add(TextData);

            // Value entries are skipped and then the optional nested record is handled, in the
            // same order as the part readers.
            uint numofv = ReadLength(array, begin, 2);
            begin += 2;
            for (int i2 = 0; i2 < numofv; i2++)
            {
                begin = SkipStringWithLength(array, begin, prj);
            }

            int callpart = array[begin];
            begin++;
            switch (callpart)
            {
                case 0x02:
                    begin = Get2(array, begin, prj);
                    break;
                case 0x21:
                    break;
                case 0x22:
                    break;
                case 0x23:
                    break;
                case 0x40://图片
                    break;
                case 0x4b://椭圆
                    break;
                default:
                    //不支持

                    break;
            }

            // Three more length-prefixed strings, each followed by one skipped byte, end the
            // record after the nested record and are only logged.
            uint length2 = ReadLength(array, begin, 2);
            begin += 2;
            string str = Encoding.Default.GetString(array, (int)begin, (int)length2);
            begin += length2;
            begin++;
            Console.WriteLine("value=" + str);//
            length2 = ReadLength(array, begin, 2);
            begin += 2;
            string str1 = Encoding.Default.GetString(array, (int)begin, (int)length2);
            begin += length2;
            begin++;
            Console.WriteLine("value1=" + str1);//
            length2 = ReadLength(array, begin, 2);
            begin += 2;
            string str4 = Encoding.Default.GetString(array, (int)begin, (int)length2);
            begin += length2;
            begin++;
            Console.WriteLine("S.value3=" + str4);//

            return begin;
        }

        /// <summary>
        /// Reads a line record into a SchLineGraph on the last page: five 4-byte fields give a
        /// color and the two end points, then 8 bytes are skipped.
        /// </summary>
        private static uint Get0x2E(byte[] array, uint begin, SchProject prj)
        {
            // Only records whose tag byte is 0x1D are read; any other byte returns begin
            // unchanged.
            if (array[begin] != 0x1D)
            {
                //此格式无定义
                return begin;
            }
            begin += 1;
            uint length = ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("Get0x2E" + length);
            begin += 4;//C0 00 00 C0
            begin = SkipUnkown04(array, begin,length);
            begin += 4;//C0 00 00 C0
            length = ReadLength(array, begin, 4);
            begin += 4;
            begin += length;

            // The color is logged only; the coordinates that follow are 4 bytes each, unlike the
            // 2-byte positions of part records.
            uint colr = ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("Colr=" + colr);
            // Each coordinate is cast to int, e.g. 100, 50, 300, 50 gives a horizontal line from
            // (100, 50) to (300, 50).
            int x = (int)ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("X=" + x);//
            int y = (int)ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("Y=" + y);//
            int x2 = (int)ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("X2=" + x2);
            int y2 = (int)ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("Y2=" + y2);
            begin += 8;


            SchPageData pageData = prj.Pages.Last();

            var LineData = new SchLineGraph();
            LineData.PartType = SchPartTypeEnum.ProtelSchLineGfx;
            LineData.StartPoint = new float[] { x, y };
            LineData.EndPoint = new float[] { x2, y2 };


            // The line graph goes into the same Parts list as part data, so that list must accept
            // SchLineGraph items.
            pageData.Parts.Add(LineData);


            return begin;
        }

        /// <summary>
        /// Reads a record whose tag byte is 0x37 to 0x3E inclusive, or 0x58, and adds a net label
        /// part to the last page; its layout follows the text reader up to the nested record.
        /// </summary>
        private static uint Get0x21or22or23or40or41or4b(byte[] array, uint begin, SchProject prj)
        {
            // A byte is rejected only when it is outside the range and also not 0x58, e.g. 0x3A
            // and 0x58 are read while 0x36 and 0x40 return begin unchanged.
            if (array[begin] > 0x3e || array[begin] < 0x37)
            {
                if (array[begin] != 0x58)
                { return begin; }
            }
            begin += 1;
            uint length = ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("Get0x21" + length);
            begin += 4;//C0 00 00 C0
            begin = SkipUnkown04(array, begin, length);
            begin += 4;//C0 00 00 C0
            length = ReadLength(array, begin, 4);
            begin += 4;
            begin += length;
            // 8 bytes are skipped after the length-skipped block, as in the text reader.
            begin += 8;

            uint length2 = ReadLength(array, begin, 2);
            begin += 2;
            string str2 = Encoding.Default.GetString(array, (int)begin, (int)length2);
            begin += length2;
            begin++;

            Console.WriteLine("value2=" + str2);//
            uint id = ReadLength(array, begin, 4);
            begin += 4;
            Console.WriteLine("id=" + id);//
            int lenth = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("lenth=" + lenth);//
            int style = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("style=" + style);
            int textcolor = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("textcolor=" + textcolor);
            int bodycolor = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("bodycolor=" + bodycolor);
            int dot1X = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("dot1X=" + dot1X);
            int dot1Y = (int)ReadLength(array, begin, 2);
            begin += 2;
            Console.WriteLine("dot1Y=" + dot1Y);

            uint area = array[begin];
            begin += 1;
            Console.WriteLine("area=" + area);
            // Three bytes are skipped after area, as in the text reader.
            begin += 3;

            uint numofv = ReadLength(array, begin, 2);
            begin += 2;

            // The net label part is appended before its value entries and nested record are
            // consumed.
            SchPageData pageData = prj.Pages.Last();
            SchPartData part = new SchPartData();
            part.PartType = SchPartTypeEnum.ProtelSchNetLabel;
            pageData.Parts.Add(part);

            for (int i2 = 0; i2 < numofv; i2++)
            {
                begin = SkipStringWithLength(array, begin, prj);
            }

            int callpart = array[begin];
            begin++;
            switch (callpart)
            {
                case 0x02:
                    begin = Get2(array, begin, prj);
                    break;
                case 0x21:
                    break;
                case 0x22:
                    break;
                case 0x23:
                    break;
                case 0x40://图片
                    break;
                case 0x4b://椭圆
                    break;
                default:
                    //不支持

                    break;
            }

            // The offset after the record is logged as eight hex digits.
            Console.WriteLine("position=" + begin.ToString("X8"));

            return begin;
        }

        #region 基础分解

        /// <summary>
        /// Reads one untagged entry that updates the most recently appended library entry: four
        /// length-prefixed strings, each followed by one skipped byte, then a flag byte and one
        /// more skipped byte.
        /// </summary>
        private static uint Get0xFF_875501(byte[] array, uint begin, SchProject prj)//原有定义-未知原因。
        {
            // There is no tag check, so begin must already point at the first 2-byte length.
            uint length = ReadLength(array, begin, 2);
            begin += 2;
            string key = Encoding.Default.GetString(array, (int)begin, (int)length);
            begin += length;
            begin += 1;


            Console.WriteLine("Rvalue=" + key);
            length = ReadLength(array, begin, 2);
            begin += 2;

            string value = Encoding.Default.GetString(array, (int)begin, (int)length);
            begin += length;


            begin += 1;

            Console.WriteLine("Rvalue1=" + value);
            length = ReadLength(array, begin, 2);

            begin += 2;


            string value1 = Encoding.Default.GetString(array, (int)begin, (int)length);
            begin += length;

            begin += 1;

            Console.WriteLine("Rvalue2=" + value1);

            length = ReadLength(array, begin, 2);
            begin += 2;
            string value2 = Encoding.Default.GetString(array, (int)begin, (int)length);
            begin += length;
            begin += 1;

            Console.WriteLine("Rvalue3=" + value2);
            // An empty fourth string becomes "*", so this reader never stores an empty library
            // Value.
            if (value2.Length == 0)
            {
                value2 = "*";
            }
            // Only the low three bits of the flag byte are kept; bit 0 drives PinNameVisable and a
            // clear bit 2 drives PinNumberVisable, e.g. 0x05 gives v0=1 and v1=1, so pin names are
            // shown and pin numbers hidden, while 0x00 hides names and shows numbers.
            uint unkown1 = (uint)(array[begin] & 7);
            begin += 1;

            uint v0 = unkown1 & 0x1;//1是为显示 
            if (v0 == 1)
            {
                Console.WriteLine("PageOption不展示零件名");
            }

            uint v1 = (unkown1 & 4) >> 2;//00为显示 
            if (v1 == 0)
            {
                Console.WriteLine("PageOption优化");
            }


            begin += 1;

            // prj.Libs.Last() throws on an empty list; the null check covers only a null last
            // entry, and in that case the offset past this entry is still returned.
            SchPartLibData libData = prj.Libs.Last();
            if (libData == null)
            { return begin; }
            // The third string becomes PartPrefix and the fourth becomes Value; the first two are
            // only logged.
            libData.PartPrefix = value1;
            libData.Value = value2;
            libData.PinNumberVisable = (v1 == 0) ? true : false;
            libData.PinNameVisable = (v0 == 1) ? true : false;
            return begin;
        }





        #endregion
    }
}
