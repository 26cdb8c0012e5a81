using System;
using System.Collections.Generic;

namespace velranor.Model
{
    /// <summary>
    /// Reply to creating a discussion pin on a shared file. autoid stays -1 unless the server sends
    /// one, so check success before trusting it.
    /// </summary>
    public class HttpNewPcbDingResult
    {
        /// <summary>
        /// 成功失败标识
        /// </summary>
        public bool success = false;
        /// <summary>
        /// Id of the new record; -1 means no id came back.
        /// </summary>
        public long autoid = -1;
    }

    /// <summary>
    /// Bare success flag for pin operations that return no id.
    /// </summary>
    public class HttpPcbDingResult
    {
        /// <summary>
        /// 成功失败标识
        /// </summary>
        public bool success = false;
    }

    /// <summary>
    /// One shared file as listed by the server. Ids default to -1 and strings to empty, so a
    /// missing JSON field never leaves a null.
    /// </summary>
    public class HttpFileInfoResult
    {
        /// <summary>
        /// 文件ID（优先使用）
        /// </summary>
        public long autoid = -1;
        /// <summary>
        /// 文件Guid（弃用）
        /// </summary>
        public string pcbguid = string.Empty;
        /// <summary>
        /// 文件名称
        /// </summary>
        public string pcbname = string.Empty;
        /// <summary>
        /// 文件描述
        /// </summary>
        public string pcbdesc = string.Empty;
        /// <summary>
        /// 群组所有者(就是该群组创建者)
        /// </summary>
        public bool isgroupowners = false;
        /// <summary>
        /// 文件所有者(是否是useid成员上传的文件)
        /// </summary>
        public bool isuploadowners = false;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createtime = new DateTime();
    }

    /// <summary>
    /// One page of files. pagenext tells the caller whether to ask for another page; an empty list
    /// with pagenext false ends paging.
    /// </summary>
    public class HttpFileListInfoResult
    {
        /// <summary>
        /// 是否还有下一页
        /// </summary>
        public bool pagenext = false;
        /// <summary>
        /// 结果
        /// </summary>
        public List<HttpFileInfoResult> list = new List<HttpFileInfoResult>();
    }

    /// <summary>
    /// One discussion pin placed on a file. The coordinates are doubles here, while the review
    /// models use float for the same kind of point.
    /// </summary>
    public class HttpDingInfoResult
    {
        /// <summary>
        /// 对象ID
        /// </summary>
        public long autoid = -1;
        /// <summary>
        /// 文件ID
        /// </summary>
        public long pcbid = -1;
        /// <summary>
        /// 询问用户ID
        /// </summary>
        public long userid = -1;
        /// <summary>
        /// 询问用户名称
        /// </summary>
        public string nickname = string.Empty;
        /// <summary>
        /// 版本序号
        /// </summary>
        public long versign = -1;
        /// <summary>
        /// 询问描述
        /// </summary>
        public string questiondec = string.Empty;
        /// <summary>
        /// 询问坐标X值
        /// </summary>
        public double coordinatex = 0.0;
        /// <summary>
        /// 询问坐标Y值
        /// </summary>
        public double coordinatey = 0.0;
        /// <summary>
        /// 当前视图层级
        /// </summary>
        public string pcblayer = string.Empty;
        /// <summary>
        /// 错误对象(json形式的存储)
        /// </summary>
        public string errorobj = string.Empty;
        /// <summary>
        /// 当前视图
        /// </summary>
        public string pcbpicurl = string.Empty;
        /// <summary>
        /// 当前现实区域
        /// </summary>
        public string viewbox = string.Empty;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createtime = new DateTime();
    }

    /// <summary>
    /// One page of pins. totalcount stays -1 when the server omits it, so do not use it as a count
    /// without checking.
    /// </summary>
    public class HttpDingListInfoResult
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
        public List<HttpDingInfoResult> list = new List<HttpDingInfoResult>();
    }

    /// <summary>
    /// One member linked to a shared file; relaid identifies the link, userid the person.
    /// </summary>
    public class HttpDingMemberInfoResult
    {
        /// <summary>
        /// 关系ID
        /// </summary>
        public long relaid = -1;
        /// <summary>
        /// 用户ID
        /// </summary>
        public long userid = -1;
        /// <summary>
        /// 用户昵称
        /// </summary>
        public string nickname = string.Empty;
        /// <summary>
        /// 用户头像
        /// </summary>
        public string faceicon = string.Empty;
        /// <summary>
        /// 群组所有者(就是该群组创建者)
        /// </summary>
        public bool isgroupowners = false;
        /// <summary>
        /// 文件所有者(PCB的上传者)
        /// </summary>
        public bool isuploadowners = false;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createtime = new DateTime();
    }

    /// <summary>
    /// Member list for a file, returned without paging.
    /// </summary>
    public class HttpPcbMemberListInfoResult
    {
        /// <summary>
        /// 查询结果
        /// </summary>
        public List<HttpDingMemberInfoResult> list = new List<HttpDingMemberInfoResult>();
    }
    /// <summary>
    /// 文件关联用户 本地对象记录信息
    /// </summary>
    public class LocalDingMemberListInfoResult
    {
        /// <summary>
        /// 文件ID
        /// </summary>
        public long pcbid = -1;
        /// <summary>
        /// 文件GUID
        /// </summary>
        public string pcbGuid = string.Empty;
        /// <summary>
        /// 成员列表
        /// </summary>
        public List<HttpDingMemberInfoResult> list = new List<HttpDingMemberInfoResult>();
    }

    /// <summary>
    /// Temporary storage credentials for an upload. They stop working at expiration, so fetch a new
    /// set rather than caching it past that time.
    /// </summary>
    public class HttpFileSecretTokenResult
    {
        /// <summary>
        /// Storage endpoint the credentials are valid for.
        /// </summary>
        public string endpoint = string.Empty;
        /// <summary>
        /// The key id, secret and security token must be used together as one set.
        /// </summary>
        public string accessKeyId = string.Empty;
        public string accessKeySecret = string.Empty;
        public string securityToken = string.Empty;
        /// <summary>
        /// Defaults to DateTime.MinValue when absent, which reads as already expired.
        /// </summary>
        public DateTime expiration = new DateTime();
    }

    /// <summary>
    /// Where the upload goes: the object name inside bucketName, plus an optional preview picture.
    /// </summary>
    public class HttpFileUploadParamResult
    {
        public string ossFilename = string.Empty;
        public string bucketName = string.Empty;
        public string demoPic = string.Empty;
    }

    /// <summary>
    /// Combined reply: the check result, upload credentials and target. Only use secretToken and
    /// fileUploadParam when success is true.
    /// </summary>
    public class HttpFileCheckAndGetTokenResult
    {
        /// <summary>
        /// 成功失败标识
        /// </summary>
        public bool success = false;
        /// <summary>
        /// STS临时授权
        /// </summary>
        public HttpFileSecretTokenResult secretToken = new HttpFileSecretTokenResult();
        /// <summary>
        /// 上传映射参数
        /// </summary>
        public HttpFileUploadParamResult fileUploadParam = new HttpFileUploadParamResult();
        /// <summary>
        /// 所属文件的ID
        /// </summary>
        public int attachid = -1;
    }
}
