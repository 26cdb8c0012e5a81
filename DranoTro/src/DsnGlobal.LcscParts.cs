/*
 * Turns symbol data from an online parts service into this program's schematic model.
 * searchPartAsync fills PartSearchAddress with a part id, downloads JSON and passes its
 * result.symbol array to LCSCSchPartGetPrjAsync. That method gives each symbol its own library
 * entry and calls LCschToPartDatas to turn the symbol's text shape records into graph objects.
 * Those graphs are shifted so the symbol's head origin becomes (0,0) and their Y axis is flipped,
 * while the bounding box is measured in raw coordinates. The finished project goes to the caller's
 * callback; SaveSchProjectAsync names a project and writes it through LCSCSchBuildFrame before
 * calling back.
 */
using Newtonsoft.Json.Linq;
using OpenMcdf;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using static DranoTro.UIControl.ChooseColor;

namespace DranoTro
{
    public static partial class DsnGlobal
    {
        #region SchLib数据转SchPartData数据
        /// <summary>
        /// Fills symDef.Datas and symDef.BoundingBox from shape records such as "R~...". The first
        /// '~' field of a record picks both its field-name list in comCmd.changeModelJson and the
        /// graph built, and records whose type has no list there are skipped. Center is the symbol
        /// origin: each output X is x - Center[0] and each output Y is Center[1] - y, so Y points
        /// up; with Center (400,300) a raw point (410,290) becomes (10,10).
        /// </summary>
        public static void LCschToPartDatas(Model.SchPartLibData symDef, List<string> datas,int[] Center)
        {
            JObject jobj;
            JArray attrs;
            // The table is parsed again on each call; it maps a record type to the ordered names
            // of its fields.
            JObject jsonObj = JObject.Parse(comCmd.changeModelJson);
            var result = new List<Model.PartData>();
            // Running bounds over raw coordinates. Because maxX and maxY start at 0, shapes lying
            // wholly at negative coordinates still stretch the box to 0. If no record updates the
            // bounds, width and height come out as 0 - 99999.
            float maxX = 0, maxY = 0, minX = 99999, minY = 99999;
            foreach (var i in datas)
            {
                // A record containing "pin" anywhere is split on '^' instead, so each group keeps
                // its inner '~' fields for the pin case to split again; the type lookup still uses
                // the first '~' field.
                string[] data = i.Split('~');
                if (i.Contains("pin"))
                {
                    data = i.Split('^');
                }
                jobj = new JObject();
                //将attr对象转换为json数组，容易操作数组，遍历数组，将数据与json标签对应赋值      
                attrs = (JArray)jsonObj[i.Split('~')[0]];
                if (attrs != null)
                {
                    for (int index = 0; index < attrs.Count; index++)
                    {
                        // Records shorter than their field list get "" for the missing names, so
                        // later lookups find a key, but a numeric conversion of "" throws.
                        if (data.Length <= index)
                        {
                            jobj[(string)attrs[index]] = "";
                        }
                        else
                        {
                            jobj[(string)attrs[index]] = data[index];
                        }
                    }
                    #region 图形解析
                    switch (i.Split('~')[0])
                    {
                        case "R":
                            //常见个坐标对象
                            var xR = Convert.ToDouble(jobj["topLeftX"].ToString());
                            var yR = Convert.ToDouble(jobj["topLeftY"].ToString());
                            var widthR = Convert.ToDouble(jobj["width"].ToString());
                            var heightR = Convert.ToDouble(jobj["height"].ToString());
                            // Rectangle bounds grow by its corners (x,y) and (x+width, y+height).
                            var minRX = (float)xR;
                            var minRY = (float)yR;
                            var maxRX = (float)(xR + widthR);
                            var maxRY = (float)(yR + heightR);
                            maxX = maxX > maxRX ? maxX : maxRX;
                            maxY = maxY > maxRY ? maxY : maxRY;
                            minX = minX < minRX ? minX : minRX;
                            minY = minY < minRY ? minY : minRY;

                            var box = new Model.SchBoxGraph();
                            box.PartType = "Box";
                            // The box runs from the shifted top-left corner downward, so the
                            // EndPoint Y is the StartPoint Y minus height; topLeft (410,290),
                            // width 20, height 10 and Center (400,300) give (10,10) to (30,0).
                            box.StartPoint = new float[] { (float)jobj["topLeftX"] - Center[0], Center[1] - (float)jobj["topLeftY"] };
                            box.EndPoint = new float[] { box.StartPoint[0] + (float)jobj["width"], box.StartPoint[1] - (float)jobj["height"] };
                            result.Add(box);
                            break;
                        case "E":
                            //常见个坐标对象
                            var xE = Convert.ToDouble(jobj["centerX"].ToString());
                            var yE = Convert.ToDouble(jobj["centerY"].ToString());
                            var radiusX = Convert.ToDouble(jobj["radiusX"].ToString());
                            var radiusY = Convert.ToDouble(jobj["radiusY"].ToString());
                            // Ellipse bounds come from the center plus and minus each radius.
                            var minEX = (float)(xE - radiusX);
                            var minEY = (float)(yE - radiusY);
                            var maxEX = (float)(xE + radiusX);
                            var maxEY = (float)(yE + radiusY);
                            maxX = maxX > maxEX ? maxX : maxEX;
                            maxY = maxY > maxEY ? maxY : maxEY;
                            minX = minX < minEX ? minX : minEX;
                            minY = minY < minEY ? minY : minEY;

                            var ellipse = new Model.SchEllipseGraph();
                            ellipse.PartType = "Ellipse";
                            var sizeX = (float)jobj["radiusX"] * 2;
                            var sizeY = (float)jobj["radiusY"] * 2;
                            // LineWidth truncates the record's width field to an int.
                            ellipse.LineWidth = (int)jobj["width"];
                            // StartPoint is the shifted center minus half the size on each axis,
                            // and EndPoint adds the full size, so Y increases from start to end,
                            // unlike the box; center (410,290), radii 5 and 3, Center (400,300)
                            // give (5,7) to (15,13).
                            ellipse.StartPoint = new float[] { (float)jobj["centerX"] - Center[0] - sizeX / 2, Center[1] - (float)jobj["centerY"] - sizeY / 2 };
                            ellipse.EndPoint = new float[] { ellipse.StartPoint[0] + sizeX, ellipse.StartPoint[1] + sizeY };
                            result.Add(ellipse);
                            break;
                        case "P":
                            //常见个坐标对象
                            var pin = new Model.SchLibPinGraph();
                            pin.PartType = "Pin";
                            pin.PinType = "Polyline";
                            //SetRotation
                            if (((string)jobj["setting"]).Split('~')[6] == string.Empty)
                            {
                                pin.Rotation = 0;
                            }
                            else
                            {
                                pin.Rotation = int.Parse(((string)jobj["setting"]).Split('~')[6]);
                            }
                            //Point
                            var tmppoint = ((string)jobj["point"]).Split('~');
                            // StartPoint is the pin's own point, shifted and flipped like all
                            // other output.
                            pin.StartPoint = new float[] { float.Parse(tmppoint[0]) - Center[0], Center[1] - float.Parse(tmppoint[1]) };
                            //Path
                            var tmppath = SKPath.ParseSvgPathData(((string)jobj["path"]).ToString().Split('~')[0]);
                            // Only the path group's first '~' field is parsed. If the path text
                            // contains the pin point written as "x y" or "x,y", EndPoint is the
                            // parsed path's last point; otherwise it is its first point.
                            if (((string)jobj["path"]).ToString().Contains(((string)jobj["point"]).ToString().Replace('~', ' ')) ||
                                ((string)jobj["path"]).ToString().Contains(((string)jobj["point"]).ToString().Replace('~', ',')))
                            {
                                pin.EndPoint = new float[] { (float)tmppath.LastPoint.X - Center[0], Center[1] - (float)tmppath.LastPoint.Y };
                            }
                            else
                            {
                                pin.EndPoint = new float[] { tmppath.Points[0].X - Center[0], Center[1] - tmppath.Points[0].Y };
                            }
                            //DisplayPinNum
                            pin.PinNum = ((string)jobj["dot"]).Split('~')[4];
                            //DisplayPinName
                            pin.PinName = ((string)jobj["name"]).Split('~')[4].Replace( "\\_","").Replace( "_","");
                            // The pin number and name come from field 4 of the dot and name
                            // groups, and the name loses every "\_" and "_".
                            result.Add(pin);

                            // Field 0 of the name and dot groups sets library-wide visibility
                            // flags, so each pin overwrites them and the last pin's setting
                            // remains.
                            symDef.PinNameVisable = ((string)jobj["name"]).Split('~')[0] == "show";
                            symDef.PinNumberVisable = ((string)jobj["dot"]).Split('~')[0] == "show";
                            break;
                        case "PG":
                        case "PL":
                            //求BoundingBox
                            var polyGonPoints = ((string)jobj["polygon"]).ToString().Split(' ');
                            // Polygon points are one space-separated list of alternating x and y
                            // values; an odd trailing value is dropped by the halved loop count.
                            for (int p = 0; p < polyGonPoints.Length / 2; p++)
                            {
                                var polyGonX = (float)Convert.ToDouble(polyGonPoints[2 * p]);
                                var polyGonY = (float)Convert.ToDouble(polyGonPoints[2 * p + 1]);
                                maxX = maxX > polyGonX ? maxX : polyGonX;
                                maxY = maxY > polyGonY ? maxY : polyGonY;
                                minX = minX < polyGonX ? minX : polyGonX;
                                minY = minY < polyGonY ? minY : polyGonY;
                            }
                            //画出图形
                            var ploygon = new Model.SchSvgGraph();
                            ploygon.PartType = "Svg";
                            // The SVG is "M" followed by "x,y" pairs joined by "L"; "410 290 420
                            // 290" with Center (400,300) gives "M10,10L20,10".
                            ploygon.Svg = "M";
                            var point = ((string)jobj["polygon"]).ToString().Split(' ');
                            for (int p = 0; p < point.Length / 2; p++)
                            {
                                if (p != 0)
                                {
                                    ploygon.Svg += "L";
                                }
                                ploygon.Svg += float.Parse(point[2 * p]) - Center[0] + "," + (Center[1] - float.Parse(point[2 * p + 1]));
                            }
                            // Only PG closes the shape with "Z"; PL stays an open polyline.
                            if (i.Split('~')[0] == "PG")
                            {
                                ploygon.Svg += "Z";
                            }
                            result.Add(ploygon);
                            break;
                        case "L":
                            //求BoundingBox
                            var xLDot = (float)Convert.ToDouble(jobj["topLeftX"].ToString());
                            var yLDot = (float)Convert.ToDouble(jobj["topLeftY"].ToString());
                            maxX = maxX > xLDot ? maxX : xLDot;
                            maxY = maxY > yLDot ? maxY : yLDot;
                            minX = minX < xLDot ? minX : xLDot;
                            minY = minY < yLDot ? minY : yLDot;
                            xLDot = (float)Convert.ToDouble(jobj["endX"].ToString());
                            yLDot = (float)Convert.ToDouble(jobj["endY"].ToString());
                            maxX = maxX > xLDot ? maxX : xLDot;
                            maxY = maxY > yLDot ? maxY : yLDot;
                            minX = minX < xLDot ? minX : xLDot;
                            minY = minY < yLDot ? minY : yLDot;
                            //画Line图形
                            var line = new Model.SchLineGraph();
                            line.PartType = "Line";
                            // The endpoints are shifted and flipped directly, with no reordering.
                            line.StartPoint = new float[] { (float)jobj["topLeftX"] - Center[0], Center[1] - (float)jobj["topLeftY"] };
                            line.EndPoint = new float[] { (float)jobj["endX"] - Center[0], Center[1] - (float)jobj["endY"] };
                            result.Add(line);
                            break;
                        case "A":
                        case "PT":
                        case "PI":
                            // Records of types A, PT and PI carry SVG path text.
                            var path = new Model.SchSvgGraph();
                            path.PartType = "Svg";
                            // Bounds come from the points SkiaSharp parses from the path, in raw
                            // coordinates; for curves these points include control points as well
                            // as points on the path.
                            var points = SKPath.ParseSvgPathData(((string)jobj["path"]).ToString());
                            foreach (var point1 in points.Points)
                            {
                                var x = point1.X;
                                var y = point1.Y;
                                maxX = maxX > x ? maxX : x;
                                maxY = maxY > y ? maxY : y;
                                minX = minX < x ? minX : x;
                                minY = minY < y ? minY : y;
                            }
                            // resultPath starts as "M", and the first emitted point follows it
                            // with no letter; later two- and four-value segments get an "L"
                            // prefix.
                            var resultPath = "M";

                            //解析svg路径，转为符合易琉璃的路径
                            string[] PathElements = ((string)jobj["path"]).Split(new char[] { 'M', 'L', 'C', 'A', 'Z' }, StringSplitOptions.RemoveEmptyEntries);

                            // The path is cut at every M, L, C, A and Z, so the command letters
                            // are lost and each segment is told apart only by how many numbers it
                            // holds.
                            foreach (var j in PathElements)
                            {
                                if (j != string.Empty)
                                {
                                    List<string> pathElement = new List<string>();
                                    // Numbers may be separated by spaces or commas; empty pieces
                                    // from repeated separators are dropped.
                                    foreach (var item in j.Split(new char[] { ' ', ',' }))
                                    {
                                        if (item != string.Empty)
                                        {
                                            pathElement.Add(item);
                                        }
                                    }

                                    // Two numbers are a point. With four numbers, only the last
                                    // two are kept, as a straight segment to the curve's end. Six
                                    // numbers become a cubic "C" with all three points shifted and
                                    // flipped. With seven numbers, the radii, rotation and
                                    // large-arc flag pass through, the sweep flag becomes |s - 1|
                                    // because mirroring Y reverses the turning direction, and the
                                    // end point is shifted and flipped. Neither "C" nor "A" output
                                    // adds an "L", and any other count is skipped.
                                    if (pathElement.Count == 2)
                                    {
                                        //Line，2个参数
                                        if (resultPath != "M")
                                        {
                                            resultPath += "L";
                                        }
                                        // "410 290" with Center (400,300) becomes "M10 10" as the
                                        // first point, or "L10 10" after it.
                                        resultPath += float.Parse(pathElement[0]) - Center[0] + " " + (Center[1] - float.Parse(pathElement[1]));
                                    }
                                    else if (pathElement.Count == 4)
                                    {
                                        //Curve，4个参数
                                        if (resultPath != "M")
                                        {
                                            resultPath += "L";
                                        }
                                        resultPath += float.Parse(pathElement[2]) - Center[0] + " " + (Center[1] - float.Parse(pathElement[3]));
                                    }
                                    else if (pathElement.Count == 6)
                                    {
                                        //BCurve,6个参数
                                        resultPath += "C" + (float.Parse(pathElement[0]) - Center[0]) + "," + (Center[1] - float.Parse(pathElement[1])) + " " +
                                            (float.Parse(pathElement[2]) - Center[0]) + "," + (Center[1] - float.Parse(pathElement[3])) + " " +
                                            (float.Parse(pathElement[4]) - Center[0]) + "," + (Center[1] - float.Parse(pathElement[5]));
                                    }
                                    else if (pathElement.Count == 7)
                                    {
                                        //Arc，7个参数
                                        resultPath += "A" + (float.Parse(pathElement[0])) + " " + (float.Parse(pathElement[1])) + " " +
                                            pathElement[2] + " " + pathElement[3] + " " + Math.Abs(int.Parse(pathElement[4]) - 1) + " " + (float.Parse(pathElement[5]) - Center[0]) + " "
                                            + (Center[1] - float.Parse(pathElement[6]));
                                    }
                                }
                            }

                            // A "Z" anywhere in the source path closes the whole output once, at
                            // its end.
                            if (((string)jobj["path"]).Contains("Z"))
                            {
                                resultPath += "Z";
                            }

                            path.Svg = resultPath;
                            result.Add(path);
                            break;
                        default:
                            break;
                    }
                    #endregion
                }
            }
            // The box stores only width and height, truncated to int, with a zero origin.
            symDef.BoundingBox = new float[] { 0, 0, (int)(maxX - minX), (int)(maxY - minY) };
            // Datas is replaced, not appended to.
            symDef.Datas = result;
        }
        #endregion

