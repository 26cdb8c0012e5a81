/*
 * Describes one drawing layer: its name, display flags, colour string and side type, plus the Skia
 * surface and paint used to draw on it.
 */
using System.Drawing;
using SkiaSharp;
using Newtonsoft.Json;

namespace DranoTro.Model
{
    /// <summary>
    /// PcbData matches Name against each path's Layer string. ViewSurface is created, replaced and
    /// disposed by PcbData.DrawToLayer, and both it and Paint are left out of JSON.
    /// </summary>
    public class PcbLayer
    {
        /// <summary>
        /// Name
        /// </summary>
        public string Name = string.Empty;
        /// <summary>
        /// Color
        /// </summary>
        public string Color = g.cn(-285365887);
        /// <summary>
        /// Isvisible
        /// </summary>
        public bool Isvisible = true;
        /// <summary>
        /// IsEtch
        /// </summary>
        public bool IsEtch = false;
        /// <summary>
        /// Type
        /// </summary>
        public SideTypeEnum Type;
        /// <summary>
        /// ViewSurface
        /// </summary>
        [JsonIgnore]
        public SKSurface ViewSurface = null;
        /// <summary>
        /// Paint
        /// </summary>
        [JsonIgnore]
        public SKPaint Paint = new SKPaint()
        {
            Style = SKPaintStyle.Stroke,
            StrokeCap = SKStrokeCap.Round,
            StrokeJoin = SKStrokeJoin.Round,
            StrokeWidth = 0,
            Color = SKColors.White,
            IsStroke = true,
            TextAlign = SKTextAlign.Center,
            TextSize = 12.0f,
            IsAntialias = true,
            Typeface = SKTypeface.FromFamilyName(g.cn(-285371062))
        };
    }

    /// <summary>
    /// BOARD_SIDE is the only named value and also the default for an unassigned Type field.
    /// </summary>
    public enum SideTypeEnum
    {
        BOARD_SIDE
    }
}
