/*
 * Reads a compound design file with OpenMcdf into a SchProject. It applies the FileHeader and
 * DocumentOptions root streams first, then each Library stream, then page streams under the
 * Storage storage, and finally returns the result of ConnectPin. The record parsers pass a byte
 * offset from one to the next: each one checks a tag byte at that offset and returns it unchanged
 * on a mismatch, or returns the offset just past what it consumed. Their shared state is the
 * SchProject, chiefly Libs, which component records grow and symbol records update with part
 * indexes, trimmed names and pin numbers. Strings are a 2-byte length, that many bytes and one
 * trailing byte.
 */
using DranoTro.Model;
using OpenMcdf;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;

namespace DranoTro
{
    public static partial class DsnGlobal
    {
        /// <summary>
        /// Parses one symbol-number record tagged 0x20 at num and returns the offset past it. It
        /// decodes a part string and a component name, then picks the matching entry in proj.Libs.
        /// It sets that entry's PartIndex, may trim its PackageName, and hands the record's
        /// unique-ID strings to the entry's pins in order. compName is the owning component's name
        /// as read by ParseSchCompProperties.
        /// </summary>
        private static uint ParseSchSymNumProperties(byte[] readAllBytes, uint num, SchProject proj, string compName)
        {
            // Returning num unchanged lets callers probe for this optional record without
            // advancing.
            if (readAllBytes[num] != 0x20)
            {
                return num;
            }

            num += 1;

            // The 4-byte record length is only logged and passed to the three-argument overload;
            // the offset advances field by field rather than by this length.
            uint length = ReadLength(readAllBytes, num, 4);
            num += 4; Console.WriteLine("SymNumObject__lenY:" + length);

            // flag
            num += 4;

            // The three-argument overload of this name gets the record length, and its returned
            // offset is where the trailer below is read from.
            num = ParseSchSymNumProperties(readAllBytes, num, length);

            // Four bytes between the overload's result and the private-data length are skipped
            // unread.
            num += 4;

            // skip private datas
            length = ReadLength(readAllBytes, num, 4);
            // The private block is a 4-byte length followed by that many bytes, skipped whole; a
            // length of 0 advances only past the length field.
            num += 4;
            num += length;

            length = ReadLength(readAllBytes, num, 2);
            num += 2;
            string num_name;
            num_name = Encoding.Default.GetString(readAllBytes, (int)num, (int)length);
            num += length;
            // Skips the byte that follows every string in these records.
            num++;
            Console.WriteLine("PinNumstr:" + num_name);

            // An empty part string leaves the index at 0.
            int names = 0;
            if (num_name.Length > 0)
            {
                if (num_name.ElementAt(0) == '-')
                {
                    // A leading '-' marks a numeric part: "-3" gives 2, so the string counts parts
                    // from 1 while PartIndex counts from 0. Non-digits after the '-' make
                    // Convert.ToInt32 throw FormatException.
                    names = Convert.ToInt32(num_name.Remove(0, 1)) - 1;
                }
                else
                {
                    char[] chs = num_name.ToCharArray();
                    for (int u = 0; u < chs.Length; u++)
                    {
                        // Each character adds its distance from 'A': "A" gives 0, "C" gives 2,
                        // "AB" gives 0 + 1 = 1, and characters below 'A', such as digits, add
                        // negative amounts.
                        names += chs[u] - 65;
                    }
                }
            }

            length = ReadLength(readAllBytes, num, 2);
            num += 2;
            string comp_name = Encoding.Default.GetString(readAllBytes, (int)num, (int)length);
            num += length;
            num++;
            Console.WriteLine("ComponentNamestr:" + comp_name);
            
            // Every U+0016 character is removed before the name is compared with library entries
            // or used to rename one.
            var comp_name2 = comp_name.Replace("\u0016", string.Empty);

            // Candidates are entries whose PackageName or Description equals the cleaned name;
            // several can match after ParseSchCompProperties has cloned a component's entry once
            // per part.
            var datas = proj.Libs.Where(t => {
                return (t.PackageName == comp_name2 || t.Description == comp_name2);
            }).ToList();

            SchPartLibData data = null;
            // With several candidates, the one whose PartIndex already equals the decoded index
            // wins. Failing that, the index is used as a list position when in range, so index 1
            // among three candidates picks the second.
            if (datas.Count > 1)
            {
                foreach (SchPartLibData SchData in datas)
                {
                    if (SchData.PartIndex == names)
                    {
                        data = SchData;
                        break;
                    }
                }
                if (data == null && names >= 0 && names < datas.Count)
                {
                    data = datas[names];
                }
            }
            else if (datas.Count == 1)
            {
                // A single candidate is taken whatever the decoded index is; with no candidate
                // data stays null and the record is only read through.
                data = datas[0];
            }

            if (data != null)
            {
                // When the name differs from the owning component's name, the part suffix is cut
                // from its end by the part string's length: "U1A" with part "A" becomes "U1". The
                // length check keeps Remove from getting a negative start.
                if (comp_name2 != compName && comp_name2.Length >= num_name.Length)
                {
                    data.PackageName = comp_name2.Remove(comp_name2.Length - num_name.Length, num_name.Length);
                }
                // PartIndex is set even when the entry was chosen by position, so a later record
                // with the same part string matches it directly.
                data.PartIndex = names;
            }

            // skip unique ids;
            length = ReadLength(readAllBytes, num, 2);
            num += 2;
            // Each unique ID is a 2-byte length, the string, its trailing byte and one more byte.
            // A length of 0xFFFF marks an entry with no string, of which only the length field is
            // consumed.
            for (int i = 0; i < length; i++)
            {
                int uniqueid_len = (int)ReadLength(readAllBytes, num, 2);
                num += 2;
                if (uniqueid_len == -1 || uniqueid_len == 0xFFFF)
                {
                    continue;
                }
                string unique_name;
                unique_name = Encoding.Default.GetString(readAllBytes, (int)num, uniqueid_len);
                num += (uint)uniqueid_len;
                num++;

                Console.WriteLine("UniqueIDstr:" + unique_name);

                num++;
                
                // Each ID goes to the first pin in data.Datas whose PartType is "Pin" and whose
                // PinNum is still empty, so IDs fill pins in list order. IDs beyond the free pins
                // are read and dropped.
                for (int j = 0; data != null && j < data.Datas.Count; j++)
                {
                    var pin = data.Datas[j] as SchLibPinGraph;
                    if (pin != null && pin.PartType == "Pin" && pin.PinNum == string.Empty)
                    {
                        pin.PinNum = unique_name;
                        break;
                    }
                }
            }
            return num;

        }

