/*
 * Turns a pin-style enum value into the string name used to label and look up pin styles, such as
 * the padstack names seeded by DsnPartModel.
 */
using DranoTro.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DranoTro.Model
{
    /// <summary>
    /// 引脚样式映射枚举
    /// </summary>
    public class DsnPartPinTypeMap
    {
        public static string DsnPartPinTypeMap_GetPin(DsnPartPinTypeName type)
        {
            // A new dictionary is built on each call. Each value is the member's own name, so
            // PackagePinShort gives "PackagePinShort". A value not listed throws
            // KeyNotFoundException.
            return new Dictionary<DsnPartPinTypeName, string>() {
                {DsnPartPinTypeName.PackagePinLongClockDot,nameof(DsnPartPinTypeName.PackagePinLongClockDot) },
                {DsnPartPinTypeName.PackagePinLong,nameof(DsnPartPinTypeName.PackagePinLong) },
                {DsnPartPinTypeName.PackagePinLongClock,nameof(DsnPartPinTypeName.PackagePinLongClock) },
                {DsnPartPinTypeName.PackagePinLongDot,nameof(DsnPartPinTypeName.PackagePinLongDot) },
                {DsnPartPinTypeName.PackagePinShortClockDot,nameof(DsnPartPinTypeName.PackagePinShortClockDot) },
                {DsnPartPinTypeName.PackagePinShort,nameof(DsnPartPinTypeName.PackagePinShort) },
                {DsnPartPinTypeName.PackagePinShortClock,nameof(DsnPartPinTypeName.PackagePinShortClock) },
                {DsnPartPinTypeName.PackagePinShortDot,nameof(DsnPartPinTypeName.PackagePinShortDot) }
            }[type];
        }
    }
}
