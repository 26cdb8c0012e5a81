/*
 * A junction element that adds nothing to PartData but its type.
 */
using Newtonsoft.Json;
using SkiaSharp;

namespace DranoTro.Model
{
    /// <summary>
    /// 连接处节点符号
    /// </summary>
    public class SchJunctionGraph : PartData
    {
        public SchJunctionGraph() { }
    }
}
