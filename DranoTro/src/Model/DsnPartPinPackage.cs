using DranoTro.Model;
using Newtonsoft.Json;

namespace DranoTro.Model
{
    /// <summary>
    /// 控件引脚封装
    /// </summary>
    public class DsnPartPinPackage
    {
        /// <summary>
        /// 填充
        /// </summary>
        public bool fill = false;
        /// <summary>
        /// 类型
        /// </summary>
        public string type = string.Empty;
        /// <summary>
        /// 编号
        /// </summary>
        public string number = string.Empty;
        /// <summary>
        /// 名字
        /// </summary>
        public string name = string.Empty;
        /// <summary>
        /// 填充
        /// </summary>
        public string padstack = DsnPartPinTypeMap.DsnPartPinTypeMap_GetPin(DsnPartPinTypeName.PackagePinShort);
        /// <summary>
        /// 颜色
        /// </summary>
        public string color = string.Empty;
        /// <summary>
        /// 字体宽
        /// </summary>
        public int width = 0;
        /// <summary>
        /// 点
        /// </summary>
        public int[] xy = new int[4];
        /// <summary>
        /// 旋转
        /// </summary>
        public int rotate = 0;
    }
}
