/*
 * Wraps one drawable shape. Setting Data rebuilds the SKPath through DsnGlobal.GetGraphFromData
 * using the current Rot and XY, so those must be set first; changing them later does not rebuild
 * the path. A null Data is ignored, and data starting with WPath or WPolygon sets IsFill to true
 * but never back to false. Bbox widens the path bounds by half the stroke width on each side. Both
 * draw methods share the static DsnGlobal.Paint, so stroke and color carry over between calls.
 */
using Newtonsoft.Json;
using SkiaSharp;
using System;
using System.Linq;

namespace DranoTro.Model
{
    /// <summary>
    /// 图像
    /// </summary>
    public class GraphPath
    {
        #region 属性
        /// <summary>
        /// ID
        /// </summary>
        public string? ID;
        /// <summary>
        /// 路径
        /// </summary>
        [JsonIgnore]
        public SKPath Path = new SKPath();

        /// <summary>
        /// 路径数据
        /// </summary>
        private string? fData;
        /// <summary>
        /// 路径数据
        /// </summary>
        public string? Data { get => fData; set { if (value == null) return; fData = value; Path = DsnGlobal.GetGraphFromData(value, Rot, new SKPoint(XY[0], XY[1])); if (value.StartsWith("WPath") || value.StartsWith("WPolygon")) IsFill = true; } }
        /// <summary>
        /// 旋转
        /// </summary>
        public float Rot;
        /// <summary>
        /// 大小
        /// </summary>
        public float Width;
        /// <summary>
        /// 颜色
        /// </summary>
        public string? Color;
        /// <summary>
        /// 填充
        /// </summary>
        public bool IsFill;
        /// <summary>
        /// 图像
        /// </summary>
        [JsonIgnore]
        private SKBitmap _bitmap = new SKBitmap();
        /// <summary>
        /// 位置
        /// </summary>
        public float[] XY = new float[2];
        /// <summary>
        /// 边界
        /// </summary>
        public float[] BoundBox { get => new float[4] { Bbox.Left, Bbox.Top, Bbox.Right, Bbox.Bottom }; }
        /// <summary>
        /// 边界
        /// </summary>
        [JsonIgnore]
        public SKRect Bbox { get => new SKRect(Path.Bounds.Left - Width / 2, Path.Bounds.Top - Width / 2, Path.Bounds.Right + Width / 2, Path.Bounds.Bottom + Width / 2); }
        #endregion 属性

        #region 方法
        /// <summary>
        /// 显示图片
        /// </summary>
        public void DrawPic(SKCanvas? canvas, SchPicGraph picGraph, string? LayerColor = null, byte Alpha = 255)
        {
            // Culling is tried only when the path bounds have some extent.
            if (Path.Bounds.Width + Path.Bounds.Height > 0)
                if (canvas.QuickReject(Path))
                    return;
            DsnGlobal.Paint.StrokeWidth = Width;
            DsnGlobal.Paint.IsStroke = !IsFill;
            if (LayerColor != null) DsnGlobal.Paint.Color = SKColor.Parse(LayerColor).WithAlpha(Alpha);
            if (Color != null) DsnGlobal.Paint.Color = SKColor.Parse(Color).WithAlpha(Alpha);
            // Pic is hex text with two characters per byte, so "FF00" gives bytes 255 and 0.
            byte[] Data = new byte[picGraph.Pic.Length / 2];
            for (int z = 0; z < picGraph.Pic.Length; z += 2)
                Data[z / 2] = Convert.ToByte(picGraph.Pic.Substring(z, 2), 16);
            // The previous bitmap is disposed before it is replaced, and a failed decode falls
            // back to an empty bitmap.
            _bitmap.Dispose();
            _bitmap = SKBitmap.Decode(Data) ?? new SKBitmap();
            canvas.DrawBitmap(_bitmap, new SKRect(picGraph.StartPoint[0], picGraph.StartPoint[1], picGraph.EndPoint[0], picGraph.EndPoint[1]));
        }
        /// <summary>
        /// 显示
        /// </summary>
        public void DrawGraph(SKCanvas canvas, string? LayerColor = null, byte Alpha = 255)
        {
            // Rejection needs both sides to be non-zero, so a horizontal or vertical line, whose
            // bounds have zero height or width, is always drawn.
            if (Math.Min(Path.Bounds.Width, Path.Bounds.Height) != 0)
                if (canvas.QuickReject(Path))
                    return;
            DsnGlobal.Paint.StrokeWidth = Width;
            DsnGlobal.Paint.IsStroke = !IsFill;
            // The shape's own Color is applied after LayerColor and so wins. With both null, the
            // paint keeps whatever color the previous draw left.
            if (LayerColor != null) DsnGlobal.Paint.Color = SKColor.Parse(LayerColor).WithAlpha(Alpha);
            if (Color != null) DsnGlobal.Paint.Color = SKColor.Parse(Color).WithAlpha(Alpha);
            canvas.DrawPath(Path, DsnGlobal.Paint);
        }
        #endregion 方法
    }
}
