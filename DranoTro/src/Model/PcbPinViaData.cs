/*
 * One pad, pin or via of a PCB part. Its pad name, position, own rotation, net and pin number are
 * serialized, while its drawn graphs and pad definition object stay out of JSON. The hit tests use
 * only the graphs' bounding boxes, never their exact shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Newtonsoft.Json;
using SkiaSharp;
using System.Windows.Forms;

namespace DranoTro.Model
{
    public class PcbPinViaData
    {
        /// <summary>
        /// 焊盘定义名称
        /// </summary>
        public string PadName;
        /// <summary>
        /// 元件引脚(焊盘)坐标
        /// </summary>
        public float[] XY;
        /// <summary>
        /// 焊盘自身角度
        /// </summary>
        public float Rot;
        /// <summary>
        /// 其他图元
        /// </summary>
        [JsonIgnore]
        public List<PcbPathData> Graphs = new List<PcbPathData>();
        /// <summary>
        /// 连接网络
        /// </summary>
        public string Net;
        /// <summary>
        /// 序号/引脚
        /// </summary>
        public string PinNum;
        private PcbPaddefData paddef;

        [JsonIgnore]
        public PcbPaddefData Paddef
        {
            get
            {
                return paddef;
            }

            set
            {
                paddef = value;
            }
        }
        /// <summary>
        /// Union of all graph bounds; the result is empty when there are no graphs.
        /// </summary>
        [JsonIgnore]
        public SKRect Bbox
        {
            get
            {
                SKRect r = new SKRect();
                foreach (PcbPathData data in Graphs)
                {
                    if (r.IsEmpty)
                    {
                        r = data.Path.Bounds;
                    }

                    r.Union(data.Path.Bounds);
                }

                return r;
            }
        }

        /// <summary>
        /// True when the point lies inside any one graph's bounds, even if it is not inside that
        /// graph's shape.
        /// </summary>
        public bool IsOnPoint(SKPoint point)
        {
            return Graphs.Find(dataItem => dataItem.Path.Bounds.Contains(point.X, point.Y)) != null;
        }
        public bool IsOnbox(SKRect Rectbox)
        {
            return Bbox.IntersectsWith(Rectbox);
        }
    }
}
