/*
 * Chooses which PartData subclass a JSON object becomes from its PartType string, so a list of
 * mixed shapes deserializes into matching types.
 */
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
            // PartType must be present: a missing key makes the cast yield null, and ToString then
            // throws. Matching is case-sensitive, so "Wire" and "WIRE" give SchLineGraph while
            // "wire" falls to the default.
            switch (((JValue)jsonObject["PartType"]).ToString())
            {
                case "Segs":
                case "line":
                case "Line":
                case "Wire":
                case "WIRE":
                case "LINE":
                case "SchLineGraph":
                    return new SchLineGraph();
                case "Pins":
                case "Pin":
                case "PART_PIN":
                    return new SchLibPinGraph();
                // "Path" maps to a box graph, not to SchSvgGraph or SchPartData.
                case "Path":
                case "Box":
                case "BOX":
                case "SchBoxGraph":
                    return new SchBoxGraph();
                case "Junction":
                case "JUNCTION":
                    return new SchJunctionGraph();
                case "Label":
                case "Text":
                case "PartText":
                case "TEXT":
                case "SchTextGraph":
                    return new SchTextGraph();
                case "Ellipse":
                case "ELLIPSE":
                case "SchEllipseGraph":
                    return new SchEllipseGraph();
                case "SVG":
                case "Svg":
                case "POLYGON":
                case "SchSvgGraph":
                    return new SchSvgGraph();
                // Whole-part and port-like types, along with WPath, WText and WPolygon, all become
                // SchPartData.
                case "WPath":
                case "WText":
                case "WPolygon":
                case "Part":
                case "SubPart":
                case "SchComponent":
                case "POINTPART":
                case "BRIDGING":
                case "NETLABEL":
                case "ProtelSchPort":
                case "ProtelSchPowerObject":
                case "ProtelSchText":
                case "ProtelSchNetLabel":
                    return new SchPartData();
                case "Pic":
                case "Picture":
                case "SchPicGraph":
                    return new SchPicGraph();
                // Any other value yields a plain PartData rather than an error.
                default:
                    return new PartData();
            }
        }
    }
}
