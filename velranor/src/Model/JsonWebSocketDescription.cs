namespace velranor.Model
{
    /// <summary>
    /// WebSocket文件通知信息
    /// </summary>
    public class WebSocketDingNodify
    {
        /// <summary>
        /// 文件Autoid
        /// </summary>
        public long pcbid = -1;
        /// <summary>
        /// 文件Guid
        /// </summary>
        public string pcbguid = string.Empty;
        /// <summary>
        /// 文件名称
        /// </summary>
        public string pcbname = string.Empty;
        /// <summary>
        /// 讨论
        /// </summary>
        public long questionid = -1;
    }

    /// <summary>
    /// WebSocket离开文件通知
    /// </summary>
    public class WebSocketDingExit
    {
        /// <summary>
        /// 文件Autoid
        /// </summary>
        public long pcbid = -1;
        /// <summary>
        /// 文件Guid
        /// </summary>
        public string pcbguid = string.Empty;
        /// <summary>
        /// 文件名称
        /// </summary>
        public string pcbname = string.Empty;
        /// <summary>
        /// 用户ID
        /// </summary>
        public long userid = -1;
        /// <summary>
        /// 用户昵称
        /// </summary>
        public string nickname = string.Empty;
    }

    /// <summary>
    /// WebSocket文件信息
    /// </summary>
    public class WebSocketFileInfo
    {
        /// <summary>
        /// 文件Autoid
        /// </summary>
        public long pcbid = -1;
        /// <summary>
        /// 文件Guid
        /// </summary>
        public string pcbguid = string.Empty;
        /// <summary>
        /// 文件名称
        /// </summary>
        public string pcbname = string.Empty;
    }

    /// <summary>
    /// WebSocket支付通知信息
    /// </summary>
    public class WebSocketPaymentInfo
    {
        /// <summary>
        /// VIPID
        /// </summary>
        public long vipid = -1;
        /// <summary>
        /// VIP名称
        /// </summary>
        public string vipname = string.Empty;
        /// <summary>
        /// 订单号
        /// </summary>
        public string ordernumber = string.Empty;
        /// <summary>
        /// 支付金额
        /// </summary>
        public string transactionprice = string.Empty;
    }

    /// <summary>
    /// Payment notice for an order. It identifies the order by orderid and ordername instead of the
    /// VIP fields that WebSocketPaymentInfo uses.
    /// </summary>
    public class WebSocketJiaPaymentInfo
    {
        /// <summary>
        /// 订单ID
        /// </summary>
        public long orderid = -1;
        /// <summary>
        /// 订单名称
        /// </summary>
        public string ordername = string.Empty;
        /// <summary>
        /// 订单号
        /// </summary>
        public string ordernumber = string.Empty;
        /// <summary>
        /// 支付金额
        /// </summary>
        public string transactionprice = string.Empty;
    }

    /// <summary>
    /// WebSocket订单状态修改【请支付】
    /// </summary>
    public class WebSocketOrderstateChange
    {
        /// <summary>
        /// 订单ID
        /// </summary>
        public long orderid = -1;
        /// <summary>
        /// 订单名称
        /// </summary>
        public string ordername = string.Empty;
    }
    /// <summary>
    /// WebSocket订单状态修改【合作商可以发货】
    /// </summary>
    public class WebSocketJiaPassOrder
    {
        /// <summary>
        /// 订单ID
        /// </summary>
        public long orderid = -1;
        /// <summary>
        /// 订单名称
        /// </summary>
        public string ordername = string.Empty;
    }
    /// <summary>
    /// 微信登录通知APP
    /// </summary>
    public class WechatLoginNoticeInfo
    {
        /// <summary>
        /// 当前事件的操作结果(200-操作成功，603-用户已经登录)
        /// </summary>
        public long code = -1;
        /// <summary>
        /// 操作成功:ok
        /// </summary>
        public string msg = string.Empty;
        /// <summary>
        /// 获取用户结构表(如果是已经激活了的情况)
        /// </summary>
        public WxGetAccessTokenInfo data = new WxGetAccessTokenInfo();
    }
    /// <summary>
    /// WebSocket登录通知信息
    /// </summary>
    public class WebSocketLoginNoticeInfo
    {
        /// <summary>
        /// 通知标签(1-微信登录扫码成功)
        /// </summary>
        public long noticetype = -1;
        /// <summary>
        /// 状态信息描述
        /// </summary>
        public string msg = string.Empty;
        /// <summary>
        /// 关联数据(如果是Json对象官方认定的String类型的话，无法转换，先空起来吧，如果后期需要再以string形式传输，抓取后再提出)
        /// </summary>
        public object data = new object();
        /// <summary>
        /// 关联数据(对象)
        /// </summary>
        public object objdata = new object();
    }
    /// <summary>
    /// 来自微信专用的用户信息
    /// </summary>
    public class WxUserInfo
    {
        /// <summary>
        /// 用户唯一ID
        /// </summary>
        public long userid = -1;
        /// <summary> 
        /// 昵称
        /// </summary>
        public string nickname = string.Empty;
        /// <summary>
        /// 真实名称
        /// </summary>
        public string truename = string.Empty;
        /// <summary>
        /// 签名
        /// </summary>
        public string signature = string.Empty;
        /// <summary>
        /// 头像URl地址
        /// </summary>
        public string faceicon = string.Empty;
        /// <summary>
        /// 邮箱Email
        /// </summary>
        public string email = string.Empty;
        /// <summary>
        /// 出生日期（字符串格式“1990-10-10”）
        /// </summary>
        public string birthday = string.Empty;
        /// <summary>
        /// 用户性别(0无性别,1男,2女)
        /// </summary>
        public long sex = -1;
        /// <summary>
        /// 电话国家代码
        /// </summary>
        public string phonecountrycode = string.Empty;
        /// <summary>
        /// 用户手机号码
        /// </summary>
        public string phonenumber = string.Empty;
        /// <summary>
        /// 微信用户标识UnionID
        /// </summary>
        public string unionid = string.Empty;
    }
    /// <summary>
    /// 来自微信专用的验证
    /// </summary>
    public class WxGetAccessTokenInfo
    {
        /// <summary>
        /// Session唯一标识
        /// </summary>
        public string sessionid = string.Empty;
        /// <summary>
        /// 已经注册
        /// </summary>
        public bool alreadyregister = false;
        /// <summary>
        /// 传输数据(使用DES)的密钥
        /// </summary>
        public string tripleDesKey = string.Empty;
        /// <summary>
        /// 用户信息
        /// </summary>
        public WxUserInfo userInfo = new WxUserInfo();
    }

    /// <summary>
    /// WebSocket离开文件通知
    /// </summary>
    public class WebSocketDsnExit
    {
        /// <summary>
        /// 文件Autoid
        /// </summary>
        public long boomid = -1;
        /// <summary>
        /// 文件Guid
        /// </summary>
        public string diagramguid = string.Empty;
        /// <summary>
        /// 文件名称
        /// </summary>
        public string boomname = string.Empty;
        /// <summary>
        /// 用户ID
        /// </summary>
        public long userid = -1;
        /// <summary>
        /// 用户昵称
        /// </summary>
        public string nickname = string.Empty;
    }

    /// <summary>
    /// WebSocket文件信息
    /// </summary>
    public class WebSocketDsnFileInfo
    {
        /// <summary>
        /// 文件Autoid
        /// </summary>
        public long boomid = -1;
        /// <summary>
        /// 文件Guid
        /// </summary>
        public string diagramguid = string.Empty;
        /// <summary>
        /// 文件名称
        /// </summary>
        public string boomname = string.Empty;
    }

    /// <summary>
    /// WebSocket付费通知信息
    /// </summary>
    public class WebSocketPayInfo
    {
        /// <summary>
        /// 资源ID
        /// </summary>
        public long resid = -1;
        /// <summary>
        /// 资源名称
        /// </summary>
        public string resname = string.Empty;
        /// <summary>
        /// 订单号
        /// </summary>
        public string ordernumber = string.Empty;
        /// <summary>
        /// 支付金额
        /// </summary>
        public string transactionprice = string.Empty;
    }

    /// <summary>
    /// WebSocket审核通知
    /// </summary>
    public class WebSocketCheckInfo
    {
        /// <summary>
        /// 资源ID
        /// </summary>
        public long resid = -1;
        /// <summary>
        /// 资源名称 
        /// </summary>
        public string resname = string.Empty;
        /// <summary>
        /// 理由
        /// </summary>
        public string reason = string.Empty;
    }

    /// <summary>
    /// WebSocket提现通知
    /// </summary>
    public class WebSocketWithdrowInfo
    {
        /// <summary>
        /// 提现请求ID
        /// </summary>
        public long requestid = -1;
        /// <summary>
        /// 提现金额
        /// </summary>
        public double amountmoney = 0;
        /// <summary>
        /// 理由
        /// </summary>
        public string reason = string.Empty;
    }

    /// <summary>
    /// WebSocket对话通知
    /// </summary>
    public class WebSocketMessageInfo
    {
        /// <summary>
        /// 资源ID
        /// </summary>
        public long resid = -1;
        /// <summary>
        /// 评论资源名称
        /// </summary>
        public string resname = string.Empty;
        /// <summary>
        /// 用户ID
        /// </summary>
        public long userid = -1;
        /// <summary>
        /// 问题内容 
        /// </summary>
        public string content = string.Empty;
        /// <summary>
        /// 评论ID
        /// </summary>
        public long commentid = -1;
    }

    /// <summary>
    /// WebSocket评论通知
    /// </summary>
    public class WebSocketCommentInfo
    {
        /// <summary>
        /// 资源ID
        /// </summary>
        public long resid = -1;
        /// <summary>
        /// 评论资源名称
        /// </summary>
        public string resname = string.Empty;
        /// <summary>
        /// 评论用户ID
        /// </summary>
        public long userid = -1;
        /// <summary>
        /// 回复 内容 
        /// </summary>
        public string content = string.Empty;
        /// <summary>
        /// 评论ID
        /// </summary>
        public long commentid = -1;
    }

    /// <summary>
    /// WebSocket更新合作商审核通知
    /// </summary>
    public class WebSocketCompanyMessage
    {
        /// <summary>
        /// 合作商对象ID
        /// </summary>
        public long companyid = -1;
        /// <summary>
        /// 合作商名称
        /// </summary>
        public string name = string.Empty;
    }

}
