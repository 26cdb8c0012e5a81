/*
 * Converts one named schematic page of a SchProject into a DsnPageModel, turning each wire, text,
 * junction, part and IEC symbol into a DsnPartPinLibChildren entry with string properties and
 * data. Every position is shifted by the page's Bbox left and top edges, and its y value is then
 * replaced by the Bbox height minus that offset. Parts and symbols whose rotation is 0, 90, 180 or
 * 270 are also moved by half of their library bounding box, and quarter turns are exported turned
 * by 180 degrees. Each part and symbol is passed to DsnDataAddLibModel, whose returned page
 * replaces the one being built, and entries of unknown kind are dropped.
 */
using DranoTro.Model;
using SkiaSharp;
using System;
using System.Dynamic;
using System.Net.Mail;

namespace DranoTro
{
    /// <summary>
    /// Dsn全局类
    /// </summary>
    public static partial class DsnGlobal
    {
        /// <summary>
        /// 将Dsn数据转换为页面模型
        /// </summary>
        /// <param name="dsn">dsn数据</param>
        /// <param name="pageName">页面名称</param>
        /// <returns></returns>
        public static DsnPageModel DsnDataConvertToDsnPageModel(SchProject dsn, string pageName)
        {
            // A fresh children object is built for every graph, and only handled kinds are
            // appended to dsnPage.children.
            DsnPartPinLibChildren children;
            
            int x, y, nSort;
            SchPageData schPageData;
            DsnPageModel dsnPage;
            DsnPartPinLibDispProp prop1, prop2, prop3;

            dsnPage = new DsnPageModel();
            // If no page has this name, schPageData is null and reading its BoundingBox on the
            // next line throws.
            schPageData = dsn.Pages.Find((schPage) => schPage.PageName == pageName);
            // The page model keeps BoundingBox, while every coordinate below is measured against
            // the separate Bbox rectangle.
            dsnPage.BoundingBox = schPageData.BoundingBox;

            foreach (var graph in schPageData.Parts)
            {
                children = new DsnPartPinLibChildren();
                // Wires, texts and junctions by their class, parts by the names the readers and
                // the LCEDA import give them.
                children.Name = graph is SchLineGraph ? "Line" : graph is SchTextGraph ? "Text" : graph is SchJunctionGraph ? "Junction"
                    : graph.PartType == "POINTPART" || graph.PartType == "SchComponent" ? "Part" : graph.PartType;
                // nSort starts at 1 so every handled case keeps its entry; only the default case
                // clears it.
                nSort = 1;
                switch (children.Name)
                {
                    case "Line":
                        var lineGraph = (SchLineGraph)graph;
                        //标注网络名称
                        if (lineGraph.LineWidth >=3)
                        {
                            // Lines of width 3 or more are emitted under the name Net instead of
                            // Line, but they get the same Net property and From/To data as thin
                            // wires.
                            children.Name = "Net";
                        }
                        children.Property.Add("Net", lineGraph.NetName);
                        children.Property.Add("Width", "Medium");

                        x = (int)lineGraph.StartPoint[0];
                        y = (int)lineGraph.StartPoint[1];
                        
                        // Example: with Bbox Left 100, Top 50, Height 400 and start point (130,
                        // 80), x is 30 and y is 400 - (80 - 50) = 370, so From is "30,370"; the
                        // point is truncated to int before the shift.
                        children.Data.Add("From", (int)(x - schPageData.Bbox.Left) + "," + (int)(schPageData.Bbox.Height - (y - (int)schPageData.Bbox.Top)));
                        
                        x = (int)lineGraph.EndPoint[0];
                        y = (int)lineGraph.EndPoint[1];
                        
                        children.Data.Add("To", (int)(x - schPageData.Bbox.Left) + "," + (int)(schPageData.Bbox.Height - (y - (int)schPageData.Bbox.Top)));
                        break;
                    case "Text":
                        var textGraph = (SchTextGraph)graph;
                        // The same transform as the line case, done in two steps: offset from Left
                        // and Top first, then y replaced by Height minus that offset.
                        x = (int)(textGraph.StartPoint[0] - schPageData.Bbox.Left);
                        y = (int)(textGraph.StartPoint[1] - schPageData.Bbox.Top);
                        y = (int)(schPageData.Bbox.Height - y);
                        
                        children.Property.Add("Reference", textGraph.Text);
                        children.Property.Add("X", x.ToString());
                        children.Property.Add("Y", y.ToString());
                        // Orient is the rotation in quarter turns, so 180 gives "2_Degrees" here
                        // and "2" in Data below.
                        children.Property.Add("Orient", textGraph.Rotation / 90 + "_Degrees");
                        children.Property.Add("Size", "Medium");
                        children.Property.Add("Width", "Medium");

                        children.Data.Add("Position", x + "," + y);
                        children.Data.Add("Orient", (textGraph.Rotation / 90).ToString());
                        children.Data.Add("Text", textGraph.Text);
                        children.Data.Add("Size", "Medium");
                        children.Data.Add("Width", "Medium");

                        break;
                    case "Part":
                        var part = (SchPartData)graph;
                        //用户属性
                        foreach (var item in part.UserPropertys)
                        {
                            // User properties are copied key for key, whether or not the part is
                            // later skipped.
                            children.UserProperty.Add(item.Key, item.Value);
                        }
                        //元件位号
                        if (part.Propertys.ReferenceVisable)
                        {
                            // The designator label is added only when the reference is visible,
                            // with Start Top, while the value label below uses Start Bottom.
                            prop1 = new DsnPartPinLibDispProp();
                            prop1.Name = "Designator";
                            prop1.Value = part.Propertys.Part_Reference;
                            prop1.Color = "Green";
                            prop1.Rotation = "False";
                            prop1.FontId = "4";
                            prop1.Size = "Medium";
                            prop1.Start = "Top";
                            children.DispProperty.Add(prop1);
                        }
                        //元件值
                        if (part.Propertys.ValueVisable)
                        {
                            prop2 = new DsnPartPinLibDispProp();
                            prop2.Name = "PartType";
                            prop2.Value = part.Propertys.Value;
                            prop2.Color = "Green";
                            prop2.Rotation = "False";
                            prop2.FontId = "4";
                            prop2.Size = "Medium";
                            prop2.Start = "Bottom";
                            children.DispProperty.Add(prop2);
                        }


                        // A part without a start point hits continue, which leaves this iteration
                        // before the nSort check, so the labels built above are discarded and the
                        // part never reaches the page.
                        if (part.StartPoint == null) continue;
                        // These are offsets from the Bbox corner only; the y flip waits until the
                        // library offset has been added.
                        x = (int)(part.StartPoint[0] - schPageData.Bbox.Left);
                        y = (int)(part.StartPoint[1] - schPageData.Bbox.Top);
                        
                        children.Property.Add("Reference", part.Propertys.ID);
                        children.Property.Add("LibReference", part.Propertys.Reference);
                        children.Property.Add("GraphicDefinition", String.Empty);
                        children.Property.Add("Designator", part.Propertys.Part_Reference);
                        children.Property.Add("PartType", part.Propertys.Value);
                        children.Property.Add("PrintNetList", "TRUE");
                        children.Property.Add("PhysPartInc", "2");
                        children.Property.Add("Reference_Params", String.Empty);
                        children.Property.Add("PartExcludedParams", String.Empty);

                        
                        
                        // The library entry is looked up by the part's package name. It is read
                        // only when the rotation is a multiple of 90 after the wrap below.
                        var lib = dsn.Libs.Find((info) => info.PackageName == part.Propertys.PackageName);

                        // Only one 360 is added, so -90 becomes 270, but -450 stays -90, matches
                        // neither branch below, keeps its unshifted position and gets Orient -1.
                        if (part.Rotation < 0)
                        {
                            part.Rotation += 360;
                        }
                        if (part.Rotation == 0 || part.Rotation == 180)
                        {
                            // Example: Bbox Left 100, Top 50, Height 400, part start (300, 200),
                            // library BoundingBox[2] 40 and [3] 20 at rotation 0: x is 200 - 20 =
                            // 180, y is 150 + 10 = 160 and flips to 240, giving Position
                            // "180,240".
                            x = (int)(x - lib.BoundingBox[2] / 2);
                            y = (int)(y + lib.BoundingBox[3] / 2);
                        }
                        else if(part.Rotation == 90 || part.Rotation == 270)
                        {
                            // For quarter turns the two box indices swap axes, so the same part at
                            // 90 gives x 190 and y 170, flipped to 230.
                            x = (int)(x - lib.BoundingBox[3] / 2);
                            y = (int)(y + lib.BoundingBox[2] / 2);
                            // The new rotation is written back into the source part, so 90 is
                            // stored as 270 and Orient becomes "3", and the SchPartData keeps the
                            // changed value after this method returns.
                            part.Rotation = (part.Rotation + 180) % 360;
                        }    
                        y = (int)(schPageData.Bbox.Height - y);

                        children.Data.Add("Position", x + "," + y);
                        children.Data.Add("Orient", (part.Rotation / 90).ToString());
                        children.Data.Add("Mirror", part.Mirror ? "True" : "False");
                        // Dots in the package name become underscores, so "R.0805" is written as
                        // "R_0805".
                        children.Data.Add("OriginalLibRefReference", part.Propertys.PackageName.Replace('.','_'));
                        children.Data.Add("PhysicalPartID", part.Propertys.PartIndex.ToString());
                        children.Data.Add("GraphicDefinition", String.Empty);
                        


                        // The page built so far is handed over and the returned page replaces
                        // dsnPage, so later entries are appended to whatever DsnDataAddLibModel
                        // returns.
                        dsnPage = DsnDataAddLibModel(dsnPage, part, dsn);

                        break;
                    // These PartTypes keep their type name as the entry name, so each arrives
                    // under its own label and the kind is tested again below.
                    case "Symbol.IEC.Inductor":
                    case "Symbol.IEC.LED":
                    case "Symbol.IEC.Custom":
                        var customSymbol = (SchPartData)graph;
                        prop3 = new DsnPartPinLibDispProp();
                        prop3.Name = "Reference";
                        // The symbol's value is shown as its Reference label, with Start Top for
                        // LED and Inductor and Bottom for Custom.
                        prop3.Value = customSymbol.Propertys.Value;
                        prop3.Color = "Green";
                        prop3.Rotation = "False";
                        prop3.FontId = "4";
                        prop3.Size = "Medium";
                        prop3.Start = "Top";
                        if (children.Name == "Symbol.IEC.Custom")
                        {
                            prop3.Start = "Bottom";
                        }

                        children.DispProperty.Add(prop3);

                        x = (int)(customSymbol.StartPoint[0] - schPageData.Bbox.Left);
                        y = (int)(customSymbol.StartPoint[1] - schPageData.Bbox.Top);

                        // Unlike the part case, the library entry is read before any rotation
                        // check, so a package with no library entry throws for every rotation.
                        var libSymbol = dsn.Libs.Find((info) => info.PackageName == customSymbol.Propertys.PackageName);
                        
                        // The halves are truncated to int before use, so a BoundingBox[2] of 41
                        // moves x by 20.
                        int w = (int)(libSymbol.BoundingBox[2] / 2);
                        int h = (int)(libSymbol.BoundingBox[3] / 2);
                        int orient = customSymbol.Rotation;
                        
                        if (customSymbol.Rotation == 0 || customSymbol.Rotation == 180)
                        {
                            x -= w;
                            y += h;
                        }
                        else if (customSymbol.Rotation == 90 || customSymbol.Rotation == 270)
                        {
                            x -= h;
                            y += w;
                            // A quarter turn is exported turned by 180, as a part's is, so 90
                            // becomes 270; the source symbol keeps its rotation.
                            orient = (orient + 180) % 360;
                        }

                        y = (int)(schPageData.Bbox.Height - y);

                        if (customSymbol.PartType == "Symbol.IEC.LED" || customSymbol.PartType == "Symbol.IEC.Inductor")
                        {
                            children.Property.Add("Reference", customSymbol.Propertys.Value);

                            if (customSymbol.PartType == "Symbol.IEC.LED")
                            {
                                children.Property.Add("PartType", customSymbol.Propertys.Value);
                                // Package names are matched by substring in the order 0805, 1206,
                                // 0603, 1210, so the first size found wins and a package with none
                                // of them gets no CLASSKIND; inductors get neither PartType nor
                                // CLASSKIND.
                                if (customSymbol.Propertys.PackageName.IndexOf("0805") >= 0)
                                {
                                    children.Property.Add("CLASSKIND", "Discrete-d0_805");
                                }
                                else if (customSymbol.Propertys.PackageName.IndexOf("1206") >= 0)
                                {
                                    children.Property.Add("CLASSKIND", "Discrete-d1_206");
                                }
                                else if (customSymbol.Propertys.PackageName.IndexOf("0603") >= 0)
                                {
                                    children.Property.Add("CLASSKIND", "Discrete-d0_603");
                                }
                                else if (customSymbol.Propertys.PackageName.IndexOf("1210") >= 0)
                                {
                                    children.Property.Add("CLASSKIND", "Discrete-d1_210");
                                }
                            }

                            
                            // X and Y carry the already flipped position that is also written as
                            // Position.
                            children.Property.Add("X", x.ToString());
                            children.Property.Add("Y", y.ToString());
                            children.Property.Add("Width", "Medium");

                            children.Data.Add("Position", x + "," + y);
                            children.Data.Add("Orient", (orient / 90).ToString());
                            children.Data.Add("Mirror", customSymbol.Mirror?"True":"False");
                            children.Data.Add("OriginalLibRefReference", customSymbol.Propertys.PackageName.Replace('.', '_'));
                            
                            dsnPage = DsnDataAddLibModel(dsnPage, customSymbol, dsn);

                            break;
                        }

                        if (customSymbol.PartType == "Symbol.IEC.Custom")
                        {
                            // Custom symbols get the same fields as LED and Inductor, without
                            // PartType or CLASSKIND.
                            children.Property.Add("Reference", customSymbol.Propertys.Value);
                            children.Property.Add("X", x.ToString());
                            children.Property.Add("Y", y.ToString());
                            children.Property.Add("Width", "Medium");

                            children.Data.Add("Position", x + "," + y);
                            children.Data.Add("Orient", (orient / 90).ToString());
                            children.Data.Add("Mirror", customSymbol.Mirror ? "True" : "False");
                            children.Data.Add("OriginalLibRefReference", customSymbol.Propertys.PackageName.Replace('.', '_'));
                            
                            dsnPage = DsnDataAddLibModel(dsnPage, customSymbol, dsn);
                            break;
                        }
                        break;
                    case "Junction":
                        var junctionGraph  = (SchJunctionGraph)graph;
                        x = (int)(junctionGraph.StartPoint[0] - schPageData.Bbox.Left);
                        // Junctions get only the Bbox shift and flip, in one expression, with no
                        // library offset.
                        y = (int)(schPageData.Bbox.Height - (junctionGraph.StartPoint[1] - schPageData.Bbox.Top));
                        children.Data.Add("Position", x + "," + y);
                        children.Data.Add("Orient", (junctionGraph.Rotation / 90).ToString());

                        break;
                    default:
                        // Any other PartType sets nSort to 0, so the entry is left out of the
                        // page.
                        nSort = 0;
                        break;
                }

                if (nSort >0 ) dsnPage.children.Add(children);
            }
            // The returned page may be the object DsnDataAddLibModel last returned rather than the
            // one created at the start.
            return dsnPage;
        }
        
    }
}