        #region 元器件检索

        /// <summary>
        /// Where searchPartAsync asks for a part's symbols ({0} is the part id); a caller may point
        /// it elsewhere.
        /// </summary>
        public static string PartSearchAddress = "https://lceda.cn/api/products/{0}/svgs";

        /// <summary>
        /// The symbols the search gave (each its title, its origin in dataStr.head and its shape
        /// records in dataStr.shape) as one project: a library entry per symbol, placed on a page.
        /// </summary>
        public static async Task<Model.SchProject> LCSCSchPartGetPrjAsync(JArray symbols)
        {
            // The project always has exactly one page, "PAGE1", and receives one library entry and
            // one part per symbol.
            var project = new Model.SchProject();
            var page = new Model.SchPageData { PageName = "PAGE1" };
            project.Pages.Add(page);
            foreach (JObject symbol in symbols)
            {
                // The symbol's title names both the package and the value.
                var lib = new Model.SchPartLibData { PackageName = (string)symbol["title"], Value = (string)symbol["title"] };
                JObject head = (JObject)symbol["dataStr"]["head"];
                // The head's x and y serve as Center, so each symbol's graphs sit relative to its
                // own origin; shape must be an array of strings.
                LCschToPartDatas(lib, symbol["dataStr"]["shape"].Select(t => (string)t).ToList(), new int[] { (int)head["x"], (int)head["y"] });
                project.Libs.Add(lib);
                // Each part sits at (0,0) and refers to its library entry only through the package
                // name, so all parts on the page share the origin.
                var part = new Model.SchPartData { PartType = "Part", StartPoint = new float[] { 0, 0 } };
                part.Propertys.PackageName = lib.PackageName;
                page.Parts.Add(part);
            }
            // ProjectName is read through Length, so it must not be null here; when it is empty it
            // takes the first library's name.
            if (project.ProjectName.Length == 0 && project.Libs.Count > 0)
            {
                project.ProjectName = project.Libs[0].PackageName;
            }
            // Nothing above awaits, so the task is already complete when returned.
            return await Task.FromResult(project);
        }

