using System.Collections.Generic;

namespace velranor.Model
{
    /// <summary>
    /// A company I belong to.
    /// </summary>
    public class HttpCompanyDataInfo
    {
        public long companyid;
        public string name = string.Empty;
        public bool isadmin;
        public bool isdefault;
    }

    public class HttpCompanyDataListInfo
    {
        public List<HttpCompanyDataInfo> list = new List<HttpCompanyDataInfo>();
    }

    /// <summary>
    /// A member of a company, under the name the company gives them.
    /// </summary>
    public class HttpCompanyFriendInfo
    {
        public long userid;
        public string name = string.Empty;
        public string nickname = string.Empty;
        public bool isadmin;
    }

    public class HttpCompanyFriendListInfo
    {
        public List<HttpCompanyFriendInfo> list = new List<HttpCompanyFriendInfo>();
    }

    /// <summary>
    /// A request to join a company, waiting for its admin.
    /// </summary>
    public class HttpJoinCompanyRequest
    {
        public long relaid;
        public long userid;
        public string name = string.Empty;
        public string nickname = string.Empty;
    }

    public class HttpJoinCompanyRequestList
    {
        public List<HttpJoinCompanyRequest> list = new List<HttpJoinCompanyRequest>();
    }

    public class HttpSearchCompanyDataList
    {
        public List<HttpCompanyDataInfo> list = new List<HttpCompanyDataInfo>();
    }

    /// <summary>
    /// A company package to buy.
    /// </summary>
    public class HttpPrePayGoodInfo
    {
        public string name = string.Empty;
        public float price;
        public int members;
        public int days;
    }

    public class HttpCompanyPackageList
    {
        public List<HttpPrePayGoodInfo> list = new List<HttpPrePayGoodInfo>();
    }

    /// <summary>
    /// An order for a company package: paid by scanning its QR code.
    /// </summary>
    public class HttpCompanyOrderInfo
    {
        public string ordernumber = string.Empty;
        public string name = string.Empty;
        public float price;
        public string qrcode = string.Empty;
        public string header = string.Empty;
        public string taxnumber = string.Empty;
        public string invoiceemail = string.Empty;
        public string traceno = string.Empty;
    }

    public class HttpCompanyUnpaidOrderQRCode
    {
        public string ordernumber = string.Empty;
        public string qrcode = string.Empty;
    }

    public class HttpCompanyUnpaidPackageOrderList
    {
        public List<HttpCompanyOrderInfo> list = new List<HttpCompanyOrderInfo>();
    }

    public class HttpPrintOrderInfoList
    {
        public List<HttpCompanyOrderInfo> list = new List<HttpCompanyOrderInfo>();
    }
}
