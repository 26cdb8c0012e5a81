using DranoTro.Model;
using Newtonsoft.Json;

namespace DranoTro.Model
{
    /// <summary>
    /// 动态引脚库
    /// </summary>
    public class DsnPartPinLibDispProp
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name = string.Empty;
        /// <summary>
        /// 值
        /// </summary>
        public string Value = string.Empty;
        /// <summary>
        /// 颜色
        /// </summary>
        public string Color = string.Empty;
        /// <summary>
        /// 旋转
        /// </summary>
        public string Rotation = string.Empty;
        /// <summary>
        /// 字体
        /// </summary>
        public string FontId = string.Empty;
        /// <summary>
        /// 大小
        /// </summary>
        public string Size = string.Empty;
        /// <summary>
        /// 起始点
        /// </summary>
        public string Start = string.Empty;
    }
}
