using DranoTro.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DranoTro.Model
{
    /// <summary>
    /// 引脚子集
    /// </summary>
    public class DsnPartPinLibChildren
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name = string.Empty;
        /// <summary>
        /// 属性
        /// </summary>
        public Dictionary<string, string> Property = new Dictionary<string, string>();
        /// <summary>
        /// 用户属性
        /// </summary>
        public Dictionary<string, string> UserProperty = new Dictionary<string, string>();
        /// <summary>
        /// 动态属性
        /// </summary>
        public List<DsnPartPinLibDispProp> DispProperty = new List<DsnPartPinLibDispProp>();
        /// <summary>
        /// 原始数据
        /// </summary>
        public Dictionary<string, string> Data = new Dictionary<string, string>();
    }
}
