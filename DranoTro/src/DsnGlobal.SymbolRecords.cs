/*
 * Decodes schematic symbol records from a byte buffer into part libraries on an SchProject. Each
 * parser takes the buffer and an offset and returns the offset where reading should continue, so
 * callers chain them. ParseSymbol and ParseSheetSymbol each append a new SchPartLibData and then
 * call ParseDataUnit for drawing primitives, ParsePin for pins and ReadDisplayProperty for text
 * properties. Those callees add their results to project.Libs.Last(), so the library must be
 * appended before they run. Parse_0x30 handles nested groups by dispatching on type bytes and
 * calling itself, and AdvanceWithin is the bounds-checked skip the readers share.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using DranoTro.Model;

namespace DranoTro
{
    public static partial class DsnGlobal
    {
        /// <summary>
        /// Reads an arc record: a 4-byte length, one skipped 4-byte field, ten 4-byte values and an
        /// embedded block. It appends an SchSvgGraph whose Svg text holds the arc to the newest
        /// library.
        /// </summary>
        static uint Parse_0x2a(byte[] data, uint pos, SchProject project)
        {
            SchSvgGraph graph = null;
            int xa = 0;
            int ya = 0;

            uint length0 = ReadLength(data, pos);
            pos += 4;
            // end is the offset after the length field plus length0 plus four. AdvanceWithin only
            // checks that pos + length0 fits in the array, so end itself can sit up to four bytes
            // beyond it.
            uint end = AdvanceWithin(data, pos, length0) + 4;
            Console.WriteLine("0x2b length=" + length0.ToString());

            // Skips a 4-byte field that is not read.
            pos += 4;
            xa = (int)ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("Startx=" + xa.ToString());
            ya = (int)ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("Starty=" + ya.ToString());
            int xb = (int)ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("RadiusX=" + xb.ToString());
            int yb = (int)ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("RadiusY=" + yb.ToString());
            int startX = (int)ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("startX=" + startX.ToString());
            int startY = (int)ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("startY=" + startY.ToString());
            int endX = (int)ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("endX=" + endX.ToString());
            int endY = (int)ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("endY=" + endY.ToString());

            uint LineStyle = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("LineStyle=" + LineStyle.ToString());
            uint LineWidth = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("LineWidth=" + LineWidth.ToString());

            // Jumps to the record's embedded stream with FindStream, limited by length0. It then
            // skips a 4-byte field and a block whose size is the next 4-byte value; AdvanceWithin
            // throws ArgumentOutOfRangeException if that block would run past the array.
            pos = FindStream(data, pos, length0);
            pos += 4;
            uint tempLength = ReadLength(data, pos);
            pos += 4;
            pos = AdvanceWithin(data, pos, tempLength);

            // Caps the position at end so a long embedded block cannot carry the reader into the
            // next record; a position short of end is left where it is.
            if (pos > end)
            {
                pos = end;
            }
            // Integer division truncates: xa = 10 and xb = 31 give x_center 20. The radius
            // subtracts the smaller value from the larger, so order does not matter: xa = 30, xb =
            // 10 gives radiusX 10.
            int x_center = (int)(xa + xb) / 2;
            int y_center = (int)(ya + yb) / 2;
            int radiusX = xa > xb ? (int)(xa - xb) / 2 : (int)(xb - xa) / 2;
            int radiusY = ya > yb ? (int)(ya - yb) / 2 : (int)(yb - ya) / 2;
            int Mirror = 0;
            // Takes the angles of the start and end points around the center with Atan2 and
            // converts their difference to degrees. With center (0,0), start (-10,1) at about
            // 174.3° and end (-10,-1) at about -174.3°, the gap is about 348.6, so Mirror becomes
            // 1. Start (10,0) and end (0,10) give -90, so Mirror stays 0.
            if (Math.Abs((float)((Math.Atan2(startY - y_center, startX - x_center) - Math.Atan2(endY - y_center, endX - x_center))
                * 180.0f / Math.PI)) > 180.0f)
            {
                Mirror = 1;
            }
            // Enumerable.Last throws InvalidOperationException when Libs is empty, so a symbol
            // parser must have added a library first.
            SchPartLibData lib = project.Libs.Last();
            graph = new SchSvgGraph();
            graph.PartType = "SchSvgGraph";
            graph.StartPoint = new float[] { xa, ya };
            graph.EndPoint = new float[] { xb, yb };
            graph.LineStyle = LineStyle.ToString();
            graph.LineWidth = (int)LineWidth;
            graph.Rotation = 0;
            // The object's Mirror stays false; the value computed above goes only into the Svg
            // text.
            graph.Mirror = false;
            // For start (5,0), radii (10,10), Mirror 0 and end (0,5), the text becomes <ellipse
            // start="5,0" radius="10,10 0 0,5.
            graph.Svg = "<ellipse start=\"" + startX.ToString() + "," + startY.ToString() + "\" radius=\""
                + radiusX.ToString() + "," + radiusY.ToString();
            graph.Svg += " " + Mirror.ToString() + " ";
            graph.Svg += endX.ToString() + "," + endY.ToString();
            lib.Datas.Add(graph);

            return pos;
        }

        /// <summary>
        /// Reads an ellipse record: a 4-byte length, a skipped 4-byte field, two corner points,
        /// line style, line width, fill and hatch. It appends an SchEllipseGraph to the newest
        /// library.
        /// </summary>
        static uint Parse_0x2b(byte[] data, uint pos, SchProject project)
        {
            SchEllipseGraph graph = null;
            uint length0 = ReadLength(data, pos);
            pos += 4;
            uint end = AdvanceWithin(data, pos, length0) + 4;
            Console.WriteLine("0x2c length=" + length0.ToString());

            // Skips a 4-byte field that is not read.
            pos += 4;
            int xa = (int)ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("Startx=" + xa.ToString());
            int ya = (int)ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("Starty=" + ya.ToString());
            int xb = (int)ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("Endx=" + xb.ToString());
            int yb = (int)ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("Endy=" + yb.ToString());
            uint LineStyle = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("LineStyle=" + LineStyle.ToString());
            uint LineWidth = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("LindWidth=" + LineWidth.ToString());
            uint FillStyle = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("FillStyle=" + FillStyle.ToString());
            uint HatchStyle = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("HatchStyle=" + HatchStyle.ToString());

            // Same embedded-stream skip and clamp to end as in Parse_0x2a.
            pos = FindStream(data, pos, length0);
            pos += 4;
            uint tempLength = ReadLength(data, pos);
            pos += 4;
            pos = AdvanceWithin(data, pos, tempLength);
            if (pos > end)
            {
                pos = end;
            }
            graph = new SchEllipseGraph();
            graph.PartType = "SchEllipseGraph";
            graph.StartPoint = new float[] { xa, ya };
            graph.EndPoint = new float[] { xb, yb };
            graph.LineStyle = LineStyle.ToString();
            graph.LineWidth = (int)LineWidth;
            // The radii keep their sign: xa = 10, xb = 30 gives RadiusX 10, but xa = 30, xb = 10
            // gives -10.
            graph.RadiusX = (int)(xb - xa) / 2;
            graph.RadiusY = (int)(yb - ya) / 2;
            graph.FillStyle = FillStyle.ToString();
            graph.HatchStyle = HatchStyle.ToString();
            graph.Rotation = 0;
            graph.Mirror = false;
            SchPartLibData lib = project.Libs.Last();
            lib.Datas.Add(graph);

            return pos;
        }

        /// <summary>
        /// Reads a filled polygon record: a 4-byte length, a skipped field, line style, width, fill
        /// and hatch, a 2-byte point count and the points. It appends an SchSvgGraph with a polygon
        /// Svg string.
        /// </summary>
        static uint Parse_0x2c(byte[] data, uint pos, SchProject project)
        {
            SchSvgGraph graph = null;
            string svg_string = string.Empty;

            uint length0 = ReadLength(data, pos);
            pos += 4;
            uint end = AdvanceWithin(data, pos, length0) + 4;
            Console.WriteLine("0x2d length=" + length0.ToString());
            pos += 4;
            uint LineStyle = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("LineStyle=" + LineStyle.ToString());
            uint LineWidth = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("LineWidth=" + LineWidth.ToString());
            uint FillStyle = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("FillStyle=" + FillStyle.ToString());
            uint HatchStyle = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("HatchStyle=" + HatchStyle.ToString());
            // The point count is a 2-byte field, so at most 65535 points follow, each taking four
            // bytes.
            uint point_count = ReadLength(data, pos, 2);
            pos += 2;
            Console.WriteLine("point_count" + point_count.ToString());
            SchPartLibData lib = project.Libs.Last();
            graph = new SchSvgGraph();

            int point_x = 0;
            int point_y = 0;
            for (int i = 0; i < point_count; i++)
            {
                // Each point is stored y first, then x, two bytes each. They are cast straight to
                // int, unlike the (short) cast in ReadDisplayProperty, so no 16-bit sign extension
                // happens here.
                point_y = (int)ReadLength(data, pos, 2);
                pos += 2;
                Console.WriteLine("y" + point_y.ToString());
                point_x = (int)ReadLength(data, pos, 2);
                pos += 2;
                Console.WriteLine("x" + point_x.ToString());
                // Points are written as ",x,y" and separated by one space: (1,2) then (3,4) gives
                // ",1,2 ,3,4".
                if (i != 0)
                {
                    svg_string += " ";
                }
                svg_string += "," + point_x.ToString() + ",";
                svg_string += point_y.ToString();
            }
            pos = FindStream(data, pos, length0);
            pos += 4;
            uint tempLength = ReadLength(data, pos);
            pos += 4;
            pos = AdvanceWithin(data, pos, tempLength);
            if (pos > end)
            {
                pos = end;
            }
            // The graph is added before its properties are set; the later assignments act on the
            // same object held in lib.Datas.
            lib.Datas.Add(graph);

            graph.PartType = "SchSvgGraph";
            graph.LineStyle = LineStyle.ToString();
            graph.LineWidth = (int)LineWidth;
            graph.FillStyle = FillStyle.ToString();
            graph.HatchStyle = HatchStyle.ToString();
            graph.Rotation = 0;
            graph.Mirror = false;
            // With the two points above, Svg becomes <polygon points=",1,2 ,3,4" />.
            graph.Svg = "<polygon points=\"" + svg_string + "\" />";

            return pos;
        }

        /// <summary>
        /// Reads an unfilled polyline record. Its layout matches Parse_0x2c but has no fill or
        /// hatch fields, and its points go into an SchSvgGraph whose Svg starts with &lt;polyline.
        /// </summary>
        static uint Parse_0x2d(byte[] data, uint pos, SchProject project)
        {
            SchSvgGraph graph = null;
            string svg_string = string.Empty;

            uint length0 = ReadLength(data, pos);
            pos += 4;
            uint end = AdvanceWithin(data, pos, length0) + 4;
            Console.WriteLine("0x2e length=" + length0.ToString());
            pos += 4;
            uint LineStyle = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("LineStyle=" + LineStyle.ToString());
            uint LineWidth = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("LineWidth=" + LineWidth.ToString());
            uint point_count = ReadLength(data, pos, 2);
            pos += 2;
            Console.WriteLine("point_count" + point_count.ToString());
            SchPartLibData lib = project.Libs.Last();
            graph = new SchSvgGraph();
            // Added at once; the properties and Svg set after the loop still reach the stored
            // object.
            lib.Datas.Add(graph);
            int point_x = 0;
            int point_y = 0;
            for (int i = 0; i < point_count; i++)
            {
                point_y = (int)ReadLength(data, pos, 2);
                pos += 2;
                Console.WriteLine("y" + point_y.ToString());
                point_x = (int)ReadLength(data, pos, 2);
                pos += 2;
                Console.WriteLine("x" + point_x.ToString());
                if (i != 0)
                {
                    svg_string += " ";
                }

                svg_string += "," + point_x.ToString() + ",";
                svg_string += point_y.ToString();
            }
            pos = FindStream(data, pos, length0);
            pos += 4;
            uint tempLength = ReadLength(data, pos);
            pos += 4;
            pos = AdvanceWithin(data, pos, tempLength);
            if (pos > end)
            {
                pos = end;
            }
            graph.PartType = "SchSvgGraph";
            graph.LineStyle = LineStyle.ToString();
            graph.LineWidth = (int)LineWidth;
            graph.Rotation = 0;
            graph.Mirror = false;
            // The point text follows the same ",x,y" format with spaces between points as in
            // Parse_0x2c.
            graph.Svg = "<polyline points=\"" + svg_string;
            return pos;
        }

        /// <summary>
        /// Reads a point-list record, dispatched for type byte 87 (0x57). Its header matches
        /// Parse_0x2d, and a graph is appended only when at least one point was read.
        /// </summary>
        static uint Parse_0x57(byte[] data, uint pos, SchProject project)
        {
            SchSvgGraph graph = null;
            string svg_string = string.Empty;
            int point_x;
            int point_y;

            uint length0 = ReadLength(data, pos);
            pos += 4;
            uint end = AdvanceWithin(data, pos, length0) + 4;
            Console.WriteLine("0x2f length=" + length0.ToString());
            pos += 4;
            uint LineStyle = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("LineStyle=" + LineStyle.ToString());
            uint LineWidth = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("LineWidth=" + LineWidth.ToString());
            uint point_count = ReadLength(data, pos, 2);
            pos += 2;
            Console.WriteLine("Points" + point_count.ToString());
            point_x = 0;
            point_y = 0;
            graph = new SchSvgGraph();
            SchPartLibData lib = project.Libs.Last();

            for (int i = 0; i < point_count; i++)
            {
                point_y = (int)ReadLength(data, pos, 2);
                pos += 2;
                Console.WriteLine("y" + point_y.ToString());
                point_x = (int)ReadLength(data, pos, 2);
                pos += 2;
                Console.WriteLine("x" + point_x.ToString());
                // A space goes only before points whose index leaves remainder 1 when divided by
                // three (1, 4, 7, …). Points (1,2), (3,4), (5,6) give ",1,2 ,3,4,5,6".
                if (i % 3 == 1)
                {
                    svg_string += " ";
                }
                svg_string += "," + point_x.ToString() + ",";
                svg_string += point_y.ToString();
            }
            pos = FindStream(data, pos, length0);
            pos += 4;
            uint tempLength = ReadLength(data, pos);
            pos += 4;
            pos = AdvanceWithin(data, pos, tempLength);
            if (pos > end)
            {
                pos = end;
            }

            graph.PartType = "SchSvgGraph";
            graph.LineStyle = LineStyle.ToString();
            graph.LineWidth = (int)LineWidth;
            // StartPoint holds the last point read, or (0,0) when the count is zero.
            graph.StartPoint = new float[] { point_x, point_y };
            graph.Svg = "<polygon points=\"" + svg_string;
            // A record with zero points is still consumed but adds nothing to the library.
            if (point_count > 0)
            {
                lib.Datas.Add(graph);
            }

            return pos;
        }

        /// <summary>
        /// Reads a record with three coordinate pairs, fill and hatch only to move past it. It
        /// creates nothing and does not touch project.
        /// </summary>
        static uint Parse_0x2f(byte[] data, uint pos, SchProject project)
        {
            uint length0 = ReadLength(data, pos);
            pos += 4;
            uint end = AdvanceWithin(data, pos, length0) + 4;
            Console.WriteLine("0x30 length=" + length0);
            pos += 4;
            int xc = (int)ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("x=" + xc);
            int yc = (int)ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("y=" + yc);
            int xb = (int)ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("Endx=" + xb);
            int yb = (int)ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("Endy=" + yb);
            int xa = (int)ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("Startx=" + xa);
            int ya = (int)ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("Starty=" + ya);
            uint FillStyle = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("FillStyle=" + FillStyle);
            uint HatchStyle = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("HatchStyle=" + HatchStyle);
            // The skip length is read right after the hatch field. The same value then bounds the
            // FindStream search, where the other primitives pass the record length.
            uint tempLength = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("tempLength=" + tempLength);
            pos = AdvanceWithin(data, pos, tempLength);

            pos = FindStream(data, pos, tempLength);
            pos += 4;
            tempLength = ReadLength(data, pos);
            pos += 4;
            pos = AdvanceWithin(data, pos, tempLength);
            if (pos > end)
            {
                pos = end;
            }
            return pos;
        }

        /// <summary>
        /// Reads a group: a header and an embedded stream, then a 2-byte origin, a 2-byte child
        /// count, each child dispatched by type, and a trailing name. Children add their graphs to
        /// the newest library, just like top-level primitives.
        /// </summary>
        static uint Parse_0x30(byte[] data, uint pos, SchProject project)
        {
            // A group can hold groups, so this throws InsufficientExecutionStackException on very
            // deep nesting before the stack runs out.
            RuntimeHelpers.EnsureSufficientExecutionStack();
            uint tempLength = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("group length=" + tempLength.ToString());
            pos += 4;
            pos = FindStream(data, pos, tempLength);
            pos += 4;
            tempLength = ReadLength(data, pos);
            pos += 4;
            pos = AdvanceWithin(data, pos, tempLength);

            // group_x and group_y are only logged; the children keep their own coordinates.
            int group_x = (int)ReadLength(data, pos, 2);
            pos += 2;
            Console.WriteLine("x=" + group_x.ToString());
            int group_y = (int)ReadLength(data, pos, 2);
            pos += 2;
            Console.WriteLine("y=" + group_y.ToString());
            uint count = ReadLength(data, pos, 2);
            pos += 2;
            Console.WriteLine("count=" + count.ToString());
            for (int i = 0; i < count; i++)
            {
                // A child header is the type byte plus two more skipped bytes, one byte more than
                // ParseDataUnit skips for a top-level unit.
                byte type = data[pos];
                pos++;
                pos++;
                pos++;
                switch (type)
                {
                    case 0x28:
                        {
                            pos = Parse_0x28(data, pos, project);
                            break;
                        }
                    case 0x29:
                        {
                            pos = Parse_0x29(data, pos, project);
                            break;
                        }
                    case 0x2a:
                        {
                            pos = Parse_0x2a(data, pos, project);
                            break;
                        }
                    case 0x2b:
                        {
                            pos = Parse_0x2b(data, pos, project);
                            break;
                        }
                    case 0x2c:
                        {
                            pos = Parse_0x2c(data, pos, project);
                            break;
                        }
                    case 0x2d:
                        {
                            pos = Parse_0x2d(data, pos, project);
                            break;
                        }
                    case 0x2e:
                        {
                            pos = Parse_0x2e(data, pos, project);
                            break;
                        }
                    case 0x2f:
                        {
                            pos = Parse_0x2f(data, pos, project);
                            break;
                        }
                    case 0x30:
                        {
                            pos = Parse_0x30(data, pos, project);
                            break;
                        }
                    case 87:
                        {
                            pos = Parse_0x57(data, pos, project);
                            break;
                        }
                    default:
                        {
                            // An unknown child is skipped by its 4-byte length, that many bytes,
                            // and four trailing bytes.
                            tempLength = ReadLength(data, pos);
                            pos += 4;
                            pos = AdvanceWithin(data, pos, tempLength);
                            pos += 4;
                            break;
                        }
                }
            }
            // The group name has a 2-byte length prefix and is followed by one skipped byte.
            // Encoding.Default depends on the runtime, so non-ASCII names can decode differently
            // across platforms.
            tempLength = ReadLength(data, pos, 2);
            pos += 2;
            string name = System.Text.Encoding.Default.GetString(data, (int)pos, (int)tempLength);
            pos += tempLength;
            Console.WriteLine("name=" + name);
            pos++;
            return pos;
        }

        /// <summary>
        /// Reads one top-level drawing primitive. Only type bytes 0x28 to 0x30 and 87 are accepted.
        /// </summary>
        static uint ParseDataUnit(byte[] data, uint pos, SchProject project)
        {
            // Any other byte returns the position unchanged, so a caller looping over units sees
            // the same byte again on every remaining pass.
            if (data[pos] != 87 && (data[pos] > 0x30 || data[pos] < 0x28))
            {
                return pos;
            }
            // The unit header is two bytes: the type and one skipped byte.
            byte type = data[pos];
            pos++;
            pos++;
            uint tempLength = 0;
            switch (type)
            {
                case 0x28:
                    {
                        pos = Parse_0x28(data, pos, project);
                        break;
                    }
                case 0x29:
                    {
                        pos = Parse_0x29(data, pos, project);
                        break;
                    }
                case 0x2a:
                    {
                        pos = Parse_0x2a(data, pos, project);
                        break;
                    }
                case 0x2b:
                    {
                        pos = Parse_0x2b(data, pos, project);
                        break;
                    }
                case 0x2c:
                    {
                        pos = Parse_0x2c(data, pos, project);
                        break;
                    }
                case 0x2d:
                    {
                        pos = Parse_0x2d(data, pos, project);
                        break;
                    }
                case 0x2e:
                    {
                        pos = Parse_0x2e(data, pos, project);
                        break;
                    }
                case 0x2f:
                    {
                        pos = Parse_0x2f(data, pos, project);
                        break;
                    }
                case 0x30:
                    {
                        pos = Parse_0x30(data, pos, project);
                        break;
                    }
                case 87:
                    {
                        pos = Parse_0x57(data, pos, project);
                        break;
                    }
                default:
                    {
                        tempLength = ReadLength(data, pos);
                        pos += 4;
                        pos = AdvanceWithin(data, pos, tempLength);
                        break;
                    }

            }
            return pos;
        }

        /// <summary>
        /// Reads a text property record tagged 39 (0x27) and returns the position after it without
        /// storing anything. Any other byte returns the position unchanged.
        /// </summary>
        static uint ReadDisplayProperty(byte[] data, uint pos, SchProject project)
        {
            if (data[pos] != 39)
            {
                return pos;
            }
            pos++;
            uint m_dwLength = ReadLength(data, pos); pos += 4;
            Console.WriteLine("0x27:m_dwLength=" + m_dwLength.ToString());
            // The embedded-stream search is limited by this record's own length.
            pos = FindStream(data, pos, m_dwLength);
            pos += 4;
            uint tempLength = ReadLength(data, pos);
            pos += 4;
            pos = AdvanceWithin(data, pos, tempLength);
            // A second 4-byte value is only logged; it does not set how far the reader moves.
            tempLength = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("tempLength=" + tempLength.ToString());
            // The (short) cast sign-extends, so a raw 16-bit 0xFFFE becomes -2.
            int text_x = (short)ReadLength(data, pos, 2); pos += 2;
            Console.WriteLine("m_text_x=" + text_x.ToString());
            int text_y = (short)ReadLength(data, pos, 2); pos += 2;
            Console.WriteLine("m_text_y=" + text_y.ToString());
            uint font_style = data[pos++];
            Console.WriteLine("font_style=" + font_style.ToString());
            uint rotation = data[pos++];
            Console.WriteLine("rotation=" + rotation.ToString());
            uint tempChar = data[pos++];
            Console.WriteLine("m_tempChar=" + tempChar.ToString());
            // Skips three trailing bytes. After the second length field this record always takes
            // 10 bytes: 2 + 2 + 1 + 1 + 1 + 1 + 2.
            pos++;
            pos += 2;
            return pos;
        }

        /// <summary>
        /// Reads one pin and appends an SchLibPinGraph to the newest library, then reads as many
        /// display properties as its header count gives.
        /// </summary>
        static uint ParsePin(byte[] data, uint pos, SchProject project)
        {
            // The condition reduces to the byte being zero. A zero byte is an empty slot that
            // takes one byte; any other byte, 26 or not, is parsed as a pin.
            if (data[pos] != 26 && data[pos] == 0)
            {
                pos++;
                return pos;
            }
            pos++;

            uint m_dwLength = ReadLength(data, pos); pos += 4;
            Console.WriteLine("m_dwLength=" + m_dwLength);
            // Skips a 4-byte field after the length.
            pos += 4;
            pos = FindStream(data, pos, m_dwLength);
            pos += 4;
            uint tempLength = ReadLength(data, pos);
            pos += 4;
            pos = AdvanceWithin(data, pos, tempLength);

            // The pin name has a 2-byte length prefix and is followed by one skipped byte.
            int m_length = (int)ReadLength(data, pos, 2); pos += 2;
            Console.WriteLine("m_length=" + m_length);
            string text = System.Text.Encoding.Default.GetString(data, (int)pos, m_length);
            pos += (uint)m_length;
            Console.WriteLine("pin_name=" + text);
            pos++;
            // Four 4-byte coordinates follow. (pin_x, pin_y) becomes EndPoint and (x1, y1) becomes
            // StartPoint.
            int pin_x = (int)ReadLength(data, pos); pos += 4;
            Console.WriteLine("pin_x " + pin_x.ToString());
            int pin_y = (int)ReadLength(data, pos); pos += 4;
            Console.WriteLine("pin_y " + pin_y.ToString());
            int x1 = (int)ReadLength(data, pos); pos += 4;
            Console.WriteLine("x1 " + x1.ToString());
            int y1 = (int)ReadLength(data, pos); pos += 4;
            Console.WriteLine("y1 " + y1.ToString());
            // Skips two bytes before the 2-byte flag word.
            pos += 2;
            uint nameAndInside = ReadLength(data, pos, 2);
            pos += 2;
            Console.WriteLine("nameAndInside " + nameAndInside.ToString());
            uint m_color = ReadLength(data, pos); pos += 4;
            Console.WriteLine("m_color " + m_color.ToString());
            // Skips four bytes, then reads the 2-byte count of display properties that follow the
            // pin.
            pos += 4;
            uint tempHeaderLength = ReadLength(data, pos, 2);
            pos += 2;

            // The base text comes from GetPinTypeString using m_color. Bit 0 picks "_up" or
            // "_down", and bits 1 and 2 add suffixes: flags 5 give base + "_up_noelec", and flags
            // 2 give base + "_down_nbattoue".
            string pinName = GetPinTypeString(m_color);

            if ((nameAndInside & 0x01) != 0)
            {
                pinName += "_up";
            }
            else
            {
                pinName += "_down";
            }
            if ((nameAndInside & 0x02) != 0)
            {
                pinName += "_nbattoue";
            }
            if ((nameAndInside & 0x04) != 0)
            {
                pinName += "_noelec";
            }

            SchPartLibData lib = project.Libs.Last();
            SchLibPinGraph pin = new SchLibPinGraph();
            pin.PartType = "Pin";
            pin.PinName = text;
            pin.PinType = pinName;
            pin.StartPoint = new float[] { x1, y1 };
            pin.EndPoint = new float[] { pin_x, pin_y };

            // Rotation comes from where (pin_x, pin_y) lies relative to (x1, y1). With (x1, y1) =
            // (0,0): (10,0) gives 180, (0,10) gives 90, (0,-10) gives 270, and (-10,0) or any
            // diagonal leaves 0.
            pin.Rotation = 0;
            if (pin_x > x1 && pin_y == y1)
            {
                pin.Rotation = 180;
            }
            else if (pin_x == x1 && pin_y > y1)
            {
                pin.Rotation = 90;
            }
            else if (pin_x == x1 && pin_y < y1)
            {
                pin.Rotation = 270;
            }
            pin.Mirror = false;

            lib.Datas.Add(pin);
            // The display properties are read after the pin is stored and do not change it.
            for (int i = 0; (long)i < tempHeaderLength; i++)
            {
                pos = ReadDisplayProperty(data, pos, project);
            }
            return pos;
        }

        /// <summary>
        /// Reads a symbol record tagged 24 (0x18). It creates and appends a library of type "bas",
        /// then fills it with primitives, pins, a bounding box, visibility flags, prefix and value.
        /// Any other byte returns the position unchanged.
        /// </summary>
        static uint ParseSymbol(byte[] data, uint pos, SchProject project)
        {
            if (data[pos] != 24)
            {
                return pos;
            }
            pos++;
            uint tempLength = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("0x0018 templength=" + tempLength.ToString());
            pos += 4;
            pos = FindStream(data, pos, tempLength);
            pos += 4;
            tempLength = ReadLength(data, pos);
            pos += 4;
            pos = AdvanceWithin(data, pos, tempLength);

            tempLength = ReadLength(data, pos, 2);
            pos += 2;
            string fullPackageName = System.Text.Encoding.Default.GetString(data, (int)pos, (int)tempLength);
            pos += tempLength;
            Console.WriteLine("package=" + fullPackageName);
            pos++;

            // A fresh library is appended on each call, before any child parser runs, so their
            // Libs.Last() calls target it.
            SchPartLibData lib = null;
            if (lib == null)
            {
                lib = new SchPartLibData();
                // Each "_PACKAGE" occurrence is removed: "RES_PACKAGE" becomes "RES".
                lib.PackageName = fullPackageName.Replace("_PACKAGE", string.Empty);
                lib.PartIndex = 0;
                lib.Type = "bas";
                project.Libs.Add(lib);

            }

            tempLength = ReadLength(data, pos, 2);
            pos += 2;
            var part = System.Text.Encoding.Default.GetString(data, (int)pos, (int)tempLength);
            pos += tempLength;
            Console.WriteLine("part=" + part);
            lib.PartSource = part;
            pos++;
            // Reads a 4-byte value and discards it.
            ReadLength(data, pos);
            pos += 4;
            // 2-byte count of drawing primitives; each goes through ParseDataUnit.
            ushort number = (ushort)ReadLength(data, pos, 2);
            pos += 2;

            for (int x = 0; x < number; x++)
            {
                pos = ParseDataUnit(data, pos, project);
            }
            // Skips four bytes between the primitives and the symbol size.
            pos += 4;

            int width = (int)ReadLength(data, pos, 2);
            pos += 2;
            Console.WriteLine("width " + width.ToString());
            int height = (int)ReadLength(data, pos, 2);
            pos += 2;
            Console.WriteLine("height " + height.ToString());

            // 2-byte pin count. The bounding box runs from the origin to the 2-byte width and
            // height just read.
            ushort numParts = (ushort)ReadLength(data, pos, 2);
            lib.BoundingBox = new float[] { 0, 0, width, height };
            pos += 2;
            for (int x = 0; x < numParts; x++)
            {
                pos = ParsePin(data, pos, project);
            }
            // ValueVisable is true only when more than one display property follows the pins.
            number = (ushort)ReadLength(data, pos, 2);
            pos += 2;
            for (int x = 0; x < number; x++)
            {
                pos = ReadDisplayProperty(data, pos, project);
            }
            if (number > 1)
            {
                lib.ValueVisable = true;
            }
            else
            {
                lib.ValueVisable = false;
            }
            // Four strings follow, each with a 2-byte length, the text and one skipped byte. Only
            // the third and fourth are stored.
            tempLength = ReadLength(data, pos, 2);
            pos += 2;
            string _a_string = System.Text.Encoding.Default.GetString(data, (int)pos, (int)tempLength);
            pos += tempLength;
            pos++;
            Console.WriteLine("a_string " + _a_string);

            tempLength = ReadLength(data, pos, 2);
            pos += 2;
            string other_str = System.Text.Encoding.Default.GetString(data, (int)pos, (int)tempLength);
            pos += tempLength;
            pos++;
            Console.WriteLine("other_str " + other_str);

            tempLength = ReadLength(data, pos, 2);
            pos += 2;
            string prefex_str = System.Text.Encoding.Default.GetString(data, (int)pos, (int)tempLength);
            pos += tempLength;
            pos++;
            Console.WriteLine("prefex_str " + prefex_str);

            tempLength = ReadLength(data, pos, 2);
            pos += 2;
            string value_str = System.Text.Encoding.Default.GetString(data, (int)pos, (int)tempLength);
            pos += tempLength;
            pos++;
            Console.WriteLine("value_str " + value_str);

            // Only the low three bits of the flag byte are kept. Bit 0 set means pin names are
            // shown, and bit 2 clear means pin numbers are shown; bit 1 is not used. Byte 0x05
            // shows names and hides numbers.
            uint flags = data[pos++] & 7u;
            uint m_drawName = (flags & 1);
            if (m_drawName == 1)
            {
                Console.WriteLine("draw in black color");
            }
            uint m_drawNumbers = (flags & 4) >> 2;
            if (m_drawNumbers == 0)
            {
                Console.WriteLine("draw in black color");
            }
            // Skips one more byte after the flags.
            pos++;

            lib.PartPrefix = prefex_str;
            lib.Value = value_str;
            lib.PinNumberVisable = m_drawNumbers == 0;
            lib.PinNameVisable = (m_drawName == 1);

            lib.Value = "Value";
            return pos;
        }

        /// <summary>
        /// Reads a sheet-symbol record tagged 0x21. It differs from ParseSymbol in its library type
        /// "sym" and a 4-byte label. It has no trailing strings or flag byte, and its Value is the
        /// unmodified package name.
        /// </summary>
        static uint ParseSheetSymbol(byte[] data, uint pos, SchProject project)
        {
            if (data[pos] != 0x21)
            {
                return pos;
            }
            pos++;
            uint tempLength = ReadLength(data, pos);
            pos += 4;
            Console.WriteLine("0x21 templength=" + tempLength.ToString());
            pos += 4;
            pos = FindStream(data, pos, tempLength);
            pos += 4;
            tempLength = ReadLength(data, pos);
            pos += 4;
            pos = AdvanceWithin(data, pos, tempLength);

            tempLength = ReadLength(data, pos, 2);
            pos += 2;
            string fullPackageName = System.Text.Encoding.Default.GetString(data, (int)pos, (int)tempLength);
            pos += tempLength;
            Console.WriteLine("package=" + fullPackageName);
            pos++;
            tempLength = ReadLength(data, pos, 2);
            pos += 2;
            string part = System.Text.Encoding.Default.GetString(data, (int)pos, (int)tempLength);
            pos += tempLength;
            Console.WriteLine("part=" + part);
            pos++;
            // The 4-byte label is only logged.
            uint lable = ReadLength(data, pos);
            Console.WriteLine("m_label=" + lable);
            pos += 4;
            // The library is appended after the label is read but before any primitive or pin,
            // which rely on Libs.Last().
            SchPartLibData lib = null;
            if (lib == null)
            {
                lib = new SchPartLibData();
                lib.PackageName = fullPackageName.Replace("_PACKAGE", string.Empty);
                lib.Type = "sym";
                lib.PartIndex = 0;
                project.Libs.Add(lib);

            }

            lib.PartSource = part;

            ushort number = (ushort)ReadLength(data, pos, 2);
            pos += 2;
            for (int x = 0; x < number; x++)
            {
                pos = ParseDataUnit(data, pos, project);
            }
            // Skips four bytes between the primitives and the 2-byte width and height.
            pos += 4;
            uint width = ReadLength(data, pos, 2);
            pos += 2;
            Console.WriteLine("width " + width.ToString());
            uint height = ReadLength(data, pos, 2);
            pos += 2;
            Console.WriteLine("height " + height.ToString());
            uint numPart = ReadLength(data, pos, 2);

            lib.BoundingBox = new float[] { 0, 0, width, height };
            pos += 2;
            for (int x = 0; x < numPart; x++)
            {
                pos = ParsePin(data, pos, project);
            }
            number = (ushort)ReadLength(data, pos, 2);
            pos += 2;
            for (int x = 0; x < number; x++)
            {
                pos = ReadDisplayProperty(data, pos, project);
            }
            if (number > 1)
            {
                lib.ValueVisable = true;
            }
            else
            {
                lib.ValueVisable = false;
            }
            // Unlike PackageName, Value keeps any "_PACKAGE" text.
            lib.Value = fullPackageName;
            return pos;
        }

        /// <summary>
        /// Returns pos + length after checking that the whole span lies inside data. Otherwise it
        /// throws ArgumentOutOfRangeException, so a bad length field stops parsing instead of
        /// moving the offset past the buffer.
        /// </summary>
        private static uint AdvanceWithin(byte[] data, uint pos, uint length)
        {
            // Testing pos first keeps data.Length - pos from wrapping below zero. With a 100-byte
            // array and pos 90, length 10 returns 100, length 11 throws, and pos 101 throws on the
            // first test.
            if (pos > (uint)data.Length || length > (uint)data.Length - pos)
            {
                throw new ArgumentOutOfRangeException(nameof(length));
            }
            return pos + length;
        }


    }
}
