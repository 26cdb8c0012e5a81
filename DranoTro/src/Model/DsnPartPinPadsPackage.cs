using DranoTro.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DranoTro.Model
{
    /// <summary>
    /// 引脚样式
    /// </summary>
    public class DsnPartPinPadsPackage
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
        /// 点
        /// </summary>
        public int[] xy = new int[2];
        /// <summary>
        /// 点
        /// </summary>
        public List<List<int>> segs = new List<List<int>>();
    }
}
