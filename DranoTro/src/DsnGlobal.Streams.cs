/*
 * Decodes binary schematic streams into a SchProject by walking a byte array with a running
 * offset, and converts small style and pin codes to and from display names. ParsePage,
 * ParseLibrary and ParseCache each start at offset zero of their own array. The helper readers
 * take an offset and return the offset just past what they read, so fields must be read strictly
 * in stream order. Pages go into project.Pages, packages into project.Libs and library property
 * names into PropertyDict. Most other fields are only written to the console. The string
 * converters are fixed lookups with a fallback for unknown codes.
 */
using System;
using System.Text;
using DranoTro.Model;

namespace DranoTro
{
    public static partial class DsnGlobal
    {
        /// <summary>
        /// Reads one page stream and returns the same project instance. If the leading tag or the
        /// prefix check fails, the project comes back with nothing added.
        /// </summary>
        private static SchProject ParsePage(SchProject project, byte[] by)
        {
            // dl is the read cursor into by. Every field moves it forward, and skipped fields are
            // bare additions, so changing any width shifts every read after it.
            uint dl = 0;
            // Tag byte 0x0A marks a page record. An empty array throws IndexOutOfRangeException
            // here instead of returning.
            if (by[0] != 0x0A)
                return project;
            dl += 1;

            uint ln;
            SchPageData pgSchPage;

            // Header trace: the tag is at 0, a 4-byte value at 1..4 (dl becomes 5), four more
            // bytes are skipped (dl 9), and ReadPrefixes then starts at 9 with t1.
            uint t1 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("Version1  : " + t1.ToString() + " - - - all file length: " + by.Length.ToString());
            dl += 4;

            dl = ReadPrefixes(by, dl, t1);
            // ReadPrefixes is given offset 9, so getting back 5 means it returned an offset below
            // its start. Any other result lets parsing continue.
            if (dl == 5) ///not  a dsn file
                return project;
            // After the prefixes, 4 bytes are skipped, then a 4-byte length is read and that many
            // bytes are jumped over as one block.
            dl += 4;
            t1 = ReadLength(by, dl, 4); dl = dl + 4;
            dl += t1;
            // Strings are a 2-byte length followed by that many bytes decoded with
            // Encoding.Default, and one more byte is stepped over after them. A length of 3
            // advances dl by 2 + 3 + 1 = 6.
            ln = ReadLength(by, dl, 2); dl = dl + 2;
            string pageName = Encoding.Default.GetString(by, (int)dl, (int)ln);
            Console.WriteLine("page name  : " + pageName);
            // The page is added to project.Pages before the rest is read. If a later read throws,
            // the project keeps a page with only its name set.
            pgSchPage = new SchPageData();
            pgSchPage.PageName = pageName;
            project.Pages.Add(pgSchPage);
            dl += ln;
            dl += 1;
            // A second length-prefixed string follows, read and stepped over the same way,
            // trailing byte included.
            ln = ReadLength(by, dl, 2); dl = dl + 2;
            string unitName = Encoding.Default.GetString(by, (int)dl, (int)ln);
            dl += ln + 1;
            uint t2;
            // Both lengths are read as 4-byte values and widened to long. They are only printed
            // and do not limit the reads that follow.
            long pageLength = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("page length  : " + pageLength.ToString());
            long objLength = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("obj length  : " + objLength.ToString());
            // Settings block: 16 skipped bytes, then width and height, which are stored on the
            // page as floats. Zoom, units, grid reference and colors follow and are only logged.
            // ParseLibrary repeats this layout from the same point.
            dl += 16;
            uint width = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("PageWidth  : " + width.ToString());
            t2 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("PageHeight  : " + t2.ToString());
            pgSchPage.PageSize.Width = (float)width;
            pgSchPage.PageSize.Height = (float)t2;
            uint t3 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("PageZoom  : " + t3.ToString());
            // Two-byte gaps before and after the unit fields are skipped without being read.
            dl += 2;
            uint gridUnit = ReadLength(by, dl, 2); dl = dl + 2;
            Console.WriteLine("GridUnit  : " + gridUnit.ToString());
            uint coorUnit = ReadLength(by, dl, 2); dl = dl + 2;
            Console.WriteLine("CoordinateUnit  : " + coorUnit.ToString());
            dl += 2;
            uint t5 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("GridReferenceX  : " + t5.ToString());
            uint t6 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("GridReferenceY  : " + t6.ToString());
            // 48 bytes between the grid reference and the first color are skipped.
            dl += 48;
            uint t7 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("NetColor  : " + t7.ToString());
            dl += 4;
            uint t8 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("BorderColor  : " + t8.ToString());
            uint t9 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("PageGridColor  : " + t9.ToString());
            dl += 4;
            uint t10 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("WorkspaceColor  : " + t10.ToString());
            uint t11 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("ObjectColor  : " + t11.ToString());
            uint t12 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("PinColor  : " + t12.ToString());
            uint t13 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("PartFillColor  : " + t13.ToString());
            uint t14 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("CursorColor  : " + t14.ToString());
            uint t15 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("GridReferenceColor  : " + t15.ToString());
            uint t16 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("PreSelectedColor  : " + t16.ToString());
            uint t17 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("NetflagColor  : " + t17.ToString());
            uint t17b = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine(StringTable.Get(-285367562) + t17b.ToString());
            // After the colors come counted lists in a fixed order, each led by a 2-byte count. A
            // helper that consumes the wrong number of bytes misaligns every later list.
            ln = ReadLength(by, dl, 2); dl = dl + 2;
            for (int i = 0; i < ln; i++)
            {
                dl = ReadTitleBlock(by, dl, project);
            }
            uint t18 = ReadLength(by, dl, 2); dl = dl + 2;
            for (int i = 0; i < t18; i++)
            {
                dl = ReadPageEntryA(by, dl);
            }
            uint t19 = ReadLength(by, dl, 2); dl = dl + 2;
            for (int i = 0; i < t19; i++)
            {
                dl = ReadPageEntryB(by, dl);
            }
            // Sheet entries are read inline: a name string, its trailing byte, then 4 more bytes,
            // so each entry takes 2 + len + 1 + 4 bytes.
            uint t20 = ReadLength(by, dl, 2); dl = dl + 2;
            for (int i = 0; i < t20; i++)
            {
                uint len;
                len = ReadLength(by, dl, 2); dl = dl + 2;
                string strSheetName = Encoding.Default.GetString(by, (int)dl, (int)len);
                Console.WriteLine("Sheet  : " + strSheetName);
                dl += len;
                ++dl;
                dl += 4;
            }
            uint t21 = ReadLength(by, dl, 2); dl = dl + 2;
            for (int i = 0; i < t21; i++)
            {
                dl = ReadWire(by, dl, project);
            }
            uint t22 = ReadLength(by, dl, 2); dl = dl + 2;
            for (int i = 0; i < t22; i++)
            {
                dl = ReadPartInstance(by, dl, project);
            }
            uint t23 = ReadLength(by, dl, 2); dl = dl + 2;
            for (int i = 0; i < t23; i++)
            {
                dl = ReadPort(by, dl, project);
            }
            uint t24 = ReadLength(by, dl, 2); dl = dl + 2;
            // Globals and off-page connectors each have 5 extra bytes after the helper returns.
            // These are skipped here rather than inside the helper.
            for (int i = 0; i < t24; i++)
            {
                dl = ReadGlobal(by, dl, project);
                dl += 5;
            }
            uint t25 = ReadLength(by, dl, 2); dl = dl + 2;
            for (int i = 0; i < t25; i++)
            {
                dl = ReadOffPageConnector(by, dl, project);
                dl += 5;
            }
            uint t26 = ReadLength(by, dl, 2); dl = dl + 2;
            for (int i = 0; i < t26; i++)
            {
                dl = ReadErcSymbol(by, dl, project);
            }
            uint t27 = ReadLength(by, dl, 2); dl = dl + 2;
            for (int i = 0; i < t27; i++)
            {
                dl = ReadBusEntry(by, dl, project);
            }
            uint t28 = ReadLength(by, dl, 2); dl = dl + 2;
            for (int i = 0; i < t28; i++)
            {
                dl = ReadGraphicInstance(by, dl, project);
            }
            return project;
        }

