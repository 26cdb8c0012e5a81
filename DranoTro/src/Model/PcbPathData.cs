/*
 * Wraps one PCB graphic as a SkiaSharp path with a net and layer name. The copy constructors build
 * placed instances by growing or shrinking, drilling, mirroring, rotating and offsetting the
 * source path. DrawGraph paints the path on its layer and repeats the net name along it, and
 * IsOnPoint and IsOnBox hit-test its stroked outline. The expanding constructor and both hit-tests
 * change the shared DsnGlobal.Paint and leave its StrokeWidth and IsStroke altered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Newtonsoft.Json;
using SkiaSharp;

namespace DranoTro.Model
{
    public class PcbPathData : GraphPath
    {
        private string net = string.Empty;
        private string layer = string.Empty;

        public PcbPathData() { Path.FillType = SKPathFillType.EvenOdd; }
        public PcbPathData(PcbPathData GP, float Expand = 0f, float Rot = 0f, float[] Offset = null)
        {
            Path = new SKPath(GP.Path);
            Path.FillType = SKPathFillType.EvenOdd;
            Width = GP.Width;
            Net = GP.Net;
            Layer = GP.Layer;
            IsFill = GP.IsFill;
            // A stroke of width 2×Expand puts a band of Expand on each side of the outline. Expand
            // 5 unions that band onto a 10×10 square, giving 20×20 with mitered corners; Expand -2
            // subtracts it, leaving 6×6.
            if (Expand != 0f)
            {
                DsnGlobal.Paint.StrokeJoin = SKStrokeJoin.Miter;
                DsnGlobal.Paint.StrokeWidth = 0f;
                DsnGlobal.Paint.IsStroke = true;
                if (Expand > 0f)
                {
                    DsnGlobal.Paint.StrokeWidth = Expand * 2;
                    Path = DsnGlobal.Paint.GetFillPath(Path).Op(Path, SKPathOp.Union);
                }
                else if (Expand < 0f)
                {
                    DsnGlobal.Paint.StrokeWidth = -Expand * 2;
                    Path = Path.Op(DsnGlobal.Paint.GetFillPath(Path), SKPathOp.Difference);
                }
                DsnGlobal.Paint.StrokeJoin = SKStrokeJoin.Round;
            }
            // Rotation is about the origin and comes before the offset, so the path turns in its
            // local frame before it is moved into place.
            if (Rot != 0f)
            {
                Path.Transform(SKMatrix.CreateRotationDegrees(Rot));
            }
            if (Offset != null)
            {
                Path.Offset(Offset[0], Offset[1]);
            }
        }
        public PcbPathData(PcbPathData GP, List<PcbLayer> Layers, bool IsMirror, float Rot, float[] offset, float[] Drill)
        {
            Path = new SKPath(GP.Path);
            Path.FillType = SKPathFillType.EvenOdd;
            // Only pads on top or bot layers (any case) with both drill sizes non-zero get a hole.
            // The hole is a rounded rectangle at the local origin with a radius of half the
            // smaller side: Drill {1.0, 0.6} makes a 1.0×0.6 slot, and equal sizes make a circle.
            // EvenOdd fill shows it as a cut-out.
            if (new string[] { "top", "bot" }.Contains(GP.Layer.ToLower()) && Drill[0] != 0f && Drill[1] != 0f)
            {
                SKPath sKPath = new SKPath();
                var r = Math.Min(Drill[0], Drill[1]) / 2;
                sKPath.AddRoundRect(new SKRect(-Drill[0] / 2, -Drill[1] / 2, Drill[0] / 2, Drill[1] / 2), r, r);
                Path.AddPath(sKPath);
            }
            if (IsMirror)
            {
                Path.Transform(SKMatrix.CreateScale(-1f, 1f));
            }
            Path.Transform(SKMatrix.CreateRotationDegrees(Rot));
            Path.Offset(offset[0], offset[1]);
            Width = GP.Width;
            Net = GP.Net;
            Layer = GP.Layer;
            // Mirroring reflects the layer through the BOARD_SIDE layers in list order, so with
            // four such layers index 0 becomes 3 and index 1 becomes 2. A name not among them is
            // kept.
            if (IsMirror)
            {
                List<PcbLayer> l = Layers.FindAll(aa => aa.Type == SideTypeEnum.BOARD_SIDE);
                int index = l.FindIndex(aa => aa.Name == Layer);
                if (index != -1)
                {
                    Layer = l[l.Count - 1 - index].Name;
                }
            }
            IsFill = GP.IsFill;
        }

        public string Net
        {
            get
            {
                return net;
            }
            set
            {
                net = value;
            }
        }
        public string Layer
        {
            get
            {
                return layer;
            }
            set
            {
                layer = value;
            }
        }
        /// <summary>
        /// 绘制图形
        /// </summary>
        public bool DrawGraph(PcbLayer L, float[] Zoom, byte Alpha = 255)
        {
            // False means nothing was drawn: the layer is missing or hidden, or a non-line path
            // lies outside the clip. True is returned even when no label fits.
            if (L == null || !L.Isvisible)
            {
                return false;
            }
            if (!Path.IsLine && L.ViewSurface.Canvas.QuickReject(Path))
            {
                return false;
            }
            L.Paint.StrokeWidth = Width;
            L.Paint.IsStroke = !IsFill;
            if (Color != null)
            {
                L.Paint.Color = SKColor.Parse(Color).WithAlpha(Alpha);
            }
            else if (L.Color != null)
            {
                L.Paint.Color = SKColor.Parse(L.Color).WithAlpha(Alpha);
            }
            L.ViewSurface.Canvas.DrawPath(Path, L.Paint);
            // 网络
            if (Net == null || Width == 0f || Width < 15f / Zoom[0])
            {
                return true;
            }
            L.Paint.StrokeWidth = 0f;
            L.Paint.IsStroke = false;
            L.Paint.TextSize = Width;
            L.Paint.TextAlign = SKTextAlign.Center;
            SKPoint[] arr = Path.Points;
            SKPath tmp = new SKPath();
            // Each pair of consecutive points is a segment. A segment shorter than one net name is
            // skipped, and a longer one gets as many space-separated copies as fit.
            for (int i = 1; i < arr.Length; i++)
            {
                float distance = SKPoint.Distance(arr[i - 1], arr[i]);
                if (L.Paint.MeasureText(Net) > distance)
                {
                    continue;
                }
                string str = Net;
                while (L.Paint.MeasureText(str + " " + Net) < distance)
                {
                    str += " " + Net;
                }
                float[] p = new float[] { (arr[i - 1].X + arr[i].X) / 2, (arr[i - 1].Y + arr[i].Y) / 2 };
                // The end-to-start angle is folded into [0,360) and turned by 180 when it lies
                // between 134.9 and 315, so text never reads upside down. (10,0)→(0,0) gives 0,
                // and (0,0)→(10,0) gives 180, which becomes 0.
                float angle = (float)(Math.Atan2(arr[i - 1].Y - arr[i].Y, arr[i - 1].X - arr[i].X) * 180 / Math.PI);
                if (angle < 0)
                {
                    angle += 360;
                }
                if (angle > 134.9 && angle < 315)
                {
                    angle -= 180;
                }
                SKPath sKPath = L.Paint.GetTextPath(str, -L.Paint.MeasureText(str) / 2, 0);
                if (sKPath == null)
                {
                    continue;
                }
                sKPath.Transform(SKMatrix.CreateScale(1f, -1f));
                sKPath.Transform(SKMatrix.CreateRotationDegrees(angle));
                sKPath.Offset(new SKPoint(p[0], p[1]));
                // After rotation this centers the label's bounds exactly on the segment midpoint.
                sKPath.Transform(SKMatrix.CreateTranslation((float)(p[0] - sKPath.Bounds.MidX), (float)(p[1] - sKPath.Bounds.MidY)));
                if (!L.ViewSurface.Canvas.QuickReject(sKPath))
                {
                    tmp.AddPath(sKPath);
                }
                sKPath.Dispose();
            }
            L.ViewSurface.Canvas.DrawPath(tmp, L.Paint);
            tmp.Dispose();
            return true;
        }
        /// <summary>
        /// 图元点判断
        /// </summary>
        public bool IsOnPoint(SKPoint point, float DefWidth)
        {
            // 不在内部直接返回
            if (!Bbox.Contains(point.X, point.Y))
            {
                return false;
            }
            // Hits are tested against the stroke band of width Width, or DefWidth when Width is 0.
            // Only points within half that width of the outline count, even for filled shapes.
            // Winding is set only while the band is built.
            DsnGlobal.Paint.StrokeWidth = Width == 0f ? DefWidth : Width;
            DsnGlobal.Paint.IsStroke = true;
            Path.FillType = SKPathFillType.Winding;
            using (SKPath sKPath = DsnGlobal.Paint.GetFillPath(Path))
            {
                Path.FillType = SKPathFillType.EvenOdd;
                if (sKPath == null)
                {
                    return false;
                }
                return sKPath.Contains(point.X, point.Y);
            }
        }
        /// <summary>
        /// 图元区域判断
        /// </summary>
        public bool IsOnBox(SKRect Rectbox, float DefWidth)
        {
            // 不在内部直接返回
            if (!Bbox.IntersectsWith(Rectbox))
            {
                return false;
            }
            DsnGlobal.Paint.StrokeWidth = Width == 0f ? DefWidth : Width;
            DsnGlobal.Paint.IsStroke = true;
            Path.FillType = SKPathFillType.Winding;
            using (SKPath sKPath = DsnGlobal.Paint.GetFillPath(Path))
            {
                Path.FillType = SKPathFillType.EvenOdd;
                if (sKPath == null)
                {
                    return false;
                }
                // The box hits when its intersection with the stroke band is non-empty.
                SKPath sKPath1 = new SKPath();
                sKPath1.AddRect(Rectbox, SKPathDirection.Clockwise);
                return !sKPath1.Op(sKPath, SKPathOp.Intersect).IsEmpty;
            }
        }
    }
}
