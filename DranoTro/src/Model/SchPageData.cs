/*
 * One schematic page. Its number, name and parts are serialized, while the page size, view zoom
 * and Gyro properties stay in memory. Bbox gathers the bounds of everything drawn, BoundingBox
 * writes them out as text, and GetBitmap uses them to render a fitted image of the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Newtonsoft.Json;
using SkiaSharp;

namespace DranoTro.Model
{
    public class SchPageData
    {
        public int PageNumber;
        public string PageName = string.Empty;
        public List<PartData> Parts = new List<PartData>();
        [JsonIgnore]
        public SKSize PageSize;
        /// <summary>
        /// 缩放与偏离中点 0,1 缩放，2 x偏移，3 y偏移，4小图放大[预览时平移有误差，需要小图放大]
        /// </summary>
        [JsonIgnore]
        public float[] Zoom = new float[] { 1f, 0f, 0f, 1f, 15f };
        [JsonIgnore]
        public GyroProperty GyroPros = new GyroProperty();

        /// <summary>
        /// The cast to int truncates toward zero, so Left 10.7 becomes 10 and -3.9 becomes -3,
        /// written as left,top,right,bottom.
        /// </summary>
        public string BoundingBox
        {
            get { return ((int)(Bbox).Left).ToString() + "," + ((int)Bbox.Top).ToString() + "," + ((int)Bbox.Right).ToString() + "," + ((int)Bbox.Bottom).ToString(); }
        }

        [JsonIgnore]
        public SKRect Bbox
        {
            // Each part adds the bounds of its own graph and, when it is a SchPartData, of every
            // graph in its list. Empty bounds are skipped, and with no parts the result is empty.
            get
            {
                SKRect r = new SKRect();
                foreach (var item in Parts)
                {
                    var o = item.Graph.Path.Bounds;
                    if (!o.IsEmpty)
                    {
                        if (r.IsEmpty)
                        {
                            r = item.Graph.Path.Bounds;
                        }

                        r.Union(item.Graph.Path.Bounds);
                    }
                    var k = item as SchPartData;
                    if (k != null)
                    {
                        foreach (var g in k.Graph)
                        {
                            o = g.Path.Bounds;
                            if (!o.IsEmpty)
                            {
                                if (r.IsEmpty)
                                {
                                    r = g.Path.Bounds;
                                }

                                r.Union(g.Path.Bounds);
                            }
                        }
                    }
                }

                return r;
            }
        }

        /// <summary>
        /// 获取画布
        /// </summary>
        public SKBitmap GetBitmap(int Width, int Height, SKColor bkColor)
        {
            var temp = new SKBitmap(Width, Height, false);
            using (SKCanvas sKCanvas = new SKCanvas(temp))
            {
                float[] b = new float[3];
                // The scale makes the drawing fill half of the tighter dimension, and the
                // translation, applied before the Y flip, puts the box center at the bitmap
                // center. Width 200, Height 100 and a 100×100 box centered at (50,50) give scale
                // 0.5 and translation (150,150), so (50,50) lands at (100,50).
                b[0] = Math.Min(Width / Bbox.Width, Height / Bbox.Height) / 2;
                b[1] = Width / 2 / b[0] - Bbox.MidX;
                b[2] = Height / 2 / b[0] + Bbox.MidY;
                sKCanvas.Clear(bkColor);
                sKCanvas.Scale(b[0], b[0]);
                sKCanvas.Translate(b[1], b[2]);
                sKCanvas.Scale(1f, -1f);
                using var b3 = new SKPaint() { StrokeCap = SKStrokeCap.Round, StrokeJoin = SKStrokeJoin.Round, StrokeWidth = 0f, Color = SKColors.Blue, IsStroke = true };
                foreach (var item in Parts)
                {
                    // A SchPartData draws only the graphs in its list, not its base Graph.
                    if (item is SchPartData)
                    {
                        foreach (var child in ((SchPartData)item).Graph)
                        {
                            // A color that fails to parse keeps the color used just before it,
                            // starting with blue.
                            try { b3.Color = SKColor.Parse(child.Color); } catch { }
                            sKCanvas.DrawPath(child.Path, b3);
                        }

                        continue;
                    }
                    try { b3.Color = SKColor.Parse(item.Graph.Color); } catch { }
                    sKCanvas.DrawPath(item.Graph.Path, b3);
                }
                sKCanvas.Flush();
            }
            return temp;
        }
    }
}
