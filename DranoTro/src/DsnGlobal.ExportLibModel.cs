/*
 * Builds page-level library definitions for a schematic part from the project's symbol libraries
 * and appends them to the page model's lib list. Each project library entry whose package name
 * equals the part's becomes one DsnPartPinLib with its own attribute sets, and each graphic item
 * in it becomes one DsnPartLibCell child. Coordinates are moved from the library frame by adding
 * half the bounding width to X and subtracting Y from half the height, which flips the Y axis. Pin
 * types, styles and widths go through helper converters on DsnGlobal, and the same model object is
 * changed in place and returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#region 引用名字空间
using DranoTro.Model;
using SkiaSharp;
using System.Drawing.Imaging;
using static System.Collections.Specialized.BitVector32;
using DrawingPath = System.Drawing.Drawing2D.GraphicsPath;
using DrawingFillMode = System.Drawing.Drawing2D.FillMode;
#endregion

namespace DranoTro
{
    /// <summary>
    /// 设计文件处理
    /// </summary>
    public static partial class DsnGlobal
    {

        #region 导入获取器件库图元

        /// <summary>
        /// 获取器件库图元
        /// </summary>
        /// <param name="model">加标准库列表</param>
        public static DsnPageModel DsnDataAddLibModel(DsnPageModel model, SchPartData def, SchProject dsn)
        {
            // A library entry whose name matches the part's package name is already on the page, so
            // nothing is added again. This keeps repeated parts from producing duplicate library
            // definitions.
            if (model.lib.Find(t => t.Name == def.Propertys.PackageName.Replace('.', '_')) != null)
            {
                // The model comes back untouched, and the project libraries are not searched at
                // all in this case.
                return model;
            }
            // This compares the raw package name, dots included, while the check above uses the
            // underscore form. A package "R.0805" is looked for on the page as "R_0805" but in
            // dsn.Libs as "R.0805". Several entries with the same package name each become their
            // own definition, all with the same Name.
            List<SchPartLibData> list = dsn.Libs.Where(t => t.PackageName == def.Propertys.PackageName).ToList();
            if (list == null)
            {
                return model;
            }
            // When no library entry matches, the loop body never runs and the model is returned as
            // it came in.
            foreach (SchPartLibData data in list)
            {
                // Pin counter restarts for each library entry. Pins get Property designators 0, 1,
                // 2 and so on in the order they appear in data.Datas, whatever their own PinNum
                // says.
                int pinNum1 = 0;
                // Name uses the underscore form so that a later call for the same package hits the
                // duplicate check at the top. BoundingBox truncates each of its four values toward
                // zero and joins them with colons, so {-10.7, 5.2, 200.9, 100.0} gives
                // "-10:5:200:100". Elements 2 and 3 are the ones halved below to shift every
                // coordinate.
                DsnPartPinLib partPinLib = new DsnPartPinLib
                {
                    Name = data.PackageName.Replace('.', '_'),
                    PartIndex = data.PartIndex.ToString(),
                    Designator = string.Empty,
                    Type = data.Type,
                    BoundingBox = ((int)data.BoundingBox[0]).ToString() + ":" + ((int)data.BoundingBox[1]).ToString() + ":" + ((int)data.BoundingBox[2]).ToString() + ":" + ((int)data.BoundingBox[3]).ToString()
                };
                // Exact, case-sensitive match on three kind names. Only entries that are none of
                // them get the component attributes and the reference display. The other three
                // kinds take the else branch.
                if (partPinLib.Type != "Logo" &&  partPinLib.Type != "InstanceName" &&  partPinLib.Type != "Title")       //// 不是 LOGO  也不是标题栏 页眉页脚 才可以加标记
                {
                    // The "@XC" suffix is added only for ordinary parts. The reference is the
                    // prefix plus a question mark, so prefix "R" gives "R?" until a designator is
                    // assigned.
                    partPinLib.Property.Add("PartPackage", data.PackageName.Replace('.', '_') + "@XC");
                    partPinLib.Property.Add("PartReference", data.PartPrefix + "?");
                    partPinLib.Property.Add("PartDesignator", data.PartPrefix);
                    partPinLib.Property.Add("PartType", data.Value);
                    partPinLib.Property.Add("PartComment", string.Empty);
                    partPinLib.Property.Add("PartPower", "net_power");
                    partPinLib.Property.Add("PartNet", string.Empty);
                    partPinLib.Property.Add("PinNumberVisible", data.PinNumberVisable.ToString());
                    partPinLib.Property.Add("PinNameVisible", data.PinNameVisable.ToString());
                    partPinLib.Property.Add("PartEID", "LIBID_Symbols_Generic.CSchComponent");
                    // Only one display attribute is made for an ordinary part: the reference
                    // placeholder shown at "Part Designator" with rotation 0. It carries the same
                    // value as the PartReference property.
                    DsnPartPinLibDispProp dsnPartPinLibDispProp = new DsnPartPinLibDispProp();
                    dsnPartPinLibDispProp.Name = "PartReference";
                    dsnPartPinLibDispProp.Start = "Part Designator";
                    dsnPartPinLibDispProp.Value = data.PartPrefix + "?";
                    dsnPartPinLibDispProp.Rotation = "0";
                    partPinLib.DispProperty.Add(dsnPartPinLibDispProp);
                }
                else
                {
                    // Logo, instance-name and title entries store the package name without the
                    // suffix and display it under "Symbol System". PartIndex is cleared here,
                    // which overrides the value set in the initializer.
                    partPinLib.Property.Add("PartPackage", data.PackageName.Replace('.', '_'));
                    DsnPartPinLibDispProp librariesLockParam = new DsnPartPinLibDispProp();
                    librariesLockParam.Name = "PartPackage";
                    librariesLockParam.Start = "Symbol System";
                    librariesLockParam.Value = data.PackageName.Replace('.', '_');
                    librariesLockParam.Rotation = "0";
                    partPinLib.DispProperty.Add(librariesLockParam);
                    partPinLib.PartIndex = string.Empty;

                }
                // The value display is appended for both kinds of entry, after the kind-specific
                // one. This makes it the second DispProperty when present.
                if (data.ValueVisable)
                {
                    DsnPartPinLibDispProp dsnPartPinLibDispProp = new DsnPartPinLibDispProp();
                    dsnPartPinLibDispProp.Name = "PartType";
                    dsnPartPinLibDispProp.Start = "Part Comment";
                    dsnPartPinLibDispProp.Value = data.Value;
                    dsnPartPinLibDispProp.Rotation = "0";
                    partPinLib.DispProperty.Add(dsnPartPinLibDispProp);
                }


                // Cells are added in source order, so each graphic item maps to exactly one child
                // of the definition.
                foreach (PartData item in data.Datas)
                {
                    DsnPartLibCell dsnPartLibCell = new DsnPartLibCell();
                    // The cell name is the kind of the item's class, whatever name a reader gave it.
                    // The switch compares it in lower case. Types that match no case are still
                    // added, with empty property and data sets.
                    dsnPartLibCell.Name = item is SchLibPinGraph ? "sch_pin" : item is SchLineGraph ? "sch_wire" : item is SchTextGraph ? "sch_text"
                        : item is SchBoxGraph ? "sch_box" : item is SchEllipseGraph ? "sch_ellipse" : item is SchSvgGraph ? "sch_svg" : item.PartType;
                    // Lowercasing lets a PartType in any letter case reach the cases. The cell's
                    // Name keeps its original casing unless a case below reassigns it.
                    var strType = dsnPartLibCell.Name.ToLower();
                    switch (strType)
                    {
                        case "sch_pin":
                            SchLibPinGraph pin = (SchLibPinGraph)item;
                            // Pins named NC (no connection) are exported with an empty name.
                            dsnPartLibCell.Property.Add("PartPackage", pin.PinName == "NC" ? string.Empty : pin.PinName);
                            // Split always yields at least one element, so index 0 exists even
                            // when PinType has no comma. The whole string is still kept for the
                            // keyword tests and for GetDsnPinType.
                            var pinTypes = pin.PinType.Split(',');
                            dsnPartLibCell.Property.Add("PinUsage", pinTypes[0]);
                            // Property Designator is the running counter, while the Data
                            // Designator further down is the pin's own PinNum. The two can differ.
                            dsnPartLibCell.Property.Add("Designator", pinNum1.ToString());
                            pinNum1++;
                            // Each flag is an independent substring test on PinType, written as
                            // "True" or "False". "引脚编号显示" does not contain "引脚显示" as a run, so the
                            // two visibility tests do not overlap.
                            dsnPartLibCell.Property.Add("PinLength", pin.PinType.Contains("长引脚").ToString());
                            dsnPartLibCell.Property.Add("PinNumberVisible", pin.PinType.Contains("引脚编号显示").ToString());
                            dsnPartLibCell.Property.Add("PinNameVisible", pin.PinType.Contains("引脚显示").ToString());
                            // PinVisible takes the library entry's pin-number flag, not anything
                            // stored on the pin itself.
                            dsnPartLibCell.Property.Add("PinVisible", data.PinNumberVisable.ToString());
                            // Location comes from the pin's EndPoint and PhyLocation from its
                            // StartPoint. With BoundingBox width 200 and height 100, EndPoint
                            // (-30, 10) gives 70 and 50 - 10 = 40, so "70:40". Casting to int
                            // truncates toward zero.
                            dsnPartLibCell.Data.Add("Location", ((int)(pin.EndPoint[0] + data.BoundingBox[2] / 2)) + ":" + ((int)(data.BoundingBox[3] / 2 - pin.EndPoint[1])));
                            dsnPartLibCell.Data.Add("PhyLocation", ((int)(pin.StartPoint[0] + data.BoundingBox[2] / 2)) + ":" + ((int)(data.BoundingBox[3] / 2 - pin.StartPoint[1])));
                            dsnPartLibCell.Data.Add("Name", pin.PinName == "NC" ? string.Empty : pin.PinName);
                            dsnPartLibCell.Data.Add("Designator", pin.PinNum);
                            // GetDsnPinType receives the full PinType text, including any keyword
                            // parts after the first comma.
                            dsnPartLibCell.Data.Add("PinType", GetDsnPinType(pin.PinType).ToString());
                            break;
                        case "sch_wire":
                            dsnPartLibCell.Name = "sch_wire";
                            SchLineGraph line = (SchLineGraph)item;
                            // Wire end points are shifted the same way as pins. For width 200 and
                            // height 100, StartPoint (0, 50) becomes StartX 100 and StartY 0.
                            dsnPartLibCell.Property.Add("StartX", ((int)(line.StartPoint[0] + data.BoundingBox[2] / 2)).ToString());
                            dsnPartLibCell.Property.Add("StartY", ((int)(data.BoundingBox[3] / 2 - line.StartPoint[1])).ToString());
                            dsnPartLibCell.Property.Add("EndX", ((int)(line.EndPoint[0] + data.BoundingBox[2] / 2)).ToString());
                            dsnPartLibCell.Property.Add("EndY", ((int)(data.BoundingBox[3] / 2 - line.EndPoint[1])).ToString());
                            // The wire's line style is fixed: "true" in Property and "0" in Data,
                            // whatever style the source line had.
                            dsnPartLibCell.Property.Add("LineStyle", "true");
                            // Property holds the width as formatted by GetLineWidthString, while
                            // Data holds the raw LineWidth. The uint cast here applies only to the
                            // Property value.
                            dsnPartLibCell.Property.Add("LineWidth", GetLineWidthString((uint)line.LineWidth));
                            dsnPartLibCell.Data.Add("PhyLocation", ((int)(line.StartPoint[0] + data.BoundingBox[2] / 2)).ToString() + ":" + ((int)(data.BoundingBox[3] / 2 - line.StartPoint[1])).ToString());
                            dsnPartLibCell.Data.Add("SegPhyLocation", ((int)(line.EndPoint[0] + data.BoundingBox[2] / 2)).ToString() + ":" + ((int)(data.BoundingBox[3] / 2 - line.EndPoint[1])).ToString());
                            dsnPartLibCell.Data.Add("Type", "meter_pcb");
                            dsnPartLibCell.Data.Add("LineStyle", "0");
                            dsnPartLibCell.Data.Add("LineWidth", line.LineWidth.ToString());

                            break;
                        case "sch_text":
                            SchTextGraph text = (SchTextGraph)item;
                            // Text keeps both of its corners. LocationX/Y come from StartPoint and
                            // TextLocationX/Y from EndPoint, each shifted into the definition's
                            // frame.
                            dsnPartLibCell.Property.Add("LocationX", ((int)(text.StartPoint[0] + data.BoundingBox[2] / 2)).ToString());
                            dsnPartLibCell.Property.Add("TextLocationX", ((int)(text.EndPoint[0] + data.BoundingBox[2] / 2)).ToString());
                            dsnPartLibCell.Property.Add("LocationY", ((int)(data.BoundingBox[3] / 2 - text.StartPoint[1])).ToString());
                            dsnPartLibCell.Property.Add("TextLocationY", ((int)(data.BoundingBox[3] / 2 - text.EndPoint[1])).ToString());
                            dsnPartLibCell.Property.Add("PartText", text.Text);
                            // UnitHandle and PartUnitLHandle repeat the shifted start point, in
                            // Property here and again in Data below.
                            dsnPartLibCell.Property.Add("UnitHandle", ((int)(text.StartPoint[0] + data.BoundingBox[2] / 2)).ToString());
                            dsnPartLibCell.Property.Add("PartUnitLHandle", ((int)(data.BoundingBox[3] / 2 - text.StartPoint[1])).ToString());
                            // Every text cell gets the same fixed font id. Nothing from the source
                            // text item selects the font.
                            dsnPartLibCell.Property.Add("FontID", "Font00000");
                            // Location packs both shifted corners as "startX:startY:endX:endY".
                            dsnPartLibCell.Data.Add("Location", ((int)(text.StartPoint[0] + data.BoundingBox[2] / 2)).ToString() + ":" + ((int)(data.BoundingBox[3] / 2 - text.StartPoint[1])).ToString() + ":" + ((int)(text.EndPoint[0] + data.BoundingBox[2] / 2)).ToString() + ":" + ((int)(data.BoundingBox[3] / 2 - text.EndPoint[1])).ToString());
                            dsnPartLibCell.Data.Add("PartText", text.Text);
                            dsnPartLibCell.Data.Add("Type", "meter_pcb");
                            dsnPartLibCell.Data.Add("UnitHandle", ((int)(text.StartPoint[0] + data.BoundingBox[2] / 2)).ToString());
                            dsnPartLibCell.Data.Add("PartUnitLHandle", ((int)(data.BoundingBox[3] / 2 - text.StartPoint[1])).ToString());
                            break;
                        case "sch_box":
                            SchBoxGraph box = (SchBoxGraph)item;
                            // A box is stored by two corners: Location from StartPoint and Corner
                            // from EndPoint, both shifted like the other items.
                            dsnPartLibCell.Property.Add("StartX", ((int)(box.StartPoint[0] + data.BoundingBox[2] / 2)).ToString());
                            dsnPartLibCell.Property.Add("StartY", ((int)(data.BoundingBox[3] / 2 - box.StartPoint[1])).ToString());
                            dsnPartLibCell.Property.Add("EndX", ((int)(box.EndPoint[0] + data.BoundingBox[2] / 2)).ToString());
                            dsnPartLibCell.Property.Add("EndY", ((int)(data.BoundingBox[3] / 2 - box.EndPoint[1])).ToString());
                            // Convert.ToUInt32 needs a value that converts to an unsigned number.
                            // Non-numeric text throws FormatException and a negative number throws
                            // OverflowException, which would end the whole export.
                            dsnPartLibCell.Property.Add("LineStyle", GetLineStyleString(Convert.ToUInt32(box.LineStyle)));
                            dsnPartLibCell.Property.Add("LineWidth", GetLineWidthString((uint)box.LineWidth));
                            dsnPartLibCell.Property.Add("FillStyle", GetFillStyleString(Convert.ToUInt32(box.FillStyle)));
                            dsnPartLibCell.Property.Add("HatchStyle", GetHatchStyleString(Convert.ToUInt32(box.HatchStyle)));
                            dsnPartLibCell.Data.Add("Location", ((int)(box.StartPoint[0] + data.BoundingBox[2] / 2)).ToString() + ":" + ((int)(data.BoundingBox[3] / 2 - box.StartPoint[1])).ToString());
                            dsnPartLibCell.Data.Add("Corner", ((int)(data.BoundingBox[2] / 2 + box.EndPoint[0])).ToString() + ":" + ((int)(data.BoundingBox[3] / 2 - box.EndPoint[1])).ToString());
                            dsnPartLibCell.Data.Add("Type", "meter_pcb");
                            // Data keeps the raw style values, while Property above holds the
                            // converted strings.
                            dsnPartLibCell.Data.Add("LineStyle", box.LineStyle);
                            dsnPartLibCell.Data.Add("LineWidth", box.LineWidth.ToString());
                            dsnPartLibCell.Data.Add("FillStyle", box.FillStyle);
                            dsnPartLibCell.Data.Add("HatchStyle", box.HatchStyle);

                            break;
                        case "sch_ellipse":

                            SchEllipseGraph ellipse = (SchEllipseGraph)item;
                            // An ellipse uses the same property names and four-value Location
                            // layout as text. Its StartPoint and EndPoint are stored the same way.
                            dsnPartLibCell.Property.Add("LocationX", ((int)(ellipse.StartPoint[0] + data.BoundingBox[2] / 2)).ToString());
                            dsnPartLibCell.Property.Add("TextLocationX", ((int)(ellipse.EndPoint[0] + data.BoundingBox[2] / 2)).ToString());
                            dsnPartLibCell.Property.Add("LocationY", ((int)(data.BoundingBox[3] / 2 - ellipse.StartPoint[1])).ToString());
                            dsnPartLibCell.Property.Add("TextLocationY", ((int)(data.BoundingBox[3] / 2 - ellipse.EndPoint[1])).ToString());
                            dsnPartLibCell.Property.Add("LineStyle", GetLineStyleString(Convert.ToUInt32(ellipse.LineStyle)));
                            dsnPartLibCell.Property.Add("LineWidth", GetLineWidthString((uint)ellipse.LineWidth));
                            dsnPartLibCell.Property.Add("FillStyle", GetFillStyleString(Convert.ToUInt32(ellipse.FillStyle)));
                            dsnPartLibCell.Property.Add("HatchStyle", GetHatchStyleString(Convert.ToUInt32(ellipse.HatchStyle)));
                            dsnPartLibCell.Data.Add("Location", ((int)(ellipse.StartPoint[0] + data.BoundingBox[2] / 2)).ToString() + ":" + ((int)(data.BoundingBox[3] / 2 - ellipse.StartPoint[1])).ToString() + ":" + ((int)(ellipse.EndPoint[0] + data.BoundingBox[2] / 2)).ToString() + ":" + ((int)(data.BoundingBox[3] / 2 - ellipse.EndPoint[1])).ToString());
                            dsnPartLibCell.Data.Add("Type", "meter_pcb");
                            dsnPartLibCell.Data.Add("LineStyle", ellipse.LineStyle);
                            dsnPartLibCell.Data.Add("LineWidth", ellipse.LineWidth.ToString());
                            dsnPartLibCell.Data.Add("FillStyle", ellipse.FillStyle.ToString());
                            dsnPartLibCell.Data.Add("HatchStyle", ellipse.HatchStyle.ToString());
                            break;
                        case "sch_svg":
                            SchSvgGraph svg = (SchSvgGraph)item;
                            String str = string.Empty;
                            // ParseSvgPathData returns null for path data it cannot parse, so an
                            // empty path stands in. This keeps the null test out of the code
                            // below.
                            var path = SkiaSharp.SKPath.ParseSvgPathData(svg.Svg) ?? new SkiaSharp.SKPath();
                            dsnPartLibCell.Property.Add("LineStyle", GetLineStyleString(Convert.ToUInt32(svg.LineStyle)));
                            dsnPartLibCell.Property.Add("LineWidth", GetLineWidthString((uint)svg.LineWidth));
                            // The cell kind depends on which uppercase command letters appear in
                            // the raw path text. 'C' gives an ellipse rotated 90; otherwise 'L'
                            // gives an arc. Lowercase relative commands do not count.
                            if (svg.Svg.Contains('C'))
                            {
                                dsnPartLibCell.Name = "sch_ellipse";
                                dsnPartLibCell.Data.Add("rotation", "90");
                            }
                            else if (svg.Svg.Contains('L'))
                            {
                                dsnPartLibCell.Name = "sch_arc";
                            }
                            // This test runs after the one above and overrides its name. For "M0 0
                            // L10 0 A5 5 0 0 1 20 0", the 'L' first sets sch_arc, then 'A' renames
                            // the cell to sch_bezier.
                            if (svg.Svg.Contains('A'))
                            {
                                dsnPartLibCell.Name = "sch_bezier";
                                dsnPartLibCell.Property.Add("LocationX", ((int)(svg.StartPoint[0] + data.BoundingBox[2]/2)).ToString());
                                dsnPartLibCell.Property.Add("TextLocationX", ((int)(svg.EndPoint[0] + data.BoundingBox[2] /2)).ToString());
                                dsnPartLibCell.Property.Add("LocationY", ((int)(data.BoundingBox[3]/2- svg.StartPoint[1])).ToString());
                                dsnPartLibCell.Property.Add("TextLocationY", ((int)( data.BoundingBox[3]/2 - svg.EndPoint[1])).ToString());
                                // The Start and End properties come from the parsed path's first
                                // and last points, while Location above uses the item's own
                                // StartPoint and EndPoint.
                                dsnPartLibCell.Property.Add("StartX", ((int)(path.Points[0].X + data.BoundingBox[2] / 2)).ToString());
                                dsnPartLibCell.Property.Add("StartY", ((int)(data.BoundingBox[3] / 2 - path.Points[0].Y)).ToString());
                                dsnPartLibCell.Property.Add("EndX", ((int)(path.LastPoint.X + data.BoundingBox[2] / 2)).ToString());
                                dsnPartLibCell.Property.Add("EndY", ((int)(data.BoundingBox[3] / 2 - path.LastPoint.Y)).ToString());
                                dsnPartLibCell.Data.Add("Location", ((int)(svg.StartPoint[0] + data.BoundingBox[2] / 2)).ToString() + ":" + ((int)(data.BoundingBox[3] / 2 - svg.StartPoint[1])).ToString() + ":" + ((int)(svg.EndPoint[0] + data.BoundingBox[2] / 2)).ToString() + ":" + ((int)(data.BoundingBox[3] / 2 - svg.EndPoint[1])).ToString());
                                dsnPartLibCell.Data.Add("PhyLocation", ((int)(path.Points[0].X + data.BoundingBox[2] / 2)).ToString() + ":" + ((int)(data.BoundingBox[3] / 2 - path.Points[0].Y)).ToString());
                                dsnPartLibCell.Data.Add("SegPhyLocation", ((int)(path.LastPoint.X + data.BoundingBox[2] / 2)).ToString() + ":" + ((int)(data.BoundingBox[3] / 2 - path.LastPoint.Y)).ToString());
                                dsnPartLibCell.Data.Add("Type", "meter_pcb");
                                dsnPartLibCell.Data.Add("LineStyle", svg.LineStyle);
                                dsnPartLibCell.Data.Add("LineWidth", svg.LineWidth.ToString());
                            }
                            else
                            {

                                // Paths without 'A' are written as a list of points instead of two
                                // end points.
                                dsnPartLibCell.Data.Add("Type", "meter_pcb");
                                dsnPartLibCell.Data.Add("LineStyle", svg.LineStyle);
                                dsnPartLibCell.Data.Add("LineWidth", svg.LineWidth.ToString());
                                for (int i = 0; i < path.PointCount; i++)
                                {
                                    SKPoint skPoint = path.Points[i];
                                    // Each parsed point is shifted and appended with a trailing
                                    // semicolon. With width 200 and height 100, points (0,0) and
                                    // (10,-5) give "100:50;110:55;".
                                    str =str + ((int)(skPoint.X + data.BoundingBox[2] / 2)).ToString() + ":" + ((int)(data.BoundingBox[3]/ 2 - skPoint.Y)).ToString() + ";";
                                }

                                // A closing 'Z' makes the cell a polygon with fill and hatch,
                                // overriding any 'C' or 'L' name set earlier.
                                if (svg.Svg.Contains('Z'))
                                {
                                    dsnPartLibCell.Name = "sch_polygon";
                                    dsnPartLibCell.Property.Add("FillStyle", GetFillStyleString(Convert.ToUInt32(svg.FillStyle)));
                                    dsnPartLibCell.Property.Add("HatchStyle", GetHatchStyleString(Convert.ToUInt32(svg.HatchStyle)));
                                    dsnPartLibCell.Data.Add("FillStyle", svg.FillStyle);
                                    dsnPartLibCell.Data.Add("HatchStyle", svg.HatchStyle);
                                }
                                // The point list is stored for every path without 'A', whether or
                                // not it became a polygon.
                                dsnPartLibCell.Data.Add("Points", str);
                            }

                            break;
                    }
                    //将器件添加到元器件库定义数据中
                    partPinLib.children.Add(dsnPartLibCell);
                }
                //将元器件库定义数据放入列表中
                model.lib.Add(partPinLib);
            }

            //返回文件
            return model;
        }


        #endregion



    }



}
