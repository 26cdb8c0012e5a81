using System;
using System.Collections.Generic;

namespace velranor.Model
{
    /// <summary>
    /// 原理图视觉配置描述
    /// </summary>
    public class HttpUserConfigStruct
    {
        /// <summary>
        /// 排序ID
        /// </summary>
        public long autoid = -1;
        /// <summary>
        /// 配置名称
        /// </summary>
        public string configname = string.Empty;
        /// <summary>
        /// 配置内容(json格式存储)
        /// </summary>
        public string content = string.Empty;
        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime createtime = new DateTime();
        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime uploadtime = new DateTime();
    }
    /// <summary>
    /// 获取用户配置返回结果
    /// </summary>
    public class HttpGetUserConfigResult
    {
        /// <summary>
        /// 配置列表
        /// </summary>
        public List<HttpUserConfigStruct> list = new List<HttpUserConfigStruct>();
    }
}