        /// <summary>
        /// Fill codes 0 and 1 both give "Solid" and 2 gives "Hatched". Any other value keeps the
        /// initial "Transparent", so 7 yields "Transparent".
        /// </summary>
        public static string GetFillStyleString(uint style)
        {
            string strStyle = "Transparent";
            switch (style)
            {
                case (0):
                    strStyle = "Solid";
                    break;
                case (1):
                    strStyle = "Solid";
                    break;
                case (2):
                    strStyle = "Hatched";
                    break;
            }
            return strStyle;
        }

        /// <summary>
        /// Codes 0 to 5 map to hatch pattern names. Unknown codes fall back to "Horizontal", the
        /// same name as code 0.
        /// </summary>
        public static string GetHatchStyleString(uint style)
        {
            string strStyle = "Horizontal";
            switch (style)
            {
                case (0):
                    strStyle = "Horizontal";
                    break;
                case (1):
                    strStyle = "HorizontalBrick";
                    break;
                case (2):
                    strStyle = "DownDiagonal";
                    break;
                case (3):
                    strStyle = "UpDiagonal";
                    break;
                case (4):
                    strStyle = "Vertical";
                    break;
                case (5):
                    strStyle = "VerticalBrick";
                    break;
            }
            return strStyle;
        }

        /// <summary>
        /// Codes 0 to 5 map to dash patterns. The default branch returns "Solid" for anything else,
        /// so 9 gives "Solid".
        /// </summary>
        public static string GetLineStyleString(uint style)
        {
            string strStyle = "Solid";
            switch (style)
            {
                case (0):
                    strStyle = "Solid";
                    break;
                case (1):
                    strStyle = "Dash";
                    break;
                case (2):
                    strStyle = "Dot";
                    break;
                case (3):
                    strStyle = "DashDot";
                    break;
                case (4):
                    strStyle = "LargeDash";
                    break;
                case (5):
                    strStyle = "LargeDashDot";
                    break;
                default:
                    strStyle = "Solid";
                    break;
            }
            return strStyle;
        }

