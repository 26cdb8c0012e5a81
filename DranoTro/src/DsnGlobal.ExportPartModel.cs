/*
 * Turns a parsed schematic project's part libraries into the part model used for export, with one
 * output library per input library and one cell per graphic item. In each library, the leftmost
 * pin end (the higher Y on a tie) anchors the layout. The lower-left corner of the library's box
 * is nudged so that its distance to that pin is a multiple of 10 on each axis, and that corner
 * becomes the origin for every coordinate written afterwards. Pins, lines, text, boxes, ellipses
 * and SVG paths become named cells holding string properties and data, and pin names are made
 * unique within a library. ParseAttribute supplies the ellipse box for arc paths.
 */
using Newtonsoft.Json;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.Http;

namespace DranoTro
{
    public static partial class DsnGlobal
    {
        /// <summary>
        /// A null model gives back an empty model instead of throwing. Otherwise output libraries
        /// follow the order of model.Libs, and cells follow the order of each library's Datas. The
        /// origin, corrections and pin counter are rebuilt for every library, so nothing carries
        /// from one library to the next except the name lookup over the whole of model.Libs.
        /// </summary>
        public static DranoTro.Model.DsnPartModel DsnSchProjectConvertToDsnPartModel(DranoTro.Model.SchProject model)
        {
            DranoTro.Model.DsnPartModel dsnPartModel = new DranoTro.Model.DsnPartModel();
            if (model == null)
            {
                return dsnPartModel;
            }
            foreach (DranoTro.Model.SchPartLibData partLib in model.Libs)
            {
                // Slashes and backslashes both become underscores, so "A/B" and "A\B" give the
                // same name "A_B" and count as parts of one symbol below.
                string libName = partLib.Value.Replace('/', '_').Replace('\\', '_');
                // Counts the libraries whose sanitized Value equals this name. More than one match
                // marks a multi-part symbol, which gets a letter designator.
                List<DranoTro.Model.SchPartLibData> allPartLib = model.Libs.Where(o => string.Compare(o.Value.Replace('/', '_').Replace('\\', '_'), libName) == 0).ToList();
                // Bbox Left and Bottom give the lower-left corner in Skia coordinates, where
                // Bottom is the larger Y. Every later coordinate is measured from this corner once
                // it has been shifted.
                SKRect box = partLib.Bbox;
                System.Drawing.Point boxStartPoint = new System.Drawing.Point((int)box.Left, (int)box.Bottom);
                // Running pin counter for this library: pins get 0, 1, 2 and so on in Datas order,
                // and the value is written as OwnerPartId.
                var mflag = 0;
                int deltaX = 0;
                int deltaY = 0;
                // Sentinel start: the first pin end with X at or below 9999 replaces it. A library
                // with no pins keeps the sentinel, and the corrections below are then computed
                // against it.
                System.Drawing.Point point = new System.Drawing.Point(9999, -9999);
                // Looks at both ends of every pin for the smallest X, taking the larger Y on a
                // tie. For example, ends (10,40), (10,60) and (20,5) leave point at (10,60). Items
                // that are not pins play no part here.
                foreach (var data in partLib.Datas)
                {
                    if (data is DranoTro.Model.SchLibPinGraph)
                    {
                        var pinData = (DranoTro.Model.SchLibPinGraph)data;
                        if (pinData.StartPoint[0] <= point.X)
                        {
                            if (pinData.StartPoint[0] < point.X)
                            {
                                point = new System.Drawing.Point((int)pinData.StartPoint[0], (int)pinData.StartPoint[1]);
                            }
                            else if (pinData.StartPoint[1] > point.Y)
                            {
                                point = new System.Drawing.Point((int)pinData.StartPoint[0], (int)pinData.StartPoint[1]);
                            }
                        }
                        if (pinData.EndPoint[0] <= point.X)
                        {
                            if (pinData.EndPoint[0] < point.X)
                            {
                                point = new System.Drawing.Point((int)pinData.EndPoint[0], (int)pinData.EndPoint[1]);
                            }
                            else if (pinData.EndPoint[1] > point.Y)
                            {
                                point = new System.Drawing.Point((int)pinData.EndPoint[0], (int)pinData.EndPoint[1]);
                            }
                        }
                    }
                }
                
                // The corner is read again from the unshifted Bbox, so it is the same point as
                // above when the correction is applied.
                var box2 = partLib.Bbox;
                boxStartPoint = new System.Drawing.Point((int)box2.Left, (int)box2.Bottom);
                // 最终是希望左下角位置，正好落在10的倍数上
                deltaX = boxStartPoint.X - point.X;
                deltaY = boxStartPoint.Y - point.Y;
                // 大于0，向大了取
                if (deltaX > 0)
                {
                    // Integer division rounds a positive distance up to the next multiple of 10:
                    // 23 gives 33/10*10 = 30, and 30 is kept as it is.
                    deltaX = (deltaX % 10 == 0) ? deltaX : (deltaX + 10) / 10 * 10;
                }
                // 小于0，向小了取
                else if (deltaX < 0)
                {
                    // C# division truncates toward zero, so -23 gives -33/10 = -3, then -30. A
                    // negative distance therefore moves away from zero as well.
                    deltaX = (deltaX % 10 == 0) ? deltaX : (deltaX - 10) / 10 * 10;
                }

                // Y is rounded the same way. A distance of 0 falls through both branches and stays
                // 0.
                if (deltaY > 0)
                {
                    deltaY = (deltaY % 10 == 0) ? deltaY : (deltaY + 10) / 10 * 10;
                }
                else if (deltaY < 0)
                {
                    deltaY = (deltaY % 10 == 0) ? deltaY : (deltaY - 10) / 10 * 10;
                }
                // After this subtraction each delta holds only the correction to the raw distance,
                // not the rounded distance. It lies between -9 and 9 and has the sign of the
                // distance: -23 rounds to -30 and leaves -7, and a distance already on the grid
                // leaves 0.
                deltaX -= (boxStartPoint.X - point.X);
                deltaY -= (boxStartPoint.Y - point.Y);
                boxStartPoint.X = boxStartPoint.X + deltaX;
                // Both are shifted by adding: a cell's X is taken from the anchor and its Y to it.
                // With a raw Y difference of 23, boxStartPoint.Y grows by 7, so the anchor pin's
                // relative Y becomes 30; with a raw X difference of 23 its relative X becomes -30.
                boxStartPoint.Y = boxStartPoint.Y + deltaY;
                // Gathers the properties, the two display properties and one child cell per item,
                // and is added to dsnPartModel.lib only after all its items are converted.
                DranoTro.Model.DsnPartPinLib partLib1 = new DranoTro.Model.DsnPartPinLib();
                
                partLib1.Type = partLib.Type;
                partLib1.Name = libName;
                partLib1.PartIndex = partLib.PartIndex.ToString();
                if (allPartLib != null && allPartLib.Count > 1)
                {
                    // The letter is 'A' plus PartIndex, so index 0 gives "A" and index 2 gives
                    // "C". It is assigned only when another library shares the sanitized name.
                    partLib1.Designator = Convert.ToChar(Convert.ToChar("A") + partLib.PartIndex).ToString();
                }
                // Written as "0 0 " followed by the third and fourth bounding-box entries, each
                // shifted by its correction and joined by ":". The third is rounded up to a
                // multiple of 10: 95 with deltaX 7 is 102, so (95+7+10)/10*10 = 110. The fourth
                // gets deltaY added with no rounding.
                partLib1.BoundingBox = "0 0 " + ((partLib.BoundingBox[2] + deltaX) % 10 == 0 ? (partLib.BoundingBox[2] + deltaX).ToString() : (((int)partLib.BoundingBox[2] + deltaX + 10) / 10 * 10).ToString()) + ":" + (partLib.BoundingBox[3] + deltaY).ToString();
                // DefaultValue uses the sanitized name with "(0805)" appended, while Name below
                // keeps Value exactly as read.
                partLib1.Property.Add("DefaultValue", partLib.Value.Replace('/', '_').Replace('\\', '_') + "(0805)");
                partLib1.Property.Add("Prefix", partLib.PartPrefix);
                // Logo is the prefix with every "_?" removed, so "U_?" becomes "U".
                partLib1.Property.Add("Logo", partLib.PartPrefix.Replace("_?", string.Empty));
                partLib1.Property.Add("Name", partLib.Value);
                partLib1.Property.Add("JLC_PartsClass", "");
                partLib1.Property.Add("JLC_Manufacturer", "BELSATIX");
                partLib1.Property.Add("JLC_SupplierPart", "");
                partLib1.Property.Add("JLC_Brands", "BELSATIX");
                // Dots in the footprint name become underscores.
                partLib1.Property.Add("JLC_Footprint", partLib.PCB_Footprint.Replace('.', '_'));
                partLib1.Property.Add("PinNumberVisable", partLib.PinNumberVisable.ToString());
                partLib1.Property.Add("PinNameVisable", partLib.PinNameVisable.ToString());
                partLib1.Property.Add("XNFootprintVendor", partLib.Manufacturer);
                DranoTro.Model.DsnPartPinLibDispProp disp1 = new DranoTro.Model.DsnPartPinLibDispProp();
                disp1.Name = "Prefix";
                disp1.Value = partLib.PartPrefix;
                // A multi-part prefix carries the same letter as the designator, so prefix "U" on
                // part index 1 is shown as "UB".
                if (allPartLib != null && allPartLib.Count > 1)
                {
                    disp1.Value = disp1.Value + Convert.ToChar(Convert.ToChar("A") + partLib.PartIndex).ToString();
                }
                disp1.Start = "12";
                DranoTro.Model.DsnPartPinLibDispProp disp2 = new DranoTro.Model.DsnPartPinLibDispProp();
                disp2.Name = "Name";
                disp2.Value = partLib.Value;
                // The name's start is "-" followed by the fourth bounding-box entry minus deltaY,
                // rounded with (n+10)/10*10 when it is not already a multiple of 10. For example,
                // 45 with deltaY 7 is 38, then (45-7+10)/10*10 = 40, giving "-40". This subtracts
                // the correction, while the BoundingBox height above adds it.
                disp2.Start = "-" + ((partLib.BoundingBox[3] - deltaY) % 10 == 0 ? ((int)partLib.BoundingBox[3] - deltaY).ToString() : (((int)partLib.BoundingBox[3] - deltaY + 10) / 10 * 10).ToString());
                partLib1.DispProperty.Add(disp1);
                partLib1.DispProperty.Add(disp2);
                // A second pass over the same items, which relies on the origin fixed above. Every
                // item yields one cell, and the cell is added even when the switch has no case for
                // its name, in which case it carries only that name.
                foreach (var data in partLib.Datas)
                {
                    DranoTro.Model.DsnPartLibCell cell = new DranoTro.Model.DsnPartLibCell();
                    // The kind of the item's class, whatever name a reader gave it.
                    cell.Name = data is DranoTro.Model.SchLibPinGraph ? "PIN" : data is DranoTro.Model.SchLineGraph ? "LINE" : data is DranoTro.Model.SchTextGraph ? "TEXT"
                        : data is DranoTro.Model.SchBoxGraph ? "BOX" : data is DranoTro.Model.SchEllipseGraph ? "ELLIPSE" : data is DranoTro.Model.SchSvgGraph ? "SVGPATH" : data.PartType;
                    switch (cell.Name)
                    {
                        case "PIN":
                            {
                                var pinData = (DranoTro.Model.SchLibPinGraph)data;
                                // A name containing "NC_MARK" becomes empty. Empty names pass
                                // through the same duplicate check, so a second empty name becomes
                                // "_1".
                                var pinName = pinData.PinName.Contains("NC_MARK") ? string.Empty : pinData.PinName;
                                var basePinName = pinName;
                                var count1 = 1;
                                // Compares only against pins already added to this library. A
                                // third "VCC" finds both "VCC" and "VCC_1" taken and settles on
                                // "VCC_2". The suffix is always added to basePinName, so suffixes
                                // never stack.
                                while (partLib1.children.Where(o => string.Compare(o.Name, "PIN") == 0).ToList()
                                    .Find(o => { return string.Compare(o.Property["DefaultValue"], pinName) == 0; }) != null)
                                {
                                    pinName = basePinName + "_" + count1.ToString();
                                    count1++;
                                }
                                cell.Property.Add("DefaultValue", pinName);
                                // Only the text before the first comma is kept as the electrical
                                // type, while the marker checks below search the whole PinType
                                // string.
                                var pinType = pinData.PinType.Split(',');
                                cell.Property.Add("PinElectricalType", pinType[0]);
                                cell.Property.Add("OwnerPartId", mflag.ToString());
                                mflag++;
                                cell.Property.Add("PinIOType", pinData.PinType.Contains("POLARITY_CIRCLE_HIDE").ToString());
                                cell.Property.Add("PinClkType", pinData.PinType.Contains("CLOCK_TRIANGLE_HIDE").ToString());
                                cell.Property.Add("PinDotFlag", pinData.PinType.Contains("POLARITY_CIRCLE_HIDE").ToString());
                                cell.Property.Add("PinNumShow", partLib.PinNumberVisable.ToString());
                                // The end point becomes Location.XY and the start point becomes
                                // Pin.Location.XY. Both are taken relative to the shifted origin,
                                // with Y computed as origin Y minus the value.
                                var data1 = new System.Drawing.Point((int)pinData.EndPoint[0] - boxStartPoint.X, (int)(boxStartPoint.Y - pinData.EndPoint[1])); // 这里是为了保持y坐标系一致性，传输用
                                var data2 = new System.Drawing.Point((int)pinData.StartPoint[0] - boxStartPoint.X, (int)(boxStartPoint.Y - pinData.StartPoint[1]));
                                // Only the start point is snapped, and only on a vertical or
                                // horizontal pin; a diagonal pin keeps both ends. In each branch
                                // the start moves away from the end, so snapping never shortens a
                                // pin.
                                if (data1.X == data2.X)
                                {
                                    if (data1.Y >= data2.Y)
                                    {
                                        // (n-10)/10*10 lowers the value: -23 becomes -30, while 23
                                        // becomes 13/10*10 = 10, which is past 20.
                                        data2.Y = (data2.Y % 10 == 0) ? data2.Y : (data2.Y - 10) / 10 * 10;
                                    }
                                    else
                                    {
                                        // (n+10)/10*10 raises the value: 23 becomes 30, while -23
                                        // becomes -13/10*10 = -10.
                                        data2.Y = (data2.Y % 10 == 0) ? data2.Y : (data2.Y + 10) / 10 * 10;
                                    }
                                }
                                else if (data1.Y == data2.Y)
                                {
                                    // A horizontal pin gets the same treatment on X.
                                    if (data1.X >= data2.X)
                                    {
                                        data2.X = (data2.X % 10 == 0) ? data2.X : (data2.X - 10) / 10 * 10;
                                    }
                                    else
                                    {
                                        data2.X = (data2.X % 10 == 0) ? data2.X : (data2.X + 10) / 10 * 10;
                                    }
                                }
                                cell.Data.Add("Location.XY", data1.X + ":" + data1.Y);
                                cell.Data.Add("Pin.Location.XY", data2.X + ":" + data2.Y);
                                cell.Data.Add("OwnerPinDesignator", pinName);
                                cell.Data.Add("OwnerPinName", pinData.PinNum);
                                cell.Data.Add("OwnerPinElectricType", GetDsnPinType(pinData.PinType).ToString());
                                break;
                            }
                        case "LINE":
                            {
                                // Lines are written as "WIRE" cells. The rename happens after the
                                // switch has already matched "LINE".
                                cell.Name = "WIRE";
                                var lineData = (DranoTro.Model.SchLineGraph)data;
                                // Each coordinate is written twice: as single values in Property
                                // and as "x:y" pairs in Data. X is always the value minus origin
                                // X, and Y is origin Y minus the value, so origin (100,200) and
                                // point (130,170) give 30 and 30.
                                cell.Property.Add("Location.X", ((int)(lineData.StartPoint[0] - boxStartPoint.X)).ToString());
                                cell.Property.Add("Location.Y", ((int)(boxStartPoint.Y - lineData.StartPoint[1])).ToString());
                                cell.Property.Add("Corner.X", ((int)(lineData.EndPoint[0] - boxStartPoint.X)).ToString());
                                cell.Property.Add("Corner.Y", ((int)(boxStartPoint.Y - lineData.EndPoint[1])).ToString());

                                // Property always says SOLID and SMALL; the item's real width
                                // reaches only Data's LineThickness.
                                cell.Property.Add("LineStyle", "SOLID");
                                cell.Property.Add("LineWidth", "SMALL");
                                cell.Data.Add("Location.XY", (int)(lineData.StartPoint[0] - boxStartPoint.X)
                                    + ":" + (int)(boxStartPoint.Y - lineData.StartPoint[1]));
                                cell.Data.Add("Corner.XY", (int)(lineData.EndPoint[0] - boxStartPoint.X)
                                    + ":" + (int)(boxStartPoint.Y - lineData.EndPoint[1]));
                                // Every drawn kind is given the same fixed color string.
                                cell.Data.Add("Color", "10485760");
                                cell.Data.Add("WideLine", "F");
                                cell.Data.Add("LineThickness", lineData.LineWidth.ToString());
                                break;
                            }
                        case "TEXT":
                            {
                                var textData = (DranoTro.Model.SchTextGraph)data;
                                // A label's text has no box of its own: its corner is its point.
                                float[] textCorner = textData.EndPoint ?? textData.StartPoint;
                                // Location.XY below packs four values, the start point and then
                                // the corner, all joined by ":".
                                cell.Property.Add("Location.X", ((int)(textData.StartPoint[0] - boxStartPoint.X)).ToString());
                                cell.Property.Add("Corner.X", ((int)(textCorner[0] - boxStartPoint.X)).ToString());
                                cell.Property.Add("Location.Y", ((int)(boxStartPoint.Y - textData.StartPoint[1])).ToString());
                                cell.Property.Add("Corner.Y", ((int)(boxStartPoint.Y - textCorner[1])).ToString());
                                cell.Property.Add("TEXT", textData.Text);
                                cell.Property.Add("Text.Location.X", ((int)(textData.StartPoint[0] - boxStartPoint.X)).ToString());
                                cell.Property.Add("Text.Location.Y", ((int)(boxStartPoint.Y - textData.StartPoint[1])).ToString());
                                cell.Property.Add("FontId", "1");

                                cell.Data.Add("Location.XY", (int)(textData.StartPoint[0] - boxStartPoint.X)
                                    + ":" + (int)(boxStartPoint.Y - textData.StartPoint[1])
                                    + ":" + (int)(textCorner[0] - boxStartPoint.X)
                                    + ":" + (int)(boxStartPoint.Y - textCorner[1])
                                    );
                                cell.Data.Add("TEXT", textData.Text);
                                cell.Data.Add("Color", "10485760");
                                cell.Data.Add("Text.Location.X", ((int)(textData.StartPoint[0] - boxStartPoint.X)).ToString());
                                cell.Data.Add("Text.Location.Y", ((int)(boxStartPoint.Y - textData.StartPoint[1])).ToString());
                                break;
                            }
                        case "BOX":
                            {
                                var boxData = (DranoTro.Model.SchBoxGraph)data;
                                cell.Property.Add("Location.X", ((int)(boxData.StartPoint[0] - boxStartPoint.X)).ToString());
                                cell.Property.Add("Location.Y", ((int)(boxStartPoint.Y - boxData.StartPoint[1])).ToString());
                                cell.Property.Add("Corner.X", ((int)boxData.EndPoint[0] - boxStartPoint.X).ToString());
                                cell.Property.Add("Corner.Y", ((int)(boxStartPoint.Y - boxData.EndPoint[1])).ToString());
                                // Numeric styles go through the class's name lookups.
                                // Convert.ToUInt32 throws OverflowException on a negative value.
                                cell.Property.Add("LineStyle", GetLineStyleString(Convert.ToUInt32(boxData.LineStyle)));
                                cell.Property.Add("LineWidth", GetLineWidthString((uint)boxData.LineWidth));
                                cell.Property.Add("FillStyle", GetFillStyleString(Convert.ToUInt32(boxData.FillStyle)));
                                cell.Property.Add("HatchStyle", GetHatchStyleString(Convert.ToUInt32(boxData.HatchStyle)));

                                cell.Data.Add("Location.XY", (int)(boxData.StartPoint[0] - boxStartPoint.X)
                                    + ":" + (int)(boxStartPoint.Y - boxData.StartPoint[1])
                                    );
                                cell.Data.Add("Corner.XY", (int)boxData.EndPoint[0] - boxStartPoint.X
                                    + ":" + (int)(boxStartPoint.Y - boxData.EndPoint[1])
                                    );
                                cell.Data.Add("Color", "10485760");
                                cell.Data.Add("WideLine", "F");
                                cell.Data.Add("LineThickness", boxData.LineWidth.ToString());
                                // IsSolid and Transparent are fixed at "T" and "F" whatever
                                // FillStyle the box has.
                                cell.Data.Add("IsSolid", "T");
                                cell.Data.Add("Transparent", "F");
                                break;
                            }
                        case "ELLIPSE":
                            {
                                var ellipseData = (DranoTro.Model.SchEllipseGraph)data;
                                // The ellipse is written by its two bounding corners. Its width is
                                // fixed at SMALL, and its fill style comes from the constant 2
                                // rather than from the item.
                                cell.Property.Add("Location.X", ((int)(ellipseData.StartPoint[0] - boxStartPoint.X)).ToString());
                                cell.Property.Add("Corner.X", ((int)(ellipseData.EndPoint[0] - boxStartPoint.X)).ToString());
                                cell.Property.Add("Location.Y", ((int)(boxStartPoint.Y - ellipseData.StartPoint[1])).ToString());
                                cell.Property.Add("Corner.Y", ((int)(boxStartPoint.Y - ellipseData.EndPoint[1])).ToString());
                                cell.Property.Add("LineStyle", GetLineStyleString(Convert.ToUInt32(ellipseData.LineStyle)));
                                cell.Property.Add("LineWidth", "SMALL");
                                cell.Property.Add("FillStyle", GetFillStyleString(Convert.ToUInt32(2)));
                                cell.Property.Add("HatchStyle", GetHatchStyleString(Convert.ToUInt32(ellipseData.HatchStyle)));

                                cell.Data.Add("Location.XY", (int)(ellipseData.StartPoint[0] - boxStartPoint.X)
                                    + ":" + (int)(boxStartPoint.Y - ellipseData.StartPoint[1])
                                    + ":" + (int)(ellipseData.EndPoint[0] - boxStartPoint.X)
                                    + ":" + (int)(boxStartPoint.Y - ellipseData.EndPoint[1])
                                    );
                                cell.Data.Add("Color", "10485760");
                                cell.Data.Add("AntiAliase", "F");
                                cell.Data.Add("WideLine", "F");
                                cell.Data.Add("IsSolid", "T");
                                cell.Data.Add("Transparent", "F");
                                break;
                            }
                        case "SVGPATH":
                            {
                                var svgData = (DranoTro.Model.SchSvgGraph)data;
                                // ParseSvgPathData returns null for text it cannot parse, and the
                                // code substitutes an empty path in that case.
                                var movePath = SKPath.ParseSvgPathData(svgData.Svg) ?? new SKPath();
                                cell.Property.Add("LineStyle", GetLineStyleString(Convert.ToUInt32(svgData.LineStyle)));
                                cell.Property.Add("LineWidth", GetLineWidthString((uint)svgData.LineWidth));
                                // Contains(char) is case-sensitive, so only uppercase path
                                // commands are recognised. The final name follows this precedence:
                                // 'A' gives SVGARC, otherwise 'Z' gives SVGPOLYGON, otherwise 'C'
                                // gives SVGBEZIER, otherwise 'L' gives SVGPOLY, and anything else
                                // stays SVGPATH. AreaColor is added whenever 'C' occurs, even if a
                                // later check renames the cell.
                                if (svgData.Svg.Contains('C'))
                                {
                                    cell.Name = "SVGBEZIER";
                                    cell.Data.Add("AreaColor", "15924669");
                                }
                                else if (svgData.Svg.Contains('L'))
                                {
                                    cell.Name = "SVGPOLY";
                                }

                                //判断是否是椭圆
                                if (svgData.Svg.Contains('A'))
                                {
                                    cell.Name = "SVGARC";
                                    // The box from ParseAttribute covers the whole ellipse and is
                                    // written as in the ELLIPSE case, with the box's top edge used
                                    // for Location.Y.
                                    var ellipseData = ParseAttribute(svgData.Svg);
                                    cell.Property.Add("Location.X", ((int)(ellipseData.Box.Left - boxStartPoint.X)).ToString());
                                    cell.Property.Add("Corner.X", ((int)(ellipseData.Box.Right - boxStartPoint.X)).ToString());
                                    cell.Property.Add("Location.Y", ((int)(boxStartPoint.Y - ellipseData.Box.Top)).ToString());
                                    cell.Property.Add("Corner.Y", ((int)(boxStartPoint.Y - ellipseData.Box.Bottom)).ToString());
                                    // StartAngle and EndAngle hold coordinates of the path's ends,
                                    // not angles. With the sweep flag set, they are the first
                                    // point's X and Y, and X and Y are the last point; with the
                                    // flag clear, the two points swap roles.
                                    if (ellipseData.SweepFlag)
                                    {
                                        cell.Property.Add("StartAngle", ((int)(movePath.Points[0].X - boxStartPoint.X)).ToString());
                                        cell.Property.Add("EndAngle", ((int)(boxStartPoint.Y - movePath.Points[0].Y)).ToString());
                                        cell.Property.Add("X", ((int)(movePath.LastPoint.X - boxStartPoint.X)).ToString());
                                        cell.Property.Add("Y", ((int)(boxStartPoint.Y - movePath.LastPoint.Y)).ToString());
                                    }
                                    else
                                    {
                                        cell.Property.Add("X", ((int)(movePath.Points[0].X - boxStartPoint.X)).ToString());
                                        cell.Property.Add("Y", ((int)(boxStartPoint.Y - movePath.Points[0].Y)).ToString());
                                        cell.Property.Add("StartAngle", ((int)(movePath.LastPoint.X - boxStartPoint.X)).ToString());
                                        cell.Property.Add("EndAngle", ((int)(boxStartPoint.Y - movePath.LastPoint.Y)).ToString());
                                    }

                                    cell.Data.Add("Location.XY", (int)(ellipseData.Box.Left - boxStartPoint.X)
                                        + ":" + (int)(boxStartPoint.Y - ellipseData.Box.Top)
                                        + ":" + (int)(ellipseData.Box.Right - boxStartPoint.X)
                                        + ":" + (int)(boxStartPoint.Y - ellipseData.Box.Bottom)
                                        );

                                    // In Data the ends are "x:y" pairs. With the flag clear, the
                                    // last point becomes StartAngle and the first becomes
                                    // EndAngle, so the arc is recorded from its other end.
                                    if (ellipseData.SweepFlag)
                                    {
                                        cell.Data.Add("StartAngle", (int)(movePath.Points[0].X - boxStartPoint.X)
                                            + ":" + (int)(boxStartPoint.Y - movePath.Points[0].Y)
                                        );
                                        cell.Data.Add("EndAngle", (int)(movePath.LastPoint.X - boxStartPoint.X)
                                            + ":" + (int)(boxStartPoint.Y - movePath.LastPoint.Y)
                                        );
                                    }
                                    else
                                    {
                                        cell.Data.Add("EndAngle", (int)(movePath.Points[0].X - boxStartPoint.X)
                                            + ":" + (int)(boxStartPoint.Y - movePath.Points[0].Y)
                                        );
                                        cell.Data.Add("StartAngle", (int)(movePath.LastPoint.X - boxStartPoint.X)
                                            + ":" + (int)(boxStartPoint.Y - movePath.LastPoint.Y)
                                        );
                                    }

                                    cell.Data.Add("Color", "10485760");
                                    // WideLine carries LineStyle's text and falls back to "F" only
                                    // when LineStyle is null.
                                    cell.Data.Add("WideLine", svgData.LineStyle == null ? "F" : svgData.LineStyle.ToString());
                                    cell.Data.Add("LineThickness", svgData.LineWidth.ToString());
                                }
                                else
                                {
                                    cell.Data.Add("Color", "10485760");
                                    cell.Data.Add("WideLine", svgData.LineStyle == null ? "F" : svgData.LineStyle.ToString());
                                    cell.Data.Add("LineThickness", svgData.LineWidth.ToString());

                                    string polyPoints = string.Empty;

                                    // 偏移之后的点位信息
                                    for (int i = 0; i < movePath.PointCount; i++)
                                    {
                                        // Each point appends "x;y;", so the list ends with ";".
                                        // Points (110,170) and (130,170) with origin (100,200)
                                        // give "10;30;30;30;". SkiaSharp's Points include curve
                                        // control points, so a Bézier lists its controls as well
                                        // as its ends.
                                        var pathPoint = movePath.Points[i];
                                        polyPoints += (int)(pathPoint.X - boxStartPoint.X) + ";" + (int)(boxStartPoint.Y - pathPoint.Y) + ";";
                                    }
                                    // A 'Z' anywhere in the text marks a closed path. The cell
                                    // becomes SVGPOLYGON and, alone among the non-arc SVG cells,
                                    // gets fill and hatch properties, with IsSolid "F".
                                    if (svgData.Svg.Contains('Z'))
                                    {
                                        cell.Name = "SVGPOLYGON";
                                        cell.Property.Add("FillStyle", GetFillStyleString(Convert.ToUInt32(svgData.FillStyle)));
                                        cell.Property.Add("HatchStyle", GetHatchStyleString(Convert.ToUInt32(svgData.HatchStyle)));
                                        cell.Data.Add("IsSolid", "F");
                                        cell.Data.Add("Transparent", "F");
                                    }

                                    cell.Data.Add("Points", polyPoints);
                                }
                                break;
                            }
                    }
                    partLib1.children.Add(cell);
                }
                dsnPartModel.lib.Add(partLib1);
            }
            return dsnPartModel;
        }

        /// <summary>
        /// Reads the arc's parameters from the path text and derives the centre from the two end
        /// points, radii, rotation and flags. Box is centre plus or minus the radii, so rotation
        /// moves only the centre and never changes the box's size. For example, centre (50,40) with
        /// radii 20 and 10 gives Left 30, Top 30, Right 70 and Bottom 50.
        /// </summary>
        private static ArcEllipse ParseAttribute(string path)
        {
            ArcEllipse arcEllipse = ConvertToArcEllipse(path);
            SKPoint center = ComputeArcCenter(arcEllipse.StartPoint, (double)arcEllipse.RadiusX, (double)arcEllipse.RadiusY, arcEllipse.XAxisRotation, arcEllipse.LargeArcFlag, arcEllipse.SweepFlag, arcEllipse.EndPoint);
            arcEllipse.Box = new SKRect(center.X - arcEllipse.RadiusX, center.Y - arcEllipse.RadiusY, center.X + arcEllipse.RadiusX, center.Y + arcEllipse.RadiusY);
            return arcEllipse;
        }
    }
}
