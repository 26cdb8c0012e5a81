using System;
using System.Collections.Generic;

namespace velranor.Model
{
    /// <summary>
    /// 告诉端 最新文件的模型
    /// </summary>
    public class HttpNewestFileModel
    {
        /// <summary>
        /// 文件ID
        /// </summary>
        public long autoid = -1;
        /// <summary>
        /// FileSN
        /// </summary>
        public long pcbid = -1;
        /// <summary>
        /// 上传用户ID
        /// </summary>
        public long userid = -1;
        /// <summary>
        /// 版本ID
        /// </summary>
        public long versign = -1;
        /// <summary>
        /// 文件下载地址
        /// </summary>
        public string pcburl = string.Empty;
        /// <summary>
        /// 文件MD5
        /// </summary>
        public string pcbmd5 = string.Empty;
        /// <summary>
        /// 文件大小
        /// </summary>
        public long pcbsize = -1;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createtime = new DateTime();
        /// <summary>
        /// 文件key
        /// </summary>
        public string filekey = string.Empty;
    }

    /// <summary>
    /// 告诉端 最新文件的实体内容
    /// </summary>
    public class HttpNewestFileVersionInfo
    {
        /// <summary>
        /// 最新文件的模型
        /// </summary>
        public HttpNewestFileModel model = new HttpNewestFileModel();
    }

    /// <summary>
    /// 上传文件 向两个项目中添加版本信息后返回的对象
    /// </summary>
    public class HttpUploadFileVersionInfo
    {
        /// <summary>
        /// 增加后的版本ID
        /// </summary>
        public long versign = -1;
    }

    /// <summary>
    /// Reply to adding a pin; autoid is the new pin's id.
    /// </summary>
    public class HttpAddDingInfoResult
    {
        /// <summary>
        /// 成功失败标识
        /// </summary>
        public bool success = false;
        /// <summary>
        /// 对象ID
        /// </summary>
        public long autoid = -1;
    }

    /// <summary>
    /// One reply in a pin thread. parentid is the pin's own id for a top-level reply, or the id of
    /// the reply being answered.
    /// </summary>
    public class HttpDingPageInfoResult
    {
        /// <summary>
        /// 对象ID
        /// </summary>
        public long autoid = -1;
        /// <summary>
        /// 回复用户ID
        /// </summary>
        public long userid = -1;
        /// <summary>
        /// 回复用户名称
        /// </summary>
        public string nickname = string.Empty;
        /// <summary>
        /// 版本序号
        /// </summary>
        public long versign = -1;
        /// <summary>
        /// 父节点，如果是针对对话的就是当前ID，如果是针对某个回复的回复，就是该回复的ID
        /// </summary>
        public long parentid = -1;
        /// <summary>
        /// 目标用户
        /// </summary>
        public long touserid = -1;
        /// <summary>
        /// 目标用户昵称
        /// </summary>
        public string tousernickname = string.Empty;
        /// <summary>
        /// 内容
        /// </summary>
        public string content = string.Empty;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createtime = new DateTime();
    }

    /// <summary>
    /// One page of replies in a thread.
    /// </summary>
    public class HttpDingPageListInfoResult
    {
        /// <summary>
        /// 是否有下一页
        /// </summary>
        public bool pagenext = false;
        /// <summary>
        /// 文件查询总数
        /// </summary>
        public long totalcount = -1;
        /// <summary>
        /// 查询结果
        /// </summary>
        public List<HttpDingPageInfoResult> list = new List<HttpDingPageInfoResult>();
    }

}
