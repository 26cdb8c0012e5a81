using System.Collections.Generic;

namespace velranor.Model
{
    /// <summary>
    /// Http服务器端返回的SVG结构
    /// </summary>
    public class HttpSvgInfo
    {
        /// <summary>
        /// SVG的序号
        /// </summary>
        public int svgid = -1;
        /// <summary>
        /// 父级ID
        /// </summary>
        public int parentid = -1;
        /// <summary>
        /// 排序序号
        /// </summary>
        public int sortorder = -1;
        /// <summary>
        /// SVG文件名称
        /// </summary>
        public string svgname = string.Empty;
        /// <summary>
        /// SVG地址
        /// </summary>
        public string svgurl = string.Empty;
    }

    /// <summary>
    /// 上传SVG文件后http返回的结构体
    /// </summary>
    public class HttpUploadFileToken
    {
        /// <summary>
        /// 成功失败
        /// </summary>
        public bool success = false;
        /// <summary>
        /// url
        /// </summary>
        public string presignedUrl = string.Empty;
        /// <summary>
        /// Server id of the uploaded data; -1 when none is returned.
        /// </summary>
        public long dataid = -1;
    }

    /// <summary>
    /// 获取上传器件SVG后Http请求返回数据
    /// </summary>
    public class HttpSvgUploadFileInfo
    {
        /// <summary>
        /// 文件秘钥
        /// </summary>
        public string filekey = string.Empty;
        /// <summary>
        /// 文件MD5
        /// </summary>
        public string md5 = string.Empty;
        /// <summary>
        /// 文件大小
        /// </summary>
        public long size = -1;
        /// <summary>
        /// 文件Url
        /// </summary>
        public string url = string.Empty;
        /// <summary>
        /// SVG预览图片连接地址
        /// </summary>
        public string svgpicurl = string.Empty;
        /// <summary>
        /// SVG文件列表
        /// </summary>
        public List<HttpSvgInfo> svglist = new List<HttpSvgInfo>();
    }
}
