using System.Net.Http;
using System.Net.Http.Headers;

namespace EDA_Frame.HttpClient
{
    /// <summary>
    /// http服务地址枚举
    /// </summary>
    public enum HttpServiceUrlEnum
    {
        /// <summary>
        /// 主服务
        /// </summary>
        apibase,
        /// <summary>
        /// 帐号服务
        /// </summary>
        apiaccount,
        /// <summary>
        /// 经验服务
        /// </summary>
        apistat,
        /// <summary>
        /// 联系人服务
        /// </summary>
        apicontacts,
        /// <summary>
        /// pcb订单服务
        /// </summary>
        apipcbDing,
        /// <summary>
        /// bom单服务
        /// </summary>
        apibom,
        /// <summary>
        /// 通用服务
        /// </summary>
        apicommon,
        /// <summary>
        /// 集成商城服务
        /// </summary>
        apiMarket,
        /// <summary>
        /// 公司
        /// </summary>
        apiCompany,
        /// <summary>
        /// 元器件
        /// </summary>
        apiComponent,
        /// <summary>
        /// vips免费服务
        /// </summary>
        apiVips,
        /// <summary>
        /// 上传资料查看
        /// </summary>
        apiItemreview,
        /// <summary>
        /// 封装管理
        /// </summary>
        apiLibrarymodule,
        /// <summary>
        /// 外协
        /// </summary>
        apiOutSourcing
    }
}
