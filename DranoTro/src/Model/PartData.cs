using Newtonsoft.Json;
using SkiaSharp;
using System.Linq;

namespace DranoTro.Model
{
    /// <summary>
    /// 组件图形
    /// </summary>
    public class PartData
    {
        /// <summary>
        /// 类型
        /// </summary>
        public string? PartType;
        /// <summary>
        /// 步骤
        /// </summary>
        [JsonIgnore]
        public int StepDo = 0;
        /// <summary>
        /// 开始点
        /// </summary>
        public float[]? StartPoint;
        /// <summary>
        /// 旋转
        /// </summary>
        public int Rotation = 0;
        /// <summary>
        /// 镜像
        /// </summary>
        public bool Mirror = false;
        /// <summary>
        /// 线条样式
        /// </summary>
        public string? LineStyle;
        /// <summary>
        /// 结束点
        /// </summary>
        public float[]? EndPoint;
        /// <summary>
        /// 线条厚度
        /// </summary>
        public int LineWidth = 0;
        /// <summary>
        /// 颜色
        /// </summary>
        public string? Color;
        /// <summary>
        /// 填充样式
        /// </summary>
        public string? FillStyle;
        /// <summary>
        /// 填充样式
        /// </summary>
        public string? HatchStyle;
        /// <summary>
        /// 图形
        /// </summary>
        [JsonIgnore]
        public GraphPath Graph = new GraphPath();
        /// <summary>
        /// 是否在图案内
        /// </summary>
        /// <param name="Box"></param>
        /// <returns></returns>
        public bool IsInbox(SKRect Box)
        {
            // An empty graph path never counts as inside the box.
            if (Graph.Path.Bounds.IsEmpty) return false;
            // Builds a Box-sized rectangle with XY at the box centre; a 10 by 4 box gives "M 0 0 h
            // 10 v 4 h -10 z". Also sets the shared stroke width to 1.
            var Global_Rect_Catch_Path = new GraphPath(); DsnGlobal.Paint.StrokeWidth = 1; Global_Rect_Catch_Path.XY = new float[2] { Box.MidX, Box.MidY }; Global_Rect_Catch_Path.Data = "M 0 0 h " + Box.Width.ToString() + " v " + Box.Height.ToString() + " h -" + Box.Width.ToString() + " z";
            // GetFillPath uses that shared paint, so the width just set shapes the outline being
            // intersected.
            SKPath Result = new SKPath(); Global_Rect_Catch_Path.Path.Op(DsnGlobal.Paint.GetFillPath(Graph.Path), SKPathOp.Intersect, Result);
            // Any overlap counts as inside; the part need not lie wholly within Box.
            if (Result == null || Result.Bounds.IsEmpty) return false;
            return true;
        }
    }
}
