/*
 * Turns footprint shape strings into PCB data, and turns path text into SkiaSharp geometry.
 * GetLCPCBSymData reads each '~'-separated shape by field position. It scales coordinates by 10
 * with Y mirrored around an offset, and builds pins with pad definitions plus child paths.
 * GetPaddefName then names each pad definition by a hash of its content, so equal pads are merged
 * into one. GetGraphFromData builds an SKPath from typed path text, first routing untyped
 * schematic text through SchPathData, then rotating and offsetting the result. TransformPath moves
 * and turns the points of an SVG-like path string through GetFloatArray and TransformPoint, and
 * GetLinkPin places a T- or B- label at the end of a pin lead.
 */
using DranoTro.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace DranoTro
{
    public static partial class DsnGlobal
    {
        /// <summary>
        /// Builds one royal-blue text label for the end of a pin lead and always returns a list
        /// with exactly that one item. The lead counts as horizontal when its bounds are wider than
        /// tall; a square counts as vertical. The label sits beside the last point, 2 units along
        /// the lead's axis and 1 across it. The text gets "T-" when the lead runs from its first
        /// point toward smaller X (smaller Y when vertical), and "B-" otherwise. The path needs at
        /// least one point, since Points[0] and LastPoint are read.
        /// </summary>
        private static List<GraphPath> GetLinkPin(SKPath spath, string val)
        {
            List<GraphPath> path = new List<GraphPath>();
            GraphPath tmps = new GraphPath();
            tmps.Color = SKColors.RoyalBlue.ToString();
            if (spath.Bounds.Height < spath.Bounds.Width)
            {
                if (spath.Points[0].X > spath.LastPoint.X)
                {
                    tmps.XY = new float[] { spath.LastPoint.X + 2, spath.LastPoint.Y + 1 };
                    tmps.Data = "T-" + val;
                    path.Add(tmps);
                }
                else
                {
                    tmps.XY = new float[] { spath.LastPoint.X - 2, spath.LastPoint.Y + 1 };
                    tmps.Data = "B-" + val;
                    path.Add(tmps);
                }
            }
            else
            {
                // Vertical leads get the label turned 90 degrees, and the T/B choice then follows
                // the Y direction instead of X.
                tmps.Rot = 90;
                if (spath.Points[0].Y > spath.LastPoint.Y)
                {
                    tmps.XY = new float[] { spath.LastPoint.X - 1, spath.LastPoint.Y + 2 };
                    tmps.Data = "T-" + val;
                    path.Add(tmps);
                }
                else
                {
                    tmps.XY = new float[] { spath.LastPoint.X - 1, spath.LastPoint.Y - 2 };
                    tmps.Data = "B-" + val;
                    path.Add(tmps);
                }
            }
            return path;
        }


        /// <summary>
        /// Builds a PcbData holding one symbol named SymName. Pads and connection holes become pins
        /// with pad definitions, and every other shape becomes a child path. Coordinates are scaled
        /// by 10 and mirrored in Y around offset: (x, y) becomes (x*10 - offset[0], offset[1] -
        /// y*10), so x=5, y=2 with offset (20, 30) lands at (30, 10). Widths and sizes get the
        /// factor 10 without the shift, and offset needs at least two items.
        /// </summary>
        public static PcbData GetLCPCBSymData(string SymName, List<string> Shapes, float[] offset)
        {
            JObject jodata;
            // The JSON holds one list of field names under the key ATTR; a shape's fields are
            // matched to these names by position.
            string pathdata = "{\"ATTR\":[\"time\",\"ticket\",\"magic\",\"mt\",\"mid\",\"pre\",\"sa\",\"layerid\",\"ly\",\"net\",\"col\",\"id\",\"pointsExtArr\",\"pred\",\"cp\",\"album\",\"shapeType\",\"show\",\"pghid\",\"shx\",\"shy\",\"pvis\",\"k\",\"fid\",\"padid\",\"pvi\",\"sk0\",\"footprint\",\"annotate\",\"x\",\"y\",\"w\",\"pad\",\"hole\",\"bold\",\"points\",\"r\",\"sk1\",\"bbox\",\"chiptype\",\"value\",\"boxind\",\"sh\",\"direction\",\"size\",\"shbbox\"]}";
            PcbData pcbData = new PcbData();
            var symbolData = new PcbSymbolData();
            symbolData.Name = SymName;
            pcbData.Symbols.Add(symbolData);
            JObject jobj = JObject.Parse(pathdata);
            SKPoint zeroPoint = new SKPoint(offset[0], offset[1]);
            foreach (var item in Shapes)
            {
                string[] vals = item.Split('~');
                // The tag is only looked for as text anywhere in the JSON, and is then used as the
                // key that picks the list of names.
                if (pathdata.Contains(vals[0]))
                {
                    jodata = new JObject();
                    // Each name gets the field at the same index, the tag itself included, so the
                    // tag lands under the first name. Names past the end of the shape get an empty
                    // string, which later steps test for. For "ATTR~a~b", time is "ATTR", ticket
                    // is "a", magic is "b" and all the rest are empty.
                    for (int i = 0; i < ((JArray)jobj[vals[0]]).Count; i++)
                    {
                        if (vals.Length <= i)
                        {
                            jodata[(string)((JArray)jobj[vals[0]])[i]] = string.Empty;
                            continue;
                        }
                        jodata[(string)((JArray)jobj[vals[0]])[i]] = vals[i];
                    }
                    var layerid = string.Empty;
                    // Enum.Parse accepts a member name or a number; a defined number comes back as
                    // its member name, an undefined one comes back as digits.
                    if (jodata["layerid"] != null) layerid = Enum.Parse(typeof(LCLayers), (string)jodata["layerid"]).ToString();
                    // A layer that is still numeric here is not a known LCLayers member, so the
                    // whole shape is skipped.
                    if (int.TryParse(layerid, out var layerval)) continue;
                    switch (jodata["shapeType"].ToString())
                    {
                        case "PAD":
                            {
                                // The pad definition joins the shared list now; it is named and
                                // merged with equal ones only after the loop.
                                var paddef = new PcbPaddefData();
                                pcbData.Paddefs.Add(paddef);

                                var pin = new PcbPinViaData();
                                symbolData.Pins.Add(pin);
                                pin.PinNum = (string)jodata["pinId"];
                                pin.XY = new float[] { (float)jodata["x"] * 10 - zeroPoint.X, zeroPoint.Y - (float)jodata["y"] * 10 };
                                pin.Rot = (float)jodata["sa"];
                                float wth = (float)jodata["w"] * 10;
                                // An empty height field counts as zero.
                                float hgt = jodata["h"].ToString() == string.Empty ? 0 : (float)jodata["h"] * 10;
                                // The net field picks a pad outline for test points; any other
                                // value adds no outline to the pad definition.
                                switch ((string)jodata["net"])
                                {
                                    case LCPadType.LCED_TEST_POINT_ROUND:
                                    case LCPadType.LCED_TEST_POINT_RECT:
                                        {
                                            PcbPathData path;
                                            path = new PcbPathData();
                                            path.Layer = layerid;
                                            // Round and rectangular test points store only the
                                            // scaled width and height as "M" data.
                                            path.Data = "M" + wth.ToString() + " " + hgt.ToString();
                                            paddef.Graphs.Add(path);
                                            break;
                                        }
                                    case LCPadType.LCED_TEST_POINT1:

                                        {
                                            PcbPathData path;
                                            path = new PcbPathData();
                                            path.Layer = layerid;
                                            path.Data = "M" + wth.ToString() + " " + hgt.ToString() + "Z";
                                            paddef.Graphs.Add(path);
                                            break;
                                        }
                                    case LCPadType.LCED_TEST_POINT:
                                        {
                                            // The points are absolute pairs separated by spaces.
                                            // Each is made relative to the pad's own x, y, scaled
                                            // by 10 and mirrored in Y, and an odd trailing value
                                            // is ignored. For a pad at (1, 1), the point (2, 3)
                                            // becomes (10, -20).
                                            var pointArray = ((string)jodata["points"]).Split(' ');
                                            var tmpData = "M";
                                            for (int i = 0; i < pointArray.Length / 2; i++)
                                            {
                                                if (i != 0) tmpData += "L";
                                                tmpData += (float.Parse(pointArray[i * 2]) - (float)jodata["x"]) * 10 + ","
                                                    + ((float)jodata["y"] - float.Parse(pointArray[i * 2 + 1])) * 10;
                                            }
                                            tmpData += "Z";
                                            PcbPathData path;
                                            path = new PcbPathData();
                                            path.Layer = layerid;
                                            // The outline is taken from absolute points, so the
                                            // pin gets no extra rotation.
                                            pin.Rot = 0;
                                            path.Data = "M" + tmpData;
                                            paddef.Graphs.Add(path);
                                            // Width and height now come from the bounds of this
                                            // outline, so the drill, paste and solder sizes below
                                            // follow the drawn shape.
                                            var box = path.Path.Bounds;
                                            wth = box.Width;
                                            hgt = box.Height;

                                            break;
                                        }

                                }

                                if (jodata["h"].ToString() == string.Empty)
                                {
                                    jodata["h"] = 0f;
                                }
                                // Holes up to 0.1 leave Drill unchanged; larger ones are scaled by
                                // 20, twice the coordinate factor, on both sides.
                                if ((float)jodata["hole"] > 0.1)
                                {
                                    paddef.Drill = new float[] { (float)jodata["hole"] * 20, (float)jodata["hole"] * 20 };
                                }
                                // With both a height and a hole, the drill becomes a slot. The
                                // smaller of hole*20 and h*10 is the short side, and the larger is
                                // laid along the pad's longer side. Hole 0.5 and h 2 give 10 and
                                // 20, so a pad 40 wide and 20 high gets Drill {20, 10}.
                                if ((float)jodata["h"] > 0 && (float)jodata["hole"] > 0.1)
                                {
                                    var wnum = (float)Math.Min((float)jodata["hole"] * 20, (float)jodata["h"] * 10);
                                    var hnum = (float)Math.Max((float)jodata["hole"] * 20, (float)jodata["h"] * 10);
                                    if (wth > hgt) paddef.Drill = new float[] { hnum, wnum };
                                    else paddef.Drill = new float[] { wnum, hnum };
                                }
                                if (jodata["annotate"].ToString() == string.Empty)
                                {
                                    jodata["annotate"] = 0;
                                }
                                // Pads without a drill get a paste size equal to the pad grown by
                                // annotate*20 in each direction; drilled pads get a zero paste
                                // size.
                                if (paddef.Drill[0] <= 0)
                                {
                                    paddef.DPast = new float[] { wth + (float)jodata["annotate"] * 20, hgt + (float)jodata["annotate"] * 20 };
                                }
                                else
                                {
                                    paddef.DPast = new float[] { 0, 0 };
                                }
                                // An empty cp defaults to 0.2.
                                if (jodata["cp"].ToString() == string.Empty)
                                {
                                    jodata["cp"] = 0.2f;
                                }

                                // The solder mask size is the pad grown by cp*20, so the default
                                // adds 4: a 30 by 20 pad gets {34, 24}. A cp of zero or below
                                // leaves DSold as it was.
                                if ((float)jodata["cp"] > 0)
                                {
                                    paddef.DSold = new float[] { wth + (float)jodata["cp"] * 20, hgt + (float)jodata["cp"] * 20 };
                                }
                                // The pin keeps this reference only until the pad names are
                                // assigned after the loop.
                                pin.Paddef = paddef;
                                break;
                            }
                        // A connection hole becomes a pin with a round drill of hole*20 and a
                        // filled copper circle on both GTL and GBL. The circle's radius is half
                        // the drill plus 2.95, so hole 0.3 gives a drill of 6 and a radius of
                        // 5.95. This pin gets no number and no rotation.
                        case "CONLINE":
                            {
                                var pin = new PcbPinViaData();
                                pin.XY = new float[] { (float)jodata["x"] * 10 - zeroPoint.X, zeroPoint.Y - (float)jodata["y"] * 10 };
                                symbolData.Pins.Add(pin);
                                var paddef = new PcbPaddefData();
                                pcbData.Paddefs.Add(paddef);
                                paddef.Drill = new float[] { (float)jodata["hole"] * 20, (float)jodata["hole"] * 20 };
                                var path = new PcbPathData();
                                path.Layer = LCPCBLayers.GTL;
                                path.Path.AddCircle(0, 0, paddef.Drill[0] / 2 + 2.95f * 1, SKPathDirection.Clockwise);
                                path.Path.FillType = SKPathFillType.EvenOdd;
                                path.IsFill = true;
                                paddef.Graphs.Add(path);
                                path = new PcbPathData();
                                path.Layer = LCPCBLayers.GBL;
                                path.Path.AddCircle(0, 0, paddef.Drill[0] / 2 + 2.95f * 1, SKPathDirection.Clockwise);
                                path.Path.FillType = SKPathFillType.EvenOdd;
                                path.IsFill = true;
                                paddef.Graphs.Add(path);
                                pin.Paddef = paddef;
                                break;
                            }
                        case "POLY":
                            {
                                // Points are absolute space-separated pairs, mapped like pin
                                // positions and joined with L into an open polyline stroked with
                                // size*10.
                                var pointArray = ((string)jodata["points"]).Split(' ');
                                var tmpData = "M";
                                for (int i = 0; i < pointArray.Length / 2; i++)
                                {
                                    if (i != 0) tmpData += "L";
                                    tmpData += float.Parse(pointArray[i * 2]) * 10 - zeroPoint.X + ","
                                        + (zeroPoint.Y - float.Parse(pointArray[i * 2 + 1]) * 10);
                                }
                                var path = new PcbPathData();
                                path.Layer = layerid;
                                path.Data = "M" + tmpData;
                                path.Width = (float)jodata["size"] * 10;
                                symbolData.Children.Add(path);
                                break;
                            }
                        case "LINE":
                            {
                                // The shape's x, y becomes the path's position, and the path
                                // itself is a horizontal segment from the origin to w*10, stroked
                                // with size*10.
                                float wth = (float)jodata["x"] * 10;
                                float hgt = (float)jodata["y"] * 10;
                                PcbPathData path;
                                path = new PcbPathData();

                                path.Layer = layerid;
                                path.XY = new float[] { wth - zeroPoint.X, zeroPoint.Y - hgt };
                                path.Data = "M0,0L" + (float)jodata["w"] * 10 + ",0";
                                path.Width = (float)jodata["size"] * 10;
                                symbolData.Children.Add(path);
                                break;
                            }
                        default:
                            {
                                //设置路径
                                PcbPathData path = new PcbPathData();
                                // Any other shape is read as SVG-like path text in its points
                                // field; the size field, when present, sets the stroke width.
                                symbolData.Children.Add(path);
                                if ((jodata["size"]) != null)
                                {
                                    path.Width = (float)jodata["size"] * 10;

                                }
                                path.Layer = layerid;

                                var tmpData = "M";
                                // Splitting on M, L, A and Z drops the command letters, so each
                                // piece is told apart by how many numbers it holds. Pieces with
                                // other counts are skipped.
                                var pointListdata = ((string)jodata["points"]).Split(new char[] { 'M', 'L', 'A', 'Z' }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (var pointdata in pointListdata)
                                {
                                    var poi = pointdata.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    // Two numbers are one point: the first one written starts the
                                    // path, and later ones are joined with L.
                                    if (poi.Length == 2)
                                    {
                                        if (tmpData != "M") tmpData += "L";
                                        tmpData += float.Parse(poi[0]) * 10 - zeroPoint.X + ","
                                            + (zeroPoint.Y - float.Parse(poi[1]) * 10);
                                    }
                                    else if (poi.Length == 4)
                                    {
                                        // Four numbers are a segment. Its start opens the path
                                        // only if nothing was written yet, and its end is always
                                        // joined with L.
                                        if (tmpData == "M") tmpData += float.Parse(poi[0]) * 10 - zeroPoint.X + ","
                                            + (zeroPoint.Y - float.Parse(poi[1]) * 10);
                                        tmpData += "L" + (float.Parse(poi[2]) * 10 - zeroPoint.X) + ","
                                             + (zeroPoint.Y - float.Parse(poi[3]) * 10);
                                    }
                                    else if (poi.Length == 7)
                                    {
                                        // Seven numbers are an arc. The radii are scaled by 10,
                                        // the rotation and large-arc flag are copied, and the
                                        // sweep flag is swapped between 0 and 1 because mirroring
                                        // Y reverses the turning direction. The end point is
                                        // mapped like any other point.
                                        tmpData += "A" + (float.Parse(poi[0]) * 10).ToString() + ","
                                            + (float.Parse(poi[1]) * 10).ToString() + ","
                                            + poi[2] + "," + poi[3] + ","
                                            + Math.Abs(int.Parse(poi[4]) - 1).ToString() + ","
                                            + (float.Parse(poi[5]) * 10 - zeroPoint.X) + ","
                                            + (zeroPoint.Y - float.Parse(poi[6]) * 10);
                                    }
                                }
                                // Pours are closed with Z, and an ONPAD pour on GBL is moved to
                                // GTL; other shapes stay open.
                                if ((string)jodata["shapeType"] == LCShapeType.POUR)
                                {
                                    if ((string)jodata["chiptype"] == LCPourChipType.ONPAD && layerid.ToString() == LCPCBLayers.GBL)
                                    {
                                        path.Layer = LCPCBLayers.GTL;
                                    }
                                    path.Data = "M" + tmpData + "Z";
                                }
                                else
                                {

                                    path.Data = "M" + tmpData;
                                }
                                break;
                            }
                    }
                }
            }
            // Order matters here. Each pad definition is named from its content first; each pin
            // then copies that name and drops its reference. Only then are definitions with equal
            // names merged, keeping the first, so equal pads share one definition that all their
            // pins name.
            pcbData.Paddefs.ForEach(f => { f.PadName = GetPaddefName(f); });
            symbolData.Pins.ForEach(f => { f.PadName = f.Paddef.PadName; });
            symbolData.Pins.ForEach(f => { f.Paddef = null; });
            pcbData.Paddefs = pcbData.Paddefs.GroupBy(f => f.PadName).Select(f => f.First()).ToList();
            return pcbData;
        }
        //动态转换坐标
        public static string TransformPath(string pathData, float translateX, float translateY, float rotationRadians, float rotateCenterX, float rotateCenterY)
        {

            // Matches each command letter with the text up to the next letter. e and E are left
            // out of the letters so that exponents such as 1e-3 stay inside the numbers. Commands
            // are upper-cased, so relative commands are handled as absolute ones.
            Regex regex = new Regex("([a-df-zA-DF-Z])([^a-df-zA-DF-Z]*)", RegexOptions.IgnoreCase);
            float[] val;
            StringBuilder convertedPath = new StringBuilder();
            string command;
            foreach (Match match in regex.Matches(pathData))
            {
                command = match.Groups[1].Value.ToUpper();
                var parameters = match.Groups[2].Value.Trim();
                // A command with no numbers, such as Z, is copied as it is.
                if (string.IsNullOrEmpty(parameters))
                {
                    convertedPath.Append(command);
                    continue;
                }
                val = GetFloatArray(parameters);
                // For M and L only the first pair goes through TransformPoint, and further pairs
                // are dropped. Output numbers are rounded to whole units in invariant culture and
                // separated by spaces. "M10.4,5L20,5" moved by (1, 0) with no rotation gives "M11
                // 5L21 5".
                if (command == "M")
                {
                    float x = val[0], y = val[1];
                    var p = TransformPoint(x, y, translateX, translateY, rotationRadians, rotateCenterX, rotateCenterY);
                    convertedPath.AppendFormat(CultureInfo.InvariantCulture, "M{0:F0} {1:F0}", p.X, p.Y);
                    continue;
                }
                if (command == "L")
                {
                    float x1 = val[0], y1 = val[1];
                    var p = TransformPoint(x1, y1, translateX, translateY, rotationRadians, rotateCenterX, rotateCenterY);
                    convertedPath.AppendFormat(CultureInfo.InvariantCulture, "L{0:F0} {1:F0}", p.X, p.Y);
                    continue;
                }
                if (command == "A")
                {
                    // Radii, axis rotation and both flags are only rounded; the radii are not
                    // scaled and the axis rotation is not turned, only the end point is moved.
                    float rx = val[0], ry = val[1], xAxisRotation = val[2], largeArcFlag = (int)val[3], sweepFlag = (int)val[4];
                    float x = val[5], y = val[6];
                    var p = TransformPoint(x, y, translateX, translateY, rotationRadians, rotateCenterX, rotateCenterY);
                    convertedPath.AppendFormat(CultureInfo.InvariantCulture, "A{0:F0} {1:F0} {2:F0} {3:F0} {4:F0} {5:F0} {6:F0}", rx, ry, xAxisRotation, largeArcFlag, sweepFlag, p.X, p.Y);
                    continue;
                }
                if (command == "Z")
                {
                    convertedPath.Append("Z");
                    continue;
                }
            }
            // Commands other than M, L, A and Z that carry numbers, such as H, V or C, match no
            // branch and are left out of the result.
            return convertedPath.ToString().Trim();
        }
        /// <summary>
        /// Moves the point by the translation first and then turns it about the given center, so
        /// the center is given in coordinates after the move.
        /// </summary>
        private static SKPoint TransformPoint(float x, float y, float translateX, float translateY, float rotationRadians, float rotateCenterX, float rotateCenterY)
        {
            // 应用平移
            x += translateX;
            y += translateY;

            // 计算点相对于旋转中心的坐标
            float relativeX = x - rotateCenterX;
            float relativeY = y - rotateCenterY;

            // 应用旋转
            double cosAngle = Math.Cos(rotationRadians * Math.PI / 180);
            // The angle is treated as degrees: it is multiplied by π/180 before Cos and Sin,
            // whatever the parameter name says.
            double sinAngle = Math.Sin(rotationRadians * Math.PI / 180);
            float rotatedX = (float)(relativeX * cosAngle - relativeY * sinAngle);
            // Turning (10, 0) by 90 about the origin gives (0, 10): positive angles go from +X
            // toward +Y.
            float rotatedY = (float)(relativeX * sinAngle + relativeY * cosAngle);

            // 将旋转后的坐标转换回原始坐标系
            return new SKPoint(rotateCenterX + rotatedX, rotateCenterY + rotatedY);
        }
        /// <summary>
        /// Splits on every character that is not a letter, digit, dot, plus or minus, so spaces and
        /// commas separate numbers while "10-5" stays one piece. Pieces that do not parse as
        /// invariant-culture floats are dropped, which shifts the positions of later numbers. With
        /// nothing parsable, the array is empty.
        /// </summary>
        private static float[] GetFloatArray(string val)
        {
            string[] stringArray = Regex.Split(val.Trim(), @"[^a-zA-Z0-9.+-]");
            List<float> floatList = new List<float>();
            foreach (string str in stringArray)
            {
                if (!string.IsNullOrWhiteSpace(str) && float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out float floatValue))
                {
                    floatList.Add(floatValue);
                }
            }
            return floatList.ToArray();
        }
        //生成PcbPaddef的名字
        public static string GetPaddefName(PcbPaddefData paddef)
        {
            // The name is an MD5 hex digest of the paddef's JSON without PadName and Type, so paddefs
            // with equal content get equal names.
            var tmpjobj = JObject.FromObject(paddef);
            tmpjobj.Remove("PadName");
            tmpjobj.Remove("Type");
            // Graphs whose trimmed Data ends in "0Z" are left out of the hash, such as a
            // test-point outline "M30 0Z" with zero height, but also any closed data ending in a
            // number like 10. Pads that differ only in such graphs get the same name. Every graph
            // must serialize with a Data string.
            tmpjobj["Graphs"] = JArray.FromObject((((JArray)tmpjobj["Graphs"])).ToList().FindAll(f => !((string)f["Data"]).Trim().EndsWith("0Z")));
            using (var md5 = MD5.Create())
            {
                // The hash covers the serialized JSON text, so property order and number
                // formatting both affect the name.
                byte[] inputBytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(tmpjobj));
                byte[] hashBytes = md5.ComputeHash(inputBytes);
                var sb = new StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    // "X2" writes each of the 16 hash bytes as two upper-case hex digits, giving a
                    // 32-character name.
                    sb.Append(hashBytes[i].ToString("X2"));
                }
                return sb.ToString();
            }
        }
        /// <summary>
        /// The schematic's path text (AddGraphPath: "M…L…" lines and outlines, "T", "P" or "K" and
        /// a text anchored at its middle, start or end, "A0,0,w,h" an ellipse, "M0,0Mw,h,rx,ry" a
        /// box, "B1" a junction, "I…" a picture) in the Type~ form that draws the same.
        /// </summary>
        private static string SchPathData(string data)
        {
            // Built up front for the text cases: field 2 is the paint's text size, field 3 a
            // mirror flag of false, and field 4 the text after the first character. So "THello"
            // becomes "Text~C~<size>~false~Hello".
            string text = "~" + Paint.TextSize + "~false~" + data.Substring(1);
            // This is checked before the switch because box text also starts with M.
            // "M0,0M-40,20,2,2" gives "Rec~40~20~2~2": width and height lose their sign, and the
            // radii are copied.
            if (data.StartsWith("M0,0M"))
            {
                string[] box = data.Substring(5).Split(',');
                return "Rec~" + Math.Abs(float.Parse(box[0])) + "~" + Math.Abs(float.Parse(box[1])) + "~" + box[2] + "~" + box[3];
            }
            switch (data[0])
            {
                case 'M':
                    return "Path~" + data;
                case 'A':
                    string[] oval = data.Split(',');
                    // Only the third and fourth numbers, width and height, are kept, made
                    // positive; the leading 0,0 is dropped.
                    return "Oval~" + Math.Abs(float.Parse(oval[2])) + "~" + Math.Abs(float.Parse(oval[3]));
                case 'B':
                    // "B" followed by a number is a circle of that radius; any other B text is
                    // drawn as left-anchored text.
                    return float.TryParse(data.Substring(1), out _) ? "Circle~" + data.Substring(1) : "Text~L" + text;
                case 'T':
                    return "Text~C" + text;
                case 'P':
                    return "Text~L" + text;
                case 'K':
                    return "Text~E" + text;
                default:
                    return "Pic";
            }
        }

        //获取路径图形
        public static SKPath GetGraphFromData(string Data, float Rot, SKPoint XY)
        {
            SKPath result = new SKPath();
            // Even-odd fill makes inner contours, such as the holes inside glyphs, cut out of the
            // shape.
            result.FillType = SKPathFillType.EvenOdd;
            string[] data = Data.Split('~');
            // IsDefined compares the first field with the PathType names, case-sensitively;
            // anything else is taken as schematic path text and rewritten.
            if (!Enum.IsDefined(typeof(PathType), data[0]))
            {
                Data = SchPathData(Data);
                data = Data.Split('~');
            }
            // Every name here is a PathType: other path text was turned into its Type~ form above.
            switch (Enum.Parse(typeof(PathType), data[0]))
            {
                // Pic yields an empty path, which is still rotated and moved below.
                case PathType.Pic:
                    break;
                case PathType.Shape:
                case PathType.Path:
                case PathType.Poly:
                    // Data that does not parse as an SVG path gives null and adds nothing.
                    var resultpath = SKPath.ParseSvgPathData(data[1]);
                    if (resultpath != null) result.AddPath(resultpath);
                    break;
                case PathType.Oval:
                    // Shapes are built centered on the origin, so the rotation below turns them
                    // about their own center.
                    result.AddOval(new SKRect(-float.Parse(data[1]) / 2, -float.Parse(data[2]) / 2, float.Parse(data[1]) / 2, float.Parse(data[2]) / 2), SKPathDirection.Clockwise);
                    break;
                case PathType.Oblong:
                    // A radius of half the shorter side gives fully rounded ends: 40 by 20 gets
                    // radius 10.
                    var radius = Math.Min(float.Parse(data[1]), float.Parse(data[2])) / 2;
                    result.AddRoundRect(new SKRect(-float.Parse(data[1]) / 2, -float.Parse(data[2]) / 2, float.Parse(data[1]) / 2, float.Parse(data[2]) / 2), radius, radius, SKPathDirection.Clockwise);
                    break;
                case PathType.Rec:
                    // Corner radii come from fields 3 and 4, or from field 3 for both when there
                    // is no field 4.
                    if (data.Length > 4) result.AddRoundRect(new SKRect(-float.Parse(data[1]) / 2, -float.Parse(data[2]) / 2, float.Parse(data[1]) / 2, float.Parse(data[2]) / 2), float.Parse(data[3]), float.Parse(data[4]), SKPathDirection.Clockwise);
                    else result.AddRoundRect(new SKRect(-float.Parse(data[1]) / 2, -float.Parse(data[2]) / 2, float.Parse(data[1]) / 2, float.Parse(data[2]) / 2), float.Parse(data[3]), float.Parse(data[3]), SKPathDirection.Clockwise);
                    break;
                case PathType.Arc:
                    // The arc follows the oval box of fields 1 and 2, starting at field 3 degrees
                    // and sweeping field 4 degrees.
                    result.AddArc(new SKRect(-float.Parse(data[1]) / 2, -float.Parse(data[2]) / 2, float.Parse(data[1]) / 2, float.Parse(data[2]) / 2), float.Parse(data[3]), float.Parse(data[4]));
                    break;
                case PathType.Circle:
                    // Field 1 is used as the radius, not the diameter.
                    result.AddCircle(0, 0, float.Parse(data[1]), SKPathDirection.Clockwise);
                    break;
                case PathType.Text:
                    SKPaint tmppaint = new SKPaint();
                    using (tmppaint)
                    {
                        tmppaint.StrokeWidth = 0;
                        tmppaint.IsStroke = false;
                        tmppaint.TextSize = float.Parse(data[2]);
                        // A negative text scale mirrors the glyphs horizontally.
                        tmppaint.TextScaleX = -1;
                        tmppaint.Typeface = SKTypeface.FromFamilyName("simsun.ttc#宋体");
                        // The text is split again into at most five fields so that the text in
                        // field 4 may itself contain '~'.
                        data = Data.Split(new char[] { '~' }, 5);
                        var pox = 0f;
                        // Each line is drawn separately at baseline pox. pox falls by the text
                        // size per line, so later lines go to smaller Y.
                        foreach (var item in data[4].Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            var path = new SKPath();
                            // Lines that give no text path are skipped and do not move pox.
                            if (tmppaint.GetTextPath(item, 0, 0) != null)
                            {
                                // L starts the line at X 0, C centers it on 0, and E ends it at 0.
                                // Any other anchor adds nothing to the line but still moves pox.
                                if (data[1].ToUpper() == "L") path.AddPath(tmppaint.GetTextPath(item, 0, pox));
                                else if (data[1].ToUpper() == "C") path.AddPath(tmppaint.GetTextPath(item, -tmppaint.MeasureText(item) / 2, pox));
                                else if (data[1].ToUpper() == "E") path.AddPath(tmppaint.GetTextPath(item, -tmppaint.MeasureText(item), pox));
                                // Each line is turned by Rot+180 about its own anchor, then
                                // mirrored in X when field 3 is true; the whole result is turned
                                // by Rot again below.
                                path.Transform(SKMatrix.CreateRotationDegrees(Rot + 180, 0, pox));
                                if (bool.Parse(data[3])) path.Transform(SKMatrix.CreateScale(-1, 1, 0, pox));
                                pox -= tmppaint.TextSize;
                                result.AddPath(path);
                            }
                        }
                        break;
                    }
            }
            // Rotation about the origin comes before the offset, so the shape's origin ends up at
            // XY.
            result.Transform(SKMatrix.CreateRotationDegrees(Rot));
            result.Offset(XY);
            return result;
        }
    }
}
