/*
 * Measures a ratsnest line between two items, each a PcbPinViaData or a PcbPathData, and fixes its
 * Start, End and Distance once in the constructor. A pin is taken at its XY point and an unfilled
 * path at its first and last points. A filled path counts as reached when it contains the other
 * item; otherwise its nearest stored point is used. Argument order matters: only a pin or an
 * unfilled path in first place gets measured, and a filled path first leaves all three values at
 * their defaults.
 */
using System;
using System.Linq;
using System.IO;
using Newtonsoft.Json;
using SkiaSharp;
using System.Windows.Forms;

namespace DranoTro.Model
{
    /// <summary>
    /// PCB飞线数据
    /// </summary>
    public class PcbRatData
    {
        public string Name = string.Empty;
        private float distance;
        public object Object0;
        public object Object1;
        public bool IsAdded;

        private readonly SKPoint start;
        private readonly SKPoint end;

        public PcbRatData(object obj0, object obj1)
        {
            Object0 = obj0;
            Object1 = obj1;
            if (Object0 is PcbPinViaData)
            {
                SKPoint p0 = new SKPoint(((PcbPinViaData)Object0).XY[0], ((PcbPinViaData)Object0).XY[1]);
                start = p0;
                if (Object1 is PcbPinViaData)
                {
                    SKPoint p1 = new SKPoint(((PcbPinViaData)Object1).XY[0], ((PcbPinViaData)Object1).XY[1]);
                    end = p1;
                    distance = SKPoint.Distance(p0, p1);
                    return;
                }
                // A pin inside a filled area records only Distance 0. Otherwise End is the path
                // point nearest the pin, found by scanning every stored point, curve control
                // points included.
                if ((Object1 is PcbPathData) && ((PcbPathData)Object1).IsFill)
                {
                    if (((PcbPathData)Object1).Path.Contains(((PcbPinViaData)Object0).XY[0], ((PcbPinViaData)Object0).XY[1]))
                    {
                        distance = 0f;
                        return;
                    }
                    end = ((PcbPathData)Object1).Path.Points[0];
                    distance = SKPoint.Distance(p0, End);
                    foreach (SKPoint pos0 in ((PcbPathData)Object1).Path.Points)
                    {
                        if (distance > SKPoint.Distance(p0, pos0))
                        {
                            end = pos0;
                            distance = SKPoint.Distance(p0, pos0);
                        }
                    }
                    return;
                }
                // Any other second item is read as a path, and only its two ends compete, with
                // ties going to the first point. A pin at (0,0) with ends (3,4) and (6,8) gives
                // distances 5 and 10, so End is (3,4) and Distance is 5.
                PcbPathData pd1 = (PcbPathData)Object1;
                SKPoint p10 = new SKPoint(pd1.Path.Points[0].X, pd1.Path.Points[0].Y);
                SKPoint p11 = new SKPoint(pd1.Path.LastPoint.X, pd1.Path.LastPoint.Y);
                float m = Math.Min(SKPoint.Distance(p0, p10), SKPoint.Distance(p0, p11));
                if (SKPoint.Distance(p0, p10) == m)
                {
                    end = p10;
                }
                else
                {
                    end = p11;
                }
                distance = m;
                return;
            }
            if (!(Object0 is PcbPathData) || ((PcbPathData)Object0).IsFill)
            {
                return;
            }
            PcbPathData pd0 = (PcbPathData)Object0;
            SKPoint a0 = new SKPoint(pd0.Path.Points[0].X, pd0.Path.Points[0].Y);
            SKPoint a1 = new SKPoint(pd0.Path.LastPoint.X, pd0.Path.LastPoint.Y);
            // Track to pin: the nearer track end becomes Start and the pin becomes End.
            if (Object1 is PcbPinViaData)
            {
                SKPoint p = new SKPoint(((PcbPinViaData)Object1).XY[0], ((PcbPinViaData)Object1).XY[1]);
                float m = Math.Min(SKPoint.Distance(a0, p), SKPoint.Distance(a1, p));
                if (SKPoint.Distance(a0, p) == m)
                {
                    start = a0;
                    end = p;
                }
                else
                {
                    start = a1;
                    end = p;
                }
                distance = m;
                return;
            }
            if ((Object1 is PcbPathData) && !((PcbPathData)Object1).IsFill)
            {
                PcbPathData pd1 = (PcbPathData)Object1;
                SKPoint p0 = new SKPoint(pd1.Path.Points[0].X, pd1.Path.Points[0].Y);
                SKPoint p1 = new SKPoint(pd1.Path.LastPoint.X, pd1.Path.LastPoint.Y);
                // Track to track tries all four end pairs, and ties are settled in the order
                // written. Tracks (0,0)-(10,0) and (12,0)-(20,0) give 12, 20, 2 and 10, so Start
                // is (10,0), End is (12,0) and Distance is 2.
                float m = Math.Min(Math.Min(SKPoint.Distance(a0, p0), SKPoint.Distance(a0, p1)), Math.Min(SKPoint.Distance(a1, p0), SKPoint.Distance(a1, p1)));
                if (SKPoint.Distance(a0, p0) == m)
                {
                    start = a0;
                    end = p0;
                }
                else if (SKPoint.Distance(a0, p1) == m)
                {
                    start = a0;
                    end = p1;
                }
                else if (SKPoint.Distance(a1, p0) == m)
                {
                    start = a1;
                    end = p0;
                }
                else
                {
                    start = a1;
                    end = p1;
                }
                distance = m;
                return;
            }
            // Track to filled area gives 0 if either track end lies inside the area. Otherwise
            // Start is only the track's first point and End is the area point nearest to it, so
            // the track's last point is not measured here.
            SKPath p00 = ((PcbPathData)Object0).Path;
            SKPath p01 = ((PcbPathData)Object1).Path;
            if (p01.Contains(p00.Points[0].X, p00.Points[0].Y) || p01.Contains(p00.LastPoint.X, p00.LastPoint.Y))
            {
                distance = 0f;
                return;
            }
            start = ((PcbPathData)Object0).Path.Points[0];
            end = ((PcbPathData)Object1).Path.Points[0];
            distance = SKPoint.Distance(a0, End);
            foreach (SKPoint pos0 in ((PcbPathData)Object1).Path.Points)
            {
                if (distance > SKPoint.Distance(a0, pos0))
                {
                    end = pos0;
                    distance = SKPoint.Distance(a0, pos0);
                }
            }
        }
        public SKPoint Start
        {
            get
            {
                return start;
            }
        }
        public SKPoint End
        {
            get
            {
                return end;
            }
        }

        public float Distance
        {
            get
            {
                return distance;
            }
        }
    }
}
