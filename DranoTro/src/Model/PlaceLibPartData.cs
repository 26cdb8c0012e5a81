using SkiaSharp;
using Newtonsoft.Json;

namespace DranoTro.Model
{
    /// <summary>
    /// A library part as placed from a parts list. The preview sizes start at -1.
    /// </summary>
    public class PlaceLibPartData
    {
        /// <summary>
        /// 图库索引
        /// </summary>
        public string PartIndex = string.Empty;
        /// <summary>
        /// 图库名称
        /// </summary>
        public string Designator = string.Empty;
        /// <summary>
        /// 外延预览框-宽度
        /// </summary>
        public long ViewBoxWidth = -1;
        /// <summary>
        /// 外延预览框-高度
        /// </summary>
        public long ViewBoxHeight = -1;
        /// <summary>
        /// 封装名
        /// </summary>
        public string packageName = string.Empty;
        /// <summary>
        /// 部件编号
        /// </summary>
        public string PartNumber = string.Empty;
        /// <summary>
        /// 图库名
        /// </summary>
        public string PartName = string.Empty;
        /// <summary>
        /// 数值
        /// </summary>
        public string value = string.Empty;
        /// <summary>
        /// 原理图文件路径
        /// </summary>
        public string dsnDatPath = string.Empty;
        /// <summary>
        /// PCB文件路径
        /// </summary>
        public string pcbDatPath = string.Empty;
        public string prefix = string.Empty;
        public string companyId = string.Empty;
        public string cateId = string.Empty;

        public PlaceLibPartData() { }
    }
}
