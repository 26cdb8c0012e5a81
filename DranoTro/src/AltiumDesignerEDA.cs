/*
 * Reads schematic documents stored as compound files into a SchProject. StreamMyProp opens the
 * file with OpenMcdf, adds a page and passes the FileHeader stream to ReadSymData. ReadSymData
 * cuts that stream into length-prefixed text records. ParseRecord turns each record into an
 * upper-cased key/value dictionary, and ReadData turns that into page items, library symbols, pins
 * and shapes. ReadData depends on record order: a record that places a part opens a context held
 * in static fields, the graphics that follow go into that part's symbol, and record 44 closes it.
 * ParamPrjPcbFile separately reads an INI-style project file into sections.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DranoTro.Model;

namespace DranoTro
{
    /// <summary>
    /// Has no instance state: the private static fields below double as the context ReadData
    /// carries from one record to the next. Nothing resets them when a new file starts, so their
    /// values carry over from the last record of one file into the first records of the next.
    /// Records therefore have to be fed in file order, one file at a time.
    /// </summary>
    public static class AltiumDesignerEDA
    {
        /// <summary>
        /// Set by record 15 to the square's first corner in page coordinates, (LOCATION.X,
        /// LOCATION.Y) times the unit, and read by record 16 to place its label. It stays null
        /// until a record 15 has been read, so a record 16 that comes first throws
        /// NullReferenceException.
        /// </summary>
        static float[] dxp_DXP_Frame;

        /// <summary>
        /// Set together with dxp_DXP_Frame by record 15, to the square's opposite corner (X +
        /// XSIZE, Y - YSIZE). Record 16 uses its X in the TEXTSTYLE 1 case and its Y in the
        /// TEXTSTYLE 3 case.
        /// </summary>
        static float[] dxp_DXP_Center;

        /// <summary>
        /// Multiplies LOCATION, CORNER, XSIZE/YSIZE and the fixed text offsets as they are read.
        /// Radii, pin lengths, pin locations and label outline sizes are used without it, so the
        /// two kinds of value only agree while it stays 1.
        /// </summary>
        static int dxp_DXP_Schematic_Unit = 1;

        /// <summary>
        /// Key prefix that ParseRecord looks for, matched case-insensitively. A field whose key
        /// starts with it has its value re-read as UTF-8 and is stored under the rest of the key,
        /// so a key "u_space_FEFFNAME" ends up as NAME.
        /// </summary>
        static string altium_unicode_feff = "u_space_" + "FEFF";

        /// <summary>
        /// 1 from a record 1 until the next record 44, 0 otherwise. While it is set, shape and text
        /// records are made relative to the last page part and go into the last library instead of
        /// onto the page. Pin records do not test it.
        /// </summary>
        static int pinorient = 0;

        /// <summary>
        /// Set to 1 by record 1 when a library with the same PartSource already exists, so that
        /// part's pins and graphics are not read a second time. Every pin, shape and text record
        /// tests it first. Only record 44 clears it, and record 1 never sets it back to 0 itself.
        /// </summary>
        static int pinnum = 0;

        /// <summary>
        /// ReadSymData decodes each record's bytes with this encoding. ParseRecord encodes a
        /// prefixed value back to the same bytes so they can be decoded again as UTF-8.
        /// </summary>
        static System.Text.Encoding win1252 = System.Text.Encoding.GetEncoding(1252);

        /// <summary>
        /// Each record 1 resets it to 1, then replaces it with its PARTIDLOCKED value when that
        /// value is an integer. Record 34 adds a part letter to the designator only when it is
        /// above 2.
        /// </summary>
        static int partbylett = 1;

        /// <summary>
        /// Returns the leading part of a designator, up to the first direct switch between a letter
        /// and a digit. The regex splits the text into alternating runs of non-digits and digits,
        /// and each run adds only its first character. So "R12" gives "R" and "IC5" gives "I". A
        /// run that starts with a symbol does not stop the scan: "+5V" gives "+5". Empty text gives
        /// an empty string, and null makes Regex.Matches throw ArgumentNullException. Record 34 is
        /// the only caller.
        /// </summary>
        static string GetTextPrefix(string text)
        {
            // Each match is a maximal run of non-digits or of digits, so consecutive matches
            // always alternate between the two kinds.
            MatchCollection matches = Regex.Matches(text, "(\\D+)|(\\d+)");
            // '\0' is neither a letter nor a digit, so the first run is always taken, whatever it
            // starts with.
            char preChar = '\0';
            string prefix = string.Empty;
            foreach (Match m in matches)
            {
                char val = m.Value[0];
                // A break needs a letter directly after a digit, or a digit directly after a
                // letter, comparing the first characters of consecutive runs. A space, sign or
                // underscore in between lets the scan go on: "1_2" gives "1_2".
                if (char.IsDigit(preChar) && char.IsLetter(val))
                    break;
                if (char.IsLetter(preChar) && char.IsDigit(val))
                    break;
                prefix = prefix + val;
                preChar = val;
            }
            return prefix;
        }
        
        /// <summary>
        /// Reads an INI-style text file into a map from section name to (key → value). Lines before
        /// the first header are ignored. Blank lines are skipped. Each later line adds to the
        /// section named by the most recent header.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> ParamPrjPcbFile(string path)
        {
            Dictionary<string, Dictionary<string, string>> projectParameters = new Dictionary<string, Dictionary<string, string>>();
            string currentSection = null;

            // Lines are read lazily with Encoding.Default, so how non-ASCII bytes decode depends
            // on the runtime's default encoding.
            foreach (var line in File.ReadLines(path, Encoding.Default))
            {
                // A header must start with '[' and end with ']' exactly. "  [A]" or "[A] " is
                // treated as a parameter line and, having no '=', is dropped.
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // 遇到新的节头，提取段名
                    currentSection = line.Substring(1, line.Length - 2);
                    // Assigning a fresh dictionary, rather than calling Add, means a repeated
                    // "[A]" header replaces the earlier section's entries instead of throwing.
                    projectParameters[currentSection] = new Dictionary<string, string>();
                }
                else if (!string.IsNullOrWhiteSpace(line) && currentSection != null)
                {
                    // 处理参数行
                    var keyValue = line.Split(new[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    // Splitting at the first '=' keeps any later '=' in the value, so "A=B=C"
                    // stores "B=C" under "A". Empty pieces are removed, so "Key=" and "=Value"
                    // each leave one piece and are skipped.
                    if (keyValue.Length == 2)
                    {
                        var key = keyValue[0].Trim();
                        var value = keyValue[1].Trim();
                        // A key repeated within one section keeps its last value. Keys and values
                        // are trimmed and compared case-sensitively.
                        projectParameters[currentSection][key] = value;
                    }
                }
            }
            // A file with no headers gives an empty dictionary. A missing file makes
            // File.ReadLines throw.
            return projectParameters;
        }
        
        static SchProject ReadPrj(SchProject currentProject, byte[] data)
        {
            return currentProject;
        }

        /// <summary>
        /// Turns one "|KEY=VALUE|KEY=VALUE" record into a dictionary whose keys and values are both
        /// upper-cased. The first occurrence of a key wins, compared after upper-casing, and later
        /// duplicates are ignored. Because values are upper-cased too, every text read from a
        /// record, names and labels included, reaches the model in capitals. ReadData's flag tests
        /// compare against "T" for this reason.
        /// </summary>
        static Dictionary<string, string> ParseRecord(string str)
        {
            
            // Holds the keys, as written after the prefix, of fields that came with the prefix. A
            // later plain field with exactly that key is skipped before the dictionary is checked.
            HashSet<string> keywords = new HashSet<string>();
            char[] splitseq = { '=' };
            // Empty pieces, from a leading '|' or from "||", are removed, so "|A=1||B=2" gives two
            // pieces.
            var arr = str.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            string key;

            var dict = new Dictionary<string, string>();

            
            foreach (var keyword in arr)
            {
                // A one-character piece cannot hold both a key and '=' and is skipped.
                if(keyword.Length >1)
                {
                    var arry = keyword.Split(new[] { '=' });
                    // A piece with no '=' gives one element and is dropped. "KEY=" gives an empty
                    // value, and that value is still stored.
                    if (arry.Length >= 2)
                    {
                        key = arry[0];
                        // The value is the last '='-separated piece, so "A=B=C" stores "C" under
                        // "A". Trailing CR/LF are trimmed so the last field of a record compares
                        // equal to its plain form. It is upper-cased as it is stored, after a
                        // UTF-8 form below is decoded.
                        string val = arry.Last().TrimEnd(new[] { '\r', '\n' });
                        // The test uses the key as written, before the prefix is stripped and
                        // before upper-casing.
                        if (!keywords.Contains(key))
                        {
                            if (key.StartsWith(altium_unicode_feff, StringComparison.InvariantCultureIgnoreCase))
                            {
                                // The decoded value is stored under what follows the prefix, and
                                // that remaining key is remembered in keywords.
                                key = key.Substring(altium_unicode_feff.Length);
                                // Encoding the 1252 text back gives the record's original bytes,
                                // which are then read as UTF-8. For example, bytes C3 A9 decoded
                                // as 1252 give two characters, and this line turns them back into
                                // one "é", which is stored upper-cased as "É".
                                val = Encoding.UTF8.GetString(win1252.GetBytes(val));
                                keywords.Add(key);
                            }

                            // Upper-casing the key here is what lets ReadData look up names such
                            // as "LOCATION.X" however the file spells them. A key already present
                            // keeps its first value.
                            if (!dict.ContainsKey(key.ToUpperInvariant()))
                            {
                                dict.Add(key.ToUpperInvariant(), val.ToUpperInvariant());
                            }
                        }
                    }
                }
            }

            return dict;
        }

        /// <summary>
        /// Applies one parsed record to the project and returns the same project. The RECORD value
        /// picks the case. Most cases read required keys with dict[...], so a record that lacks one
        /// throws KeyNotFoundException. Numeric fields go through Convert or int.Parse, which throw
        /// FormatException on non-numbers. Everything is added to the last page, and while a part
        /// is open also to the last library, relative to the last page part. StreamMyProp's page
        /// must therefore exist before the first call.
        /// </summary>
        static SchProject ReadData(SchProject currentProject, Dictionary<string, string> dict, byte[] data, uint startIndex)
        {
            SchPartData partItem;
            string val = string.Empty;
            // Reused as scratch. It holds each COLOR, AREACOLOR or SWAPPEDCOLOR integer while it
            // is turned into a colour string, and in record 16 the label offset.
            int owner_index = 0;
            // The OWNERPARTID of a child record, left at 0 when the key is absent. A child is kept
            // only when this equals the last library's PartIndex.
            int owner_part = 0;
            // Reused in two ways: as the duplicate-pin flag in record 2, and as the LOCATIONCOUNT
            // point count in the shape and wire cases.
            int inh = 0;

            dict.TryGetValue(("RECORD"), out val);
            // When RECORD is absent, TryGetValue leaves val null. Convert.ToInt32(null) is 0, so
            // such a record falls to the default case and is only logged.
            int record = Convert.ToInt32(val);
            switch (record)
            {
                // Opens a part. It adds a POINTPART to the page and sets pinorient, so the records
                // that follow are read into its symbol. It builds that symbol's library entry only
                // the first time its PartSource is seen.
                case 1:
                    partItem = new SchPartData();
                    partItem.PartType = ("POINTPART");
                    // Resetting to 1 for every part keeps a previous part's PARTIDLOCKED from
                    // affecting this part's designator letter.
                    partbylett = 1;
                        {
                        // A T/F flag is no number and leaves the default.
                        if (dict.TryGetValue(("PARTIDLOCKED"), out val) && int.TryParse(val, out int locked))
                        {
                            partbylett = locked;
                        }
                    }

                    // The part's point, scaled. Pins and shapes later subtract it to get
                    // coordinates relative to the part. This line and the next two throw
                    // KeyNotFoundException when LOCATION.X/Y, CURRENTPARTID or DESIGNITEMID is
                    // missing.
                    partItem.StartPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit, (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit };
                    partItem.Propertys.PartIndex = Convert.ToInt32(dict[("CURRENTPARTID")]);
                    // DESIGNITEMID must be present even when LIBREFERENCE ends up being used,
                    // because it is read with dict[...] first.
                    partItem.Propertys.PartSource = dict[("DESIGNITEMID")];
                    // An empty or "*" DESIGNITEMID falls back to a non-empty LIBREFERENCE. If that
                    // is also missing or empty, the raw value stays, so all such parts share one
                    // library under "" or "*".
                    if (partItem.Propertys.PartSource.Length == 0 || partItem.Propertys.PartSource == "*" )
                    {
                        if (dict.TryGetValue(("LIBREFERENCE"), out val))
                        {
                                if (val.Length > 0)
                                    partItem.Propertys.PartSource = val;
                        }
                    }
                    // Each symbol of the library file is its own package, as the drawing and the
                    // exporters look libraries up by package name.
                    partItem.Propertys.PackageName = partItem.Propertys.PartSource;

                    val = string.Empty;
                        {
                        // Only the upper-cased value "T" mirrors. Any other value, or a missing
                        // key, leaves Mirror as it was.
                        if(dict.TryGetValue(("ISMIRRORED"), out val))
                        {
                            if(val == "T")
                                partItem.Mirror = true;
                        }
                    }

                    val = string.Empty;
                    // ORIENTATION counts quarter turns, so 2 gives 180. A non-numeric value throws
                    // FormatException.
                    if (dict.TryGetValue(("ORIENTATION"), out val))
                    {
                        if (val.Length > 0)
                        {
                            partItem.Rotation = Convert.ToInt32(val)*90;
                        }
                    }

                    // Swapping 90 and 270 stores the negated angle modulo 360: ORIENTATION 1 gives
                    // 90, stored as 270, while 0 and 180 stay as they are. Every rotated item in
                    // this method gets the same remap.
                    if (partItem.Rotation == 90)
                        partItem.Rotation = 270;
                    else if (partItem.Rotation == 270)
                            partItem.Rotation = 90;
                    // The part is added before the library check, so every placement appears on
                    // the page, including one whose symbol was already read.
                    currentProject.Pages.Last().Parts.Add(partItem);

                    // Set before the early exit, so the records that follow are treated as
                    // belonging to this part whether or not they will be read.
                    pinorient = 1;
                    // Libraries are matched by PartSource alone. When one exists, pinnum makes
                    // this placement's pins and graphics be skipped, and the symbol read from the
                    // first placement is used as is.
                    if (currentProject.Libs.Find(x => x.PartSource == partItem.Propertys.PartSource) != null)
                        {
                        pinnum = 1;
                        break;
                    }

                    SchPartLibData newLib = new SchPartLibData();
                    newLib.Type = ("POINTPART");
                    newLib.PartSource = partItem.Propertys.PartSource;
                    newLib.PackageName = partItem.Propertys.PackageName;
                    // The symbol keeps this placement's CURRENTPARTID. Later child records are
                    // kept only when their OWNERPARTID equals it, so placements that share the
                    // PartSource but have another part ID add nothing to the symbol.
                    newLib.PartIndex = Convert.ToInt32(dict[("CURRENTPARTID")]);
                    // All three flags start visible. Pin records can only turn the pin name and
                    // pin number flags off.
                    newLib.PinNameVisable = true;
                    newLib.PinNumberVisable = true;
                    newLib.ValueVisable = true;
                    currentProject.Libs.Add(newLib);
                    break;
                // A pin. It is read only while pinnum is 0, when OWNERINDEX is absent or 0, and
                // when OWNERPARTID (0 if absent) equals the last library's PartIndex. It uses
                // Libs.Last() and the last page part whether or not a part is open.
                case 2:
                    if (pinnum != 0)
                        break;
                    // An absent OWNERINDEX, or 0, lets the record through, and a non-numeric one
                    // throws FormatException. The shape and text cases below use the same test.
                    if (dict.TryGetValue(("OWNERINDEX"), out val) && Convert.ToInt32(val) != 0)
                        break;
                    if (dict.TryGetValue(("OWNERPARTID"), out val))
                    {
                        owner_part = Convert.ToInt32(val);
                    }

                    // Libs.Last() is the library record 1 appended only if no label record has
                    // appended another library since.
                    if (currentProject.Libs.Last().PartIndex != owner_part)
                        break;
                    SchLibPinGraph pintemp = new SchLibPinGraph();
                    pintemp.PartType = ("PART_PIN");
                    // A miss writes null into the field, so the fallback gives the pin "" instead.
                    if (!dict.TryGetValue(("NAME"), out pintemp.PinName))
                    {
                        pintemp.PinName = string.Empty;
                    }

                    if (!dict.TryGetValue(("DESIG"), out pintemp.PinNum))
                    {
                        pintemp.PinNum = string.Empty;
                    }

                    inh = 0;
                    // A linear scan over the symbol's items. Only pins are compared, on number and
                    // name together, so the same number with a different name is still added.
                    foreach (var iterPin in currentProject.Libs.Last().Datas)
                    {
                        if (iterPin is SchLibPinGraph)
                        {

                            SchLibPinGraph tmppin = (SchLibPinGraph)iterPin;
                            if (tmppin.PinNum == pintemp.PinNum && tmppin.PinName == pintemp.PinName)
                            {
                                inh = 1;
                                break;
                            }
                        }
                    }

                    if (inh != 0)
                        break;
                    pintemp.PinType = ("PART_PIN");
                        {
                        if (dict.TryGetValue(("ELECTRICAL"), out val))
                       {
                           pintemp.PinType = DsnGlobal.GetPinTypeString(Convert.ToUInt32(dict[("ELECTRICAL")]));
                         }
                    }

                    // The low two bits of PINCONGLOMERATE count the pin's quarter turns. For
                    // example, 3 & 3 = 3 gives 270, which the remap below turns into 90.
                    pintemp.Rotation = (Convert.ToInt32(dict[("PINCONGLOMERATE")]) & 3) * 90;
                    if (pintemp.Rotation == 90)
                        pintemp.Rotation = 270;
                    else if (pintemp.Rotation == 270)
                        pintemp.Rotation = 90;

                    // Makes the pin angle relative to the part: a pin at 180 on a part at 270
                    // gives -90, which the next step corrects to 270.
                    pintemp.Rotation = pintemp.Rotation - currentProject.Pages.Last().Parts.Last().Rotation;
                    
                    // One correction is enough for part rotations up to 360: a pin at 0 on a part
                    // at 360 gives -360, which becomes 0.
                    if (pintemp.Rotation < 0)
                        pintemp.Rotation += 360;

                    // PINLENGTH and the pin's LOCATION are read as integers and not multiplied by
                    // the unit. A fractional value makes Convert.ToInt32 throw FormatException.
                    int len = Convert.ToInt32(dict[("PINLENGTH")]);
                    pintemp.PinType = ("normal");
                    // EndPoint starts as the pin's LOCATION minus the part's point. Mirroring then
                    // negates its X, and the part's rotation is taken out below, which puts the
                    // pin in the symbol's own frame.
                    float[] ends = { Convert.ToInt32(dict[("LOCATION.X")]) -
                                     currentProject.Pages.Last().Parts.Last().StartPoint[0],
                                     Convert.ToInt32(dict[("LOCATION.Y")]) -
                                     currentProject.Pages.Last().Parts.Last().StartPoint[1]
                    };
                    if (currentProject.Pages.Last().Parts.Last().Mirror)
                        ends[0] = -ends[0];
                    pintemp.EndPoint = ends;

                    // Each branch turns EndPoint by the part's rotation and puts StartPoint
                    // PINLENGTH away along the pin's relative angle. For a part at (100,200) with
                    // rotation 0, not mirrored, a pin LOCATION (130,200) with PINCONGLOMERATE 0
                    // and PINLENGTH 10 gives EndPoint (30,0), angle 0 and StartPoint (40,0). A
                    // part rotation other than 0, 90, 180, 270 or 360 leaves StartPoint unset.
                    if (currentProject.Pages.Last().Parts.Last().Rotation == 0 ||
                        currentProject.Pages.Last().Parts.Last().Rotation == 360)
                    {
                        switch (pintemp.Rotation)
                        {
                            case 0:
                                if (currentProject.Pages.Last().Parts.Last().Mirror)
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] - len, pintemp.EndPoint[1] };
                                else
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] + len, pintemp.EndPoint[1] };
                                break;
                            case 90:

                                if (currentProject.Pages.Last().Parts.Last().Mirror)
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] , pintemp.EndPoint[1] - len};
                                else
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] , pintemp.EndPoint[1] - len};
                                break;
                            case 180:
                                if (currentProject.Pages.Last().Parts.Last().Mirror)
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] + len, pintemp.EndPoint[1] };
                                else
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] - len, pintemp.EndPoint[1] };

                                break;
                            case 270:
                                if (currentProject.Pages.Last().Parts.Last().Mirror)
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0], pintemp.EndPoint[1] + len };
                                else
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0], pintemp.EndPoint[1]+ len };
                                break;
                                 
                        }
                    }
                    else if (currentProject.Pages.Last().Parts.Last().Rotation == 90)
                    {
                        // (x, y) becomes (-y, x), the same quarter turn the shape cases apply for
                        // a part at 90.
                        pintemp.EndPoint = new float[] { -pintemp.EndPoint[1], pintemp.EndPoint[0] };
                        switch (pintemp.Rotation)
                        {
                            case 0:
                                if (currentProject.Pages.Last().Parts.Last().Mirror)
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] + len, pintemp.EndPoint[1] };
                                else
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] + len, pintemp.EndPoint[1] };
                                break;
                            case 90:

                                if (currentProject.Pages.Last().Parts.Last().Mirror)
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] , pintemp.EndPoint[1] + len};
                                else
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] , pintemp.EndPoint[1] - len};
                                break;
                            case 180:
                                if (currentProject.Pages.Last().Parts.Last().Mirror)
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] - len, pintemp.EndPoint[1] };
                                else
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] - len, pintemp.EndPoint[1] };

                                break;
                            case 270:
                                if (currentProject.Pages.Last().Parts.Last().Mirror)
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0], pintemp.EndPoint[1] - len };
                                else
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0], pintemp.EndPoint[1] + len };
                                break;

                        }
                    }
                    else if (currentProject.Pages.Last().Parts.Last().Rotation == 180)
                    {
                        // A half turn negates both coordinates.
                        pintemp.EndPoint = new float[] { -pintemp.EndPoint[0], -pintemp.EndPoint[1] };
                        switch (pintemp.Rotation)
                        {
                            case 0:
                                if (currentProject.Pages.Last().Parts.Last().Mirror)
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] - len, pintemp.EndPoint[1] };
                                else
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] + len, pintemp.EndPoint[1] };
                                break;
                            case 90:

                                if (currentProject.Pages.Last().Parts.Last().Mirror)
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] , pintemp.EndPoint[1] - len};
                                else
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] , pintemp.EndPoint[1] - len};
                                break;
                            case 180:
                                if (currentProject.Pages.Last().Parts.Last().Mirror)
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] + len, pintemp.EndPoint[1] };
                                else
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] - len, pintemp.EndPoint[1] };

                                break;
                            case 270:
                                if (currentProject.Pages.Last().Parts.Last().Mirror)
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0], pintemp.EndPoint[1] + len };
                                else
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0], pintemp.EndPoint[1] + len };
                                break;

                        }
                    }
                    else if (currentProject.Pages.Last().Parts.Last().Rotation == 270)
                    {
                        // (x, y) becomes (y, -x), the inverse of the 90 case.
                        pintemp.EndPoint = new float[] { 
                            pintemp.EndPoint[1] , -pintemp.EndPoint[0] };
                        switch (pintemp.Rotation)
                        {
                            case 0:
                                if (currentProject.Pages.Last().Parts.Last().Mirror)
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] + len, pintemp.EndPoint[1] };
                                else
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] + len, pintemp.EndPoint[1] };
                                break;
                            case 90:

                                if (currentProject.Pages.Last().Parts.Last().Mirror)
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] , pintemp.EndPoint[1] + len};
                                else
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] , pintemp.EndPoint[1] - len};
                                break;
                            case 180:
                                if (currentProject.Pages.Last().Parts.Last().Mirror)
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] - len, pintemp.EndPoint[1] };
                                else
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0] - len, pintemp.EndPoint[1] };

                                break;
                            case 270:
                                if (currentProject.Pages.Last().Parts.Last().Mirror)
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0], pintemp.EndPoint[1] - len };
                                else
                                    pintemp.StartPoint = new float[] { pintemp.EndPoint[0], pintemp.EndPoint[1] + len };
                                break;

                        }
                    }
                        {
                        // If the bit of value 8 in PINCONGLOMERATE is clear on any one pin, pin
                        // names are hidden for the whole symbol, and no later pin turns them back
                        // on.
                        if ((Convert.ToInt32(dict[("PINCONGLOMERATE")]) & 8) == 0)
                            currentProject.Libs.Last().PinNameVisable = false;
                    }

                        {
                        // The same rule applies to the bit of value 16 and pin numbers.
                        if ((Convert.ToInt32(dict[("PINCONGLOMERATE")]) & 16) == 0)
                            currentProject.Libs.Last().PinNumberVisable = false;
                    }

                    pintemp.Color = ("#333333");
                    currentProject.Libs.Last().Datas.Add(pintemp);
                    break;
                case 3:
                    if (pinnum == 0)
                        break;
                    break;
                // Builds an SVG path from LOCATION.X1/Y1 up to LOCATION.Xn/Yn, where n is
                // LOCATIONCOUNT. Inside a part, each point is made relative to the part's point,
                // mirrored in X, then turned by the part's rotation. The path then goes into the
                // symbol if OWNERPARTID matches. Outside a part, the scaled page coordinates are
                // used and the path goes on the page.
                case 5: //spline
                    if (pinnum != 0 || dict.TryGetValue(("OWNERINDEX"), out val) && Convert.ToInt32(val) != 0)
                        break;
                    inh = Convert.ToInt32(dict[("LOCATIONCOUNT")]);
                    SchSvgGraph drawSpline = new SchSvgGraph();
                    drawSpline.PartType = ("POLYGON");
                    drawSpline.LineWidth = Convert.ToInt32(dict[("LINEWIDTH")]);
                    // COLOR must be a plain decimal integer, since int.Parse throws on anything
                    // else.
                    owner_index = int.Parse(dict[("COLOR")]);

                    // The low byte of COLOR becomes the first hex pair, so 255 gives "#ff0000" and
                    // 16711680 (0xFF0000) gives "#0000ff". Every colour in this method is built
                    // this way except in record 29.
                    drawSpline.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                    string text_5 = string.Empty;
                    // Each point is written as ",x,y", and a "c" goes before points 2, 5, 8 and so
                    // on. Point 1 opens the path, and each further group of three points forms one
                    // cubic segment.
                    for (int i = 1; i <= inh; i++)
                    {
                        if ((i - 1) % 3 == 1)
                            text_5 += "c";
                        if (pinorient != 0)
                        {
                            float x = (float)(Convert.ToDouble(dict["LOCATION.X" + i.ToString()]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[0]);
                            float y = (float)(Convert.ToDouble(dict["LOCATION.Y" + i.ToString()]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[1]);
                            if (currentProject.Pages.Last().Parts.Last().Mirror)
                                x = -x;
                            // The point is mirrored first, then turned by the part's rotation: 90
                            // maps (x, y) to (-y, x), 180 to (-x, -y) and 270 to (y, -x). For
                            // example, (10, 0) on a part at 90 becomes (0, 10). Any other
                            // rotation, 0 and 360 included, leaves the point unchanged.
                            switch (currentProject.Pages.Last().Parts.Last().Rotation)
                            {
                                case 90:
                                    var tmp = x;
                                    x = -y;
                                    y = tmp;
                                    break;
                                case 180:
                                    x = -x;
                                    y = -y;
                                    break;
                                case 270:
                                    var tmp2 = x;
                                    x = y;
                                    y = -tmp2;
                                    break;
                            }
                            text_5 = text_5 + "," + x.ToString() + "," + y.ToString();
                        }
                        else
                            text_5 = text_5 + "," + ((float)Convert.ToDouble(dict["LOCATION.X" + i.ToString()]) * dxp_DXP_Schematic_Unit).ToString() + "," +
                        ((float)Convert.ToDouble(dict["LOCATION.Y" + i.ToString()]) * dxp_DXP_Schematic_Unit).ToString();
                    }

                    // Pads the last cubic group to three points by repeating point n-1. With n =
                    // 5, (5-1) % 3 = 1, so the loop runs for 1 and 2 and appends point 4 twice,
                    // giving the group 5, 4, 4. With n = 4 the start value is 0 and nothing is
                    // added. With n = 0 the start is -1, and the lookup of "LOCATION.X-1" throws.
                    for (int i = (inh - 1) % 3; i % 3 != 0; i++)
                    {
                        if (pinorient != 0)
                        {
                            float x = (float)Convert.ToDouble(dict["LOCATION.X" + (inh - 1).ToString()]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[0];
                            float y = (float)Convert.ToDouble(dict["LOCATION.Y" + (inh - 1).ToString()]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[1];
                            if (currentProject.Pages.Last().Parts.Last().Mirror)
                                x = -x;
                            switch (currentProject.Pages.Last().Parts.Last().Rotation)
                            {
                                case 90:
                                    var tmp = x;
                                    x = -y;
                                    y = tmp;
                                    break;
                                case 180:
                                    x = -x;
                                    y = -y;
                                    break;
                                case 270:
                                    var tmp2 = x;
                                    x = y;
                                    y = -tmp2;
                                    break;
                            }
                            text_5 = text_5 + "," + x.ToString() + "," + y.ToString();
                        }
                        else
                            text_5 = text_5 + "," + ((float)Convert.ToDouble(dict["LOCATION.X" + (inh - 1).ToString()]) * dxp_DXP_Schematic_Unit).ToString() + "," +
                            ((float)Convert.ToDouble(dict["LOCATION.Y" + (inh - 1).ToString()]) * dxp_DXP_Schematic_Unit).ToString();
                    }

                    // No closing "Z" is added, so the spline stays open, unlike record 7's
                    // polygon.
                    drawSpline.Svg = "M " + text_5;
                    if (pinorient != 0)
                    {
                        if (dict.TryGetValue(("OWNERPARTID"), out val))
                        {
                            owner_part = Convert.ToInt32(val);
                        }

                        if (currentProject.Libs.Last().PartIndex != owner_part)
                            break;
                        currentProject.Libs.Last().Datas.Add(drawSpline);
                        break;
                    }
                    else
                    {
                        currentProject.Pages.Last().Parts.Add(drawSpline);
                        break;
                    }

                // Each pair of consecutive points becomes its own LINE item, so n points give n-1
                // items, and a count of 0 or 1 gives none. The colour is fixed at #333333 whatever
                // COLOR holds.
                case 6: //polyline
                    if (pinnum != 0 || dict.TryGetValue(("OWNERINDEX"), out val) && Convert.ToInt32(val) != 0)
                        break;
                    inh = Convert.ToInt32(dict[("LOCATIONCOUNT")]);
                    // The loop reads point i+1, so every key from LOCATION.X1/Y1 to LOCATION.Xn/Yn
                    // must be present.
                    for (int i = 1 ;i < inh;i++)
                    {
                        SchLineGraph drawPolyline = new SchLineGraph();
                        drawPolyline.PartType = ("LINE");
                        drawPolyline.StartPoint = new float[] { (float)(Convert.ToDouble(dict["LOCATION.X" + i.ToString()]) * dxp_DXP_Schematic_Unit),
                            (float)(Convert.ToDouble(dict["LOCATION.Y" + i.ToString()]) * dxp_DXP_Schematic_Unit) };
                        drawPolyline.EndPoint = new float[] { (float)(Convert.ToDouble(dict["LOCATION.X" + (i + 1).ToString()]) * dxp_DXP_Schematic_Unit),
                            (float)(Convert.ToDouble(dict["LOCATION.Y" + (i + 1).ToString()]) * dxp_DXP_Schematic_Unit) };
                        drawPolyline.LineWidth = Convert.ToInt32(dict[("LINEWIDTH")]);
                        drawPolyline.Color = ("#333333");

                        if (pinorient != 0)
                        {
                            if (dict.TryGetValue(("OWNERPARTID"), out val))
                            {
                                owner_part = Convert.ToInt32(val);
                            }

                            // This break leaves the for loop, not the switch. OWNERPARTID is the
                            // same for every segment, so a mismatch drops all of them.
                            if (currentProject.Libs.Last().PartIndex != owner_part)
                                break;
                            // Replaces the page coordinates set above with coordinates relative to
                            // the part. X is negated for a mirror before the rotation, in the same
                            // order used for pins.
                            drawPolyline.StartPoint = new float[] {
                                (float)Convert.ToDouble(dict["LOCATION.X" + i.ToString()]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[0] ,
                                (float)Convert.ToDouble(dict["LOCATION.Y" + i.ToString()]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[1] };
                            drawPolyline.EndPoint = new float[] {
                                (float)Convert.ToDouble(dict["LOCATION.X" + (i + 1).ToString()]) * dxp_DXP_Schematic_Unit  - currentProject.Pages.Last().Parts.Last().StartPoint[0] ,
                                (float)Convert.ToDouble(dict["LOCATION.Y" + (i + 1).ToString()]) * dxp_DXP_Schematic_Unit -currentProject.Pages.Last().Parts.Last().StartPoint[1] };
                            if (currentProject.Pages.Last().Parts.Last().Mirror)
                            {
                                drawPolyline.StartPoint[0] = -drawPolyline.StartPoint[0];
                                drawPolyline.EndPoint[0] = -drawPolyline.EndPoint[0];
                            }

                            switch (currentProject.Pages.Last().Parts.Last().Rotation)
                            {
                                case 90:
                                    drawPolyline.StartPoint = new float[] { -drawPolyline.StartPoint[1], drawPolyline.StartPoint[0] };
                                    drawPolyline.EndPoint = new float[] { -drawPolyline.EndPoint[1], drawPolyline.EndPoint[0] };
                                    break;
                                case 180:
                                    drawPolyline.StartPoint = new float[] { -drawPolyline.StartPoint[0], -drawPolyline.StartPoint[1] };
                                    drawPolyline.EndPoint = new float[] { -drawPolyline.EndPoint[0], -drawPolyline.EndPoint[1] };
                                    break;
                                case 270:
                                    drawPolyline.StartPoint = new float[] { drawPolyline.StartPoint[1], -drawPolyline.StartPoint[0] };
                                    drawPolyline.EndPoint = new float[] { drawPolyline.EndPoint[1], -drawPolyline.EndPoint[0] };
                                    break;
                            }
                            currentProject.Libs.Last().Datas.Add(drawPolyline);
                        }
                        else
                        {
                            currentProject.Pages.Last().Parts.Add(drawPolyline);
                        }
                    }
                    break;
                // Builds a closed path: the points are joined with "L" and ended with "Z". Three
                // points give "M ,x1,y1L,x2,y2L,x3,y3Z".
                case 7:  //polygon
                    if (pinnum != 0 || dict.TryGetValue(("OWNERINDEX"), out val) && Convert.ToInt32(val) != 0)
                        break;
                    inh = Convert.ToInt32(dict[("LOCATIONCOUNT")]);
                    SchSvgGraph drawPolygon = new SchSvgGraph();
                    drawPolygon.PartType = ("POLYGON");
                    drawPolygon.LineWidth = Convert.ToInt32(dict[("LINEWIDTH")]);
                    owner_index = int.Parse(dict[("COLOR")]);
                    drawPolygon.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                    string text_7 = string.Empty;
                    for (int i = 1; i <= inh; i++)
                    {
                        if (i != 1)
                            text_7 = text_7 + "L";

                        if (pinorient != 0)
                        {
                            float x = (float)Convert.ToDouble(dict["LOCATION.X" + i.ToString()]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[0];
                            float y = (float)Convert.ToDouble(dict["LOCATION.Y" + i.ToString()]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[1];
                            if (currentProject.Pages.Last().Parts.Last().Mirror)
                                x = -x;
                            switch (currentProject.Pages.Last().Parts.Last().Rotation)
                            {
                                case 90:
                                    var tmp = x;
                                    x = -y;
                                    y = tmp;
                                    break;
                                case 180:
                                    x = -x;
                                    y = -y;
                                    break;
                                case 270:
                                    var tmp2 = x;
                                    x = y;
                                    y = -tmp2;
                                    break;
                            }
                            text_7 = text_7 + "," + x.ToString() + "," + y.ToString();
                        }
                        else
                            text_7 = text_7 + "," + ((float)Convert.ToDouble(dict["LOCATION.X" + i.ToString()]) * dxp_DXP_Schematic_Unit).ToString() + "," +
                            ((float)Convert.ToDouble(dict["LOCATION.Y" + i.ToString()]) * dxp_DXP_Schematic_Unit).ToString();
                    }

                    // A solid polygon takes AREACOLOR as its colour and FillStyle "0". ISSOLID
                    // must be present, because dict["ISSOLID"] throws when it is not.
                    if (dict["ISSOLID"] == "T")
                    {
                        owner_index = int.Parse(dict[("AREACOLOR")]);
                        drawPolygon.FillStyle = ("0");
                        drawPolygon.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                    }
                    drawPolygon.Svg = "M " + text_7 + "Z";
                    
                    if (pinorient != 0)
                    {
                        if (dict.TryGetValue(("OWNERPARTID"), out val))
                        {
                            owner_part = Convert.ToInt32(val);
                        }

                        if (currentProject.Libs.Last().PartIndex != owner_part)
                            break;
                        currentProject.Libs.Last().Datas.Add(drawPolygon);

                        // Inside a part, a solid polygon is stored twice: first the filled one,
                        // then an outline with the same path text in COLOR. On the page, only the
                        // filled polygon is added.
                        if(dict["ISSOLID"] == "T")
                        {
                            SchSvgGraph drawOutline = new SchSvgGraph();
                            drawOutline.PartType = ("POLYGON");
                            owner_index = int.Parse(dict[("COLOR")]);
                            drawOutline.LineWidth = Convert.ToInt32(dict[("LINEWIDTH")]);
                            drawOutline.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                            drawOutline.Svg = drawPolygon.Svg;

                            currentProject.Libs.Last().Datas.Add(drawOutline);
                        }

                        break;
                    }
                    else
                    {
                        currentProject.Pages.Last().Parts.Add(drawPolygon);
                    }
                    break;
                // An ellipse is kept as two corner points plus a rotation. Its colour is set only
                // when the shape is solid.
                case 8://Ellipse
                    if (pinnum != 0 || dict.TryGetValue(("OWNERINDEX"), out val) && Convert.ToInt32(val) != 0)
                        break;
                    SchEllipseGraph drawEllipse = new SchEllipseGraph();
                    drawEllipse.PartType = ("ELLIPSE");

                    float radn = (float)Convert.ToDouble(dict[("RADIUS")]);
                    float seradn = (float)Convert.ToDouble(dict[("SECONDARYRADIUS")]);

                    // The corners are (X - RADIUS, Y + SECONDARYRADIUS) and (X + RADIUS, Y -
                    // SECONDARYRADIUS). LOCATION (100,50), RADIUS 20 and SECONDARYRADIUS 10 give
                    // (80,60) and (120,40). The radii are not multiplied by the unit.
                    drawEllipse.StartPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit - radn, (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit + seradn };
                    drawEllipse.EndPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit + radn, (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit - seradn };
                    val = string.Empty;
                    if (dict.TryGetValue(("ORIENTATION"), out val))
                    {
                        if (val.Length > 0)
                        {
                            drawEllipse.Rotation = Convert.ToInt32(val) * 90;
                        }
                    }

                    if (drawEllipse.Rotation == 90)
                        drawEllipse.Rotation = 270;
                    else if (drawEllipse.Rotation == 270)
                        drawEllipse.Rotation = 90;

                    if (dict["ISSOLID"] == "T")
                    {
                        owner_index = int.Parse(dict[("AREACOLOR")]);
                        drawEllipse.FillStyle = ("0");
                        drawEllipse.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                    }

                    if (pinorient != 0)
                    {
                        if(dict.TryGetValue(("OWNERPARTID"), out val))
                        {
                            owner_part = Convert.ToInt32(val);
                        }

                        if (currentProject.Libs.Last().PartIndex != owner_part)
                            break;
                        
                        // The corners are recomputed from the record rather than taken from the
                        // page corners above, then mirrored and turned like the other shapes.
                        drawEllipse.StartPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit - radn - currentProject.Pages.Last().Parts.Last().StartPoint[0], (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit + seradn - currentProject.Pages.Last().Parts.Last().StartPoint[1] };
                        drawEllipse.EndPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit + radn - currentProject.Pages.Last().Parts.Last().StartPoint[0], (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit - seradn - currentProject.Pages.Last().Parts.Last().StartPoint[1] };
                        if (currentProject.Pages.Last().Parts.Last().Mirror){
                            drawEllipse.StartPoint[0] = -drawEllipse.StartPoint[0];
                            drawEllipse.EndPoint[0] = -drawEllipse.EndPoint[0];
                        }
                        switch (currentProject.Pages.Last().Parts.Last().Rotation)
                        {
                            case 90:
                                drawEllipse.StartPoint = new float[] { -drawEllipse.StartPoint[1], drawEllipse.StartPoint[0] };
                                drawEllipse.EndPoint = new float[] { -drawEllipse.EndPoint[1], drawEllipse.EndPoint[0] };
                                break;
                            case 180:
                                drawEllipse.StartPoint = new float[] { -drawEllipse.StartPoint[0], -drawEllipse.StartPoint[1] };
                                drawEllipse.EndPoint = new float[] { -drawEllipse.EndPoint[0], -drawEllipse.EndPoint[1] };
                                break;
                            case 270:
                                drawEllipse.StartPoint = new float[] { drawEllipse.StartPoint[1], -drawEllipse.StartPoint[0] };
                                drawEllipse.EndPoint = new float[] { drawEllipse.EndPoint[1], -drawEllipse.EndPoint[0] };
                                break;
                        }

                        currentProject.Libs.Last().Datas.Add(drawEllipse);

                        // A second ellipse in COLOR, with the same corners and rotation, is stored
                        // after the first whether or not the shape is solid.
                        SchEllipseGraph drawLine2 = new SchEllipseGraph();
                        drawLine2.PartType = ("ELLIPSE");
                        drawLine2.StartPoint = drawEllipse.StartPoint;
                        drawLine2.EndPoint = drawEllipse.EndPoint;
                        drawLine2.Rotation = drawEllipse.Rotation;
                        owner_index = int.Parse(dict[("COLOR")]);
                        drawLine2.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                        currentProject.Libs.Last().Datas.Add(drawLine2);
                        break;
                    }
                    else
                    {
                        currentProject.Pages.Last().Parts.Add(drawEllipse);
                    }
                    break;
                // RadiusX comes from RADIUS and RadiusY from RADIUS_FRAC. The two points are
                // LOCATION and CORNER. COLOR is set first and replaced by AREACOLOR when the shape
                // is solid.
                case 10://circle
                        if (pinnum != 0 || dict.TryGetValue(("OWNERINDEX"), out val) && Convert.ToInt32(val) != 0)
                        break;
                    SchEllipseGraph drawCircle = new SchEllipseGraph();
                    drawCircle.PartType = ("ELLIPSE");
                    drawCircle.RadiusX = (float)Convert.ToDouble(dict[("RADIUS")]);
                    drawCircle.RadiusY = (float)Convert.ToDouble(dict[("RADIUS_FRAC")]);
                    drawCircle.StartPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit, (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit };
                    drawCircle.EndPoint = new float[] { (float)Convert.ToDouble(dict[("CORNER.X")]) * dxp_DXP_Schematic_Unit, (float)Convert.ToDouble(dict[("CORNER.Y")]) * dxp_DXP_Schematic_Unit };
                    val = string.Empty;
                    owner_index = int.Parse(dict[("COLOR")]);
                    drawCircle.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);

                    if (dict.TryGetValue(("ORIENTATION"), out val))
                    {
                        if (val.Length > 0)
                        {
                            drawCircle.Rotation = Convert.ToInt32(val) * 90;
                        }
                    }
                    if (drawCircle.Rotation == 90)
                        drawCircle.Rotation = 270;
                    else if (drawCircle.Rotation == 270)
                        drawCircle.Rotation = 90;

                    if (dict["ISSOLID"] == "T")
                    {
                        owner_index = int.Parse(dict[("AREACOLOR")]);
                        drawCircle.FillStyle = ("0");
                        drawCircle.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                    }

                    if (pinorient != 0)
                    {
                        if (dict.TryGetValue(("OWNERPARTID"), out val))
                        {
                            owner_part = Convert.ToInt32(val);
                        }

                        if (currentProject.Libs.Last().PartIndex != owner_part)
                            break;
                        drawCircle.StartPoint = new float[] {
                            (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[0],
                            (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[1]};
                        drawCircle.EndPoint = new float[] {
                            (float)Convert.ToDouble(dict[("CORNER.X")]) * dxp_DXP_Schematic_Unit -currentProject.Pages.Last().Parts.Last().StartPoint[0],
                            (float)Convert.ToDouble(dict[("CORNER.Y")]) * dxp_DXP_Schematic_Unit  - currentProject.Pages.Last().Parts.Last().StartPoint[1]};
                        if (currentProject.Pages.Last().Parts.Last().Mirror)
                        {
                            drawCircle.StartPoint[0] = -drawCircle.StartPoint[0];
                            drawCircle.EndPoint[0] = -drawCircle.EndPoint[0];
                        }

                        switch (currentProject.Pages.Last().Parts.Last().Rotation)
                        {
                            case 90:
                                drawCircle.StartPoint = new float[] { -drawCircle.StartPoint[1], drawCircle.StartPoint[0] };
                                drawCircle.EndPoint = new float[] { -drawCircle.EndPoint[1], drawCircle.EndPoint[0] };
                                break;
                            case 180:
                                drawCircle.StartPoint = new float[] { -drawCircle.StartPoint[0], -drawCircle.StartPoint[1] };
                                drawCircle.EndPoint = new float[] { -drawCircle.EndPoint[0], -drawCircle.EndPoint[1] };
                                break;
                            case 270:
                                drawCircle.StartPoint = new float[] { drawCircle.StartPoint[1], -drawCircle.StartPoint[0] };
                                drawCircle.EndPoint = new float[] { drawCircle.EndPoint[1], -drawCircle.EndPoint[0] };
                                break;
                        }

                        currentProject.Libs.Last().Datas.Add(drawCircle);

                        // As in record 8, a COLOR copy with the same points, radii and rotation
                        // follows inside a part. On the page, only the single item is added.
                        SchEllipseGraph drawLine2 = new SchEllipseGraph();
                        drawLine2.PartType = ("ELLIPSE");
                        drawLine2.RadiusX = drawCircle.RadiusX;
                        drawLine2.RadiusY = drawCircle.RadiusY;
                        drawLine2.StartPoint = drawCircle.StartPoint;
                        drawLine2.EndPoint = drawCircle.EndPoint;
                        drawLine2.Rotation = drawCircle.Rotation;

                        owner_index = int.Parse(dict[("COLOR")]);
                        drawLine2.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                        currentProject.Libs.Last().Datas.Add(drawLine2);
                        
                        break;
                    }
                    else
                    {
                        currentProject.Pages.Last().Parts.Add(drawCircle);
                    }
                    break;
                // An arc becomes one SVG elliptical-arc path around LOCATION, from the point at
                // STARTANGLE to the point at ENDANGLE. RADIUS is used on X and SECONDARYRADIUS on
                // Y.
                case 11: //drawArc
                    if (pinnum != 0 || dict.TryGetValue(("OWNERINDEX"), out val) && Convert.ToInt32(val) != 0)
                        break;
                    SchSvgGraph drawArc = new SchSvgGraph();
                    drawArc.PartType = ("POLYGON");
                    drawArc.LineWidth = Convert.ToInt32(dict[("LINEWIDTH")]);
                    drawArc.StartPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit, (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit };
                    drawArc.Rotation = 0;
                    val = string.Empty;
                    if (dict.TryGetValue(("ORIENTATION"), out val))
                    {
                        if (val.Length > 0)
                        {
                            drawArc.Rotation = Convert.ToInt32(val) * 90;
                        }
                    }

                    if (drawArc.Rotation == 90)
                        drawArc.Rotation = 270;
                    else if (drawArc.Rotation == 270)
                        drawArc.Rotation = 90;

                    // A missing angle counts as 0, so an arc with neither angle spans 360 and has
                    // both ends on the same point.
                    float seradn1 = 0;
                    val = string.Empty;
                    if (dict.TryGetValue(("STARTANGLE"), out val))
                    {
                        seradn1 = (float)Convert.ToDouble(dict["STARTANGLE"]);
                    }

                    float seradn2 = 0;
                    val = string.Empty;
                    if (dict.TryGetValue(("ENDANGLE"), out val))
                    {
                        seradn2 = (float)Convert.ToDouble(dict["ENDANGLE"]);
                    }

                    float radn1 = (float)Convert.ToDouble(dict[("RADIUS")]);
                    float radn2 = (float)Convert.ToDouble(dict[("SECONDARYRADIUS")]);
                    int islarge = 0;
                    // The large-arc flag is set when the sweep from start to end angle is above
                    // 180. The sweep gets 360 added when it is not positive. 0→270 sweeps 270 and
                    // sets the flag. 270→0 sweeps 90 and does not. Equal angles sweep 360 and set
                    // it.
                    if (((seradn2 - seradn1) > 0 ? seradn2 - seradn1 : seradn2 - seradn1 + 360) > 180)
                    {
                        islarge = 1;
                    }


                    // The degrees become radians, with the end point from ENDANGLE and the start
                    // point from STARTANGLE. A center of (100,50), RADIUS 10 and angles 0→90 give
                    // start (110,50) and end (100,60), and on the page the path "M 110,50 A 10,10
                    // 0 0 0,100,60".
                    double previousAngle = seradn2 * Math.PI / 180;
                    double currentAngle = seradn1 * Math.PI / 180;
                    // x uses RADIUS and y uses SECONDARYRADIUS, so unequal radii put the ends on
                    // an ellipse. Neither radius is scaled.
                    double x1 = drawArc.StartPoint[0] + radn1 * Math.Cos(currentAngle);
                    double y1 = drawArc.StartPoint[1] + radn2 * Math.Sin(currentAngle);
                    double x2 = drawArc.StartPoint[0] + radn1 * Math.Cos(previousAngle);
                    double y2 = drawArc.StartPoint[1] + radn2 * Math.Sin(previousAngle);

                    owner_index = int.Parse(dict[("COLOR")]);
                    drawArc.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                    if (pinorient != 0)
                    {
                        if (dict.TryGetValue(("OWNERPARTID"), out val))
                        {
                            owner_part = Convert.ToInt32(val);
                        }

                        if (currentProject.Libs.Last().PartIndex != owner_part)
                            break;
                        drawArc.StartPoint = new float[] {
                            (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[0],
                            (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit  - currentProject.Pages.Last().Parts.Last().StartPoint[1]};
                        // The end points computed above in page coordinates are shifted by the
                        // part's point here rather than computed again.
                        float x1f = (float)(x1 -currentProject.Pages.Last().Parts.Last().StartPoint[0]);
                        float y1f = (float)(y1 - currentProject.Pages.Last().Parts.Last().StartPoint[1]);
                        float x2f = (float)(x2 -currentProject.Pages.Last().Parts.Last().StartPoint[0]);
                        float y2f = (float)(y2 -currentProject.Pages.Last().Parts.Last().StartPoint[1]);
                        // Mirroring reverses the arc's direction, so the two end points are
                        // swapped as X is negated. The sweep flag written below can then stay 0.
                        if (currentProject.Pages.Last().Parts.Last().Mirror){
                            drawArc.StartPoint[0] = -drawArc.StartPoint[0];
                            x1f = -x1f;
                            x2f = -x2f;
                            float tmp = (float)x1f;
                            x1f = x2f;
                            x2f = tmp;
                            float tmp2 = (float)y1f;
                            y1f = y2f;
                            y2f = tmp2;
                        }
                        switch (currentProject.Pages.Last().Parts.Last().Rotation)
                        {
                            case 90:
                                drawArc.StartPoint = new float[] { -drawArc.StartPoint[1], drawArc.StartPoint[0] };
                                float tmpf1_1 = x1f;
                                x1f = -y1f;
                                y1f = tmpf1_1;
                                float tmpf2_1 = x2f;
                                x2f = -y2f;
                                y2f = tmpf2_1;
                               
                                // A quarter turn exchanges the X and Y radii, while a half turn
                                // keeps them.
                                float tmp1_1 = radn1;
                                radn1 = radn2;
                                radn2 = tmp1_1;
                                break;
                            case 180:
                                drawArc.StartPoint = new float[] { -drawArc.StartPoint[0], -drawArc.StartPoint[1] };
                                x1f = -x1f;
                                y1f = -y1f;
                                x2f = -x2f;
                                y2f = -y2f;
                                break;
                            case 270:
                                drawArc.StartPoint = new float[] { drawArc.StartPoint[1], -drawArc.StartPoint[0] }; 
                                float tmpf1_3 = x1f;
                                x1f = y1f;
                                y1f = -tmpf1_3;
                                float tmpf2_3 = x2f;
                                x2f = y2f;
                                y2f = -tmpf2_3;
                                float tmp1_3 = (float)radn1;
                                radn1 = radn2;
                                radn2 = tmp1_3;
                                break;
                        }

                        // SVG arc syntax: the two radii, x-axis rotation 0, the large-arc flag,
                        // sweep flag 0, then the end point.
                        drawArc.Svg = "M " + x1f.ToString() + "," + y1f.ToString()
                                    + " A " + radn1.ToString() + "," +
                                     radn2.ToString() + " 0 " + islarge.ToString() + " 0,"
                                     + x2f.ToString() + "," + y2f.ToString();
                        currentProject.Libs.Last().Datas.Add(drawArc);
                        break;
                    }
                    else
                    {
                        drawArc.Svg = "M " + x1.ToString() + "," + y1.ToString()
                                    + " A " + radn1.ToString() + "," + radn2.ToString() + " 0 " + islarge.ToString()
                                    + " 0," + x2.ToString() + "," + y2.ToString();

                        currentProject.Pages.Last().Parts.Add(drawArc);
                    }
                    break;

                // Works like record 11, but one RADIUS serves both axes. An ENDANGLE of exactly
                // 360 is stored as a full ellipse item instead of a path.
                case 12:
                    if (pinnum != 0 || dict.TryGetValue(("OWNERINDEX"), out val) && Convert.ToInt32(val) != 0)
                        break;
                    SchSvgGraph drawFillArc = new SchSvgGraph();
                    drawFillArc.PartType = ("POLYGON");
                    drawFillArc.LineWidth = Convert.ToInt32(dict[("LINEWIDTH")]);
                    drawFillArc.StartPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit, (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit };

                    drawFillArc.Rotation = 0;
                    val = string.Empty;
                    if (dict.TryGetValue(("ORIENTATION"), out val))
                    {
                        if (val.Length > 0)
                        {
                            drawFillArc.Rotation = Convert.ToInt32(val) * 90;
                        }

                    }

                    if (drawFillArc.Rotation == 90)
                        drawFillArc.Rotation = 270;
                    else if (drawFillArc.Rotation == 270)
                        drawFillArc.Rotation = 90;

                    float seradn11 = 0;
                    val = string.Empty;
                        if (dict.TryGetValue(("STARTANGLE"), out val))
                        {
                            seradn11 = (float)Convert.ToDouble(dict["STARTANGLE"]);
                    }

                    float seradn22 = 0;
                    val = string.Empty;
                    if (dict.TryGetValue(("ENDANGLE"), out val))
                    {
                        seradn22 = (float)Convert.ToDouble(dict["ENDANGLE"]);
                    }

                    float radn123 = (float)Convert.ToDouble(dict[("RADIUS")]);
                    // The full-circle case uses the box corners center ± RADIUS, so a center of
                    // (50,50) and RADIUS 5 give (45,55) and (55,45). STARTANGLE plays no part
                    // here.
                    if (seradn22 == 360)
                    {
                        SchEllipseGraph drawArc2 = new SchEllipseGraph();
                        drawArc2.PartType = ("ELLIPSE");
                        drawArc2.StartPoint = new float[] { drawFillArc.StartPoint[0] - radn123,drawFillArc.StartPoint[1]+ radn123};
                        drawArc2.EndPoint = new float[] { drawFillArc.StartPoint[0] + radn123, drawFillArc.StartPoint[1] - radn123 };
                        drawArc2.LineWidth =drawFillArc.LineWidth;
                        drawArc2.Rotation = 0;

                        owner_index = int.Parse(dict[("COLOR")]);
                        drawArc2.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                        if (pinorient != 0)
                        {
                            if (dict.TryGetValue(("OWNERPARTID"), out val))
                            {
                                owner_part = Convert.ToInt32(val);
                            }

                            // This break leaves the whole case, so a full circle whose OWNERPARTID
                            // does not match is dropped.
                            if (currentProject.Libs.Last().PartIndex != owner_part)
                                break;


                            drawArc2.StartPoint = new float[] {
                            drawArc2.StartPoint[0] - currentProject.Pages.Last().Parts.Last().StartPoint[0],
                            drawArc2.StartPoint[1] - currentProject.Pages.Last().Parts.Last().StartPoint[1]};
                            drawArc2.EndPoint = new float[] {
                            drawArc2.EndPoint[0] - currentProject.Pages.Last().Parts.Last().StartPoint[0],
                            drawArc2.EndPoint[1] - currentProject.Pages.Last().Parts.Last().StartPoint[1]};
                            if (currentProject.Pages.Last().Parts.Last().Mirror)
                            {
                                drawArc2.StartPoint[0] = -drawArc2.StartPoint[0];
                                drawArc2.EndPoint[0] = -drawArc2.EndPoint[0];
                            }

                            switch (currentProject.Pages.Last().Parts.Last().Rotation)
                            {
                                case 90:
                                    drawArc2.StartPoint = new float[] { -drawArc2.StartPoint[1], drawArc2.StartPoint[0] };
                                    drawArc2.EndPoint = new float[] { -drawArc2.EndPoint[1], drawArc2.EndPoint[0] };
                                    break;
                                case 180:
                                    drawArc2.StartPoint = new float[] { -drawArc2.StartPoint[0], -drawArc2.StartPoint[1] };
                                    drawArc2.EndPoint = new float[] { -drawArc2.EndPoint[0], -drawArc2.EndPoint[1] };
                                    break;
                                case 270:
                                    drawArc2.StartPoint = new float[] { drawArc2.StartPoint[1], -drawArc2.StartPoint[0] };
                                    drawArc2.EndPoint = new float[] { drawArc2.EndPoint[1], -drawArc2.EndPoint[0] };
                                    break;
                            }
                            currentProject.Libs.Last().Datas.Add(drawArc2);

                        }
                        else
                        {
                            currentProject.Pages.Last().Parts.Add(drawArc2);
                        }
                        break;
                    }
                    // The large-arc flag follows the same rule as in record 11.
                    int islarge11 = 0;
                    if (((seradn22 - seradn11) > 0 ? seradn22 - seradn11 : seradn22 - seradn11 + 360) > 180)
                    {
                        islarge11 = 1;
                    }


                    double previousAngle2 = seradn22 * Math.PI / 180;
                    double currentAngle2 = seradn11 * Math.PI / 180;
                    double x12 = drawFillArc.StartPoint[0] + radn123 * Math.Cos(currentAngle2);
                    double y12 = drawFillArc.StartPoint[1] + radn123 * Math.Sin(currentAngle2);
                    double x22 = drawFillArc.StartPoint[0] + radn123 * Math.Cos(previousAngle2);
                    double y22 = drawFillArc.StartPoint[1] + radn123 * Math.Sin(previousAngle2);

                    owner_index = int.Parse(dict[("COLOR")]);
                    drawFillArc.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                    if (pinorient != 0)
                    {
                        if (dict.TryGetValue(("OWNERPARTID"), out val))
                        {
                            owner_part = Convert.ToInt32(val);
                        }

                        if (currentProject.Libs.Last().PartIndex != owner_part)
                            break;
                        drawFillArc.StartPoint = new float[] {
                        (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[0],
                        (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[1]};
                        // The end points are shifted by the part's point like record 11's.
                        // Mirroring then negates X and swaps the ends to keep the sweep direction.
                        x12 -= currentProject.Pages.Last().Parts.Last().StartPoint[0];
                        y12 -= currentProject.Pages.Last().Parts.Last().StartPoint[1];
                        x22 -= currentProject.Pages.Last().Parts.Last().StartPoint[0];
                        y22 -= currentProject.Pages.Last().Parts.Last().StartPoint[1];
                        if (currentProject.Pages.Last().Parts.Last().Mirror)
                        {
                            x12 = -x12;
                            x22 = -x22;
                            float tmpx12 = (float)x12;
                            x12 = x22;
                            x22 = tmpx12;
                            float tmpy12 = (float)y12;
                            y12 = y22;
                            y22 = tmpy12;
                        }

                        switch (currentProject.Pages.Last().Parts.Last().Rotation)
                        {
                            case 90:
                                drawFillArc.StartPoint = new float[] { -drawFillArc.StartPoint[1], drawFillArc.StartPoint[0] };
                                float tmpf1_1 = (float)x12;
                                x12 = -y12;
                                y12 = tmpf1_1;
                                float tmpf2_1 = (float)x22;
                                x22 = -y22;
                                y22 = tmpf2_1;
                                break;
                            case 180:
                                drawFillArc.StartPoint = new float[] { -drawFillArc.StartPoint[0], -drawFillArc.StartPoint[1] };
                                x12 = -x12;
                                y12 = -y12;
                                x22 = -x22;
                                y22 = -y22;
                                break;
                            case 270:
                                drawFillArc.StartPoint = new float[] { drawFillArc.StartPoint[1], -drawFillArc.StartPoint[0] };
                                float tmpf1_3 = (float)x12;
                                x12 = y12;
                                y12 = -tmpf1_3;
                                float tmpf2_3 = (float)x22;
                                x22 = y22;
                                y22 = -tmpf2_3;
                                break;
                        }

                        // The radii are the RADIUS text as read, not the converted number, so they
                        // appear in the path exactly as written in the record.
                        drawFillArc.Svg = "M " + x12.ToString() + "," + y12.ToString()
                                    + " A " + 
                                    dict[("RADIUS")] + "," + dict[("RADIUS")] + " " + 
                                    "0 " + islarge11.ToString() + " 0,"
                                    + x22.ToString() + "," + y22.ToString();
                        currentProject.Libs.Last().Datas.Add(drawFillArc);
                        break;
                    }
                    else
                    {
                        drawFillArc.Svg = "M " + x12.ToString() + "," + y12.ToString()
                                    + " A " + dict[("RADIUS")] + "," + dict[("RADIUS")] + " 0 " + islarge11.ToString()
                                    + " 0," + x22.ToString() + "," + y22.ToString();

                        currentProject.Pages.Last().Parts.Add(drawFillArc);
                    }
                    break;
                // Unlike the other shapes, a line inside a part is added to the symbol without an
                // OWNERPARTID check.
                case 13://Line
                    if (pinnum != 0 || dict.TryGetValue(("OWNERINDEX"), out val) && Convert.ToInt32(val) != 0)
                        break;
                    SchLineGraph drawLine = new SchLineGraph();
                    drawLine.PartType = ("LINE");
                    // Inside a part the line is placed from the part's point and belongs to its
                    // symbol; outside one it stands on the page as it is.
                    PartData lineOwner = pinorient != 0 ? currentProject.Pages.Last().Parts.Last() : new PartData { StartPoint = new float[2] };
                    // A missing LOCATION or CORNER key throws. Outside a part, the point
                    // subtracted is (0,0).
                    drawLine.StartPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit - lineOwner.StartPoint[0],
                        (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit - lineOwner.StartPoint[1] };
                    drawLine.EndPoint = new float[] { (float)Convert.ToDouble(dict[("CORNER.X")]) * dxp_DXP_Schematic_Unit - lineOwner.StartPoint[0],
                        (float)Convert.ToDouble(dict[("CORNER.Y")]) * dxp_DXP_Schematic_Unit - lineOwner.StartPoint[1] };
                    drawLine.LineWidth = Convert.ToInt32(dict[("LINEWIDTH")]);
                    val = string.Empty;
                    if (dict.TryGetValue(("ORIENTATION"), out val))
                    {
                        if (val.Length > 0)
                        {
                            drawLine.Rotation = Convert.ToInt32(val) * 90;
                        }
                    }
                    // The line's own Rotation is kept as read. The coordinates themselves are
                    // turned by the owner's rotation below.
                    if (drawLine.Rotation == 90)
                        drawLine.Rotation = 270;
                    else if (drawLine.Rotation == 270)
                        drawLine.Rotation = 90;

                    // The mirror and rotation come from lineOwner. Outside a part, that is a newly
                    // built PartData, not any part placed on the page.
                    if (lineOwner.Mirror)
                    {
                        drawLine.StartPoint[0] = -drawLine.StartPoint[0];
                        drawLine.EndPoint[0] = -drawLine.EndPoint[0];
                    }
                    switch (lineOwner.Rotation)
                    {
                        case 90:
                            drawLine.StartPoint = new float[] { -drawLine.StartPoint[1], drawLine.StartPoint[0] };
                            drawLine.EndPoint = new float[] { -drawLine.EndPoint[1], drawLine.EndPoint[0] };
                            break;
                        case 180:
                            drawLine.StartPoint = new float[] { -drawLine.StartPoint[0], -drawLine.StartPoint[1] };
                            drawLine.EndPoint = new float[] { -drawLine.EndPoint[0], -drawLine.EndPoint[1] };
                            break;
                        case 270:
                            drawLine.StartPoint = new float[] { drawLine.StartPoint[1], -drawLine.StartPoint[0] };
                            drawLine.EndPoint = new float[] { drawLine.EndPoint[1], -drawLine.EndPoint[0] };
                            break;
                    }

                    owner_index = int.Parse(dict[("COLOR")]);
                    drawLine.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                 
                    if (pinorient != 0)
                        currentProject.Libs.Last().Datas.Add(drawLine);
                    else
                        currentProject.Pages.Last().Parts.Add(drawLine);
                    break;
                // A box from LOCATION to CORNER, in COLOR, or in AREACOLOR with FillStyle "0" when
                // solid. Inside a part, a solid box gets a second COLOR box with the same corners,
                // so the symbol holds a fill and an outline. A hollow box is stored once.
                case 14://Rectangle
                    if (pinnum != 0 || dict.TryGetValue(("OWNERINDEX"), out val) && Convert.ToInt32(val) != 0)
                        break;
                    SchBoxGraph drawRectangle = new SchBoxGraph();
                    drawRectangle.PartType = ("BOX");
                    drawRectangle.StartPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit,
                        (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit };
                    drawRectangle.EndPoint = new float[] { (float)Convert.ToDouble(dict[("CORNER.X")]) * dxp_DXP_Schematic_Unit,
                        (float)Convert.ToDouble(dict[("CORNER.Y")]) * dxp_DXP_Schematic_Unit };
                    owner_index = int.Parse(dict[("COLOR")]);
                    drawRectangle.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                    
                    if (dict["ISSOLID"] == "T")
                    {
                        owner_index = int.Parse(dict[("AREACOLOR")]);
                        drawRectangle.FillStyle = ("0");
                        drawRectangle.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                    }

                    if (pinorient != 0)
                    {
                        if (dict.TryGetValue(("OWNERPARTID"), out val))
                        {
                            owner_part = Convert.ToInt32(val);
                        }

                        if (currentProject.Libs.Last().PartIndex != owner_part)
                            break;
                        drawRectangle.StartPoint = new float[] {
                        (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[0],
                        (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[1]};
                        drawRectangle.EndPoint = new float[] {
                        (float)Convert.ToDouble(dict[("CORNER.X")]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[0] ,
                        (float)Convert.ToDouble(dict[("CORNER.Y")]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[1]};
                        if (currentProject.Pages.Last().Parts.Last().Mirror)
                        {
                            drawRectangle.StartPoint[0] = -drawRectangle.StartPoint[0];
                            drawRectangle.EndPoint[0] = -drawRectangle.EndPoint[0];
                        }

                        switch (currentProject.Pages.Last().Parts.Last().Rotation)
                        {
                            case 90:
                                drawRectangle.StartPoint = new float[] { -drawRectangle.StartPoint[1], drawRectangle.StartPoint[0] };
                                drawRectangle.EndPoint = new float[] { -drawRectangle.EndPoint[1], drawRectangle.EndPoint[0] };
                                break;
                            case 180:
                                drawRectangle.StartPoint = new float[] { -drawRectangle.StartPoint[0], -drawRectangle.StartPoint[1] };
                                drawRectangle.EndPoint = new float[] { -drawRectangle.EndPoint[0], -drawRectangle.EndPoint[1] };
                                break;
                            case 270:
                                drawRectangle.StartPoint = new float[] { drawRectangle.StartPoint[1], -drawRectangle.StartPoint[0] };
                                drawRectangle.EndPoint = new float[] { drawRectangle.EndPoint[1], -drawRectangle.EndPoint[0] };
                                break;
                        }
                        currentProject.Libs.Last().Datas.Add(drawRectangle);

                        if(dict["ISSOLID"] == "T")
                        {
                            SchBoxGraph drawLine2 = new SchBoxGraph();
                            drawLine2.PartType = ("BOX");
                            owner_index = int.Parse(dict[("COLOR")]);
                            drawLine2.StartPoint = drawRectangle.StartPoint;
                            drawLine2.EndPoint = drawRectangle.EndPoint;
                            drawLine2.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                            
                            currentProject.Libs.Last().Datas.Add(drawLine2);
                        }
                        break;
                    }
                    else
                    {
                        currentProject.Pages.Last().Parts.Add(drawRectangle);
                    }

                    break;
                case 15://square
                    if (pinnum != 0 || dict.TryGetValue(("OWNERINDEX"), out val) && Convert.ToInt32(val) != 0)
                        break;
                    SchBoxGraph drawSquare = new SchBoxGraph();
                    drawSquare.PartType = ("BOX");
                    drawSquare.StartPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit, (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit };
                    // The end corner lies XSIZE to the right and YSIZE down: LOCATION (20,800),
                    // XSIZE 1000 and YSIZE 760 give (1020,40).
                    drawSquare.EndPoint = new float[] { drawSquare.StartPoint[0] + (float)Convert.ToDouble(dict[("XSIZE")]) * dxp_DXP_Schematic_Unit, drawSquare.StartPoint[1] - (float)Convert.ToDouble(dict[("YSIZE")]) * dxp_DXP_Schematic_Unit };
                    owner_index = int.Parse(dict[("COLOR")]);
                    drawSquare.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);

                    if (dict["ISSOLID"] == "T")
                    {
                        owner_index = int.Parse(dict[("AREACOLOR")]);
                        drawSquare.FillStyle = ("0");
                        drawSquare.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                    }
                    {

                        // These keep the arrays holding page coordinates. The part branch below
                        // gives drawSquare new arrays, so its later mirroring does not reach the
                        // statics. They are set even if the owner check then drops the square.
                        dxp_DXP_Frame = drawSquare.StartPoint;
                        dxp_DXP_Center = drawSquare.EndPoint;
                    }

                    if (pinorient != 0)
                    {
                        if (dict.TryGetValue(("OWNERPARTID"), out val))
                        {
                            owner_part = Convert.ToInt32(val);
                        }

                        if (currentProject.Libs.Last().PartIndex != owner_part)
                            break;
                        drawSquare.StartPoint = new float[] {
                        (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[0],
                        (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[1]};
                        drawSquare.EndPoint = new float[] {
                        drawSquare.StartPoint[0] + (float)Convert.ToDouble(dict[("XSIZE")]) * dxp_DXP_Schematic_Unit,
                        drawSquare.StartPoint[1]- (float)Convert.ToDouble(dict[("YSIZE")]) * dxp_DXP_Schematic_Unit};
                        if (currentProject.Pages.Last().Parts.Last().Mirror)
                        {
                            drawSquare.StartPoint[0] = -drawSquare.StartPoint[0];
                            drawSquare.EndPoint[0] = -drawSquare.EndPoint[0];
                        }

                        switch (currentProject.Pages.Last().Parts.Last().Rotation)
                        {
                            case 90:
                                drawSquare.StartPoint = new float[] { -drawSquare.StartPoint[1], drawSquare.StartPoint[0] };
                                drawSquare.EndPoint = new float[] { -drawSquare.EndPoint[1], drawSquare.EndPoint[0] };
                                break;
                            case 180:
                                drawSquare.StartPoint = new float[] { -drawSquare.StartPoint[0], -drawSquare.StartPoint[1] };
                                drawSquare.EndPoint = new float[] { -drawSquare.EndPoint[0], -drawSquare.EndPoint[1] };
                                break;
                            case 270:
                                drawSquare.StartPoint = new float[] { drawSquare.StartPoint[1], -drawSquare.StartPoint[0] };
                                drawSquare.EndPoint = new float[] { drawSquare.EndPoint[1], -drawSquare.EndPoint[0] };
                                break;
                        }
                        currentProject.Libs.Last().Datas.Add(drawSquare);

                        if(dict["ISSOLID"] == "T")
                        {
                            SchBoxGraph drawLine2 = new SchBoxGraph();
                            drawLine2.PartType = ("BOX");
                            owner_index = int.Parse(dict[("COLOR")]);
                            drawLine2.StartPoint = drawSquare.StartPoint;
                            drawLine2.EndPoint = drawSquare.EndPoint;
                            drawLine2.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                            
                            currentProject.Libs.Last().Datas.Add(drawLine2);
                        }
                        break;
                    }
                    else
                    {
                        currentProject.Pages.Last().Parts.Add(drawSquare);
                    }
                    break;
                // Places a BRIDGING part at a point derived from the last record-15 square rather
                // than from its own location. It builds a symbol of two rectangles, an empty text
                // and one pin.
                case 16://NET LABLE
                    SchPartData netLable = new SchPartData();
                    netLable.PartType = ("BRIDGING");

                    val = string.Empty;
                    if (dict.TryGetValue(("TEXTSTYLE"), out val))
                    {
                        if (val.Length > 0)
                        {
                            // TEXTSTYLE is stored raw as Rotation and only picks the case below. A
                            // value other than 1, 2 or 3 stays in Rotation unchanged.
                            netLable.Rotation = Convert.ToInt32(val);
                        }
                    }

                    owner_index = 0;

                    val = string.Empty;
                    if (dict.TryGetValue(("FONTID"), out val))
                    {
                        owner_index = Convert.ToInt32(val);
                    }

                    // Every record 16 gets this same package name.
                    netLable.Propertys.PackageName =  "FONTID,FIXEDSIZE,SIZE";

                    netLable.Propertys.PartSource = string.Empty;
                    netLable.Propertys.PartIndex = 0;

                    // The offset from the square's edge is 10 by default, or X_SIZE × 10, so
                    // X_SIZE 4 gives 40.
                    owner_index = 10;
                    val = string.Empty;
                    if (dict.TryGetValue(("X_SIZE"), out val))
                    {
                        owner_index = Convert.ToInt32(val) * 10;
                    }
                    // With Frame (20,800), Center (1020,40) and offset 40: TEXTSTYLE 1 places the
                    // label at (1020,760) with rotation 180, 2 at (60,800) with 90, 3 at (60,40)
                    // with 270, and any other value at (20,760).
                    switch (netLable.Rotation)
                    {
                        case 1:
                            netLable.Rotation = 180;
                            netLable.StartPoint = new float[] { dxp_DXP_Center[0] * dxp_DXP_Schematic_Unit, (dxp_DXP_Frame[1] - owner_index) * dxp_DXP_Schematic_Unit };
                            break;
                        case 2:
                            netLable.Rotation = 90;
                            netLable.StartPoint = new float[] { (dxp_DXP_Frame[0] + owner_index) * dxp_DXP_Schematic_Unit, dxp_DXP_Frame[1] * dxp_DXP_Schematic_Unit };
                            break;
                        case 3:
                            netLable.StartPoint = new float[] { (dxp_DXP_Frame[0] + owner_index) * dxp_DXP_Schematic_Unit, dxp_DXP_Center[1] * dxp_DXP_Schematic_Unit };
                            netLable.Rotation = 270;
                            break;
                        default:
                            netLable.StartPoint = new float[] { dxp_DXP_Frame[0] * dxp_DXP_Schematic_Unit, (dxp_DXP_Frame[1] - owner_index) * dxp_DXP_Schematic_Unit };
                            break;
                    }
                    netLable.Propertys.PartIndex = 0;
                    netLable.Propertys.PartSource = string.Empty;
                    // NAME must be present. The part's Value carries the label text, upper-cased
                    // by ParseRecord.
                    netLable.Propertys.Value = dict[("NAME")];
                    netLable.Propertys.ValueVisable = true;
                    netLable.Propertys.ReferenceVisable = true;
                    currentProject.Pages.Last().Parts.Add(netLable);

                    // The lookup compares existing libraries' PartSource with this package name,
                    // while the library built below has an empty PartSource.
                    if (currentProject.Libs.Find(x => x.PartSource == netLable.Propertys.PackageName) != null)
                        break;

                    SchPartLibData newLible = new SchPartLibData();
                    newLible.Type = ("BRIDGING");
                    newLible.PartSource = string.Empty;
                    newLible.PackageName = netLable.Propertys.PackageName;
                    newLible.Value = ("BRIDGING");
                    newLible.ValueVisable = true;

                    SchSvgGraph bg = new SchSvgGraph();
                    bg.PartType = ("POLYGON");
                    bg.LineWidth = 1;
                    bg.FillStyle = ("0");
                    // AREACOLOR, COLOR and SWAPPEDCOLOR are all read with dict[...] from here on,
                    // so a record missing any of them throws after its part was already added to
                    // the page.
                    owner_index = int.Parse(dict[("AREACOLOR")]);
                    bg.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                    // Both rectangles use the same fixed path. The first is filled with AREACOLOR
                    // and the second, added after it, is drawn in COLOR.
                    bg.Svg = "M 4000,0 -4000,0 -4000,-2000 4000,-2000 4000,0 Z";
                    SchSvgGraph line = new SchSvgGraph();
                    line.PartType = ("POLYGON");
                    line.LineWidth = 1;
                    owner_index = int.Parse(dict[("COLOR")]);
                    line.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                    line.Svg = "M 4000,0 -4000,0 -4000,-2000 4000,-2000 4000,0 Z";

                    newLible.Datas.Add(bg);
                    newLible.Datas.Add(line);

                    SchTextGraph text_16 = new SchTextGraph();
                    text_16.PartType = ("TEXT");
                    text_16.Text = string.Empty;
                    // The text item is empty. The label's words are the part's Value, set from
                    // NAME above.
                    text_16.StartPoint = new float[] { 25 * dxp_DXP_Schematic_Unit, 5 * dxp_DXP_Schematic_Unit };
                    text_16.FillStyle = ("0");
                    owner_index = int.Parse(dict[("SWAPPEDCOLOR")]);
                    text_16.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);

                    newLible.Datas.Add(text_16);
                    // A single pin with zero length at the origin.
                    SchLibPinGraph pinLible = new SchLibPinGraph();
                    pinLible.PinType = ("PART_PIN");
                    pinLible.PinName = ("BRIDGING");
                    pinLible.PartType = ("PART_PIN");
                    pinLible.StartPoint = new float[] { 0, 0 };
                    pinLible.EndPoint = new float[] { 0, 0 };
                    newLible.Datas.Add(pinLible);
                    currentProject.Libs.Add(newLible);
                    break;
                // A net label. The part is placed at LOCATION with TEXT as its Value, and its
                // symbol is chosen by IOTYPE. With SHOWNETNAME "T" both become BRIDGING, with
                // fixed rectangles and an empty package name. Otherwise IOTYPE 0 to 10 selects a
                // named set of lines and shapes.
                case 17:
                    //NETLABEL子图装配

                    SchPartData nameLable = new SchPartData();
                    nameLable.PartType = ("NETLABEL");
                    val = string.Empty;
                    if (dict.TryGetValue(("ORIENTATION"), out val))
                    {
                        if (val.Length > 0)
                        {
                            nameLable.Rotation = Convert.ToInt32(val) * 90;
                        }
                    }

                    if (nameLable.Rotation == 90)
                        nameLable.Rotation = 270;
                    else if (nameLable.Rotation == 270)
                        nameLable.Rotation = 90;

                    nameLable.StartPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit, (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit };

                    val = string.Empty;
                    int lableStyle = 0;
                    if (dict.TryGetValue(("IOTYPE"), out val))
                    {
                        lableStyle = Convert.ToInt32(val);
                    }

                    nameLable.Propertys.PartIndex = 0;
                    nameLable.Propertys.PartSource = string.Empty;
                    nameLable.Propertys.Value = dict[("TEXT")];

                    
                    // A fresh symbol is built for every record 17, even when the lookup below ends
                    // up not adding it.
                    SchPartLibData stileLable = new SchPartLibData();
                    stileLable.Type = ("NETLABEL");
                    stileLable.PartSource = string.Empty;

                    owner_index = int.Parse(dict[("COLOR")]);
                    string color1 = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);

                    string textLable = string.Empty;
                    stileLable.ValueVisable = true;
                    val = string.Empty;
                    // ISHIDDEN "T" turns ValueVisable off on the symbol. The part's own flag is
                    // not touched.
                    if (!dict.TryGetValue(("ISHIDDEN"), out val))
                    {
                        val = string.Empty;
                    }

                    if (val == "T")
                        stileLable.ValueVisable = false;
                    else
                        stileLable.ValueVisable = true;

                    val = string.Empty;
                    if (!dict.TryGetValue(("SHOWNETNAME"), out val))
                    {
                        val = string.Empty;
                    }

                    if (val == "T")
                    {
                        nameLable.PartType = ("BRIDGING");
                        stileLable.Type = ("BRIDGING");
                        // Only IOTYPE 0 and 1 add shapes in this branch. Other values leave the
                        // symbol empty.
                        switch (lableStyle)
                        {
                            case 0:
                                SchSvgGraph line1 = new SchSvgGraph();
                                line1.PartType = ("POLYGON");
                                line1.LineWidth = 1;
                                line1.Color = color1;
                                line1.Svg = "M 4000,0 -4000,0 -4000,-2000 4000,-2000 4000,0 Z";
                                stileLable.Datas.Add(line1);
                                SchSvgGraph line2 = new SchSvgGraph();
                                line2.PartType = ("POLYGON");
                                line2.LineWidth = 1;
                                line2.Color = color1;
                                line2.Svg = "M 4000,0 -4000,0 -4000,-2000 4000,-2000 4000,0 Z";
                                stileLable.Datas.Add(line2);
                                SchSvgGraph line3 = new SchSvgGraph();
                                line3.PartType = ("POLYGON");
                                line3.LineWidth = 1;
                                line3.Color = color1;
                                line3.Svg = "M 4000,0 -4000,0 -4000,-2000 4000,-2000 4000,0 Z";
                                stileLable.Datas.Add(line3);
                                break;
                            case 1:
                                SchSvgGraph line4 = new SchSvgGraph();
                                line4.PartType = ("POLYGON");
                                line4.LineWidth = 1;
                                line4.Color = color1;
                                line4.Svg = "M 4000,0 -3000,0 -4000,-1000 -3000,-2000 4000,-2000 4000,0 Z";
                                stileLable.Datas.Add(line4);
                                SchSvgGraph line5 = new SchSvgGraph();
                                line5.PartType = ("POLYGON");
                                line5.LineWidth = 1;
                                line5.Color = color1;
                                line5.Svg = "M 2000,0 4000,0 4000,-2000 2000,-2000 2000,-1500 3000,-1000 2000,-500 2000,0 Z";
                                stileLable.Datas.Add(line5);
                                SchSvgGraph line6 = new SchSvgGraph();
                                line6.PartType = ("POLYGON");
                                line6.LineWidth = 1;
                                line6.Color = color1;
                                line6.Svg = "M 4000,0 -4000,0 -4000,-2000 4000,-2000 4000,0 Z";
                                stileLable.Datas.Add(line6);
                                break;
                        }

                        // textLable is still empty here, so the part and symbol get the package
                        // name "". The lookup then matches any library with an empty PartSource,
                        // and every label symbol built in this method has one.
                        nameLable.Propertys.PackageName = textLable;
                        stileLable.PackageName = textLable;

                        currentProject.Pages.Last().Parts.Add(nameLable);
                        if (currentProject.Libs.Find(x => x.PartSource == nameLable.Propertys.PackageName) != null)
                            break;
                        currentProject.Libs.Add(stileLable);
                        break;
                    }
                    // IOTYPE maps to a package name: 0 TRIANGLE, 1 RECTANGLE, 2 RECTLEFT, 3
                    // RECTRIGHT, 4 OFFSCREENRIGHT, 5 HARDINPUT, 6 HARDOUTPUT, 7 BIDIRECTIONAL, 8
                    // OFFSCREENLEFT, 9 OFFSCREENDUAL, 10 LEFTRIGHT. Any other value leaves the
                    // name empty and the symbol without shapes.
                    switch (lableStyle)
                    {
                        case 0:
                            textLable = ("TRIANGLE");
                            SchLineGraph line11 = new SchLineGraph();
                            line11.PartType = ("LINE");
                            line11.StartPoint = new float[] { 0, 0 };
                            line11.EndPoint = new float[] { 5, 0 };
                            line11.LineWidth = 1;
                            line11.Color = color1;
                            stileLable.Datas.Add(line11);
                            SchEllipseGraph ellipse11 = new SchEllipseGraph();
                            ellipse11.PartType = ("ELLIPSE");
                            ellipse11.StartPoint = new float[] { 5, 2.5f };
                            ellipse11.EndPoint = new float[] { 10, -2.5f };
                            ellipse11.LineWidth = 1;
                            ellipse11.Rotation = 0;
                            ellipse11.Color = color1;
                            stileLable.Datas.Add(ellipse11);
                            break;
                        case 1:
                            textLable = ("RECTANGLE");
                            SchSvgGraph svg11 = new SchSvgGraph();
                            svg11.PartType = ("POLYGON");
                            svg11.LineWidth = 1;
                            svg11.Color = color1;
                            svg11.Svg = "M 4000,0 -4000,0 -4000,-2000 4000,-2000 4000,0 Z";
                            stileLable.Datas.Add(svg11);
                            break;
                        case 2:
                            textLable = ("RECTLEFT");
                            SchLineGraph line12 = new SchLineGraph();
                            line12.PartType = ("LINE");
                            line12.StartPoint = new float[] { 0, 0 };
                            line12.EndPoint = new float[] { 10, 0 };
                            line12.LineWidth = 1;
                            line12.Color = color1;
                            stileLable.Datas.Add(line12);
                            SchLineGraph line123 = new SchLineGraph();
                            line123.PartType = ("LINE");
                            line123.StartPoint = new float[] { 10, 5 };
                            line123.EndPoint = new float[] { 10, -5 };
                            line123.LineWidth = 1;
                            line123.Color = color1;
                            stileLable.Datas.Add(line123);
                            break;
                        case 3:
                            textLable = ("RECTRIGHT");
                            SchLineGraph lineR1 = new SchLineGraph();
                            lineR1.PartType = ("LINE");
                            lineR1.StartPoint = new float[] { 0, 0 };
                            lineR1.EndPoint = new float[] { 10, 0 };
                            lineR1.LineWidth = 1;
                            lineR1.Color = color1;
                            stileLable.Datas.Add(lineR1);
                            SchLineGraph lineR2 = new SchLineGraph();
                            lineR2.PartType = ("LINE");
                            lineR2.StartPoint = new float[] { 10, 5 };
                            lineR2.EndPoint = new float[] { 10, -5 };
                            lineR2.LineWidth = 1;
                            lineR2.Color = color1;
                            stileLable.Datas.Add(lineR2);
                            break;
                        case 4:
                            textLable = ("OFFSCREENRIGHT");
                            SchLineGraph line41 = new SchLineGraph();
                            line41.PartType = ("LINE");
                            line41.StartPoint = new float[] { 0, 0 };
                            line41.EndPoint = new float[] { 10, 0 };
                            line41.LineWidth = 1;
                            line41.Color = color1;
                            stileLable.Datas.Add(line41);

                            SchLineGraph line42 = new SchLineGraph();
                            line42.PartType = ("LINE");
                            line42.StartPoint = new float[] { 10, 10 };
                            line42.EndPoint = new float[] { 10, -10 };
                            line42.LineWidth = 1;
                            line42.Color = color1;
                            stileLable.Datas.Add(line42);

                            SchLineGraph line43 = new SchLineGraph();
                            line43.PartType = ("LINE");
                            line43.StartPoint = new float[] { 13, 7.5f };
                            line43.EndPoint = new float[] { 13, -7.5f };
                            line43.LineWidth = 1;
                            line43.Color = color1;
                            stileLable.Datas.Add(line43);

                            SchLineGraph line44 = new SchLineGraph();
                            line44.PartType = ("LINE");
                            line44.StartPoint = new float[] { 16, 5 };
                            line44.EndPoint = new float[] { 16, -5 };
                            line44.LineWidth = 1;
                            line44.Color = color1;
                            stileLable.Datas.Add(line44);

                            SchLineGraph line45 = new SchLineGraph();
                            line45.PartType = ("LINE");
                            line45.StartPoint = new float[] { 19, 2 };
                            line45.EndPoint = new float[] { 19, -2 };
                            line45.LineWidth = 1;
                            line45.Color = color1;
                            stileLable.Datas.Add(line45);
                            break;
                        case 5:
                            textLable = ("HARDINPUT");
                            SchSvgGraph svg12 = new SchSvgGraph();
                            svg12.PartType = ("POLYGON");
                            svg12.LineWidth = 1;
                            svg12.Color = color1;
                            svg12.Svg = "M 4000,0 2000,0 0,-1000 2000,-2000 4000,-2000 4000,0 Z";
                            stileLable.Datas.Add(svg12);
                            break;
                        case 6:
                            textLable = ("HARDOUTPUT");

                            SchSvgGraph svg13_1 = new SchSvgGraph();
                            svg13_1.PartType = ("POLYGON");
                            svg13_1.LineWidth = 1;
                            svg13_1.Color = color1;
                            svg13_1.Svg = "M 0,0 3000,0 4000,-1000 3000,-2000 0,-2000 0,0 Z";
                            stileLable.Datas.Add(svg13_1);

                            SchSvgGraph svg13_2 = new SchSvgGraph();
                            svg13_2.PartType = ("POLYGON");
                            svg13_2.LineWidth = 1;
                            svg13_2.Color = color1;
                            svg13_2.Svg = "M 4000,0 3000,0 4000,-1000 3000,-2000 4000,-2000 4000,0 Z";
                            stileLable.Datas.Add(svg13_2);

                            SchSvgGraph svg13_3 = new SchSvgGraph();
                            svg13_3.PartType = ("POLYGON");
                            svg13_3.LineWidth = 1;
                            svg13_3.Color = color1;
                            svg13_3.Svg = "M 3000,0 -4000,0 -3000,-1000 -4000,-2000 3000,-2000 3000,0 Z";
                            stileLable.Datas.Add(svg13_3);
                            break;
                        case 7:
                            textLable = ("BIDIRECTIONAL");

                            SchSvgGraph svg14_1 = new SchSvgGraph();
                            svg14_1.PartType = ("POLYGON");
                            svg14_1.LineWidth = 1;
                            svg14_1.Color = color1;
                            svg14_1.Svg = "M 3000,0 4000,0 4000,-2000 3000,-2000 2000,-1000 3000,0 Z";
                            stileLable.Datas.Add(svg14_1);

                            SchSvgGraph svg14_2 = new SchSvgGraph();
                            svg14_2.PartType = ("POLYGON");
                            svg14_2.LineWidth = 1;
                            svg14_2.Color = color1;
                            svg14_2.Svg = "M 1000,0 0,-1000 1000,-2000 -3000,-2000 -3000,0 1000,0 Z";
                            stileLable.Datas.Add(svg14_2);

                            SchSvgGraph svg14_3 = new SchSvgGraph();
                            svg14_3.PartType = ("POLYGON");
                            svg14_3.LineWidth = 1;
                            svg14_3.Color = color1;
                            svg14_3.Svg = "M -1000,0 -2000,-1000 -1000,-2000 -4000,-2000 -4000,0 -1000,0 Z";
                            stileLable.Datas.Add(svg14_3);
                            break;
                        case 8:
                            textLable = ("OFFSCREENLEFT");
                            SchLineGraph line81 = new SchLineGraph();
                            line81.PartType = ("LINE");
                            line81.StartPoint = new float[] { 0, 0 };
                            line81.EndPoint = new float[] { 15, 0 };
                            line81.LineWidth = 1;
                            line81.Color = color1;
                            stileLable.Datas.Add(line81);

                            SchLineGraph line82 = new SchLineGraph();
                            line82.PartType = ("LINE");
                            line82.StartPoint = new float[] { 15, 10 };
                            line82.EndPoint = new float[] { 15, -10 };
                            line82.LineWidth = 1;
                            line82.Color = color1;
                            stileLable.Datas.Add(line82);

                            SchLineGraph line83 = new SchLineGraph();
                            line83.PartType = ("LINE");
                            line83.StartPoint = new float[] { 20, 6 };
                            line83.EndPoint = new float[] { 20, -6 };
                            line83.LineWidth = 1;
                            line83.Color = color1;
                            stileLable.Datas.Add(line83);

                            SchLineGraph line84 = new SchLineGraph();
                            line84.PartType = ("LINE");
                            line84.StartPoint = new float[] { 25, 2 };
                            line84.EndPoint = new float[] { 25, -2 };
                            line84.LineWidth = 1;
                            line84.Color = color1;
                            stileLable.Datas.Add(line84);
                            break;
                        case 9:
                            textLable = ("OFFSCREENDUAL");
                            SchLineGraph line9_1 = new SchLineGraph();
                            line9_1.PartType = ("LINE");
                            line9_1.StartPoint = new float[] { 0, 0 };
                            line9_1.EndPoint = new float[] { 15, 0 };
                            line9_1.LineWidth = 1;
                            line9_1.Color = color1;
                            stileLable.Datas.Add(line9_1);

                            SchLineGraph line9_2 = new SchLineGraph();
                            line9_2.PartType = ("LINE");
                            line9_2.StartPoint = new float[] { 15, 10 };
                            line9_2.EndPoint = new float[] { 15, -10 };
                            line9_2.LineWidth = 1;
                            line9_2.Color = color1;
                            stileLable.Datas.Add(line9_2);

                            SchLineGraph line9_3 = new SchLineGraph();
                            line9_3.PartType = ("LINE");
                            line9_3.StartPoint = new float[] { 20, 6 };
                            line9_3.EndPoint = new float[] { 20, -6 };
                            line9_3.LineWidth = 1;
                            line9_3.Color = color1;
                            stileLable.Datas.Add(line9_3);

                            SchLineGraph line9_4 = new SchLineGraph();
                            line9_4.PartType = ("LINE");
                            line9_4.StartPoint = new float[] { 25, 2 };
                            line9_4.EndPoint = new float[] { 25, -2 };
                            line9_4.LineWidth = 1;
                            line9_4.Color = color1;
                            stileLable.Datas.Add(line9_4);

                            SchEllipseGraph ellipse9_5 = new SchEllipseGraph();
                            ellipse9_5.PartType = ("ELLIPSE");
                            ellipse9_5.StartPoint = new float[] { 3, 12 };
                            ellipse9_5.EndPoint = new float[] { 27, -12 };
                            ellipse9_5.LineWidth = 1;
                            ellipse9_5.Rotation = 0;
                            ellipse9_5.Color = color1;
                            stileLable.Datas.Add(ellipse9_5);
                            break;
                        case 10:
                            textLable = ("LEFTRIGHT");
                            SchLineGraph line10_1 = new SchLineGraph();
                            line10_1.PartType = ("LINE");
                            line10_1.StartPoint = new float[] { 0, 0 };
                            line10_1.EndPoint = new float[] { 20, 0 };
                            line10_1.LineWidth = 1;
                            line10_1.Color = color1;
                            stileLable.Datas.Add(line10_1);

                            SchLineGraph line10_2 = new SchLineGraph();
                            line10_2.PartType = ("LINE");
                            line10_2.StartPoint = new float[] { 20, 10 };
                            line10_2.EndPoint = new float[] { 20, -10 };
                            line10_2.LineWidth = 1;
                            line10_2.Color = color1;
                            stileLable.Datas.Add(line10_2);
                            break;
                    }
                    nameLable.Propertys.PackageName = textLable;
                    stileLable.PackageName = textLable;
                    currentProject.Pages.Last().Parts.Add(nameLable);
                    // Here the lookup compares PartSource with the style name, such as "TRIANGLE".
                    // The symbol added below carries that name only as its PackageName.
                    if (currentProject.Libs.Find(x => x.PartSource == nameLable.Propertys.PackageName) != null)
                        break;
                    currentProject.Libs.Add(stileLable);
                    break;
                // A BRIDGING part at LOCATION whose Value is NAME. Its symbol is a filled outline
                // plus a text. FONTID picks the outline style, TEXTSTYLE sets lableWidth (default
                // 30), and SWAPPEDCOLOR sets bg_top (default 10).
                case 18:
                    SchPartData outLable = new SchPartData();
                    outLable.PartType = ("BRIDGING");
                    if (dict.TryGetValue(("ORIENTATION"), out val))
                    {
                        if (val.Length > 0)
                        {
                            outLable.Rotation = Convert.ToInt32(val) * 90;
                        }
                    }

                    if (outLable.Rotation == 90)
                        outLable.Rotation = 270;
                    else if (outLable.Rotation == 270)
                        outLable.Rotation = 90;

                    lableStyle = 0;
                    if (dict.TryGetValue(("FONTID"), out val))
                    {
                        lableStyle = Convert.ToInt32(val);
                    }

                    int lableWidth = 30;
                    val = string.Empty;
                    if (dict.TryGetValue(("TEXTSTYLE"), out val))
                    {
                        lableWidth = Convert.ToInt32(val);
                    }

                    int bg_top = 10;
                    val = string.Empty;
                    if (dict.TryGetValue(("SWAPPEDCOLOR"), out val))
                    {
                      // SWAPPEDCOLOR is read both as this number and, further down, as the text
                      // colour, so one value serves both.
                      bg_top = Convert.ToInt32(val);
                    }

                    // val still holds the SWAPPEDCOLOR text, or null when that key is missing, and
                    // null concatenates as nothing. FONTID 1 with SWAPPEDCOLOR 10 gives
                    // "'_1,---,10"; with no SWAPPEDCOLOR it gives "'_1,---,".
                    outLable.Propertys.PackageName =  "'_" + lableStyle.ToString()  + ",---," + val;
                    outLable.Propertys.PartSource = string.Empty;
                    outLable.Propertys.PartIndex = 0;
                    outLable.StartPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit, (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit };
                    outLable.Propertys.PartIndex = 0;
                    outLable.Propertys.PartSource = string.Empty;
                    outLable.Propertys.Value = dict[("NAME")];
                    outLable.Propertys.ValueVisable = true;
                    outLable.Propertys.ReferenceVisable = true;
                    currentProject.Pages.Last().Parts.Add(outLable);

                    // The lookup compares PartSource with the package name just built.
                    if (currentProject.Libs.Find(x => x.PartSource == outLable.Propertys.PackageName) != null)
                        break;


                    SchPartLibData outLibLable = new SchPartLibData();
                    outLibLable.Type = ("BRIDGING");
                    outLibLable.PartSource = string.Empty;
                    outLibLable.PackageName = outLable.Propertys.PackageName;
                    outLibLable.Value = outLable.Propertys.PackageName;
                    outLibLable.ValueVisable = true;

                    SchSvgGraph bg1 = new SchSvgGraph();
                    bg1.PartType = ("POLYGON");
                    bg1.LineWidth = 1;
                    bg1.FillStyle = ("0");
                    owner_index = int.Parse(dict[("AREACOLOR")]);
                    bg1.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                    
                    SchSvgGraph line1_1 = new SchSvgGraph();
                    line1_1.PartType = ("POLYGON");
                    line1_1.LineWidth = 1;
                    owner_index = int.Parse(dict[("COLOR")]);
                    line1_1.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);

                    // The paths use integer halves of bg_top, so 7 gives 3. With bg_top 10 and
                    // lableWidth 30, style 0 gives "M 0,-5 10,-30,5 10,-30,-5 -10,-5 -10,5 Z".
                    // Styles 0 and 1 build the same text, and any FONTID outside 0 to 3 leaves
                    // both paths unset.
                    switch (lableStyle)
                    {
                        case 0:
                            bg1.Svg = "M 0,-" + (bg_top / 2).ToString() + " 10,-" + lableWidth.ToString() + "," + (bg_top / 2).ToString() + " 10,-" + lableWidth.ToString() + "," + (-bg_top / 2).ToString() + " -10," + (-bg_top / 2).ToString() + " -10," + (bg_top / 2).ToString() + " Z";
                            line1_1.Svg = "M 0,-" + (bg_top / 2).ToString() + " 10,-" + lableWidth.ToString() + "," + (bg_top / 2).ToString() + " 10,-" + lableWidth.ToString() + "," + (-bg_top / 2).ToString() + " -10," + (-bg_top / 2).ToString() + " -10," + (bg_top / 2).ToString() + " Z";
                            
                            break;
                        case 1:
                            bg1.Svg = "M 0,-" + (bg_top / 2).ToString() + " 10,-" + lableWidth.ToString() + "," + (bg_top / 2).ToString() + " 10,-" + lableWidth.ToString() + "," + (-bg_top / 2).ToString() + " -10," + (-bg_top / 2).ToString() + " -10," + (bg_top / 2).ToString() + " Z";
                            line1_1.Svg = "M 0,-" + (bg_top / 2).ToString() + " 10,-" + lableWidth.ToString() + "," + (bg_top / 2).ToString() + " 10,-" + lableWidth.ToString() + "," + (-bg_top / 2).ToString() + " -10," + (-bg_top / 2).ToString() + " -10," + (bg_top / 2).ToString() + " Z";
                            break;
                        case 2:
                            bg1.Svg = "M 0,-" + (bg_top / 2).ToString() + " 10,-" + lableWidth.ToString() + "," + (bg_top / 2).ToString() + " 10,-" + lableWidth.ToString() + "," + (-bg_top / 2).ToString() + " -10," + (-bg_top / 2).ToString() + " -10,-" + (bg_top / 2).ToString() + " Z";
                            line1_1.Svg = "M 0,-" + (bg_top / 2).ToString() + " 10,-" + lableWidth.ToString() + "," + (bg_top / 2).ToString() + " 10,-" + lableWidth.ToString() + "," + (-bg_top / 2).ToString() + " -10," + (-bg_top / 2).ToString() + " -10," + (bg_top / 2).ToString() + " Z";
                            break;
                        case 3:
                            bg1.Svg = "M -10,-" + (bg_top / 2).ToString() + " 10,-" + (lableWidth - 5).ToString() + "," + (bg_top / 2).ToString() + " 10,-" + lableWidth.ToString() + " 10," + (lableWidth - 5).ToString() + "," + (-bg_top / 2).ToString() + " -10," + (-bg_top / 2).ToString() + " 0,0 -10,-" + (bg_top / 2).ToString() + " Z";
                            line1_1.Svg = "M -10,-" + (bg_top / 2).ToString() + " 10,-" + (lableWidth - 5).ToString() + "," + (bg_top / 2).ToString() + " 10,-" + lableWidth.ToString() + " 10," + (lableWidth - 5).ToString() + "," + (-bg_top / 2).ToString() + " -10," + (-bg_top / 2).ToString() + " 0,0 -10,-" + (bg_top / 2).ToString() + " Z";
                            break;
                    }

                    outLibLable.Datas.Add(bg1);
                    outLibLable.Datas.Add(line1_1);

                    SchTextGraph text_18 = new SchTextGraph();
                    text_18.PartType = ("TEXT");
                    // The symbol's text is this record's NAME, placed at (10, 5) times the unit.
                    text_18.Text = dict[("NAME")];
                    text_18.StartPoint = new float[] { 10 * dxp_DXP_Schematic_Unit, 5 * dxp_DXP_Schematic_Unit };
                    text_18.FillStyle = ("0");
                    owner_index = int.Parse(dict[("SWAPPEDCOLOR")]);
                    text_18.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);

                    outLibLable.Datas.Add(text_18);

                    currentProject.Libs.Add(outLibLable);

                    break;
                // Wires built from consecutive LOCATION points, one WIRE item per pair, always
                // added to the page whatever pinorient holds. Record 26 widens them to LINEWIDTH ×
                // 2 + 2, so 1 becomes 4.
                case 26:
                case 27:
                    inh = Convert.ToInt32(dict[("LOCATIONCOUNT")]);
                    for (int i = 1; i < inh; i++)
                    {
                        SchLineGraph lineGraph1 = new SchLineGraph();
                        lineGraph1.PartType = ("WIRE");
                        lineGraph1.StartPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X" + i.ToString())]) * dxp_DXP_Schematic_Unit,
                            (float)Convert.ToDouble(dict[("LOCATION.Y" + i.ToString())]) * dxp_DXP_Schematic_Unit };
                        lineGraph1.EndPoint = new float[] { (float)Convert.ToDouble(dict["LOCATION.X" + (i + 1).ToString()]) * dxp_DXP_Schematic_Unit,
                            (float)Convert.ToDouble(dict["LOCATION.Y" + (i + 1).ToString()]) * dxp_DXP_Schematic_Unit };
                        lineGraph1.LineWidth = Convert.ToInt32(dict[("LINEWIDTH")]);
                        if (record == 26)
                            lineGraph1.LineWidth = Convert.ToInt32(dict[("LINEWIDTH")]) * 2 + 2;
                        owner_index = int.Parse(dict[("COLOR")]);
                        lineGraph1.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                        currentProject.Pages.Last().Parts.Add(lineGraph1);
                    }
                    break;
                case 29:
                    SchJunctionGraph junGraph = new SchJunctionGraph();
                    junGraph.PartType = ("JUNCTION");
                    junGraph.StartPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit,
                            (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit };
                    junGraph.Rotation = 0;
                    junGraph.Mirror = false;
                    owner_index = int.Parse(dict[("COLOR")]);
                    // Here the high byte comes first, the reverse of the other records, so COLOR
                    // 255 gives "#0000ff".
                    junGraph.Color = "#" + String.Format("{0:x2}", (owner_index >> 16) % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", owner_index % 0x100);

                    currentProject.Pages.Last().Parts.Add(junGraph);
                    break;
                // Text at LOCATION with a box to CORNER, both Y values raised by 10 before
                // scaling. Inside a part the points are made relative but, unlike records
                // 4/25/32/33, not mirrored or turned. No colour is set.
                case 28:
                case 209:
                    if (pinnum != 0 || dict.TryGetValue(("OWNERINDEX"), out val) && Convert.ToInt32(val) != 0)
                        break;
                    SchTextGraph text = new SchTextGraph();
                    text.PartType = ("TEXT");
                    val = string.Empty;
                    text.Text = dict[("TEXT")];
                    text.StartPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit,
                        ((float)Convert.ToDouble(dict[("LOCATION.Y")]) + 10) * dxp_DXP_Schematic_Unit };
                    text.EndPoint = new float[] { (float)Convert.ToDouble(dict[("CORNER.X")]) * dxp_DXP_Schematic_Unit,
                        ((float)Convert.ToDouble(dict[("CORNER.Y")]) + 10) * dxp_DXP_Schematic_Unit };

                    if (pinorient != 0)
                    {
                        if (dict.TryGetValue(("OWNERPARTID"), out val))
                        {
                            owner_part = Convert.ToInt32(val);
                        }

                        if (currentProject.Libs.Last().PartIndex != owner_part)
                            break;
                        text.StartPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[0], ((float)Convert.ToDouble(dict[("LOCATION.Y")]) + 10) * dxp_DXP_Schematic_Unit -currentProject.Pages.Last().Parts.Last().StartPoint[1] };
                        text.EndPoint = new float[] { (float)Convert.ToDouble(dict[("CORNER.X")]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[0], ((float)Convert.ToDouble(dict[("CORNER.Y")]) + 10) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[1] };
                        currentProject.Libs.Last().Datas.Add(text);
                    }
                    else
                    {
                        currentProject.Pages.Last().Parts.Add(text);
                    }
                    break;
                // One WIRE segment from LOCATION to CORNER, always added to the page.
                case 37: //DrawNetLine
                    SchLineGraph drawNetLine = new SchLineGraph();
                    drawNetLine.PartType = ("WIRE");
                    drawNetLine.StartPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit, (float)Convert.ToDouble(dict[("LOCATION.Y")]) * dxp_DXP_Schematic_Unit };
                    drawNetLine.EndPoint = new float[] { (float)Convert.ToDouble(dict[("CORNER.X")]) * dxp_DXP_Schematic_Unit,
                        (float)Convert.ToDouble(dict[("CORNER.Y")]) * dxp_DXP_Schematic_Unit };
                    drawNetLine.LineWidth = Convert.ToInt32(dict[("LINEWIDTH")]);
                    owner_index = int.Parse(dict[("COLOR")]);
                    drawNetLine.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);

                    currentProject.Pages.Last().Parts.Add(drawNetLine);
                    break;
                case 31:
                    val = string.Empty;
                    dict.TryGetValue(("WIDTH"), out val);
                    currentProject.Pages.Last().PageSize.Width = (float)Convert.ToDouble(val);
                    val = string.Empty;
                    dict.TryGetValue(("HEIGHT"), out val);
                    currentProject.Pages.Last().PageSize.Height = (float)Convert.ToDouble(val);
                    break;
                // Text at LOCATION with Y raised by 10. Inside a part, the point is made relative,
                // mirrored and turned like the shapes. Only the point moves; the text's own
                // Rotation stays as read from ORIENTATION.
                case 4:
                case 25:
                case 32:
                case 33: //text
                    if (pinnum != 0 || dict.TryGetValue(("OWNERINDEX"), out val) && Convert.ToInt32(val) != 0)
                        break;

                    SchTextGraph tg = new SchTextGraph();
                    tg.PartType = ("TEXT");

                    val = string.Empty;
                    if (dict.TryGetValue(("ORIENTATION"), out val))
                    {
                        if (val.Length > 0)
                        {
                            tg.Rotation = Convert.ToInt32(val) * 90;
                        }
                    }
                    if (tg.Rotation == 90)
                        tg.Rotation = 270;
                    else if (tg.Rotation == 270)
                        tg.Rotation = 90;

                    tg.Text = dict[("TEXT")];
                    tg.StartPoint = new float[] { (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit,
                        ((float)Convert.ToDouble(dict[("LOCATION.Y")]) + 10) * dxp_DXP_Schematic_Unit };
                    owner_index = int.Parse(dict[("COLOR")]);
                    tg.Color = "#" + String.Format("{0:x2}", owner_index % 0x100) + String.Format("{0:x2}", (owner_index >> 8) % 0x100) + String.Format("{0:x2}", (owner_index >> 16) % 0x100);
                    if (pinorient != 0)
                    {
                        if (dict.TryGetValue(("OWNERPARTID"), out val))
                        {
                            owner_part = Convert.ToInt32(val);
                        }

                        if (currentProject.Libs.Last().PartIndex != owner_part)
                            break;
                        tg.StartPoint = new float[] {
                        (float)Convert.ToDouble(dict[("LOCATION.X")]) * dxp_DXP_Schematic_Unit - currentProject.Pages.Last().Parts.Last().StartPoint[0],
                        ((float)Convert.ToDouble(dict[("LOCATION.Y")]) + 10f)* dxp_DXP_Schematic_Unit- currentProject.Pages.Last().Parts.Last().StartPoint[1]};
                        if (currentProject.Pages.Last().Parts.Last().Mirror)
                        {
                            tg.StartPoint[0] = -tg.StartPoint[0];
                        }

                        switch (currentProject.Pages.Last().Parts.Last().Rotation)
                        {
                            case 90:
                                tg.StartPoint = new float[] { -tg.StartPoint[1], tg.StartPoint[0] };
                                break;
                            case 180:
                                tg.StartPoint = new float[] { -tg.StartPoint[0], -tg.StartPoint[1] };
                                break;
                            case 270:
                                tg.StartPoint = new float[] { tg.StartPoint[1], -tg.StartPoint[0] };
                                break;
                        }
                        currentProject.Libs.Last().Datas.Add(tg);
                        break;
                    }
                    else
                    {
                        currentProject.Pages.Last().Parts.Add(tg);
                    }
                    break;
                // Designator text for the last page part when NAME is "PARTDESIGNATOR".
                // ParseRecord upper-cases values, so the file's case does not matter.
                case 34:
                    val = string.Empty;
                    dict.TryGetValue(("NAME"), out val);
                    if (val == "PARTDESIGNATOR")
                    {
                        val = string.Empty;
                        dict.TryGetValue(("TEXT"), out val);
                        // The cast throws InvalidCastException when the last page item is not a
                        // part. If no library has that PartSource, Find returns null and the next
                        // line throws NullReferenceException.
                        SchPartData tgp3 = (SchPartData)currentProject.Pages.Last().Parts.Last();
                        tgp3.Propertys.Reference = val;
                        tgp3.Propertys.Part_Reference = val;
                        // The prefix is set on the shared symbol, so each placement of it
                        // overwrites the prefix with its own designator's: "R12" gives "R".
                        currentProject.Libs.Find(l => l.PartSource == tgp3.Propertys.PartSource).PartPrefix = GetTextPrefix(val);

                        if (partbylett <= 2)
                            break;

                        // The letter comes from PartIndex: 1 gives 'A' and 2 gives 'B', while 0
                        // gives '@'. So "U3" with PartIndex 2 becomes "U3B". Reference keeps the
                        // plain text.
                        tgp3.Propertys.Part_Reference += ((char)('A' + (tgp3.Propertys.PartIndex-1))).ToString();
                    }
                    break;
                // Parameters of the last page part. PARTDESIGNATOR replaces Part_Reference
                // outright, with no part letter. PARTTYPE sets Value. PARTUNIQUEID sets the page
                // number.
                case 41:
                    string paramTg = string.Empty;
                    dict.TryGetValue(("NAME"), out paramTg);
                    string valueTg = string.Empty;
                    dict.TryGetValue(("TEXT"), out valueTg);
                    if (paramTg == "PARTDESIGNATOR")
                    {
                        SchPartData tgp = (SchPartData)currentProject.Pages.Last().Parts.Last();
                        tgp.Propertys.Part_Reference = valueTg;
                        break;
                    } else if (paramTg == "PARTTYPE")
                    {
                        SchPartData tgp = (SchPartData)currentProject.Pages.Last().Parts.Last();
                        tgp.Propertys.Value = valueTg;
                        break;
                    }
                    else if (paramTg == "PARTUNIQUEID")
                    {
                        // A value that starts with a digit must be all digits: "12" gives page 12,
                        // while "12AB" makes Convert.ToInt32 throw FormatException. Any other
                        // value numbers the page by the count of pages so far. An empty or missing
                        // TEXT makes valueTg[0] throw.
                        if (char.IsDigit(valueTg[0]))
                        {
                            currentProject.Pages.Last().PageNumber = Convert.ToInt32(valueTg);
                            break;
                        }
                        else
                        {
                            currentProject.Pages.Last().PageNumber = currentProject.Pages.Count;
                            break;
                        }
                    }

                    break;
                // Closes the open part by clearing pinorient and pinnum. For a mirrored part, the
                // rotation is then swapped 90↔270. Its children were read with the unswapped
                // value, so the stored rotation differs from the one used to build its symbol.
                case 44:
                    pinorient = 0;
                    pinnum = 0;
                    // Parts.Last() must still be the part from record 1. A label, wire or junction
                    // added to the page in between would be changed instead.
                    if (currentProject.Pages.Last().Parts.Last().Mirror)
                    {
                        if(currentProject.Pages.Last().Parts.Last().Rotation == 90)
                        {
                            currentProject.Pages.Last().Parts.Last().Rotation = 270;
                        }else if (currentProject.Pages.Last().Parts.Last().Rotation == 270)
                        {
                            currentProject.Pages.Last().Parts.Last().Rotation = 90;
                        }
                    }
                    break;
                // Footprint of the last page part, left unchanged when FOOTPRINT is absent. The
                // cast throws when the last page item is not a part.
                case 45:
                    if (!dict.TryGetValue(("FOOTPRINT"), out val))
                        break;
                    ((SchPartData)currentProject.Pages.Last().Parts.Last()).Propertys.PCB_Footprint = val;
                    break;

                // These records are accepted and change nothing.
                case 9:
                case 30:
                case 39://组合线
                case 46:
                case 47:
                case 48:
                    break;

                // Records handled by no case above, whether listed here or unknown, are logged as
                // "PARM <n>err" and otherwise ignored.
                case 19:
                case 20:
                case 21: //ARC
                case 22:
                case 23:
                case 24:
                case 35:
                case 36:
                case 38:
                case 40:
                case 42:
                case 43:
                default:
                    Console.WriteLine("PARM " + record.ToString() + "err");
                    break;

            }

            return currentProject;
        }

            /// <summary>
            /// Walks the FileHeader stream: one header record, then that many further records, each
            /// decoded, parsed and handed to ReadData in file order. Prefixes are read with
            /// DsnGlobal.ReadLength. Their low 24 bits are the length, and a record is read only
            /// when the top byte is zero.
            /// </summary>
            static SchProject ReadSymData(SchProject currentProject, byte[] data)
        {
            uint lineIndex = 0;
            // Only the low 24 bits count, so a prefix value of 0x00000010 means 16 bytes follow.
            uint lgh = DsnGlobal.ReadLength(data, lineIndex, 4) & 0xFFFFFF;

            lineIndex += 4;
            // The header alone is decoded as UTF-8. Its last stored byte is left out of the text,
            // and lineIndex then moves past all lgh bytes.
            string attibute = System.Text.Encoding.UTF8.GetString(data, (int)lineIndex, (int)lgh - 1);
            lineIndex += lgh;

            // The header goes through ParseRecord but never through ReadData, so it creates
            // nothing in the project.
            Dictionary<string, string> subzDict = ParseRecord(attibute);
            string number;

            // A schematic's header gives the number of records as WEIGHT.
            if (!subzDict.TryGetValue(("RECORD"), out number) && !subzDict.TryGetValue(("WEIGHT"), out number))
                return currentProject;

            // The header record's RECORD (or WEIGHT) value is taken as the number of records that
            // follow. Each one is read as a 4-byte length prefix plus that many bytes, so a count
            // larger than the data holds runs past the end of the buffer.
            for (int i = 0; i < Convert.ToInt32(number); i++)
            {
                lgh = DsnGlobal.ReadLength(data, lineIndex, 4);
                lineIndex += 4;
                // A nonzero top byte marks a record this loop does not parse. Such a record is
                // skipped by its 24-bit length and still counts toward the total.
                uint header = lgh & 0xFF000000;
                lgh = (lgh) & 0xFFFFFF;

                if (header != 0)
                {
                    Console.WriteLine("data err" + lineIndex.ToString());
                    lineIndex += lgh & 0xFFFFFF;
                    continue;
                }

                // The stored length counts a trailing terminator byte, so lgh - 1 bytes are
                // decoded, as 1252 text (ParseRecord turns its UTF-8 fields back). A length of zero
                // would pass -1 as the count, so every record length must be at least 1.
                string keyValPair = win1252.GetString(data, (int)lineIndex, (int)lgh - 1);
                lineIndex = lineIndex + lgh;

                subzDict = ParseRecord(keyValPair);
                // Records are applied strictly in stream order, which the part context in the
                // static fields depends on.
                currentProject = ReadData(currentProject, subzDict, data, lineIndex);
            }

            return currentProject;
        }

        /// <summary>
        /// Reads one .SchDoc file into inputProj and returns it. Any other path returns inputProj
        /// untouched. A new page named after the file, without its extension, is appended first,
        /// because ReadData writes to Pages.Last(). The stream read is "FileHeader" inside the
        /// compound file.
        /// </summary>
        public static SchProject StreamMyProp(string filepath, SchProject inputProj)
        {
            string fileName = Path.GetFileNameWithoutExtension(filepath);

            //读原理图
            if (!filepath.EndsWith(".SchDoc", StringComparison.OrdinalIgnoreCase)) return inputProj;
            SchPageData page = new SchPageData();
            page.PageName = fileName;

            // The page is added before any record is read, so it stays in the project even if
            // reading later throws.
            inputProj.Pages.Add(page);

            var srm = new OpenMcdf.CompoundFile(filepath);
            var fileStream = srm.RootStorage.GetStream("FileHeader");
            var data = fileStream.GetData();

            if (filepath.EndsWith(".SchDoc", StringComparison.OrdinalIgnoreCase))
                inputProj = ReadSymData(inputProj, data);
            else if (filepath.EndsWith(".SchLib", StringComparison.OrdinalIgnoreCase))
                inputProj = ReadPrj(inputProj, data);

            // Each symbol's box, as the other readers give it: the extent of its shapes.
            foreach (SchPartLibData lib in inputProj.Libs.Where(l => l.BoundingBox.Length == 0))
            {
                // Only StartPoint and EndPoint arrays with at least two values count. SVG path
                // text is not read.
                List<float[]> points = lib.Datas.SelectMany(d => new[] { d.StartPoint, d.EndPoint }).Where(p => p != null && p.Length > 1).ToList();
                // The box is {0, 0, width, height} over those points. X from -10 to 30 and Y from
                // -5 to 15 give {0, 0, 40, 20}, and no points at all give four zeros.
                lib.BoundingBox = points.Count == 0 ? new float[4] : new float[] { 0, 0, points.Max(p => p[0]) - points.Min(p => p[0]), points.Max(p => p[1]) - points.Min(p => p[1]) };
            }
            return inputProj;
        }

        /// <summary>
        /// Only .PcbDoc and .PcbLib paths are opened, with case ignored. Any other path returns
        /// inputProj at once.
        /// </summary>
        public static PcbData StreamDataProp(string filepath, PcbData inputProj)
        {
            if (!filepath.EndsWith(".PcbDoc", StringComparison.OrdinalIgnoreCase) &&
               !filepath.EndsWith(".PcbLib", StringComparison.OrdinalIgnoreCase))
                return inputProj;

            //读pcb文件
            List<string> compoundFilePaths = new List<string>();

            OpenMcdf.CompoundFile cf = new OpenMcdf.CompoundFile(filepath);
            // With recursion off, VisitEntries visits only the root's direct children, and the
            // names of the storages among them are collected.
            cf.RootStorage.VisitEntries(item =>
            {
                if (item.IsStorage)
                {
                    compoundFilePaths.Add(item.Name);
                }
            }, false);

            foreach (var item in compoundFilePaths)
            {
                // TryGetStorage and TryGetStream report a missing name by returning false instead
                // of throwing.
                if (cf.RootStorage.TryGetStorage(item, out OpenMcdf.CFStorage rootStorage))
                {
                    rootStorage.TryGetStream("Data", out OpenMcdf.CFStream fileStream);
                }
            }

            return inputProj;
        }
    }
}
