namespace velranor.Model
{
    public class HttpCompanyDataInfo
    {
        public long companyid;
    }

    public class HttpCompanyDataListInfo
    {
    }

    public class HttpCompanyFriendListInfo
    {
    }

    public class HttpCompanyOrderInfo
    {
    }

    public class HttpCompanyPackageList
    {
    }

    public class HttpCompanyUnpaidOrderQRCode
    {
    }

    public class HttpCompanyUnpaidPackageOrderList
    {
    }

    public class HttpJoinCompanyRequestList
    {
    }

    public class HttpPrePayGoodInfo
    {
    }

    public class HttpPrintOrderInfoList
    {
    }

    public class HttpSearchCompanyDataList
    {
    }
}
