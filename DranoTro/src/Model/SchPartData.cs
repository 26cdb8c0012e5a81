/*
 * A schematic part instance holding its library properties, user-defined key/value properties and
 * a list of drawn graphs that is not serialized.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using SkiaSharp;

namespace DranoTro.Model
{
    public class SchPartData : PartData
    {
        /// <summary>
        /// 属性字典
        /// </summary>
        public SchPartLibData Propertys = new SchPartLibData();

        /// <summary>
        /// 用户自定义属性
        /// </summary>
        public Dictionary<string, string> UserPropertys = new Dictionary<string, string>();

        /// <summary>
        /// 引脚字典（不通信）
        /// </summary>
        [JsonIgnore]
        public List<GraphPath> Graph = new List<GraphPath>();
        public SchPartData() { }

        /// <summary>
        /// The test is inclusive, so a box that only touches a graph's edge still counts. Graphs
        /// with empty bounds are ignored, and a part with none is never in the box.
        /// </summary>
        public bool IsInbox(SKRect Box)
        {
            foreach (GraphPath child in Graph)
            {
                if (!child.Path.Bounds.IsEmpty)
                {
                    if (Box.IntersectsWithInclusive(child.Path.Bounds))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