        /// <summary>
        /// Parses one component record tagged 0x1f and returns the offset after its symbol records.
        /// After the same header and private block as a symbol record, it reads five strings (name,
        /// description, part, short name, library) and a 2-byte symbol count. Of the five strings
        /// only the name is used beyond logging.
        /// </summary>
        private static uint ParseSchCompProperties(byte[] readAllBytes, uint num, SchProject proj)
        {
            if (readAllBytes[num] != 0x1f)
            {
                return num;
            }

            num += 1;

            uint length = ReadLength(readAllBytes, num, 4);
            num += 4; Console.WriteLine("CompObject__lenY:" + length);

            // flag
            num += 4;

            num = ParseSchSymNumProperties(readAllBytes, num, length);

            num += 4;
            // skip private datas
            length = ReadLength(readAllBytes, num, 4);
            num += 4;
            num += length;

            length = ReadLength(readAllBytes, num, 2);
            num += 2;
            string compname = Encoding.Default.GetString(readAllBytes, (int)num, (int)length);
            num += length;
            Console.WriteLine("ComponentNamestr:" + compname);
            num++;

            length = ReadLength(readAllBytes, num, 2);
            num += 2;
            string compdesp = Encoding.Default.GetString(readAllBytes, (int)num, (int)length);
            num += length;
            Console.WriteLine("ComponentDesp:" + compdesp);
            num++;

            length = ReadLength(readAllBytes, num, 2);
            num += 2;
            string comppart = Encoding.Default.GetString(readAllBytes, (int)num, (int)length);
            num += length;
            Console.WriteLine("ComponentPart:" + comppart);
            num++;

            length = ReadLength(readAllBytes, num, 2);
            num += 2;
            string compshort = Encoding.Default.GetString(readAllBytes, (int)num, (int)length);
            num += length;
            Console.WriteLine("ComponentShort:" + compshort);
            num++;

            length = ReadLength(readAllBytes, num, 2);
            num += 2;
            string complib = Encoding.Default.GetString(readAllBytes, (int)num, (int)length);
            num += length;
            Console.WriteLine("ComponentLib:" + complib);
            num++;

            // symnum is how many 0x20 records follow this header.
            uint symnum = ReadLength(readAllBytes, num, 2);
            num += 2;

            // Before those records are read, entries whose PackageName is compname are cloned
            // until there are symnum of them. One match with symnum 3 adds copies with PartIndex 1
            // and 2; with no match, or with symnum matches already, nothing is added.
            var temp = proj.Libs.Where(t => {
                return (t.PackageName == compname);
            }
            ).ToList();
            do
            {
                if (temp != null && temp.Count > 0 && temp.Count < symnum)
                {
                    // The clone comes from ShallowCopy of the first match, and its PartIndex
                    // becomes the match count before it is added, which is its position among the
                    // matches.
                    SchPartLibData data = temp[0].ShallowCopy();
                    data.PartIndex = 0;
                    if (temp.Count != 0)
                    {
                        data.PartIndex = temp.Count;
                    }

                    proj.Libs.Add(data);

                    // The matches are queried again after each Add, so the count that ends the
                    // loop includes the new entry.
                    temp = proj.Libs.Where(t => {
                        return (t.PackageName == compname);
                    }
                   ).ToList();
                }
            } while (temp != null && (temp.Count > 0 && (temp.Count < symnum)));

            for (int i = 0; i < symnum; i++)
            {
                // Passing compname lets a symbol record whose name equals the component's keep
                // that name instead of having a part suffix cut off.
                num = ParseSchSymNumProperties(readAllBytes, num, proj, compname);
            }
            return num;

        }