        /// <summary>
        /// Codes 0, 1 and 2 give "Low", "Medium" and "High". Values above 3 keep the initial "Low".
        /// </summary>
        public static string GetLineWidthString(uint width)
        {
            string strStyle = "Low";
            switch (width)
            {
                case (0):
                    strStyle = "Low";
                    break;
                case (1):
                    strStyle = "Medium";
                    break;
                case (2):
                    strStyle = "High";
                    break;
                case (3):
                    strStyle = "LargeDashDot";
                    break;
            }
            return strStyle;
        }

        /// <summary>
        /// Pin codes 0 to 7 map to electrical type names. Unknown codes give "InOut", the name for
        /// 4, so 12 becomes "InOut".
        /// </summary>
        public static string GetPinTypeString(uint type)
        {
            string strType = "InOut";
            switch (type)
            {
                case (0):
                    strType = "Input";
                    break;
                case (1):
                    strType = "Bidirectional";
                    break;
                case (2):
                    strType = "Output";
                    break;
                case (3):
                    strType = "OpenCollector";
                    break;
                case (4):
                    strType = "InOut";
                    break;
                case (5):
                    strType = "HiZ";
                    break;
                case (6):
                    strType = "OpenEmitter";
                    break;
                case (7):
                    strType = "Power";
                    break;
            }
            return strType;
        }

