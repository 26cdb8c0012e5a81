/*
 * A placed PCB footprint with its name, reference, value, position, rotation and mirror flag, its
 * own graphics in Children and its pads in Pins. Father links back to the owning PcbData and is
 * kept out of JSON. BoundBox exposes the computed Bbox as left, top, right, bottom.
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
    /// <summary>
    /// PCB主体
    /// </summary>
    public class PcbSymbolData
    {
        public string Name = string.Empty;
        public string Refdes = string.Empty;
        /// <summary>
        /// PCB封装的值
        /// </summary>
        public string Value = string.Empty;
        public float[] XY = new float[2];
        public float Rot;
        public List<PcbPathData> Children = new List<PcbPathData>();
        public List<PcbPinViaData> Pins = new List<PcbPinViaData>();
        public bool IsMirror;

        public PcbSymbolData() { }

        public float[] BoundBox
        {
            get { return new float[] { Bbox.Left, Bbox.Top, Bbox.Right, Bbox.Bottom }; }
        }
        private PcbData father;
        [JsonIgnore]
        public PcbData Father
        {
            get
            {
                return father;
            }

            set
            {
                father = value;
            }
        }
        [JsonIgnore]
        public SKRect Bbox
        {
            // Pin graphs are unioned first, then child graphs; with neither, the result is an
            // empty rectangle.
            get
            {
                SKRect r = new SKRect();
                foreach (var item in Pins)
                {
                    foreach (var pathchild in item.Graphs)
                    {
                        if (r.IsEmpty)
                        {
                            r = pathchild.Path.Bounds;
                        }

                        r.Union(pathchild.Path.Bounds);
                    }
                }
                foreach (PcbPathData data in Children)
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
        /// Father must be set. After the bounding-box check, only child graphics whose lower-cased
        /// layer equals a BOARD_SIDE layer name from Father.Layers are hit-tested exactly. Pins are
        /// then tested by bounding box alone.
        /// </summary>
        public bool IsOnbox(SKRect Rectbox, float DefWidth)
        {
            if (!Bbox.IntersectsWith(Rectbox))
            {
                return false;
            }
            List<string> list = Father.Layers.FindAll(aa => aa.Type == SideTypeEnum.BOARD_SIDE).Select(bb => bb.Name).ToList();
            foreach (PcbPathData pathchild in Children)
            {
                if (list.Contains(pathchild.Layer.ToLower()))
                {
                    if (pathchild.IsOnBox(Rectbox,DefWidth))
                    {
                        return true;
                    }
                }
            }
            foreach (PcbPinViaData pin in Pins)
            {
                if (pin.IsOnbox(Rectbox))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
