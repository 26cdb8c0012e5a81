using System;

namespace velranor.Model
{
    /// <summary>
    /// 审查文件
    /// </summary>
    public class ReviewFile
    {
        /// <summary>
        /// 文件路径
        /// </summary>
        public string FileName = String.Empty;

        /// <summary>
        /// 文件json路径
        /// </summary>
        public string JsonFile = String.Empty;

        /// <summary>
        /// 文件fileKey
        /// </summary>
        public string JsonFileKey = String.Empty;

        /// <summary>
        /// 审查项目sid
        /// </summary>
        public string ProjID = String.Empty;

        /// <summary>
        /// json文件MD5
        /// </summary>
        public string MD5 = String.Empty;

        /// <summary>
        /// 分享码
        /// </summary>
        public string shareCode = String.Empty;

        /// <summary>
        /// 密钥
        /// </summary>
        public string keyCode = String.Empty;
        
        /// <summary>
        /// 生成时间
        /// </summary>
        public DateTime time = new DateTime();
    }
}