        /// <summary>
        /// Only the text before the first comma is matched, so "Output,x" gives 2. Unmatched text,
        /// including an empty string, gives 0, the same as "Input", and a null strType throws at
        /// Split. For codes 0 to 7, passing the result of GetPinTypeString back in returns the same
        /// code.
        /// </summary>
        public static uint GetDsnPinType(string strType)
        {
            string[] types = strType.Split(',');
            uint type = 0;
            switch (types[0])
            {
                case ("Input"):
                    type = 0;
                    break;
                case ("Bidirectional"):
                    type = 1;
                    break;
                case ("Output"):
                    type = 2;
                    break;
                case "OpenCollector":
                    type = 3;
                    break;
                case "InOut":
                    type = 4;
                    break;
                case "HiZ":
                    type = 5;
                    break;
                case "OpenEmitter":
                    type = 6;
                    break;
                case "Power":
                    type = 7;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Reads a library header stream. Only project.PropertyDict is changed; every other field
        /// is logged and discarded.
        /// </summary>
        private static SchProject ParseLibrary(SchProject project, byte[] by)
        {
            // The layout starts as Extended and becomes Compact only when the 32-byte header
            // starts with the table string. The one difference between them is the final block
            // read at the end.
            LibraryLayout layout = LibraryLayout.Extended;
            uint dl = 0;
            // The header is a fixed 32 bytes. An array shorter than that makes GetString throw
            // ArgumentOutOfRangeException.
            string header = Encoding.Default.GetString(by, (int)dl, 32);
            dl += 32;
            Console.WriteLine(StringTable.Get(-285367474) + header);
            if (header.StartsWith(StringTable.Get(-285365062)))
                layout = LibraryLayout.Compact;

            uint t1 = ReadLength(by, dl, 2); dl = dl + 2;
            Console.WriteLine(StringTable.Get(-285365090) + t1.ToString());
            uint t2 = ReadLength(by, dl, 2); dl = dl + 2;
            Console.WriteLine(StringTable.Get(-285365110) + t2.ToString());
            long l1 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine(StringTable.Get(-285365018) + l1.ToString());
            long l2 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine(StringTable.Get(-285365040) + l2.ToString());
            dl += 4;
            uint nameCount = ReadLength(by, dl, 2); dl = dl + 2;
            Console.WriteLine(StringTable.Get(-285365054) + nameCount.ToString());
            // The loop runs nameCount - 1 times, and each entry is 28 skipped bytes plus a 32-byte
            // fixed-width name. A count of 3 reads 2 entries, or 120 bytes. The int cast makes a
            // count of 0 give -1 and no iterations, instead of a uint wraparound.
            for (int i = 0; i < (int)nameCount - 1; i++)
            {
                dl += 28;
                string name = Encoding.Default.GetString(by, (int)dl, 32);
                dl += 32;
                Console.WriteLine(StringTable.Get(-285365185) + name);
            }
            uint valueCount = ReadLength(by, dl, 2); dl = dl + 2;
            Console.WriteLine(StringTable.Get(-285365203) + valueCount.ToString());
            // Each value is 2 bytes, so the list spans 2 × valueCount bytes.
            for (int i = 0; i < valueCount; i++)
            {
                uint value = ReadLength(by, dl, 2); dl = dl + 2;
                Console.WriteLine(StringTable.Get(-285365230) + value.ToString());
            }
            // After 8 skipped bytes, exactly eight length-prefixed strings follow, whatever the
            // data contains.
            dl += 8;
            for (int i = 0; i < 8; i++)
            {
                uint len = ReadLength(by, dl, 2); dl = dl + 2;
                string text = Encoding.Default.GetString(by, (int)dl, (int)len);
                dl += len;
                Console.WriteLine(StringTable.Get(-285365246) + text);
                dl += 1;
            }
            // From here the layout matches ParsePage from its two length fields onward: 16 skipped
            // bytes, size, units, grid reference and the same color sequence, all only logged
            // here.
            l1 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine(StringTable.Get(-285365018) + l1.ToString());
            l2 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine(StringTable.Get(-285365040) + l2.ToString());
            dl += 16;
            uint width = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("PageWidth  : " + width.ToString());
            uint t3 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine(StringTable.Get(-285365123) + t3.ToString());
            uint t4 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine(StringTable.Get(-285365149) + t4.ToString());
            dl += 2;
            uint gridUnit = ReadLength(by, dl, 2); dl = dl + 2;
            Console.WriteLine("GridUnit  : " + gridUnit.ToString());
            uint coorUnit = ReadLength(by, dl, 2); dl = dl + 2;
            Console.WriteLine("CoordinateUnit  : " + coorUnit.ToString());
            dl += 2;
            uint t5 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("GridReferenceX  : " + t5.ToString());
            uint t6 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("GridReferenceY  : " + t6.ToString());
            dl += 48;
            uint t7 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("NetColor  : " + t7.ToString());
            dl += 4;
            uint t8 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("BorderColor  : " + t8.ToString());
            uint t9 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("PageGridColor  : " + t9.ToString());
            dl += 4;
            uint t10 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("WorkspaceColor  : " + t10.ToString());
            uint t11 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("ObjectColor  : " + t11.ToString());
            uint t12 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("PinColor  : " + t12.ToString());
            uint t13 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("PartFillColor  : " + t13.ToString());
            uint t14 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("CursorColor  : " + t14.ToString());
            uint t15 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("GridReferenceColor  : " + t15.ToString());
            uint t16 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("PreSelectedColor  : " + t16.ToString());
            uint t17 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine("NetflagColor  : " + t17.ToString());
            uint t17b = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine(StringTable.Get(-285367562) + t17b.ToString());

            // Unlike most counts, this one is 4 bytes. Each property name is stored in
            // project.PropertyDict under its zero-based position, so the first name gets key 0.
            uint propertyCount = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine(StringTable.Get(-285365165) + propertyCount.ToString());
            for (uint i = 0; i < propertyCount; i++)
            {
                uint len = ReadLength(by, dl, 2); dl = dl + 2;
                string property = Encoding.Default.GetString(by, (int)dl, (int)len);
                dl += len;
                Console.WriteLine(StringTable.Get(-285365182) + i.ToString(StringTable.Get(-285368151)) + StringTable.Get(-285364816) + property);
                dl += 1;
                project.PropertyDict.Add(i, property);
            }
            // Each pair is two consecutive length-prefixed strings, each followed by one skipped
            // byte. They are logged but not stored.
            uint pairCount = ReadLength(by, dl, 2); dl = dl + 2;
            Console.WriteLine(StringTable.Get(-285364806) + pairCount.ToString());
            for (int i = 0; i < pairCount; i++)
            {
                uint len = ReadLength(by, dl, 2); dl = dl + 2;
                string key = Encoding.Default.GetString(by, (int)dl, (int)len);
                dl += len;
                Console.WriteLine(StringTable.Get(-285364841) + i.ToString(StringTable.Get(-285368151)) + StringTable.Get(-285364816) + key);
                dl += 1;
                len = ReadLength(by, dl, 2); dl = dl + 2;
                string value = Encoding.Default.GetString(by, (int)dl, (int)len);
                dl += len;
                Console.WriteLine(StringTable.Get(-285364838) + i.ToString(StringTable.Get(-285368151)) + StringTable.Get(-285364816) + value);
                dl += 1;
            }
            // Extended layout only: 8 skipped bytes and one more string. The Compact layout ends
            // after the pairs.
            if (layout == LibraryLayout.Extended)
            {
                dl += 8;
                uint len = ReadLength(by, dl, 2); dl = dl + 2;
                string text = Encoding.Default.GetString(by, (int)dl, (int)len);
                dl += len;
                Console.WriteLine(StringTable.Get(-285364853) + text);
                dl += 1;
            }
            return project;
        }

        /// <summary>
        /// Reads a record tagged 6 at dl and returns the offset after it. Any other tag byte
        /// returns dl unchanged, consuming nothing. The header matches ParsePage's: tag, a 4-byte
        /// value for ReadPrefixes, 4-byte gaps, and a block skipped by its 4-byte length.
        /// </summary>
        private static uint ReadAliasRecord(byte[] by, uint dl, SchProject project)
        {
            if (by[dl] != 6)
                return dl;
            dl += 1;

            uint ln;
            uint t1 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine(StringTable.Get(-285364762) + t1.ToString());
            dl += 4;
            dl = ReadPrefixes(by, dl, t1);
            dl += 4;
            ln = ReadLength(by, dl, 4); dl = dl + 4;
            dl += ln;
            ln = ReadLength(by, dl, 2); dl = dl + 2;
            string name = Encoding.Default.GetString(by, (int)dl, (int)ln);
            dl += ln;
            Console.WriteLine(StringTable.Get(-285364773) + name);
            dl += 1;
            ln = ReadLength(by, dl, 2); dl = dl + 2;
            string source = Encoding.Default.GetString(by, (int)dl, (int)ln);
            dl += ln;
            dl += 1;
            Console.WriteLine(StringTable.Get(-285364789) + source);
            // kind decides how many extra strings follow: 1 reads one, 2 reads two, and any other
            // value reads none, ending the record after the 2-byte kind.
            uint kind = ReadLength(by, dl, 2); dl = dl + 2;
            Console.WriteLine(StringTable.Get(-285364955) + kind.ToString());
            if (kind == 1)
            {
                ln = ReadLength(by, dl, 2); dl = dl + 2;
                string first = Encoding.Default.GetString(by, (int)dl, (int)ln);
                dl += ln;
                Console.WriteLine(StringTable.Get(-285364969) + first);
                dl += 1;
            }
            else if (kind == 2)
            {
                ln = ReadLength(by, dl, 2); dl = dl + 2;
                string first = Encoding.Default.GetString(by, (int)dl, (int)ln);
                dl += ln;
                Console.WriteLine(StringTable.Get(-285364969) + first);
                dl += 1;
                ln = ReadLength(by, dl, 2); dl = dl + 2;
                string second = Encoding.Default.GetString(by, (int)dl, (int)ln);
                dl += ln;
                Console.WriteLine(StringTable.Get(-285364991) + second);
                dl += 1;
            }
            return dl;
        }

        /// <summary>
        /// Walks four consecutive sections, each starting with a 2-byte group count. Each group
        /// holds a name, a 2-byte item count, and items that begin with a name, its trailing byte
        /// and 10 skipped bytes. The sections differ only in how item bodies are read, and each
        /// starts where the previous one ended.
        /// </summary>
        private static SchProject ParseCache(SchProject project, byte[] by)
        {
            uint dl = 0;
            // The first two bytes of the stream are skipped before the first group count.
            dl += 2;
            uint len;

            uint groupCount = ReadLength(by, dl, 2); dl = dl + 2;
            for (int i = 0; i < groupCount; i++)
            {
                len = ReadLength(by, dl, 2); dl = dl + 2;
                string groupName = Encoding.Default.GetString(by, (int)dl, (int)len);
                dl += len;
                Console.WriteLine(StringTable.Get(-285364878) + groupName);
                dl += 1;
                uint itemCount = ReadLength(by, dl, 2); dl = dl + 2;
                for (int j = 0; j < itemCount; j++)
                {
                    len = ReadLength(by, dl, 2); dl = dl + 2;
                    string itemName = Encoding.Default.GetString(by, (int)dl, (int)len);
                    dl += len;
                    Console.WriteLine(StringTable.Get(-285364881) + itemName);
                    dl += 1;
                    dl += 10;
                    // The tag byte is peeked, not consumed, so the chosen reader starts at the
                    // tag. Unrecognised tags skip a generic body: the tag byte, a 4-byte length,
                    // that many bytes, then 4 more. A length of 10 advances dl by 1 + 4 + 10 + 4 =
                    // 19.
                    switch (by[dl])
                    {
                        case 0x40:
                            dl = ReadRecord0x40(by, dl, project);
                            break;
                        case 0x21:
                            dl = ReadRecord0x21(by, dl, project);
                            break;
                        case 0x22:
                            dl = ReadRecord0x22(by, dl, project);
                            break;
                        case 0x23:
                            dl = ReadRecord0x23(by, dl, project);
                            break;
                        default:
                            dl += 1;
                            len = ReadLength(by, dl, 4); dl = dl + 4;
                            dl += len;
                            dl += 4;
                            break;
                    }
                }
            }

            groupCount = ReadLength(by, dl, 2); dl = dl + 2;
            for (int i = 0; i < groupCount; i++)
            {
                len = ReadLength(by, dl, 2); dl = dl + 2;
                string groupName = Encoding.Default.GetString(by, (int)dl, (int)len);
                dl += len;
                dl += 1;
                Console.WriteLine(StringTable.Get(-285364878) + groupName);
                uint itemCount = ReadLength(by, dl, 2); dl = dl + 2;
                for (int j = 0; j < itemCount; j++)
                {
                    len = ReadLength(by, dl, 2); dl = dl + 2;
                    string itemName = Encoding.Default.GetString(by, (int)dl, (int)len);
                    dl += len;
                    Console.WriteLine(StringTable.Get(-285364881) + itemName);
                    dl += 1;
                    dl += 10;
                    // In this section only 0x40 and 0x18 get dedicated readers. 0x21, 0x22, 0x4B
                    // and all others take the generic skip, whereas the first section decodes 0x21
                    // to 0x23.
                    switch (by[dl])
                    {
                        case 0x21:
                        case 0x22:
                        case 0x4B:
                        default:
                            dl += 1;
                            len = ReadLength(by, dl, 4); dl = dl + 4;
                            dl += len;
                            dl += 4;
                            break;
                        case 0x40:
                            dl = ReadRecord0x40(by, dl, project);
                            break;
                        case 0x18:
                            dl = ReadRecord0x18(by, dl, project);
                            break;
                    }
                }
            }

            groupCount = ReadLength(by, dl, 2); dl = dl + 2;
            for (int i = 0; i < groupCount; i++)
            {
                len = ReadLength(by, dl, 2); dl = dl + 2;
                string groupName = Encoding.Default.GetString(by, (int)dl, (int)len);
                dl += len;
                dl += 1;
                Console.WriteLine(StringTable.Get(-285364878) + groupName);
                uint itemCount = ReadLength(by, dl, 2); dl = dl + 2;
                for (int j = 0; j < itemCount; j++)
                {
                    len = ReadLength(by, dl, 2); dl = dl + 2;
                    string itemName = Encoding.Default.GetString(by, (int)dl, (int)len);
                    dl += len;
                    dl += 1;
                    Console.WriteLine(StringTable.Get(-285364881) + itemName);
                    dl += 10;
                    // Third section: each item body goes to ReadAliasRecord, which moves past
                    // nothing when the tag byte is not 6.
                    dl = ReadAliasRecord(by, dl, project);
                }
            }

            groupCount = ReadLength(by, dl, 2); dl = dl + 2;
            for (int i = 0; i < groupCount; i++)
            {
                len = ReadLength(by, dl, 2); dl = dl + 2;
                string groupName = Encoding.Default.GetString(by, (int)dl, (int)len);
                dl += len;
                dl += 1;
                Console.WriteLine(StringTable.Get(-285364878) + groupName);
                uint itemCount = ReadLength(by, dl, 2); dl = dl + 2;
                for (int j = 0; j < itemCount; j++)
                {
                    len = ReadLength(by, dl, 2); dl = dl + 2;
                    string itemName = Encoding.Default.GetString(by, (int)dl, (int)len);
                    dl += len;
                    Console.WriteLine(StringTable.Get(-285364881) + itemName);
                    dl += 1;
                    // Fourth section: 8 plus 2 bytes are skipped, 10 in all as in the other
                    // sections, before ReadCacheRecord reads the body.
                    dl += 8;
                    dl += 2;
                    dl = ReadCacheRecord(by, dl, project);
                }
            }
            return project;
        }

        /// <summary>
        /// Reads a record tagged 24 at dl and returns the offset after it; any other tag returns dl
        /// unchanged. The header has the same layout as in ReadAliasRecord.
        /// </summary>
        private static uint ReadPackage(byte[] by, uint dl, SchProject project)
        {
            if (by[dl] != 24)
                return dl;
            dl += 1;

            uint ln;
            uint t1 = ReadLength(by, dl, 4); dl = dl + 4;
            Console.WriteLine(StringTable.Get(-285364898) + t1.ToString());
            dl += 4;
            dl = ReadPrefixes(by, dl, t1);
            dl += 4;
            ln = ReadLength(by, dl, 4); dl = dl + 4;
            dl += ln;
            ln = ReadLength(by, dl, 2); dl = dl + 2;
            string packageName = Encoding.Default.GetString(by, (int)dl, (int)ln);
            dl += ln;
            dl += 1;
            Console.WriteLine(StringTable.Get(-285360260) + packageName);

            // The library entry gets the package name with every occurrence of a table string
            // removed, part index 0 and a table-supplied type. It is added to project.Libs before
            // its graphics and pins are read, and BoundingBox is set later on the same object.
            SchPartLibData lib = new SchPartLibData();
            lib.PackageName = packageName.Replace(StringTable.Get(-285367248), string.Empty);
            lib.PartIndex = 0;
            lib.Type = StringTable.Get(-285362955);
            project.Libs.Add(lib);

            ln = ReadLength(by, dl, 2); dl = dl + 2;
            string source = Encoding.Default.GetString(by, (int)dl, (int)ln);
            dl += ln;
            Console.WriteLine(StringTable.Get(-285364545) + source);
            dl += 1;
            dl += 4;
            // Each primitive consumes its own variable length through ReadGraphicPrimitive. Four
            // skipped bytes follow the list before the 2-byte size fields.
            uint primitiveCount = ReadLength(by, dl, 2); dl = dl + 2;
            for (int i = 0; i < primitiveCount; i++)
            {
                dl = ReadGraphicPrimitive(by, dl, project);
            }
            dl += 4;
            uint width = ReadLength(by, dl, 2); dl = dl + 2;
            uint height = ReadLength(by, dl, 2); dl = dl + 2;
            Console.WriteLine(StringTable.Get(-285364566) + width.ToString());
            Console.WriteLine(StringTable.Get(-285364607) + height.ToString());
            // The origin is fixed at 0,0, so a width of 200 and height of 100 give {0, 0, 200,
            // 100}.
            lib.BoundingBox = new float[] { 0f, 0f, (float)width, (float)height };
            uint pinCount = ReadLength(by, dl, 2); dl = dl + 2;
            for (int i = 0; i < pinCount; i++)
            {
                // A zero byte is an empty pin slot that still counts toward pinCount and consumes
                // one byte. Any other byte starts a pin read by ReadSymbolPin.
                if (by[dl] == 0)
                    dl += 1;
                else
                    dl = ReadSymbolPin(by, dl, project);
            }
            // Display properties come next, then the trailer; the returned offset points just past
            // the trailer.
            uint propertyCount = ReadLength(by, dl, 2); dl = dl + 2;
            for (int i = 0; i < propertyCount; i++)
            {
                dl = ReadDisplayProperty(by, dl, project);
            }
            dl = ReadSymbolTrailer(by, dl, project);
            return dl;
        }
    }
}
