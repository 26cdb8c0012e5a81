using DranoTro.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DranoTro.Model
{
    /// <summary>
    /// 针脚列表
    /// </summary>
    public class DsnPartTop
    {
        /// <summary>
        /// 索引
        /// </summary>
        public string PartIndex = string.Empty;
        /// <summary>
        /// 标记点
        /// </summary>
        public string Designator = string.Empty;
        /// <summary>
        /// 针脚名
        /// </summary>
        public List<DsnPartPinPackage> pins = new List<DsnPartPinPackage>();
        /// <summary>
        /// 文件边界点
        /// </summary>
        public int[] Symdefbox = new int[4];
    }
}
