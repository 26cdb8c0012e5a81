using DranoTro.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DranoTro.Model
{
    /// <summary>
    /// 引脚库
    /// </summary>
    public class DsnPartPinLib
    {
        #region 属性
        /// <summary>
        /// 名称
        /// </summary>
        public string Name = string.Empty;
        /// <summary>
        /// 索引
        /// </summary>
        public string PartIndex = string.Empty;
        /// <summary>
        /// 编号
        /// </summary>
        public string Designator = string.Empty;
        /// <summary>
        /// 类型
        /// </summary>
        public string Type = string.Empty;
        /// <summary>
        /// 边界
        /// </summary>
        public string BoundingBox = string.Empty;
        /// <summary>
        /// 属性
        /// </summary>
        public Dictionary<string, string> Property = new Dictionary<string, string>();
        /// <summary>
        /// 动态属性
        /// </summary>
        public List<DsnPartPinLibDispProp> DispProperty = new List<DsnPartPinLibDispProp>();
        /// <summary>
        /// 子块
        /// </summary>
        public List<DsnPartLibCell> children = new List<DsnPartLibCell>();
        #endregion 属性
    }
}
