using DranoTro.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;

namespace DranoTro.Model
{
    /// <summary>
    /// 图像转换
    /// </summary>
    public class JsonPartDataConverter : JsonCreationConverter<PartData>
    {
        protected override PartData Create(Type objectType, JObject jsonObject)
        {
            switch (((JValue)jsonObject["PartType"]).ToString())
            {
                case "Segs":
                case "line":
                case "Line":
                case "Wire":
                    return new SchLineGraph();
                case "Pins":
                case "Pin":
                    return new SchLibPinGraph();
                case "Path":
                case "Box":
                    return new SchBoxGraph();
                case "Junction":
                    return new SchJunctionGraph();
                case "Label":
                case "Text":
                case "PartText":
                    return new SchTextGraph();
                case "Ellipse":
                    return new SchEllipseGraph();
                case "SVG":
                case "Svg":
                    return new SchSvgGraph();
                case "WPath":
                case "WText":
                case "WPolygon":
                case "Part":
                case "SubPart":
                case "SchComponent":
                    return new SchPartData();
                case "Pic":
                case "Picture":
                    return new SchPicGraph();
                default:
                    return new PartData();
            }
        }
    }
}
