using System;

namespace velranor.Model
{
    /// <summary>
    /// 生成/轮换分享码返回
    /// </summary>
    public class HttpsShareCodeReturn
    {
        /// <summary>
        /// 生成的 6 位分享码（大写字母+数字）
        /// </summary>
        public string shareCode = string.Empty;
        /// <summary>
        /// 资源的 UUID
        /// </summary>
        public string uuid = string.Empty;
    }

    /// <summary>
    /// 列出自己创建的分享器件库
    /// </summary>
    public class HttpsListShareComReturn
    {
        /// <summary>
        /// 资源的 UUID
        /// </summary>
        public string uuid = string.Empty;
        /// <summary>
        /// 资源的名称
        /// </summary>
        public string name = string.Empty;
        /// <summary>
        /// 资源地描述
        /// </summary>
        public string description = string.Empty;
        /// <summary>
        /// true：可用；false：转移或禁用
        /// </summary>
        public bool available = false;
        /// <summary>
        /// 6 位分享码（大写字母＋数字）
        /// </summary>
        public string shareCode = string.Empty;
        /// <summary>
        /// 分享码的过期时间
        /// </summary>
        public DateTime shareCodeExpiresAt = new DateTime();
        /// <summary>
        /// 最后更新时间
        /// </summary>
        public DateTime updatedAt = new DateTime();
    }
}
