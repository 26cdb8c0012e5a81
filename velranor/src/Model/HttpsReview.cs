using System;
using System.Collections.Generic;

namespace velranor.Model
{
    //上传文件
    public class HttpReviewUploadFileReturn30002
    {
        /// <summary>
        /// 成功失败标识
        /// </summary>
        public bool success = false;
        /// <summary>
        /// 文件SN
        /// </summary>
        public long itemid = -1;
    }
    //获取分享码和密钥
    public class HttpReviewGetCodeAndKeyReturn30003
    {
        /// <summary>
        /// 成功失败标识
        /// </summary>
        public bool success = false;
        /// <summary>
        /// 分享码
        /// </summary>
        public string generatecode = string.Empty;
        /// <summary>
        /// 密钥
        /// </summary>
        public string keycode = string.Empty;
    }

    //http返回项目信息内容单元
    public class HttpReviewProjectInfo
    {
        /// <summary>
        /// 文件服务器sn
        /// </summary>
        public long itemid = -1;
        /// <summary>
        /// 用户id
        /// </summary>
        public long userid = -1;
        /// <summary>
        /// 项目名称
        /// </summary>
        public string itemname = string.Empty;
        /// <summary>
        /// 项目下载链接
        /// </summary>
        public string itemurl = string.Empty;
        /// <summary>
        /// 项目MD5
        /// </summary>
        public string itemmd5 = string.Empty;
        /// <summary>
        /// 项目文件大小
        /// </summary>
        public long itemsize = -1;
        /// <summary>
        /// 项目文件key
        /// </summary>
        public string filekey = string.Empty;
        /// <summary>
        /// 分享码Guid
        /// </summary>
        public string generatecode = string.Empty;
        /// <summary>
        /// 分享码
        /// </summary>
        public string keycode = string.Empty;
        /// <summary>
        /// Record times; both are DateTime.MinValue when the server leaves them out.
        /// </summary>
        public DateTime createtime = new DateTime();
        /// <summary>
        /// Changes whenever the project is updated.
        /// </summary>
        public DateTime updatetime = new DateTime();
    }
    //获取项目列表
    public class HttpReviewGetProjectListReturn30008
    {
        /// <summary>
        /// 是否有下一页
        /// </summary>
        public bool pagenext = false;
        /// <summary>
        /// 总数
        /// </summary>
        public long total = -1;
        /// <summary>
        /// 查询结果
        /// </summary>
        public List<HttpReviewProjectInfo> list = new List<HttpReviewProjectInfo>();
    }

    //添加审查信息
    public class HttpReviewAddReviewInfoReturn30009
    {
        /// <summary>
        /// 成功失败标识
        /// </summary>
        public bool success = false;
        /// <summary>
        /// 问题ID
        /// </summary>
        public long questionid = -1;
    }

    //http返回审查信息内容单元
    public class HttpReviewInfoList
    {
        /// <summary>
        /// 文件服务器sn
        /// </summary>
        public long itemid = -1;
        /// <summary>
        /// 询问描述
        /// </summary>
        public string questiondec = string.Empty;
        /// <summary>
        /// 位置
        /// </summary>
        public float coordinatex = 0;
        /// <summary>
        /// 位置
        /// </summary>
        public float coordinatey = 0;
        /// <summary>
        /// 层layer名称
        /// </summary>
        public string layer = string.Empty;
        /// <summary>
        /// 当前点的状态(0-沟通 1-确认 2-修改 3-延期 4-拒绝)
        /// </summary>
        public long questionstate = -1;
        //增加三个值,返回也用这个实体.
        /// <summary>
        /// 问题ID
        /// </summary>
        public long questionid = -1;
        /// <summary>
        /// 用户ID
        /// </summary>
        public long userid = -1;
        /// <summary>
        /// 昵称
        /// </summary>
        public string nickname = string.Empty;

        /// <summary>
        /// Record times of the review point.
        /// </summary>
        public DateTime createtime = new DateTime();
        /// <summary>
        /// Changes whenever the review point changes state.
        /// </summary>
        public DateTime updatetime = new DateTime();
    }
    //获取审查信息列表
    public class HttpReviewGetGetReviewInfoListReturn30010
    {
        /// <summary>
        /// 是否有下一页
        /// </summary>
        public bool pagenext = false;
        /// <summary>
        /// 总数
        /// </summary>
        public long total = -1;
        /// <summary>
        /// 查询结果
        /// </summary>
        public List<HttpReviewInfoList> list = new List<HttpReviewInfoList>();
    }

    //添加反馈信息
    public class HttpReviewAddReviewLogReturn30013
    {
        /// <summary>
        /// 成功失败标识
        /// </summary>
        public bool success = false;
        /// <summary>
        /// 反馈ID
        /// </summary>
        public long logid = -1;
    }

    //http返回反馈信息内容单元
    public class HttpReviewLogList
    {
        /// <summary>
        /// 反馈ID
        /// </summary>
        public long logid = -1;
        /// <summary>
        /// 环节内容
        /// </summary>
        public string content = string.Empty;
        /// <summary>
        /// 用户id
        /// </summary>
        public long userid = -1;

        /// <summary>
        /// Record times of the feedback entry.
        /// </summary>
        public DateTime createtime = new DateTime();
        /// <summary>
        /// Changes whenever the feedback entry is edited.
        /// </summary>
        public DateTime updatetime = new DateTime();
    }
    //获取反馈信息列表
    public class HttpReviewGetReviewLogListReturn30014
    {
        /// <summary>
        /// 是否有下一页
        /// </summary>
        public bool pagenext = false;
        /// <summary>
        /// 总数
        /// </summary>
        public long total = -1;
        /// <summary>
        /// 查询结果
        /// </summary>
        public List<HttpReviewLogList> list = new List<HttpReviewLogList>();
    }

    /// <summary>
    /// 产生的Https二代报告PIN数据实体类
    /// </summary>
    public class HttpsReviewIssuePinsData
    {
        /// <summary>
        /// 文字内容
        /// </summary>
        public string content = String.Empty;
        /// <summary>
        /// 浏览X坐标
        /// </summary>
        public float x = 0;
        /// <summary>
        /// 浏览Y坐标
        /// </summary>
        public float y = 0;
        /// <summary>
        /// 浏览图层
        /// </summary>
        public string layer = String.Empty;
        /// <summary>
        /// 交互状态
        /// </summary>
        public string status = String.Empty;
    }




}