        /// <summary>
        /// Parses one page-properties record tagged 0x06 and then the part records it lists,
        /// returning the offset after the last part.
        /// </summary>
        private static uint ParseSchPageProperties(byte[] readAllBytes, uint num, SchProject proj)
        {
            if (readAllBytes[num] != 0x06)
            {
                return num;
            }

            num += 1;

            uint length = ReadLength(readAllBytes, num, 4);
            num += 4;
            if (length > readAllBytes.Length)
            {
                // A length larger than the whole buffer is replaced by what remains after the
                // current offset, less 5: a buffer of 100 at num 10 gives 85. The value is only
                // logged and passed on.
                length = (uint)(readAllBytes.Length - num - 1 - 4);
            }
            Console.WriteLine("shhet__lenY:" + length);

            num += 4;

            num = ParseSchSymNumProperties(readAllBytes, num, length);

            num += 4;
            // skip private datas
            length = ReadLength(readAllBytes, num, 4);
            num += 4;
            num += length;

            length = ReadLength(readAllBytes, num, 2);
            num += 2;
            // Two strings follow the private block; both are read to advance the offset, and only
            // the first is logged.
            string fontname = Encoding.Default.GetString(readAllBytes, (int)num, (int)length);
            num += length;
            Console.WriteLine("PageNamestr1:" + fontname);
            num++;

            length = ReadLength(readAllBytes, num, 2);
            num += 2;
            string fontsztype = Encoding.Default.GetString(readAllBytes, (int)num, (int)length);
            num += length;
            num++;

            // type sets how many optional strings follow: 1 adds one, 2 adds two, and any other
            // value reads none.
            uint type = ReadLength(readAllBytes, num, 2);
            num += 2;
            Console.WriteLine("TextType:" + type.ToString());
            if (type == 0x01)
            {
                length = ReadLength(readAllBytes, num, 2);
                num += 2;
                string firstParam = Encoding.Default.GetString(readAllBytes, (int)num, (int)length);
                num += length;
                Console.WriteLine("thirdParamt:" + firstParam);
                num++;
            }
            else if (type == 0x02)
            {
                length = ReadLength(readAllBytes, num, 2);
                num += 2;
                string secondParam = Encoding.Default.GetString(readAllBytes, (int)num, (int)length);
                num += length;
                Console.WriteLine("secondParamt:" + secondParam);
                num++;

                length = ReadLength(readAllBytes, num, 2);
                num += 2;
                string thirdParam = Encoding.Default.GetString(readAllBytes, (int)num, (int)length);
                num += length;
                Console.WriteLine("thirdParamt:" + thirdParam);
                num++;
            }


            // count part records follow, each parsed by ParseSchPartProperties, which takes and
            // returns the running offset.
            uint count = ReadLength(readAllBytes, num, 2);
            num += 2;
            for (int i = 0; i < count; i++)
            {
                num = ParseSchPartProperties(readAllBytes, num, proj);
            }
            return num;

        }

