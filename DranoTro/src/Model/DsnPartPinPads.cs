using DranoTro.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DranoTro.Model
{
    /// <summary>
    /// 引脚样式封装
    /// </summary>
    public class DsnPartPinPads
    {
        /// <summary>
        /// 名字
        /// </summary>
        public string name = string.Empty;
        /// <summary>
        /// 引脚类型
        /// </summary>
        public List<DsnPartPinPadsPackage> pads = new List<DsnPartPinPadsPackage>();
    }
}
