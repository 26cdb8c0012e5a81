/*
 * Names the eight pin looks, long or short, with or without clock and dot marks. Also defines a
 * pin element that adds type, name and number strings to PartData.
 */
using Newtonsoft.Json;
using SkiaSharp;

namespace DranoTro.Model
{
    /// <summary>
    /// 元件引脚外观名称类型
    /// </summary>
    public enum DsnPartPinTypeName
    {
        PackagePinLongClockDot,
        PackagePinLong,
        PackagePinLongClock,
        PackagePinLongDot,
        PackagePinShortClockDot,
        PackagePinShort,
        PackagePinShortClock,
        PackagePinShortDot,
    }
    /// <summary>
    /// 引脚
    /// </summary>
    public class SchLibPinGraph : PartData
    {
        public string PinType = string.Empty;
        public string PinName = string.Empty;
        public string PinNum = string.Empty;
        public SchLibPinGraph() { }
    }
}
