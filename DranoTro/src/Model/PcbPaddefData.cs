/*
 * Holds a pad definition as a list of path graphs plus two-element size arrays, and builds filled
 * graphs from those sizes as they are assigned. Setting DSold or DPast creates new graphs from
 * existing graphs on certain layers and then deletes the graphs on a further layer. Both setters
 * therefore depend on Graphs already holding the source outlines. Bbox and BoundBox are recomputed
 * from the graphs on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;
using Newtonsoft.Json;

namespace DranoTro.Model
{
    /// <summary>
    /// 焊盘组
    /// </summary>
    public class PcbPaddefData
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string PadName;
        List<PcbPathData> graphs = new List<PcbPathData>();
        /// <summary>
        /// DSold and DPast start as two zeros, and the setters keep those values when given null.
        /// </summary>
        float[] dsold = new float[2];
        float[] dpast = new float[2];
        PcbData father = null;
        /// <summary>
        /// 孔大小
        /// </summary>
        public float[] Drill = new float[2];
        /// <summary>
        /// 边界框
        /// </summary>
        public float[] BoundBox
        {
            get
            {
                // Reads Bbox four times, and each read rebuilds the union over all graphs; the
                // order is Left, Top, Right, Bottom.
                return new float[] { Bbox.Left, Bbox.Top, Bbox.Right, Bbox.Bottom };
            }
        }

        /// <summary>
        /// 数据
        /// </summary>
        public List<PcbPathData> Graphs
        {
            get { return graphs; }
            set { graphs = value; }
        }
        /// <summary>
        /// DSold
        /// </summary>
        public float[] DSold
        {
            get
            {
                return dsold;
            }
            set
            {
                // Null leaves the stored values and the graphs untouched.
                if (value == null)
                {
                    return;
                }
                // Stored values are rounded to four decimals, but the graph sizes below use the
                // unrounded input; only the first two elements are read.
                dsold = new float[] { (float)Math.Round(value[0], 4), (float)Math.Round(value[1], 4) };
                // If either dimension is zero no graphs are built, but the removal at the end
                // still runs.
                if (value[0] != 0 && value[1] != 0)
                {
                    // Find takes only the first graph on that layer; if there is none, nothing is
                    // added for it.
                    PcbPathData find = Graphs.Find((PcbPathData p) => { return p.Layer == g.cn(-285373250); });
                    if (find != null)
                    {
                        // The new graph gets half the gap between the larger requested dimension
                        // and the larger side of the source bounds; e.g. value {1.2, 1.0} with
                        // source bounds 1.0 by 0.8 gives (1.2 − 1.0) / 2 = 0.1, and a smaller
                        // request gives a negative amount.
                        PcbPathData gFind = new PcbPathData(find, (Math.Max(value[0], value[1]) - Math.Max(find.Path.Bounds.Width, find.Path.Bounds.Height)) / 2, 0f, null);
                        gFind.Layer = g.cn(-285371377);
                        gFind.IsFill = true;
                        Graphs.Add(gFind);

                    }
                    find = Graphs.Find((PcbPathData p) => { return p.Layer == g.cn(-285374615); });
                    if (find != null)
                    {
                        PcbPathData gFind = new PcbPathData(find, (Math.Max(value[0], value[1]) - Math.Max(find.Path.Bounds.Width, find.Path.Bounds.Height)) / 2, 0f, null);
                        gFind.Layer = g.cn(-285371267);
                        gFind.IsFill = true;
                        Graphs.Add(gFind);
                    }
                }
                // Graphs on this layer are removed on every non-null assignment, after the new
                // graphs are built.
                Graphs.RemoveAll((PcbPathData p) => { return p.Layer == g.cn(-285380994); });
            }
        }
        /// <summary>
        /// DPast
        /// </summary>
        public float[] DPast
        {
            get
            {
                return dpast;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                // Same steps as DSold, with its own source, target and removed layers.
                dpast = new float[] { (float)Math.Round(value[0], 4), (float)Math.Round(value[1], 4) };
                if (value[0] != 0 && value[1] != 0)
                {
                    PcbPathData find = Graphs.Find((PcbPathData p) => { return p.Layer == g.cn(-285373758); });
                    if (find != null)
                    {
                        PcbPathData gFind = new PcbPathData(find, (Math.Max(value[0], value[1]) - Math.Max(find.Path.Bounds.Width, find.Path.Bounds.Height)) / 2, 0f, null);
                        gFind.Layer = g.cn(-285370181);
                        gFind.IsFill = true;
                        Graphs.Add(gFind);

                    }
                    find = Graphs.Find((PcbPathData p) => { return p.Layer == g.cn(-285371992); });
                    if (find != null)
                    {
                        PcbPathData gFind = new PcbPathData(find, (Math.Max(value[0], value[1]) - Math.Max(find.Path.Bounds.Width, find.Path.Bounds.Height)) / 2, 0f, null);
                        gFind.Layer = g.cn(-285370199);
                        gFind.IsFill = true;
                        Graphs.Add(gFind);
                    }
                }
                Graphs.RemoveAll((PcbPathData p) => { return p.Layer == g.cn(-285372728); });
            }
        }
        /// <summary>
        /// 父类
        /// </summary>
        [JsonIgnore]
        public PcbData Father
        {
            // Back-reference set by PcbData.CreatePad; it is ignored by JSON so serialising a
            // board does not follow it back from Paddefs to the parent.
            get
            {
                return father;
            }
            set
            {
                father = value;
            }
        }
        /// <summary>
        /// 边界框
        /// </summary>
        [JsonIgnore]
        public SKRect Bbox
        {
            get
            {
                // Graphs without a Path are skipped; if none remain, the result is the zero
                // rectangle.
                SKRect mBoxSize = new SKRect();
                foreach (PcbPathData item in Graphs)
                {
                    if (item.Path != null)
                    {
                        if (mBoxSize.IsEmpty)
                        {
                            mBoxSize = item.Path.Bounds;
                        }
                        mBoxSize.Union(item.Path.Bounds);
                    }
                }
                return mBoxSize;
            }
        }
    }
}
