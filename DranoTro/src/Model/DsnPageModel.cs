using DranoTro.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DranoTro.Model
{
    /// <summary>
    /// 页面模型
    /// </summary>
    public class DsnPageModel
    {
        /// <summary>
        /// 元件
        /// </summary>
        public List<DsnPartPinLibChildren> children = new List<DsnPartPinLibChildren>();
        /// <summary>
        /// 引脚库
        /// </summary>
        public List<DsnPartPinLib> lib = new List<DsnPartPinLib>();
        /// <summary>
        /// 图纸大小
        /// </summary>
        public string BoundingBox = string.Empty;
    }
}
