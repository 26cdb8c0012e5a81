/*
 * Turns a parsed schematic project into drawable view data. PrasePartLib rewrites coordinates in
 * place: library shapes are moved so their bounding box is centred on the origin with y flipped,
 * and page shapes are flipped against the page height, with placed parts moved to their centre.
 * GetPagesViewData then fills each shape's Graph through AddGraphPath, library shapes first
 * because placed parts copy and transform their library's paths, and finally drops libraries that
 * no page uses. LibPin supplies the pin name and number labels for SchComponent parts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DranoTro.Model;
using SkiaSharp;

namespace DranoTro
{
    public static partial class DsnGlobal
    {
        /// <summary>
        /// Mutates the project in place and returns the same object. Library coordinates become
        /// relative to the centre of the library's BoundingBox, with entries 2 and 3 used as width
        /// and height, and with y running the other way. With a 40 by 20 box, the point (10,5)
        /// becomes (10-20, 10-5) = (-10,5). Page coordinates keep x and become pageHeight - y.
        /// </summary>
        static SchProject PrasePartLib(SchProject schProject)
        {
            foreach (SchPartLibData lib in schProject.Libs)
            {
                foreach (PartData part in lib.Datas)
                {
                    // StartPoint and EndPoint are optional; a null one stays null and is skipped.
                    if (part.StartPoint != null)
                    {
                        part.StartPoint = new float[]{part.StartPoint[0] - lib.BoundingBox[2] / 2,
                                        lib.BoundingBox[3] / 2 - part.StartPoint[1]};
                    }
                    if (part.EndPoint != null)
                    {
                        part.EndPoint = new float[]{part.EndPoint[0] - lib.BoundingBox[2] / 2,
                                        lib.BoundingBox[3] / 2 - part.EndPoint[1]};
                    }
                    // The path is cut at every M, A, L, C and Z letter, so each piece holds the
                    // numbers of one command. The count of numbers in a piece decides how it is
                    // rebuilt, and pieces with any other count are dropped.
                    var item3 = part as SchSvgGraph;
                    if (item3 != null)
                    {
                        var newSvg = "";
                        foreach (var item in item3.Svg.Split(new char[] { 'M', 'A', 'L', 'C', 'Z' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            var point = item.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                            // Two numbers are a single point. Each such point after the first
                            // piece of output is joined with L, so the rebuilt path carries no M
                            // of its own; the SVG case in AddGraphPath puts one in front.
                            if (point.Length == 2)
                            {
                                if (newSvg != "") newSvg += "L";
                                newSvg += (float.Parse(point[0]) - lib.BoundingBox[2] / 2) + "," + (lib.BoundingBox[3] / 2 - float.Parse(point[1]));
                            }
                            else if (point.Length == 6)
                            {
                                // Six numbers are a cubic curve's two control points and end
                                // point, each moved like any other point.
                                newSvg += "C" + (float.Parse(point[0]) - lib.BoundingBox[2] / 2) + "," + (lib.BoundingBox[3] / 2 - float.Parse(point[1])) + "," +
                                                (float.Parse(point[2]) - lib.BoundingBox[2] / 2) + "," + (lib.BoundingBox[3] / 2 - float.Parse(point[3])) + "," +
                                                (float.Parse(point[4]) - lib.BoundingBox[2] / 2) + "," + (lib.BoundingBox[3] / 2 - float.Parse(point[5]));
                            }
                            else if (point.Length == 7)
                            {
                                // Seven numbers are an arc. The radii, rotation and large-arc flag
                                // are copied unchanged, since shifting and flipping do not alter
                                // them. The sweep flag is inverted (0 becomes 1, 1 becomes 0)
                                // because flipping y reverses the turning direction. Only the end
                                // point is moved.
                                newSvg += "A" + point[0] + "," + point[1] + "," + point[2] + "," + point[3] + "," + Math.Abs(int.Parse(point[4]) - 1) + "," + (float.Parse(point[5]) - lib.BoundingBox[2] / 2) + "," +
                                                (lib.BoundingBox[3] / 2 - float.Parse(point[6]));
                            }
                        }
                        // Z has no numbers, so it vanishes in the split; only a Z at the very end
                        // of the original path is restored.
                        if (item3.Svg.EndsWith("Z"))
                        {
                            newSvg += "Z";
                        }
                        item3.Svg = newSvg;
                    }
                }
            }
            foreach (SchPageData page in schProject.Pages)
            {
                // The flip line is the page height truncated to an int, so a height of 500.7 turns
                // y = 100 into 400.
                var pageHeight = (int)page.PageSize.Height;
                foreach (PartData part in page.Parts)
                {
                    if (part.StartPoint != null)
                    {
                        part.StartPoint = new float[]{part.StartPoint[0],
                                        pageHeight - part.StartPoint[1]};
                    }

                    if (part.EndPoint != null)
                    {
                        part.EndPoint = new float[]{part.EndPoint[0],
                                        pageHeight - part.EndPoint[1]};
                    }

                    // A placed part is moved from its stored anchor to the centre of its library's
                    // bounding box, which is where library shapes were centred above. If the
                    // library cannot be found, the part keeps its flipped point and the rest of
                    // this iteration is skipped.
                    var item1 = part as SchPartData;
                    if (item1 != null)
                    {

                        var lib = schProject.Libs.Find(a => a.PackageName == item1.Propertys.PackageName);
                        if (lib == null) continue;
                        // At 0 or 180 degrees, x grows by half the width and y shrinks by half the
                        // height: width 40, height 20 and start (100,300) give (120,290). At 90 or
                        // 270 the halves swap because the part lies on its side. Any other
                        // rotation leaves the point as flipped.
                        if (part.Rotation == 0 || part.Rotation == 180)
                        {
                            part.StartPoint = new float[]{part.StartPoint[0]+lib.BoundingBox[2]/2,
                                                    part.StartPoint[1]-lib.BoundingBox[3]/2};
                        }
                        if (part.Rotation == 90 || part.Rotation == 270)
                        {
                            part.StartPoint = new float[]{part.StartPoint[0]+lib.BoundingBox[3]/2,
                                                    part.StartPoint[1]-lib.BoundingBox[2]/2};
                            // The rotation is shifted by 180, so 90 becomes -90 and 270 becomes
                            // 90. AddGraphPath later rotates by the negated value.
                            part.Rotation = part.Rotation - 180;
                        }
                    }

                    // Page paths are rebuilt the same way as library ones, except that x is kept
                    // and each y becomes pageHeight - y.
                    var item3 = part as SchSvgGraph;
                    if (item3 != null)
                    {
                        var newSvg = "";
                        foreach (var item in item3.Svg.Split(new char[] { 'M', 'A', 'L', 'C', 'Z' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            var point = item.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if (point.Length == 2)
                            {
                                if (newSvg != "") newSvg += "L";
                                newSvg += float.Parse(point[0]) + "," + (pageHeight - float.Parse(point[1]));
                            }
                            else if (point.Length == 6)
                            {
                                newSvg += "C" + float.Parse(point[0]) + "," + (pageHeight - float.Parse(point[1])) + "," +
                                                float.Parse(point[2]) + "," + (pageHeight - float.Parse(point[3])) + "," +
                                                float.Parse(point[4]) + "," + (pageHeight - float.Parse(point[5]));
                            }
                            else if (point.Length == 7)
                            {
                                newSvg += "A" + point[0] + "," + point[1] + "," + point[2] + "," + point[3] + "," + Math.Abs(int.Parse(point[4]) - 1) + "," +
                                                   float.Parse(point[5]) + "," + (pageHeight - float.Parse(point[6]));
                            }
                        }

                        if (item3.Svg.EndsWith("Z"))
                        {
                            newSvg += "Z";
                        }
                        item3.Svg = newSvg;
                    }
                }
            }
            return schProject;
        }

        /// <summary>
        /// Fills the Graph of every library and page shape, then prunes the library list. The
        /// project is mutated and the same object is returned. It does not call PrasePartLib
        /// itself.
        /// </summary>
        public static SchProject GetPagesViewData(SchProject schProject)
        {
            Paint.Typeface = SKTypeface.FromFamilyName("宋体");
            schProject.Pages.OrderBy(a => a.PageName);

            // The Part, SubPart and SchComponent cases copy each library shape's Graph.Path, so
            // this library loop must run before the page loop.
            foreach (SchPartLibData lib in schProject.Libs)
            {
                foreach (PartData part in lib.Datas)
                {
                    AddGraphPath(part, schProject.Libs);
                }
            }

            // Duplicate names are harmless, since the list is only searched with Contains.
            List<string> partNames = new List<string>();
            foreach (SchPageData page in schProject.Pages)
            {
                foreach (PartData part in page.Parts)
                {
                    AddGraphPath(part, schProject.Libs);
                    if (part is SchPartData)
                    {
                        // Only parts whose type is SchPartData count, and they are recorded by
                        // their package name, the name their library is stored under.
                        partNames.Add(((SchPartData)(part)).Propertys.PackageName);
                    }
                }
            }
            // Libraries whose package name no page part uses are removed. If no page holds an
            // SchPartData, the library list ends up empty.
            schProject.Libs.RemoveAll(e => !partNames.Contains(e.PackageName));
            return schProject;
        }

        /// <summary>
        /// The Altium reader names its shapes in capitals (POINTPART, WIRE, PART_PIN, …) and the DSN
        /// reader by their classes (SchLineGraph, SchSvgGraph, …); they are drawn as the shapes of
        /// the same class.
        /// </summary>
        static void AddGraphPath(PartData partData, List<SchPartLibData> libDatas)
        {
            // Each case casts the part to the class its type name implies and sets a default
            // colour. That colour is replaced by the part's own Color only when SKColor.TryParse
            // accepts it, so an empty or malformed colour keeps the default. A PartType that
            // matches no case leaves the Graph untouched. A part whose class differs from its type
            // name makes the cast throw InvalidCastException.
            switch (partData.PartType)
            {
                case "Text":
                case "TEXT":
                case "SchTextGraph":
                    var a = (SchTextGraph)(partData);
                    a.Graph.Color = "#43FF99";
                    if (SKColor.TryParse(a.Color, out var c2))
                    {
                        a.Graph.Color = a.Color;
                    }
                    // The text is anchored at the start point moved 7 units lower in y, and its
                    // Data is the text behind a T.
                    a.Graph.XY = new float[] { partData.StartPoint[0], partData.StartPoint[1] - 7 };
                    a.Graph.Data = "T" + a.Text;
                    break;
                case "Pin":
                case "PART_PIN":
                    var f = (SchLibPinGraph)(partData);
                    f.Graph.Color = "#43FF99";
                    if (SKColor.TryParse(f.Color, out var c3))
                    {
                        f.Graph.Color = f.Color;
                    }
                    // A pin is a straight segment with comma-joined coordinates: start (1,2) and
                    // end (3,4) give "M1,2L3,4".
                    f.Graph.Data = "M" + string.Join(",", f.StartPoint) + "L" + string.Join(",", f.EndPoint);
                    break;
                case "Line":
                case "LINE":
                case "SchLineGraph":
                    var item = (SchLineGraph)(partData);
                    item.Graph.Color = "#43FF99";
                    if (SKColor.TryParse(item.Color, out var c4))
                    {
                        item.Graph.Color = item.Color;
                    }
                    // The stroke width comes from LineWidth, and the data is the same two-point
                    // segment as a pin.
                    item.Graph.Width = item.LineWidth;
                    item.Graph.Data = "M" + string.Join(",", item.StartPoint) + "L" + string.Join(",", item.EndPoint);
                    break;
                case "Box":
                case "BOX":
                case "SchBoxGraph":
                    var item2 = (SchBoxGraph)(partData);
                    item2.Graph.Color = "#43FF99";
                    if (SKColor.TryParse(item2.Color, out var f1))
                    {
                        item2.Graph.Color = item2.Color;
                    }
                    // A box is placed by its centre, and Data holds its size and corner radii.
                    // Start (0,0), end (40,20) and radii 2 and 3 give XY (20,10) and
                    // "M0,0M40,20,2,3". Size values go negative when the end lies at a smaller x
                    // or y than the start.
                    item2.Graph.XY = new float[] {(item2.StartPoint[0] + item2.EndPoint[0]) / 2,
                (item2.StartPoint[1] + item2.EndPoint[1]) / 2 };
                    // Only the exact string "Filled" sets IsFill; any other FillStyle leaves
                    // IsFill as it was.
                    if (item2.FillStyle == "Filled")
                    {
                        item2.Graph.IsFill = true;
                    }
                    item2.Graph.Data = "M0,0M" + (item2.EndPoint[0] - item2.StartPoint[0]) + "," + (item2.EndPoint[1] - item2.StartPoint[1]) + "," + item2.RadiusX + "," + item2.RadiusY;
                    break;
                case "Svg":
                case "POLYGON":
                case "SchSvgGraph":
                    // Paths rebuilt by PrasePartLib have no leading M, so one is added here.
                    var item3 = (SchSvgGraph)(partData);
                    item3.Graph.Color = "#43FF99";
                    if (SKColor.TryParse(item3.Color, out var f3))
                    {
                        item3.Graph.Color = item3.Color;
                    }
                    if (item3.FillStyle == "Filled")
                    {
                        item3.Graph.IsFill = true;
                    }
                    // The Altium reader's path keeps its own leading M.
                    item3.Graph.Data = item3.Svg.StartsWith("M") ? item3.Svg : "M" + item3.Svg;
                    break;
                case "Ellipse":
                case "ELLIPSE":
                case "SchEllipseGraph":
                    var item4 = (SchEllipseGraph)(partData);
                    item4.Graph.Color = "#43FF99";
                    if (SKColor.TryParse(item4.Color, out var f4))
                    {
                        item4.Graph.Color = item4.Color;
                    }
                    if (item4.FillStyle == "Filled")
                    {
                        item4.Graph.IsFill = true;
                    }
                    // An ellipse is placed by its centre, and Data holds full extents rather than
                    // radii: start (10,10) and end (30,20) give XY (20,15) and "A0,0,20,10".
                    item4.Graph.XY = new float[] {(item4.StartPoint[0] + item4.EndPoint[0]) / 2,
                (item4.StartPoint[1] + item4.EndPoint[1]) / 2 };
                    item4.Graph.Data = "A0,0," + (item4.EndPoint[0] - item4.StartPoint[0]) + "," + (item4.EndPoint[1] - item4.StartPoint[1]);
                    break;
                case "Picture":
                case "SchPicGraph":
                    var item5 = (SchPicGraph)(partData);
                    item5.Graph.Color = "#DD8B39";
                    if (SKColor.TryParse(item5.Color, out var c5))
                    {
                        item5.Graph.Color = item5.Color;
                    }
                    item5.Graph.XY = new float[] { item5.StartPoint[0], item5.StartPoint[1] };
                    // Data repeats both corners and then appends Pic, all behind an I.
                    item5.Graph.Data = "I" + item5.StartPoint[0] + "," + item5.StartPoint[1] + "," + item5.EndPoint[0] + "," + item5.EndPoint[1] + "," + item5.Pic;
                    break;
                case "Wire":
                case "WIRE":
                    // Wires use the line class but take a red default colour instead of green.
                    var item6 = (SchLineGraph)(partData);
                    item6.Graph.Color = "#DC202F";
                    if (SKColor.TryParse(item6.Color, out var f6))
                    {
                        item6.Graph.Color = item6.Color;
                    }
                    item6.Graph.Width = item6.LineWidth;
                    item6.Graph.Data = "M" + string.Join(",", item6.StartPoint) + "L" + string.Join(",", item6.EndPoint);
                    break;
                case "PartText":
                    var item7 = (SchTextGraph)(partData);
                    item7.Graph.Color = "#43FF99";
                    if (SKColor.TryParse(item7.Color, out var f7))
                    {
                        item7.Graph.Color = item7.Color;
                    }
                    // XY is the StartPoint array itself, not a copy, so later writes to its
                    // elements show in both places.
                    item7.Graph.XY = item7.StartPoint;
                    item7.Graph.Data = "P" + item7.Text;
                    break;
                case "Junction":
                case "JUNCTION":
                    var item8 = (SchJunctionGraph)(partData);
                    item8.Graph.Color = "#43FF99";
                    if (SKColor.TryParse(item8.Color, out var f8))
                    {
                        item8.Graph.Color = item8.Color;
                    }
                    item8.Graph.IsFill = true;
                    item8.Graph.XY = item8.StartPoint;
                    // Junctions are always filled; like PartText, XY shares the StartPoint array.
                    item8.Graph.Data = "B1";
                    break;
                case "Part":
                case "POINTPART":
                    // Each library shape's path is copied, so the library's own path stays
                    // unchanged. The copy is rotated by minus the part's Rotation about the
                    // origin, where library shapes sit centred once PrasePartLib has run, and then
                    // moved to StartPoint. Rotating after the offset would swing the shape around
                    // the page origin instead. A missing library yields no graphs.
                    var item11 = (SchPartData)(partData);
                    var lib2 = libDatas.Find(e => e.PackageName == item11.Propertys.PackageName);
                    if (lib2 != null)
                    {
                        foreach (PartData part in lib2.Datas)
                        {
                            var graph = new GraphPath();
                            graph.Color = "#43FF99";
                            if (SKColor.TryParse(part.Color, out var c10))
                            {
                                graph.Color = part.Color;
                            }
                            graph.Path = new SKPath(part.Graph.Path);
                            graph.Path.Transform(SKMatrix.CreateRotationDegrees(-item11.Rotation));
                            graph.Path.Offset(item11.StartPoint[0], item11.StartPoint[1]);
                            item11.Graph.Add(graph);
                        }

                        var graph2 = new GraphPath();
                        graph2.Color = "#43FF99";
                        // The value label's y is half the library Bbox height past the start, plus
                        // 1: a height of 20 at start y 100 gives 111.
                        graph2.XY = new float[] { item11.StartPoint[0], lib2.Bbox.Height / 2 + item11.StartPoint[1] + 1 };
                        graph2.Data = "P" + item11.Propertys.Value;
                        item11.Graph.Add(graph2);
                    }

                    break;
                case "SubPart":
                    var item12 = (SchPartData)(partData);
                    var lib3 = libDatas.Find(e => e.PackageName == item12.Propertys.PackageName);
                    if (lib3 != null)
                    {
                        // aa ends as the last point of the last Pin shape's transformed path. With
                        // no pin it stays (0,0).
                        var aa = new float[2];
                        foreach (PartData part in lib3.Datas)
                        {
                            var graph = new GraphPath();
                            graph.Color = "#43FF99";
                            if (SKColor.TryParse(part.Color, out var c10))
                            {
                                graph.Color = part.Color;
                            }
                            if (part.FillStyle == "Filled")
                            {
                                graph.IsFill = true;
                            }
                            graph.Path = new SKPath(part.Graph.Path);
                            graph.Path.Transform(SKMatrix.CreateRotationDegrees(-item12.Rotation));
                            graph.Path.Offset(item12.StartPoint[0], item12.StartPoint[1]);
                            item12.Graph.Add(graph);
                            if (part.PartType == "Pin")
                            {
                                aa = new float[]{graph.Path.LastPoint.X,
                                graph.Path.LastPoint.Y};
                            }
                        }
                        // The label side depends on where that pin point lies relative to
                        // StartPoint, compared with exact float equality. A pin along +y puts a
                        // 90-degree label 60 units toward -y, and a pin along -y puts it 60 toward
                        // +y. A pin to the right puts the label 60 to the left, and a pin to the
                        // left puts it 60 to the right. With start (100,200) and pin point
                        // (100,240), XY is (103,140). A point off both axes gets no label.
                        if (aa[0] == item12.StartPoint[0] && aa[1] > item12.StartPoint[1])
                        {
                            var graph2 = new GraphPath();
                            graph2.Rot = 90;
                            graph2.Color = "#43FF99";
                            if (SKColor.TryParse(item12.Color, out var c10))
                            {
                                graph2.Color = item12.Color;
                            }
                            graph2.XY = new float[] { aa[0] + 3, item12.StartPoint[1] - 60 };
                            graph2.Data = "T" + item12.Propertys.Value;
                            item12.Graph.Add(graph2);
                        }
                        if (aa[0] == item12.StartPoint[0] && aa[1] < item12.StartPoint[1])
                        {
                            var graph2 = new GraphPath();
                            graph2.Rot = 90;
                            graph2.Color = "#43FF99";
                            if (SKColor.TryParse(item12.Color, out var c10))
                            {
                                graph2.Color = item12.Color;
                            }
                            graph2.XY = new float[] { aa[0] + 3, item12.StartPoint[1] + 60 };
                            graph2.Data = "P" + item12.Propertys.Value;
                            item12.Graph.Add(graph2);
                        }
                        if (aa[0] > item12.StartPoint[0] && aa[1] == item12.StartPoint[1])
                        {
                            var graph2 = new GraphPath();
                            graph2.Color = "#43FF99";
                            if (SKColor.TryParse(item12.Color, out var c10))
                            {
                                graph2.Color = item12.Color;
                            }
                            graph2.XY = new float[] { item12.StartPoint[0] - 60, aa[1]-3 };
                            graph2.Data = "T" + item12.Propertys.Value;
                            item12.Graph.Add(graph2);
                        }
                        if (aa[0] < item12.StartPoint[0] && aa[1] == item12.StartPoint[1])
                        {
                            var graph2 = new GraphPath();
                            graph2.Color = "#43FF99";
                            if (SKColor.TryParse(item12.Color, out var c10))
                            {
                                graph2.Color = item12.Color;
                            }
                            graph2.XY = new float[] { item12.StartPoint[0] + 60, aa[1] - 3 };
                            graph2.Data = "P" + item12.Propertys.Value;
                            item12.Graph.Add(graph2);
                        }
                        // When the pin point coincides with StartPoint, which also happens with no
                        // pin and a start of (0,0), the label sits 25 units out in a direction
                        // chosen by Rotation. At 90 it is (x+3, y-25) turned 90 degrees; at 180 it
                        // is (x-25, y-3); at 270 it is (x-3, y+25) turned 270. Any other rotation
                        // gives (x+25, y-3).
                        if (aa[0] == item12.StartPoint[0] && aa[1] == item12.StartPoint[1])
                        {
                            var graph2 = new GraphPath();
                            graph2.Color = "#43FF99";
                            if (SKColor.TryParse(item12.Color, out var c10))
                            {
                                graph2.Color = item12.Color;
                            }

                            switch (item12.Rotation)
                            {
                                case 90:
                                    graph2.XY = new float[] { item12.StartPoint[0] + 3, aa[1] - 25 };
                                    graph2.Rot = 90;
                                    graph2.Data = "P" + item12.Propertys.Value;
                                    break;
                                case 180:
                                    graph2.XY = new float[] { item12.StartPoint[0] - 25, aa[1] - 3 };
                                    graph2.Data = "P" + item12.Propertys.Value;
                                    break;
                                case 270:
                                    graph2.XY = new float[] { item12.StartPoint[0] - 3, aa[1] + 25 };
                                    graph2.Rot = 270;
                                    graph2.Data = "P" + item12.Propertys.Value;
                                    break;
                                default:
                                    graph2.XY = new float[] { item12.StartPoint[0] + 25, aa[1] - 3 };
                                    graph2.Data = "T" + item12.Propertys.Value;
                                    break;
                            }

                            item12.Graph.Add(graph2);
                        }
                    }
                    break;
                case "SchComponent":
                    // Works like the Part case, but body shapes default to red and honour
                    // FillStyle. Mirror flips x before rotation, so the part is mirrored in its
                    // own frame rather than across the page.
                    var item13 = (SchPartData)(partData);
                    var lib4 = libDatas.Find(e => e.PackageName == item13.Propertys.PackageName);
                    if (lib4 != null)
                    {
                        foreach (PartData part in lib4.Datas)
                        {
                            var graph = new GraphPath();
                            graph.Color = "#DC202F";
                            if (SKColor.TryParse(part.Color, out var c12))
                            {
                                graph.Color = part.Color;
                            }
                            if (part.FillStyle == "Filled")
                            {
                                graph.IsFill = true;
                            }
                            graph.Path = new SKPath(part.Graph.Path);
                            if (item13.Mirror)
                            {
                                graph.Path.Transform(SKMatrix.CreateScale(-1f, 1f));
                            }
                            graph.Path.Transform(SKMatrix.CreateRotationDegrees(-item13.Rotation));
                            graph.Path.Offset(item13.StartPoint[0], item13.StartPoint[1]);
                            item13.Graph.Add(graph);
                            // Pin shapes take a green default instead of red. They get name and
                            // number labels from LibPin when the library's visibility flags are
                            // set.
                            if (part.PartType == "Pin")
                            {
                                graph.Color = "#43FF99";
                                if (SKColor.TryParse(part.Color, out var c13))
                                {
                                    graph.Color = part.Color;
                                }
                                if (lib4.PinNameVisable)
                                    item13.Graph.AddRange(LibPin(graph.Path, ((SchLibPinGraph)part).PinName));
                                if (lib4.PinNumberVisable)
                                    item13.Graph.AddRange(LibPin(graph.Path, ((SchLibPinGraph)part).PinNum));
                            }
                        }
                        // The reference label is placed 1 unit above the start in y and the value
                        // label 5 units below, both at the part's x.
                        var graph2 = new GraphPath();
                        graph2.Color = "#FF8FD4";
                        graph2.XY = new float[] { item13.StartPoint[0], item13.StartPoint[1] + 1 };
                        graph2.Data = "P" + item13.Propertys.Part_Reference;
                        item13.Graph.Add(graph2);

                        var graph3 = new GraphPath();
                        graph3.Color = "#FF8FD4";
                        graph3.XY = new float[] { item13.StartPoint[0], item13.StartPoint[1] - 5 };
                        graph3.Data = "P" + item13.Propertys.Value;
                        item13.Graph.Add(graph3);
                    }
                    break;
            }
        }

        /// <summary>
        /// Always returns a list of exactly one label, placed near the last point of the pin's
        /// transformed path. A path wider than tall counts as horizontal; one as tall as wide or
        /// taller gets a label turned 90 degrees. The label is placed 2 units past the end, in the
        /// direction the path runs from its first point. For example, a path from (0,0) to (-10,0)
        /// is horizontal and runs toward smaller x, so it gives XY (-12,-3) and the letter K.
        /// </summary>
        private static List<GraphPath> LibPin(SKPath path, string pinName)
        {
            List<GraphPath> graphPaths = new List<GraphPath>();
            GraphPath graphPath = new GraphPath();
            graphPath.Color = "#49E391";
            if (path.Bounds.Height < path.Bounds.Width)
            {
                if (path.Points[0].X > path.LastPoint.X)
                {
                    graphPath.XY = new float[] { path.LastPoint.X - 2, path.LastPoint.Y - 3 };
                    graphPath.Data = "K" + pinName;
                    graphPaths.Add(graphPath);
                }
                else
                {
                    graphPath.XY = new float[] { path.LastPoint.X + 2, path.LastPoint.Y - 3 };
                    graphPath.Data = "P" + pinName;
                    graphPaths.Add(graphPath);
                }
            }
            else
            {
                graphPath.Rot = 90;
                // For a vertical path, this compares the first and last y values. When the path
                // runs toward smaller y, the label goes 2 units past the end in that direction
                // with K; otherwise it goes 2 units toward larger y with P.
                if (path.Points[0].Y > path.LastPoint.Y)
                {
                    graphPath.XY = new float[] { path.LastPoint.X + 3, path.LastPoint.Y - 2 };
                    graphPath.Data = "K" + pinName;
                    graphPaths.Add(graphPath);
                }
                else
                {
                    graphPath.XY = new float[] { path.LastPoint.X + 3, path.LastPoint.Y + 2 };
                    graphPath.Data = "P" + pinName;
                    graphPaths.Add(graphPath);
                }
            }

            return graphPaths;
        }
    }
}
