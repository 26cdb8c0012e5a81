/*
 * Parameters of one schematic library part: type, source, package, visibility flags, footprint,
 * stock, the drawing elements in Datas, and descriptive text such as reference, description,
 * manufacturer and datasheets. Bbox measures the drawing, and ShallowCopy duplicates the whole
 * record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;
using Newtonsoft.Json;
using SkiaSharp;

namespace DranoTro.Model
{
    /// <summary>
    /// 一个元件的参数
    /// </summary>
    public class SchPartLibData
    {
        public string Type = string.Empty;
        public string PartSource = string.Empty;
        public string PackageName = string.Empty;
        public int PartIndex;
        public string DesignerName = string.Empty;
        public string PartPrefix = string.Empty;
        public string Value = string.Empty;
        public bool PinNumberVisable;
        public bool PinNameVisable;
        public bool ValueVisable;
        public bool ReferenceVisable;
        public string PCB_Footprint = string.Empty;
        public int StockNumber;
        public List<PartData> Datas = new List<PartData>();
        public float[] BoundingBox = new float[0];
        /// <summary>
        /// InfoPanal属性面板修改******************************************************************************
        /// </summary>
        public string ID = string.Empty;
        /// <summary>
        /// 标识名，唯一标示元件
        /// </summary>
        public string Reference = string.Empty;
        /// <summary>
        /// 元件编号
        /// </summary>
        public string Part_Reference = string.Empty;
        /// <summary>
        /// 元器件
        /// </summary>
        public string Part_Number = string.Empty;
        /// <summary>
        /// 描述
        /// </summary>
        public string Description = string.Empty;
        /// <summary>
        /// 生产商
        /// </summary>
        public string Manufacturer = string.Empty;
        /// <summary>
        /// 标题（立创上的标题）
        /// </summary>
        public string Title = string.Empty;
        /// <summary>
        /// 定义文件
        /// </summary>
        public List<string> Datasheets = new List<string>();
        /// <summary>
        /// 数值
        /// </summary>
        public string Prices = string.Empty;
        /// <summary>
        /// 类型
        /// </summary>
        public string Part_type = string.Empty;

        public SchPartLibData() { }

        /// <summary>
        /// These are set-only aliases: setting Package, DispValue or DispReference writes
        /// PackageName, ValueVisable or ReferenceVisable, so either name sets the same value.
        /// </summary>
        public string Package { set { PackageName = value; } }
        public bool DispValue { set { ValueVisable = value; } }
        public bool DispReference { set { ReferenceVisable = value; } }

        /// <summary>
        /// 包围盒
        /// </summary>
        [JsonIgnore]
        public SKRect Bbox
        {
            // Unions the bounds of every element except those whose PartType is Reference, so the
            // reference label does not widen the box. With no other non-empty element, the result
            // is empty.
            get
            {
                SKRect r = new SKRect();
                foreach (var item in Datas)
                {
                    if (item.PartType == "Reference")
                    {
                        continue;
                    }

                    if (!item.Graph.Path.Bounds.IsEmpty)
                    {
                        if (r.IsEmpty)
                        {
                            r = item.Graph.Path.Bounds;
                        }
                        r.Union(item.Graph.Path.Bounds);
                    }
                }

                return r;
            }
        }

        /// <summary>
        /// The JSON round trip gives fresh copies of every serialized member, including Datas
        /// (rebuilt through JsonPartDataConverter) and Datasheets. BoundingBox is then pointed back
        /// at this object's own array, so both share it and an in-place edit of its elements shows
        /// in both.
        /// </summary>
        public SchPartLibData ShallowCopy()
        {
            SchPartLibData lib = JsonConvert.DeserializeObject<SchPartLibData>(JsonConvert.SerializeObject(this), new JsonPartDataConverter());
            lib.BoundingBox = BoundingBox;
            return lib;
        }
    }
}
