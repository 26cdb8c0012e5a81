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
                    return new SchLineGraph();
                case "Pins":
                    return new SchLibPinGraph();
                case "Path":
                    return new SchBoxGraph();
                case "Junction":
                    return new SchJunctionGraph();
                case "Label":
                    return new SchTextGraph();
                case "Ellipse":
                    return new SchEllipseGraph();
                case "SVG":
                    return new SchSvgGraph();
                case "WPath":
                case "WText":
                case "WPolygon":
                    return new SchPartData();
                case "Pic":
                    return new SchPicGraph();
                default:
                    return new PartData();
            }
        }
    }
}
