/*
 * Holds a part in the interchange layout: pin lists per sub-part, a library of pin-style drawings,
 * and symbol libraries. Every new instance starts with eight pin styles in padstacks, one for each
 * name that DsnPartPinTypeMap returns. A pin whose padstack field holds one of those names
 * therefore has a drawing here. Each style is a straight line, plus an ellipse for the dotted
 * variants and two extra segments for the clock variants.
 */
using DranoTro.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DranoTro.Model
{
    /// <summary>
    /// 交互格式
    /// </summary>
    public class DsnPartModel
    {
        #region 构建器
        /// <summary>
        /// Field initializers run before this body, so padstacks already exists when the styles are
        /// added. The styles are added in the map's key order, long forms first.
        /// </summary>
        public DsnPartModel()
        {
            // Long clock with dot: the ellipse entry comes first. The main line runs from 6 to 30
            // rather than from 0, the same 6 that appears in the ellipse's list.
            padstacks.Add(new DsnPartPinPads()
            {
                name = DsnPartPinTypeMap.DsnPartPinTypeMap_GetPin(DsnPartPinTypeName.PackagePinLongClockDot),
                pads = new List<DsnPartPinPadsPackage>()
                {
                    new DsnPartPinPadsPackage()
                    {
                        // xy is a fresh two-element array, so every pad in every style sits at {0,
                        // 0}.
                        fill =false, type ="ellipse", xy = new int[2],
                        segs = { new List<int>{0,-3,6,6,0,360 } }
                    },
                    new DsnPartPinPadsPackage()
                    {
                        fill =false, type ="line", xy = new int[2],
                        segs = { new List<int>{6,0,30,0 }, new List<int>{-3,0,0,3 }, new List<int>{-3,0,0,-3 } }
                    }
                }
            });
            // Plain long pin: one line ending at 20, shorter than the 30 used by the other long
            // variants.
            padstacks.Add(new DsnPartPinPads()
            {
                name = DsnPartPinTypeMap.DsnPartPinTypeMap_GetPin(DsnPartPinTypeName.PackagePinLong),
                pads = new List<DsnPartPinPadsPackage>()
                {
                    new DsnPartPinPadsPackage()
                    {
                        fill =false, type ="line", xy = new int[2],
                        segs = { new List<int>{0,0,20,0 } }
                    }
                }
            });
            // Clock variants add two segments, {-3,0,0,3} and {-3,0,0,-3}, which differ only in
            // the sign of their last value.
            padstacks.Add(new DsnPartPinPads()
            {
                name = DsnPartPinTypeMap.DsnPartPinTypeMap_GetPin(DsnPartPinTypeName.PackagePinLongClock),
                pads = new List<DsnPartPinPadsPackage>()
                {
                    new DsnPartPinPadsPackage()
                    {
                        fill =false, type ="line", xy = new int[2],
                        segs = { new List<int>{0,0,30,0 }, new List<int>{-3,0,0,3 }, new List<int>{-3,0,0,-3 } }
                    }
                }
            });
            // Long with dot uses the same ellipse and 6-to-30 line as the clocked dot form,
            // without the two extra segments.
            padstacks.Add(new DsnPartPinPads()
            {
                name = DsnPartPinTypeMap.DsnPartPinTypeMap_GetPin(DsnPartPinTypeName.PackagePinLongDot),
                pads = new List<DsnPartPinPadsPackage>()
                {
                    new DsnPartPinPadsPackage()
                    {
                        fill =false, type ="ellipse", xy = new int[2],
                        segs = { new List<int>{0,-3,6,6,0,360 } }
                    },
                    new DsnPartPinPadsPackage()
                    {
                        fill =false, type ="line", xy = new int[2],
                        segs = { new List<int>{6,0,30,0 } }
                    }
                }
            });
            // Short forms repeat the long ones with 10 as the line's far end, so the dotted short
            // line runs from 6 to 10.
            padstacks.Add(new DsnPartPinPads()
            {
                name = DsnPartPinTypeMap.DsnPartPinTypeMap_GetPin(DsnPartPinTypeName.PackagePinShortClockDot),
                pads = new List<DsnPartPinPadsPackage>()
                {
                    new DsnPartPinPadsPackage()
                    {
                        fill =false, type ="ellipse", xy = new int[2],
                        segs = { new List<int>{0,-3,6,6,0,360 } }
                    },
                    new DsnPartPinPadsPackage()
                    {
                        fill =false, type ="line", xy = new int[2],
                        segs = { new List<int>{6,0,10,0 }, new List<int>{-3,0,0,3 }, new List<int>{-3,0,0,-3 } }
                    }
                }
            });
            // Plain short pin is the default padstack value of DsnPartPinPackage: one line from 0
            // to 10.
            padstacks.Add(new DsnPartPinPads()
            {
                name = DsnPartPinTypeMap.DsnPartPinTypeMap_GetPin(DsnPartPinTypeName.PackagePinShort),
                pads = new List<DsnPartPinPadsPackage>()
                {
                    new DsnPartPinPadsPackage()
                    {
                        fill =false, type ="line", xy = new int[2],
                        segs = { new List<int>{0,0,10,0 } }
                    }
                }
            });
            // Short clock: a 0-to-10 line plus the same two extra segments.
            padstacks.Add(new DsnPartPinPads()
            {
                name = DsnPartPinTypeMap.DsnPartPinTypeMap_GetPin(DsnPartPinTypeName.PackagePinShortClock),
                pads = new List<DsnPartPinPadsPackage>()
                {
                    new DsnPartPinPadsPackage()
                    {
                        fill =false, type ="line", xy = new int[2],
                        segs = { new List<int>{0,0,10,0 }, new List<int>{-3,0,0,3 }, new List<int>{-3,0,0,-3 } }
                    }
                }
            });
            // Short with dot is the last of the eight styles: the ellipse plus a 6-to-10 line.
            padstacks.Add(new DsnPartPinPads()
            {
                name = DsnPartPinTypeMap.DsnPartPinTypeMap_GetPin(DsnPartPinTypeName.PackagePinShortDot),
                pads = new List<DsnPartPinPadsPackage>()
                {
                    new DsnPartPinPadsPackage()
                    {
                        fill =false, type ="ellipse", xy = new int[2],
                        segs = { new List<int>{0,-3,6,6,0,360 } }
                    },
                    new DsnPartPinPadsPackage()
                    {
                        fill =false, type ="line", xy = new int[2],
                        segs = { new List<int>{6,0,10,0 } }
                    }
                }
            });
        }
        #endregion 构造器

        #region 属性
        /// <summary>
        /// 子块
        /// </summary>
        public List<DsnPartTop> children = new List<DsnPartTop>();
        /// <summary>
        /// 引脚库
        /// </summary>
        public List<DsnPartPinPads> padstacks = new List<DsnPartPinPads>();
        /// <summary>
        /// 图标定义库
        /// </summary>
        public List<DsnPartPinLib> lib = new List<DsnPartPinLib>();
        #endregion 属性
    }
}