        /// <summary>
        /// Saves the project as its JSON at path.
        /// </summary>
        public static async Task LCSCSchBuildFrame(string path, Model.SchProject project)
        {
            // StreamWriter creates the file or overwrites an existing one at path, and writes
            // UTF-8.
            using (var writer = new StreamWriter(path))
            {
                // The whole project is serialized with Json.NET's default settings.
                await writer.WriteAsync(Newtonsoft.Json.JsonConvert.SerializeObject(project));
            }
        }

        /// <summary>
        /// LCSC API下载原理图符号
        /// </summary>
        /// <param name="argument"></param>
        /// <param name="CallbackFun"></param>
        /// <returns></returns>
        public static async Task searchPartAsync(string argument, Action<Model.SchProject> CallbackFun)
        {
            using HttpClient client = new HttpClient();
            // argument replaces {0} in the address as given, with no escaping.
            var Url = string.Format(PartSearchAddress, argument);
            // The headers go on a new HttpClient built for this call and disposed when the method
            // ends; the Cookie header is sent with an empty value.
            client.DefaultRequestHeaders.Add("Cookie", "");
            client.DefaultRequestHeaders.Add("Referer", "https://lceda.cn/editor");
            client.DefaultRequestHeaders.Add("User-Agent",
                "Mozilla/5.0 (Browser_os_removed) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/111.0.0.0 Safari/537.36");
            using HttpResponseMessage response = await client.GetAsync(Url);
            // A non-success status throws HttpRequestException, so the callback never runs for
            // that request.
            response.EnsureSuccessStatusCode();
            //返回的是list的下标
            JToken tk = JToken.Parse(await response.Content.ReadAsStringAsync());
            // The response must be an object whose result.symbol is an array; any other shape
            // throws here.
            JArray paths = (JArray)((JObject)tk)["result"]["symbol"];
            Model.SchProject sch = await DsnGlobal.LCSCSchPartGetPrjAsync(paths);
            // The callback receives the built project; nothing here saves it.
            CallbackFun(sch);
        }

        #region LCSC.API 下载原理图数据
        /// <summary>
        /// Names the project if needed, writes it as "&lt;name&gt;.sch" in the folder from
        /// DranoTroDsn.GetProjectsPath(), then passes the same object to the callback.
        /// </summary>
        private static async Task SaveSchProjectAsync(Model.SchProject jsonDataMain, Action<Model.SchProject> CallbackFun)
        {
            var prj = jsonDataMain;
            if (prj.ProjectName == null || prj.ProjectName == string.Empty)
            {
                // Without a name, the first page's name is used; a project with no pages makes
                // ElementAt throw.
                prj.ProjectName = (prj.Pages.ElementAt(0)).PageName;
            }
            // The name goes into the file name unchanged, so a file of the same name is
            // overwritten.
            string savePath = Path.Combine(DranoTroDsn.GetProjectsPath(), prj.ProjectName + ".sch");
            await DsnGlobal.LCSCSchBuildFrame(savePath, jsonDataMain);

            // The callback runs only after the write has finished.
            CallbackFun(jsonDataMain);
            return;
        }
        #endregion
        #endregion
    }
}
