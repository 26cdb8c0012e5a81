/*
 * Parses schematic records out of a raw byte buffer and turns some of them into model objects on
 * the project. Every reader takes the buffer and a current offset and returns the offset just past
 * what it consumed, so callers chain them by feeding each result into the next call. Most readers
 * first check a one-byte tag and hand back the offset unchanged when it does not match, which lets
 * a caller probe for an optional record. Wires, free graphics and placed parts are appended to the
 * last page in Project.Pages, while text, line and box shapes go to the last entry in
 * Project.Libs, so those lists must already hold an element. Read values are also printed to the
 * console with a label.
 */
namespace DranoTro
{
    using DranoTro.Model;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public static partial class DsnGlobal
    {
        /// <summary>
        /// Reads a point-list shape (reached through ReadSchSvgSubclass after its two-byte header)
        /// and adds an SchSvgGraph to the last page. The layout is a 4-byte length, 4 skipped
        /// bytes, a 4-byte style and a 4-byte width, a 2-byte point count, then two 2-byte
        /// coordinates per point, and a trailing block. Each point's coordinates go into the path
        /// text.
        /// </summary>
        private static uint ReadSchSvgGraph(byte[] byteBuffer, uint byteOffset, SchProject Project)
        {
            int i;
            SchSvgGraph item = null;
            string path = string.Empty;
            // headerCount is fixed at 16, so the style and width fields below are read every time.
            int headerCount = 0x10;
            uint length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361633) + length.ToString());
            // The 4 bytes after the length are stepped over without being read.
            byteOffset += 4;
            uint lineStyle = 0;
            uint lineWidth = 0;
            if (headerCount >= 1)
            {
                lineStyle = ReadLength(byteBuffer, byteOffset, 4);
                byteOffset += 4;
                Console.WriteLine(g.cn(-285361944) + lineStyle.ToString());
                lineWidth = ReadLength(byteBuffer, byteOffset, 4);
                byteOffset += 4;
                Console.WriteLine(g.cn(-285361957) + lineWidth.ToString());
            }
            uint pointCount = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            Console.WriteLine(g.cn(-285361865) + pointCount.ToString());
            item = new SchSvgGraph();
            // The item is added to the page before its fields are set; the reference is the same
            // object, so the assignments after the loop still show on the page.
            Project.Pages.Last().Parts.Add(item);
            i = 0;
            int firstCoord = 0;
            int secondCoord = 0;
            for (i = 0; i < pointCount; i++)
            {
                firstCoord = (int)ReadLength(byteBuffer, byteOffset, 2);
                byteOffset += 2;
                Console.WriteLine(g.cn(-285360254) + firstCoord.ToString());
                secondCoord = (int)ReadLength(byteBuffer, byteOffset, 2);
                byteOffset += 2;
                Console.WriteLine(g.cn(-285360229) + secondCoord.ToString());
                // A separator goes in before points 1, 4, 7 and so on. With four points the path
                // is point 0, separator, point 1, point 2, point 3.
                if (i % 3 == 1)
                {
                    path = path + g.cn(-285362498);
                }
                // Each point is written second coordinate first, then the first coordinate. A pair
                // read as (10, 20) gives the prefix, then 20, then the inner separator, then 10.
                path = path + g.cn(-285362543) + secondCoord.ToString() + g.cn(-285361539) + firstCoord.ToString();
            }
            item.PartType = g.cn(-285362843);
            item.LineStyle = lineStyle.ToString();
            item.LineWidth = (int)lineWidth;
            item.Rotation = 0;
            item.Mirror = false;
            item.Svg = g.cn(-285361756) + path;
            // After the points come an optional pin-data block, 4 skipped bytes, a length-prefixed
            // block that is skipped whole, and 8 more bytes. Each of these must be consumed or the
            // next record would be read from the wrong place.
            byteOffset = ReadSchPinData(byteBuffer, byteOffset);
            byteOffset += 4;
            length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            byteOffset += length;
            byteOffset += 8;
            return byteOffset;
        }

        /// <summary>
        /// Dispatches one graphic sub-record by its first byte. Accepted tags are 0x28 through 0x30
        /// (40 through 48) and 0x57, each sent to its own shape reader. Any other byte returns the
        /// offset unchanged.
        /// </summary>
        private static uint ReadSchSvgSubclass(byte[] byteBuffer, uint byteOffset, SchProject Project)
        {
            if ((byteBuffer[byteOffset] == 0x57) || ((byteBuffer[byteOffset] <= 0x30) && (byteBuffer[byteOffset] >= 40)))
            {
                byte graphType = byteBuffer[byteOffset];
                byteOffset++;
                // Two bytes are consumed before the shape reader runs: the tag and the byte after
                // it. Each shape reader starts at its own length field.
                byteOffset++;
                uint length = 0;
                switch (graphType)
                {
                    case 40:
                        byteOffset = ReadSchBezierGraph(byteBuffer, byteOffset, Project);
                        break;

                    case 0x29:
                        byteOffset = ReadSchSvgLineGraph(byteBuffer, byteOffset, Project);
                        break;

                    case 0x2a:
                        byteOffset = ReadSchPolyGraph(byteBuffer, byteOffset, Project);
                        break;

                    case 0x2b:
                        byteOffset = ReadSchSvgPinGraph(byteBuffer, byteOffset, Project);
                        break;

                    case 0x2c:
                        byteOffset = ReadSchPieGraph(byteBuffer, byteOffset, Project);
                        break;

                    case 0x2d:
                        byteOffset = ReadSchEllipseGraph(byteBuffer, byteOffset, Project);
                        break;

                    case 0x2e:
                        byteOffset = ReadSchArcGraph(byteBuffer, byteOffset, Project);
                        break;

                    case 0x2f:
                        byteOffset = ReadSchRectGraph(byteBuffer, byteOffset, Project);
                        break;

                    case 0x30:
                        byteOffset = ReadSchRoundRectGraph(byteBuffer, byteOffset, Project);
                        break;

                    case 0x57:
                        byteOffset = ReadSchSvgGraph(byteBuffer, byteOffset, Project);
                        break;

                    // This branch skips a record without building anything: its length-prefixed
                    // body, an optional pin-data block, and then 12 more bytes.
                    default:
                        length = ReadLength(byteBuffer, byteOffset, 4);
                        byteOffset += 4;
                        byteOffset += length;
                        byteOffset = ReadSchPinData(byteBuffer, byteOffset);
                        byteOffset += 4;
                        byteOffset += 8;
                        break;
                }
            }
            return byteOffset;
        }

        /// <summary>
        /// Reads a sub-graph record with tag 2 and reads its nested shapes. The order is tag,
        /// 4-byte length, optional pin data, 4 skipped bytes, a skipped length-prefixed block, and
        /// two names. Each name has a 2-byte length and is followed by one extra byte. Then come a
        /// 4-byte attribute, a 2-byte shape count, and that many ReadSchSvgSubclass records in a
        /// row.
        /// </summary>
        private static uint ReadSchSubgraph(byte[] byteBuffer, uint byteOffset, SchProject Project)
        {
            if (byteBuffer[byteOffset] != 2)
            {
                return byteOffset;
            }
            byteOffset++;
            uint length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361563) + length.ToString());
            byteOffset = ReadSchPinData(byteBuffer, byteOffset);
            byteOffset += 4;
            length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            byteOffset += length;
            length = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            // The name is decoded with the platform's default encoding over exactly the prefixed
            // length. The byte skipped after it is not part of the string.
            string firstName = Encoding.Default.GetString(byteBuffer, (int)byteOffset, (int)length);
            byteOffset += length;
            Console.WriteLine(g.cn(-285361569) + firstName);
            byteOffset = byteOffset + 1;
            length = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            string secondName = Encoding.Default.GetString(byteBuffer, (int)byteOffset, (int)length);
            byteOffset += length;
            Console.WriteLine(g.cn(-285361226) + secondName);
            byteOffset = byteOffset + 1;
            uint attribute = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285360170) + attribute.ToString());
            uint graphCount = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            // Each sub-record starts where the one before it ended. A count of zero reads nothing
            // and returns just past the count field.
            for (int i = 0; i < graphCount; i++)
            {
                byteOffset = ReadSchSvgSubclass(byteBuffer, byteOffset, Project);
            }
            return byteOffset;
        }

        /// <summary>
        /// Skips a record with tag 0x41: the tag, a 4-byte length, the body and 4 trailing bytes.
        /// With a length of 20 at offset 100, the result is 101 + 4 + 20 + 4 = 129.
        /// </summary>
        private static uint ReadProjectString(byte[] byteBuffer, uint byteOffset, SchProject Project)
        {
            if (byteBuffer[byteOffset] != 0x41)
            {
                return byteOffset;
            }
            byteOffset++;
            uint length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361242) + length.ToString());
            byteOffset = byteOffset + length + 4;
            return byteOffset;
        }

        /// <summary>
        /// Skips a record with tag 0x40 in the same way as ReadProjectString: tag, 4-byte length,
        /// body, then 4 trailing bytes. Nothing is stored on the project.
        /// </summary>
        private static uint ReadProjectBinInfo(byte[] byteBuffer, uint byteOffset, SchProject Project)
        {
            if (byteBuffer[byteOffset] != 0x40)
            {
                return byteOffset;
            }
            byteOffset++;
            uint length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361250) + length.ToString());
            byteOffset = byteOffset + length + 4;
            return byteOffset;
        }

        /// <summary>
        /// Skips an optional pin-data block with tag 0x34 and returns the offset unchanged when
        /// that tag is absent. Many readers here call it at a point where the block may or may not
        /// be present.
        /// </summary>
        private static uint ReadSchPinData(byte[] byteBuffer, uint byteOffset)
        {
            if (byteBuffer[byteOffset] != 0x34)
            {
                return byteOffset;
            }
            byteOffset++;
            uint length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            // Four bytes beyond the stated length are also skipped. With the tag at 100 and a
            // length of 10, the offset becomes 105 after the length field and then 105 + 14 = 119.
            length += 4;
            byteOffset += length;
            return byteOffset;
        }

        /// <summary>
        /// Skips a record with tag 0x35: tag, 4-byte length, body, 4 bytes, then a 2-byte count of
        /// 4-byte entries. With a count of 3, 12 bytes are skipped after the count.
        /// </summary>
        private static uint ReadSchPinGraph(byte[] byteBuffer, uint byteOffset)
        {
            if (byteBuffer[byteOffset] != 0x35)
            {
                return byteOffset;
            }
            byteOffset++;
            uint length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            byteOffset += length;
            byteOffset += 4;
            length = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            // Each loop pass adds 4, so the loop equals adding 4 times the count. A count of zero
            // adds nothing.
            for (int i = 0; i < length; i++)
            {
                byteOffset += 4;
            }
            return byteOffset;
        }

        /// <summary>
        /// Reads a wire record with tag 0x14 or 0x15 and adds an SchLineGraph to the last page. Any
        /// other tag returns the offset unchanged. A tag of 0x15 gives a line width of 3; otherwise
        /// the width stays 0. A non-zero junction byte also adds an SchJunctionGraph at one end of
        /// the wire.
        /// </summary>
        private static uint ReadSchWireGraph(byte[] byteBuffer, uint byteOffset, SchProject Project)
        {
            byte wireType = byteBuffer[byteOffset];
            if ((wireType != 0x14) && (wireType != 0x15))
            {
                return byteOffset;
            }
            byteOffset++;
            uint length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361156) + length.ToString());
            // Four bytes after the length are skipped, then the optional pin data, 4 more bytes,
            // and a length-prefixed block. All of these must be consumed before the net id.
            byteOffset += 4;
            byteOffset = ReadSchPinData(byteBuffer, byteOffset);
            byteOffset += 4;
            length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            byteOffset += length;
            // The net id is followed by 4 bytes that are not read. The net name is the fixed
            // prefix plus this id in decimal, so id 7 gives the prefix followed by "7".
            uint netId = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361176) + netId.ToString());
            uint attribute = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285360170) + attribute.ToString());
            // The four coordinates are read as unsigned 4-byte values and turned into floats for
            // the start and end points.
            uint startX = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285362072) + startX.ToString());
            uint startY = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285362082) + startY.ToString());
            uint endX = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285362100) + endX.ToString());
            uint endY = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361744) + endY.ToString());
            SchLineGraph item = new SchLineGraph();
            Project.Pages.Last().Parts.Add(item);
            item.StartPoint = new float[] { (float)startX, (float)startY };
            item.EndPoint = new float[] { (float)endX, (float)endY };
            item.PartType = g.cn(-285363634);
            item.NetName = g.cn(-285361191) + netId.ToString();
            item.Rotation = 0;
            item.Mirror = false;
            item.LineWidth = 0;
            // Reading the flag also moves past it. A value of 0 adds no junction.
            byte junctionFlag = byteBuffer[byteOffset++];
            Console.WriteLine(g.cn(-285361215) + junctionFlag.ToString());
            if (junctionFlag != 0)
            {
                SchJunctionGraph junction = new SchJunctionGraph();
                junction.PartType = g.cn(-285363277);
                junction.Rotation = 0;
                junction.Mirror = false;
                // A flag of 1 puts the junction at the start point. Any other non-zero value,
                // including 2, puts it at the end point.
                switch (junctionFlag)
                {
                    case 1:
                        junction.StartPoint = new float[] { (float)startX, (float)startY };
                        break;

                    case 2:
                    default:
                        junction.StartPoint = new float[] { (float)endX, (float)endY };
                        break;
                }
                Project.Pages.Last().Parts.Add(junction);
            }
            // The wire ends with a 2-byte count of pin-graph records, a 2-byte count of pin-data
            // blocks, a 4-byte style value and a 4-byte tail value. All of them are read in this
            // order so the offset lands after the record.
            uint pinCount = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            for (uint i = 0; i < pinCount; i++)
            {
                byteOffset = ReadSchPinGraph(byteBuffer, byteOffset);
            }
            uint dataCount = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            for (uint j = 0; j < dataCount; j++)
            {
                byteOffset = ReadSchPinData(byteBuffer, byteOffset);
            }
            uint styleValue = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361357) + styleValue.ToString());
            // The width is set last, after the record has been read, and overrides the 0 set above
            // for tag 0x15.
            if (wireType == 0x15)
            {
                item.LineWidth = 3;
            }
            uint tailValue = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361374) + tailValue.ToString());
            return byteOffset;
        }

        /// <summary>
        /// Skips a component record with tag 0x10 without building anything. It consumes the
        /// header, optional pin data, a length-prefixed block, three 2-byte values, two 4-byte
        /// values and a counted run of pin-data blocks. ReadSchPartData calls it once for each
        /// component.
        /// </summary>
        private static uint ReadSchComponentData(byte[] byteBuffer, uint byteOffset, SchProject Project)
        {
            if (byteBuffer[byteOffset] != 0x10)
            {
                return byteOffset;
            }
            byteOffset++;
            uint length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361379) + length.ToString());
            byteOffset += 4;
            byteOffset = ReadSchPinData(byteBuffer, byteOffset);
            byteOffset += 4;
            length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            byteOffset += length;
            uint firstValue = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            Console.WriteLine(g.cn(-285361283) + firstValue.ToString());
            uint secondValue = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            Console.WriteLine(g.cn(-285361306) + secondValue.ToString());
            uint thirdValue = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            Console.WriteLine(g.cn(-285361324) + thirdValue.ToString());
            uint fourthValue = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361318) + fourthValue.ToString());
            // This 4-byte value is read and thrown away; the offset still moves past it.
            ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            uint dataCount = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            for (uint i = 0; i < dataCount; i++)
            {
                byteOffset = ReadSchPinData(byteBuffer, byteOffset);
            }
            return byteOffset;
        }

        /// <summary>
        /// Reads a graphic record with tag 12, which ReadSchPartData sends here. It reads the same
        /// header and name, the four 2-byte fields and the position as a part record, but builds no
        /// model object. It also passes through ReadSchDisplayProps before the reference text.
        /// </summary>
        private static uint ReadSchGraphicData(byte[] byteBuffer, uint byteOffset, SchProject Project)
        {
            if (byteBuffer[byteOffset] != 12)
            {
                return byteOffset;
            }
            byteOffset++;
            uint length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361333) + length.ToString());
            byteOffset += 4;
            byteOffset = ReadSchPinData(byteBuffer, byteOffset);
            byteOffset += 4;
            length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            byteOffset += length;
            // Unlike the tag-13 path in ReadSchPartData, 8 bytes are skipped here before the name,
            // so the two record kinds differ in layout at this point.
            byteOffset += 8;
            uint nameLength = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            string name = Encoding.Default.GetString(byteBuffer, (int)byteOffset, (int)nameLength);
            byteOffset += nameLength;
            Console.WriteLine(g.cn(-285367129) + name);
            byteOffset = byteOffset + 1;
            uint headerValue = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285367148) + headerValue.ToString());
            uint field1 = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            Console.WriteLine(g.cn(-285367144) + field1.ToString());
            uint field2 = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            Console.WriteLine(g.cn(-285367155) + field2.ToString());
            uint field3 = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            Console.WriteLine(g.cn(-285367055) + field3.ToString());
            uint field4 = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            Console.WriteLine(g.cn(-285367065) + field4.ToString());
            uint posX = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            Console.WriteLine(g.cn(-285360380) + posX.ToString());
            uint posY = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            Console.WriteLine(g.cn(-285360376) + posY.ToString());
            byteOffset += 4;
            uint dataCount = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            for (int i = 0; i < dataCount; i++)
            {
                byteOffset = ReadSchPinData(byteBuffer, byteOffset);
            }
            // A single byte between the pin-data run and the display properties is stepped over.
            byteOffset = byteOffset + 1;
            byteOffset = ReadSchDisplayProps(byteBuffer, byteOffset, Project);
            length = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            string reference = Encoding.Default.GetString(byteBuffer, (int)byteOffset, (int)length);
            byteOffset += length;
            byteOffset = byteOffset + 1;
            Console.WriteLine(g.cn(-285367062) + reference);
            // Twelve plus four trailing bytes end the record.
            byteOffset += 12;
            byteOffset += 4;
            return byteOffset;
        }

        /// <summary>
        /// Reads a placed part. Tag 12 is handed to ReadSchGraphicData, tag 13 is read here, and
        /// any other tag returns the offset unchanged. The part gets property pairs, ID, source,
        /// package, position, rotation and mirror, reference, value and part index, and is added to
        /// the last page. The method then matches the package against Project.Libs to decide
        /// whether to add a part suffix to the reference.
        /// </summary>
        private static uint ReadSchPartData(byte[] byteBuffer, uint byteOffset, SchProject Project)
        {
            if ((byteBuffer[byteOffset] != 13) && (byteBuffer[byteOffset] != 12))
            {
                return byteOffset;
            }
            if (byteBuffer[byteOffset] == 12)
            {
                byteOffset = ReadSchGraphicData(byteBuffer, byteOffset, Project);
                return byteOffset;
            }
            byteOffset++;
            uint length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361333) + length.ToString());
            // After the length, 4 + 28 bytes are skipped before the 2-byte count of property
            // pairs.
            byteOffset += 4;
            byteOffset += 0x1c;
            length = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            SchPageData page = Project.Pages.Last();
            SchPartData item = new SchPartData();
            item.PartType = g.cn(-285362955);
            int propertyIndex = 0;
            // Each pair is two 4-byte keys looked up in Project.PropertyDict. A key that is
            // missing gives null for that name or value.
            while (((long)propertyIndex) < ((long)length))
            {
                uint nameKey = ReadLength(byteBuffer, byteOffset, 4);
                byteOffset += 4;
                uint valueKey = ReadLength(byteBuffer, byteOffset, 4);
                byteOffset += 4;
                string propertyName = null;
                string propertyValue = null;
                Project.PropertyDict.TryGetValue(nameKey, out propertyName);
                Project.PropertyDict.TryGetValue(valueKey, out propertyValue);
                item.UserPropertys.Add(propertyName, propertyValue);
                propertyIndex++;
            }
            byteOffset = ReadSchPinData(byteBuffer, byteOffset);
            byteOffset += 4;
            length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            byteOffset += length;
            uint key = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            // The ID is looked up straight into the part's field, so a missing key leaves ID null.
            Project.PropertyDict.TryGetValue(key, out item.Propertys.ID);
            key = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            string partSource = string.Empty;
            Project.PropertyDict.TryGetValue(key, out partSource);
            // The package name is a 2-byte length, the default-encoded text, and one extra byte
            // after it.
            uint textLength = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            string package = Encoding.Default.GetString(byteBuffer, (int)byteOffset, (int)textLength);
            byteOffset += textLength;
            Console.WriteLine(g.cn(-285367129) + package);
            byteOffset = byteOffset + 1;
            uint headerValue = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285367148) + headerValue.ToString());
            uint field1 = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            Console.WriteLine(g.cn(-285367144) + field1.ToString());
            uint field2 = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            Console.WriteLine(g.cn(-285367155) + field2.ToString());
            uint field3 = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            Console.WriteLine(g.cn(-285367055) + field3.ToString());
            uint field4 = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            Console.WriteLine(g.cn(-285367065) + field4.ToString());
            uint posX = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            Console.WriteLine(g.cn(-285360380) + posX.ToString());
            uint posY = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            Console.WriteLine(g.cn(-285360376) + posY.ToString());
            // The attribute and orientation are single bytes, followed by 2 skipped bytes.
            uint attribute = byteBuffer[byteOffset++];
            Console.WriteLine(g.cn(-285360170) + attribute.ToString());
            uint orientation = byteBuffer[byteOffset++];
            Console.WriteLine(g.cn(-285367078) + orientation.ToString());
            byteOffset += 2;
            item.StartPoint = new float[] { (float)posX, (float)posY };
            // The low two orientation bits give quarter turns and bit 2 gives mirroring. An
            // orientation of 5 (binary 101) gives Rotation 90 and Mirror true.
            item.Rotation = (((int)orientation) & 3) * 90;
            item.Mirror = (orientation & 4) != 0;
            package = package.Replace(g.cn(-285367248), string.Empty);
            item.Propertys.PackageName = package;
            item.Propertys.PartIndex = 0;
            item.Propertys.PartSource = partSource;
            page.Parts.Add(item);
            uint dataCount = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            for (uint i = 0; i < dataCount; i++)
            {
                byteOffset = ReadSchPinData(byteBuffer, byteOffset);
            }
            // ValueVisable is true only when more than one pin-data block followed the position. A
            // count of 0 or 1 sets it false.
            if (dataCount > 1)
            {
                item.Propertys.ValueVisable = true;
            }
            else
            {
                item.Propertys.ValueVisable = false;
            }
            byteOffset = byteOffset + 1;
            textLength = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            string reference = Encoding.Default.GetString(byteBuffer, (int)byteOffset, (int)textLength);
            byteOffset += textLength;
            byteOffset = byteOffset + 1;
            Console.WriteLine(g.cn(-285367258) + reference);
            item.Propertys.Reference = reference;
            item.Propertys.Part_Reference = reference;
            key = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            string partValue = string.Empty;
            Project.PropertyDict.TryGetValue(key, out partValue);
            byteOffset += 10;
            uint componentCount = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            for (int j = 0; j < componentCount; j++)
            {
                byteOffset = ReadSchComponentData(byteBuffer, byteOffset, Project);
            }
            textLength = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            // This text is decoded but not kept; only its length moves the offset. The value
            // printed and stored is the one looked up by key above.
            Encoding.Default.GetString(byteBuffer, (int)byteOffset, (int)textLength);
            byteOffset += textLength;
            byteOffset = byteOffset + 1;
            Console.WriteLine(g.cn(-285367279) + partValue);
            item.Propertys.Value = partValue;
            // The part index is the byte read here. The byte after it is skipped, and the returned
            // offset points past both.
            List<SchPartLibData> source = new List<SchPartLibData>();
            byte partIndexByte = byteBuffer[byteOffset++];
            item.Propertys.PartIndex = partIndexByte;
            byteOffset += 1;
            // When more than one library entry has this package, the part is multi-part. If every
            // one of those entries shares the first entry's PartIndex, the reference stays as
            // read. Otherwise a letter-like character is added to Part_Reference: the code of a
            // fixed base character plus the part index byte, so index 1 gives the character one
            // code above the base.
            source = Project.Libs.Where(lib => lib.PackageName == package).ToList();
            if ((source != null) && (source.Count > 1))
            {
                int count = source.Count;
                int partIndex = source[0].PartIndex;
                source = Project.Libs.Where(lib => lib.PackageName == package && lib.PartIndex == partIndex).ToList();
                if (source.Count == count)
                {
                    return byteOffset;
                }
                char suffixChar = Convert.ToChar(Convert.ToChar(g.cn(-285361748)) + partIndexByte);
                string suffixText = (suffixChar).ToString();
                item.Propertys.Part_Reference += suffixText;
                return byteOffset;
            }
            // When no library entry has the package name, two trimmed names are tried in turn. The
            // first drops the single suffix character made from the part index. The second drops a
            // fixed prefix followed by the part index plus one in decimal, so index 2 ends in "3".
            // The first trimmed name found in Libs replaces PackageName, and the stripped suffix
            // is added to Part_Reference.
            if (Project.Libs.Find(lib => lib.PackageName == package) == null)
            {
                string partName = package;
                char suffixChar = Convert.ToChar(Convert.ToChar(g.cn(-285361748)) + partIndexByte);
                string suffix = (suffixChar).ToString();
                // Remove cuts exactly as many characters as the suffix has from the end. The cut
                // text is not checked to equal the suffix.
                partName = partName.Remove(partName.Length - suffix.Length, suffix.Length);
                if (Project.Libs.Find(lib => lib.PackageName == partName) != null)
                {
                    item.Propertys.PackageName = partName;
                    item.Propertys.Part_Reference += suffix;
                    return byteOffset;
                }
                partName = package;
                suffix = g.cn(-285361424) + (partIndexByte + 1).ToString();
                partName = partName.Remove(partName.Length - suffix.Length, suffix.Length);
                if (Project.Libs.Find(lib => lib.PackageName == partName) != null)
                {
                    item.Propertys.PackageName = partName;
                    item.Propertys.Part_Reference += suffix;
                    return byteOffset;
                }
            }
            return byteOffset;
        }

        /// <summary>
        /// Reads a text shape starting at its 4-byte length and adds an SchTextGraph to the last
        /// library entry. The record ends at endOffset, which is the length plus 4, counted from
        /// just after the length field.
        /// </summary>
        private static uint ReadSchTextGraph(byte[] byteBuffer, uint byteOffset, SchProject Project)
        {
            uint textLength;
            uint length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285360300) + length.ToString());
            // With the length field at 100 and a length of 40, endOffset is 104 + 40 + 4 = 148.
            uint endOffset = byteOffset + length + 4;
            byteOffset += 4;
            // Six 4-byte coordinates follow, in the order pos, end, start. Only start and end go
            // on the item; the pos pair is only printed.
            int posX = (int)ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285360380) + posX.ToString());
            int posY = (int)ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285360376) + posY.ToString());
            int endX = (int)ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285360312) + endX.ToString());
            int endY = (int)ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361998) + endY.ToString());
            int startX = (int)ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285362012) + startX.ToString());
            int startY = (int)ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285362002) + startY.ToString());
            uint fontValue = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            Console.WriteLine(g.cn(-285360139) + fontValue.ToString());
            // The 2-byte font value is followed by 2 skipped bytes, then the length-prefixed text
            // and one extra byte.
            byteOffset += 2;
            textLength = ReadLength(byteBuffer, byteOffset, 2);
            byteOffset += 2;
            string output = Encoding.Default.GetString(byteBuffer, (int)byteOffset, (int)textLength);
            byteOffset += textLength;
            byteOffset = byteOffset + 1;
            Console.WriteLine(g.cn(-285362032) + output);
            byteOffset = ReadSchPinData(byteBuffer, byteOffset);
            byteOffset += 4;
            length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            byteOffset += length;
            // The offset is pulled back to endOffset if reading went past it. If reading stopped
            // earlier, the offset is not moved forward.
            if (byteOffset > endOffset)
            {
                byteOffset = endOffset;
            }
            // Project.Libs.Last() throws if Libs is empty, so a library entry must be added before
            // any shapes are read.
            SchPartLibData group = Project.Libs.Last();
            SchTextGraph item = new SchTextGraph();
            item.PartType = g.cn(-285362310);
            item.Text = output;
            item.StartPoint = new float[] { startX, startY };
            item.EndPoint = new float[] { endX, endY };
            item.Rotation = 0;
            item.Mirror = false;
            group.Datas.Add(item);
            return byteOffset;
        }

        /// <summary>
        /// Reads a line shape into the last library entry. It reads four 4-byte coordinates in
        /// start-then-end order, a style and a width, then optional pin data and a skipped
        /// length-prefixed block. The same endOffset limit as ReadSchTextGraph applies.
        /// </summary>
        private static uint ReadSchLineGraph(byte[] byteBuffer, uint byteOffset, SchProject Project)
        {
            uint length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            // endOffset is the length plus 4, counted from just after the length field.
            uint endOffset = byteOffset + length + 4;
            Console.WriteLine(g.cn(-285367296) + length.ToString());
            byteOffset += 4;
            int startX = (int)ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285362012) + startX.ToString());
            int startY = (int)ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285362002) + startY.ToString());
            int endX = (int)ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285360312) + endX.ToString());
            int endY = (int)ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361998) + endY.ToString());
            uint lineStyle = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361944) + lineStyle.ToString());
            uint lineWidth = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361957) + lineWidth.ToString());
            byteOffset = ReadSchPinData(byteBuffer, byteOffset);
            byteOffset += 4;
            length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            byteOffset += length;
            if (byteOffset > endOffset)
            {
                byteOffset = endOffset;
            }
            // The item is added before its fields are set; they are applied to the same object
            // that is already in the list.
            SchPartLibData group = Project.Libs.Last();
            SchLineGraph item = new SchLineGraph();
            group.Datas.Add(item);
            item.PartType = g.cn(-285361974);
            item.StartPoint = new float[] { startX, startY };
            item.EndPoint = new float[] { endX, endY };
            item.LineStyle = lineStyle.ToString();
            item.LineWidth = (int)lineWidth;
            item.Rotation = 0;
            item.Mirror = false;
            return byteOffset;
        }

        /// <summary>
        /// Reads a rectangle into the last library entry. It follows the ReadSchLineGraph layout
        /// and adds a 4-byte fill style and a 4-byte hatch style after the width. Both are stored
        /// as decimal text.
        /// </summary>
        private static uint ReadSchBoxGraph(byte[] byteBuffer, uint byteOffset, SchProject Project)
        {
            uint length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            uint endOffset = byteOffset + length + 4;
            Console.WriteLine(g.cn(-285362113) + length.ToString());
            byteOffset += 4;
            int startX = (int)ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285362012) + startX.ToString());
            int startY = (int)ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285362002) + startY.ToString());
            int endX = (int)ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285360312) + endX.ToString());
            int endY = (int)ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361998) + endY.ToString());
            uint lineStyle = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361944) + lineStyle.ToString());
            uint lineWidth = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285361957) + lineWidth.ToString());
            uint fillStyle = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285362157) + fillStyle.ToString());
            uint hatchStyle = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            Console.WriteLine(g.cn(-285362174) + hatchStyle.ToString());
            byteOffset = ReadSchPinData(byteBuffer, byteOffset);
            byteOffset += 4;
            length = ReadLength(byteBuffer, byteOffset, 4);
            byteOffset += 4;
            byteOffset += length;
            // As in the other library shape readers, the returned offset never passes endOffset
            // but may stop short of it.
            if (byteOffset > endOffset)
            {
                byteOffset = endOffset;
            }
            SchPartLibData group = Project.Libs.Last();
            SchBoxGraph item = new SchBoxGraph();
            item.PartType = g.cn(-285362660);
            item.StartPoint = new float[] { startX, startY };
            item.EndPoint = new float[] { endX, endY };
            item.LineStyle = lineStyle.ToString();
            item.LineWidth = (int)lineWidth;
            item.FillStyle = fillStyle.ToString();
            item.HatchStyle = hatchStyle.ToString();
            item.Rotation = 0;
            item.Mirror = false;
            group.Datas.Add(item);
            return byteOffset;
        }
    }
}
