using DranoTro.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DranoTro.Model
{
    /// <summary>
    /// 库元素
    /// </summary>
    public class DsnPartLibCell
    {
        /// <summary>
        /// 元素名
        /// </summary>
        public string Name = string.Empty;
        /// <summary>
        /// 属性
        /// </summary>
        public Dictionary<string, string> Property = new Dictionary<string, string>();
        /// <summary>
        /// 数据
        /// </summary>
        public Dictionary<string, string> Data = new Dictionary<string, string>();
    }
}