        /// <summary>
        /// Parses one Library stream: a 2-byte count of page records at offset 0, then one
        /// component record if a 0x1f tag sits at the resulting offset. proj is changed in place
        /// and returned.
        /// </summary>
        private static SchProject ParseProjectLib(SchProject proj, byte[] readAllBytes)
        {
            uint num = 0;
            uint count = ReadLength(readAllBytes, num, 2);
            num += 2;
            for (int i = 0; i < count; i++)
            {
                num = ParseSchPageProperties(readAllBytes, num, proj);
            }
            num = ParseSchCompProperties(readAllBytes, num, proj);
            return proj;
        }

        /// <summary>
        /// Walks a page-object stream whose first byte is 0x42 through five groups of tagged
        /// records in fixed order: D (0x44), C (0x43), R (0x52), bracket (0x5b) and B (0x42), each
        /// preceded by its count. Values are only logged, and proj is returned unchanged.
        /// </summary>
        private static SchProject ParseSchPageObjects(SchProject proj, byte[] readAllBytes)
        {
            uint num = 0;
            if (readAllBytes[0] != 0x42)
            {
                return proj;
            }

            num++;
            num++;

            LengthMode mode = LengthMode.Aligned;

            // This assignment overrides the two increments, so the page name is always read from
            // offset 9.
            num = 9;
            uint length = ReadLength(readAllBytes, num, 2);
            num += 2;
            string name = Encoding.Default.GetString(readAllBytes, (int)num, (int)length);
            Console.WriteLine("PageName:" + name);
            num += length;
            num++;

            // Seven bytes sit between the page name's trailing byte and the D-object count.
            num += 7;
            uint count = ReadLength(readAllBytes, num, 2);
            num += 2;
            Console.WriteLine("DObjCount:" + count);
            for (int i = 0; i < count; i++)
            {
                // A record whose tag byte differs is not consumed, so the rest of that group's
                // iterations test the same byte and read nothing.
                if (readAllBytes[num] == 0x44)
                {
                    num++;
                    length = ReadLength(readAllBytes, num, 4);
                    num += 4;
                    Console.WriteLine("Object__lenY:" + length + " total:" + readAllBytes.Length);
                    num += 4;
                    num = ParseSchSymNumProperties(readAllBytes, num, length);
                    num += 4;
                    // skip private datas
                    length = ReadLength(readAllBytes, num, 4);
                    num += 4;
                    num += length;
                    // D records carry 4 bytes between the private block and the name.
                    num += 4;
                    length = ReadLength(readAllBytes, num, 2);
                    num += 2;
                    string objName = Encoding.Default.GetString(readAllBytes, (int)num, (int)length);
                    Console.WriteLine("DObjName:" + objName);
                    num += length;
                    num++;
                }
            }

            uint countC = ReadLength(readAllBytes, num, 2);
            num += 2;
            Console.WriteLine("CObjCount:" + countC);
            for (int i = 0; i < countC; i++)
            {
                if (readAllBytes[num] == 0x43)
                {
                    num++;
                    length = ReadLength(readAllBytes, num, 4);
                    num += 4;
                    Console.WriteLine("Object__lenY:" + length);
                    num += 4;
                    num = ParseSchSymNumProperties(readAllBytes, num, length);
                    num += 4;
                    // skip private datas
                    length = ReadLength(readAllBytes, num, 4);
                    num += 4;
                    num += length;
                    // C records carry a 4-byte value before their name where D records have 4
                    // skipped bytes.
                    uint value = ReadLength(readAllBytes, num, 4);
                    num += 4;
                    Console.WriteLine("Value:" + value);
                    length = ReadLength(readAllBytes, num, 2);
                    num += 2;
                    name = Encoding.Default.GetString(readAllBytes, (int)num, (int)length);
                    Console.WriteLine("Name:" + name);
                    num += length;
                    num++;
                }
            }

            uint countR = ReadLength(readAllBytes, num, 2);
            num += 2;
            Console.WriteLine("RObjCount:" + countR);
            for (int i = 0; i < countR; i++)
            {
                if (readAllBytes[num] == 0x52)
                {
                    num++;
                    length = ReadLength(readAllBytes, num, 4);
                    num += 4;
                    Console.WriteLine("Object__lenY:" + length);
                    num += 4;
                    num = ParseSchSymNumProperties(readAllBytes, num, length);
                    num += 4;
                    // skip private datas
                    length = ReadLength(readAllBytes, num, 4);
                    num += 4;
                    num += length;
                    // R records end with 8 fixed bytes after the private block and carry no name.
                    num += 8;
                }
            }

            // The count's width follows mode: the Wide flag picks a 4-byte read, and any nonzero
            // mode advances 4 bytes, otherwise 2.
            uint countBracket = (mode & LengthMode.Wide) != 0 ? ReadLength(readAllBytes, num, 4) : ReadLength(readAllBytes, num, 2);
            num += (uint)(mode != 0 ? 4 : 2);
            Console.WriteLine("BracketObjCount:" + countBracket);
            for (int i = 0; i < countBracket; i++)
            {
                if (readAllBytes[num] == 0x5b)
                {
                    num++;
                    length = ReadLength(readAllBytes, num, 4);
                    num += 4;
                    Console.WriteLine("Object__lenY:" + length);
                    num += 4;
                    num = ParseSchSymNumProperties(readAllBytes, num, length);
                    num += 4;
                    // skip private datas
                    length = ReadLength(readAllBytes, num, 4);
                    num += 4;
                    num += length;
                    // Bracket records have the same layout as R records: private block, then 8
                    // fixed bytes.
                    num += 8;
                }
            }

            uint countB = ReadLength(readAllBytes, num, 2);
            num += 2;
            Console.WriteLine("BObjCount:" + countB);
            for (int i = 0; i < countB; i++)
            {
                if (readAllBytes[num] == 0x42)
                {
                    num++;
                    length = ReadLength(readAllBytes, num, 4);
                    num += 4;
                    Console.WriteLine("Object__lenY:" + length);
                    num += 4;
                    num = ParseSchSymNumProperties(readAllBytes, num, length);
                    num += 4;
                    // B records have no private block: four 4-byte values after the overload's
                    // result are read and discarded, then comes a fixed 24-byte name.
                    length = ReadLength(readAllBytes, num, 4);
                    num += 4;
                    length = ReadLength(readAllBytes, num, 4);
                    num += 4;
                    length = ReadLength(readAllBytes, num, 4);
                    num += 4;
                    length = ReadLength(readAllBytes, num, 4);
                    num += 4;
                    name = Encoding.Default.GetString(readAllBytes, (int)num, 24);
                    num += 24;
                    Console.WriteLine("Name:" + name);
                    // ReadLength with a width of 23 only steps over that field; its result is
                    // overwritten on the next line.
                    length = ReadLength(readAllBytes, num, 23);
                    num += 23;
                    length = ReadLength(readAllBytes, num, 2);
                    num += 2;
                    name = Encoding.Default.GetString(readAllBytes, (int)num, (int)length);
                    num += length;
                    Console.WriteLine("BObjName:" + name);
                    num++;
                    num += 4;
                    // A B record nests its own count of D-style child records. They are parsed
                    // like the top-level D group, except that the name bytes are skipped without
                    // decoding.
                    uint childCount = ReadLength(readAllBytes, num, 2);
                    num += 2;
                    for (int j = 0; j < childCount; j++)
                    {
                        if (readAllBytes[num] == 0x44)
                        {
                            num++;
                            length = ReadLength(readAllBytes, num, 4);
                            num += 4;
                            Console.WriteLine("Object__lenY:" + length + " total:" + readAllBytes.Length);
                            num += 4;
                            num = ParseSchSymNumProperties(readAllBytes, num, length);
                            num += 4;
                            // skip private datas
                            length = ReadLength(readAllBytes, num, 4);
                            num += 4;
                            num += length;
                            num += 4;
                            length = ReadLength(readAllBytes, num, 2);
                            num += 2;
                            // The child's name and its terminator, as a D-object's above.
                            num += length;
                            num++;
                        }
                    }
                    // Ten fixed bytes close each B record after its children.
                    num += 10;
                }
            }
            return proj;
        }

        /// <summary>
        /// Loads the whole design file. It fills a new SchProject from the FileHeader and
        /// DocumentOptions root streams, then every Library stream, then streams two levels below
        /// the Storage storage. It sorts the pages with ComparePages and returns what ConnectPin
        /// makes of the project.
        /// </summary>
        public static SchProject StreamProperties(string FilePath)
        {
            SchProject CompProj;
            CompProj = new SchProject();
            CompoundFile cf = new CompoundFile(FilePath);
            List<string> list = new List<string>();

            // ProjectName is the file name with its directory removed, so dir/board.dsn gives
            // board.dsn.
            CompProj.ProjectName = Path.GetFileName(FilePath);

            // 1.1.2 Project Version
            CFStream st2 = cf.RootStorage.GetStream("FileHeader");
            if (st2 != null)
            {
                byte[] pr_data = st2.GetData();

                CompProj = ParseProjectProperties(CompProj, pr_data);
            }

            // 1.1.3 Project Library Information and consumer datas
            CFStream st3 = cf.RootStorage.GetStream("\x1\x05DocumentOptions");
            if (st3 != null)
            {
                byte[] ds_data = st3.GetData();

                CompProj = ParseProjectLibraryInfo(CompProj, ds_data);
                Console.WriteLine(CompProj);
            }

            // 1.2 Exist Libary list
            CFStorage st4 = cf.RootStorage.GetStorage("Library");
            // VisitEntries with false lists only the direct children of Library.
            st4.VisitEntries(item => list.Add(item.Name), false);
            foreach (string library in list)
            {
                // Entries whose names contain SymbolNameData are passed over, and of the rest only
                // those yielding a stream through TryGetStream are parsed.
                if (!library.Contains("SymbolNameData"))
                {
                    CFStream st;
                    st4.TryGetStream(library, out st);
                    if (st != null)
                    {
                        byte[] lib_data = st.GetData();
                        CompProj = ParseProjectLib(CompProj, lib_data);
                    }
                }
            }

            CFStorage st5 = cf.RootStorage.GetStorage("Storage");
            // The list is reused for the direct children of Storage, each opened as a page
            // storage.
            list.Clear();
            st5.VisitEntries(item => list.Add(item.Name), false);

            foreach (string pageName in list)
            {
                CFStorage st;
                List<string> pageItems = new List<string>();

                st = st5.GetStorage(pageName);
                st.VisitEntries(item => pageItems.Add(item.Name), false);

                foreach (string comppage in pageItems)
                {
                    List<string> compItems = new List<string>();

                    // For each child of a page that is a storage, its entries are split: nested
                    // storages are only listed, and streams are parsed by their first byte.
                    st5.GetStorage(pageName).TryGetStorage(comppage, out st);
                    if (st != null)
                    {
                        st.VisitEntries(item => compItems.Add(item.Name), false);
                        foreach (string comps_UN in compItems)
                        {
                            List<string> subItems = new List<string>();
                            st5.GetStorage(pageName).GetStorage(comppage).TryGetStorage(comps_UN, out st);
                            if (st != null)
                            {
                                st.VisitEntries(item => subItems.Add(item.Name), false);
                            }
                            else
                            {
                                Console.WriteLine(comps_UN);
                                CFStream streamProperty;
                                st5.GetStorage(pageName).GetStorage(comppage).TryGetStream(comps_UN, out streamProperty);
                                if (streamProperty != null)
                                {
                                    byte[] data = streamProperty.GetData();
                                    // A stream starting with 0x0a goes to the two-argument
                                    // ParseSchPageProperties overload; 0x42 and any other first
                                    // byte are left alone. An empty stream makes data[0] throw
                                    // IndexOutOfRangeException.
                                    switch (data[0])
                                    {
                                        case 0x0a:
                                            CompProj = ParseSchPageProperties(CompProj, data);
                                            break;
                                        case 0x42:
                                            break;
                                    }
                                }

                            }
                        }
                    }
                    else
                    {
                        CFStream streamProp;
                        st5.GetStorage(pageName).TryGetStream(comppage, out streamProp);
                    }
                }
            }

            // Pages are sorted before ConnectPin runs, so it sees them in ComparePages order.
            CompProj.Pages.Sort(ComparePages);
            return ConnectPin(CompProj);
        }

        /// <summary>
        /// Loads the file like the one-argument overload up to the Storage storage. From each page
        /// storage it then reads only the stream named PageName inside the Image storage and parses
        /// it with the two-argument ParseSchPageProperties. Pages are not sorted before ConnectPin
        /// here.
        /// </summary>
        public static SchProject StreamProperties(string FilePath, string PageName)
        {
            SchProject CompProj;
            CompProj = new SchProject();
            CompoundFile cf = new CompoundFile(FilePath);
            List<string> list = new List<string>();

            CompProj.ProjectName = Path.GetFileName(FilePath);
            Console.WriteLine("Projectname:");

            // 1.1.2 Project Version
            CFStream st2 = cf.RootStorage.GetStream("FileHeader");
            if (st2 != null)
            {
                byte[] pr_data = st2.GetData();
                CompProj = ParseProjectProperties(CompProj, pr_data);
                Console.WriteLine(pr_data);
            }
            // 1.1.3 Project Library Information and consumer datas
            Console.WriteLine("CompProjlibnfo:");
            CFStream st3 = cf.RootStorage.GetStream("\x1\x05DocumentOptions");

            if (st3 != null)
            {
                byte[] ds_data = st3.GetData();

                CompProj = ParseProjectLibraryInfo(CompProj, ds_data);
                Console.WriteLine(CompProj);
            }

            // 1.2 Exist Libary list
            Console.WriteLine("Library:");
            CFStorage st4 = cf.RootStorage.GetStorage("Library");
            st4.VisitEntries(item => list.Add(item.Name), false);
            foreach (string library in list)
            {
                if (!library.Contains("SymbolNameData"))
                {
                    CFStream st;
                    st4.TryGetStream(library, out st);
                    if (st != null)
                    {
                        byte[] lib_data = st.GetData();
                        // Library streams are applied after both root streams, so symbol records
                        // match against whatever proj.Libs holds by then.
                        CompProj = ParseProjectLib(CompProj, lib_data);

                    }
                }
            }

            Console.WriteLine("Storage:");
            CFStorage st5 = cf.RootStorage.GetStorage("Storage");
            list.Clear();
            st5.VisitEntries(item => list.Add(item.Name), false);

            foreach (string pageName in list)
            {
                CFStream streamProp;
                st5.GetStorage(pageName);
                // A page whose Image storage has no stream named PageName leaves streamProp null
                // and adds nothing to the project.
                st5.GetStorage(pageName).GetStorage("Image").TryGetStream(PageName, out streamProp);
                if (streamProp != null)
                {
                    byte[] data;

                    data = streamProp.GetData();
                    CompProj = ParseSchPageProperties(CompProj, data);
                }
            }

            return ConnectPin(CompProj);
        }
    }
}
