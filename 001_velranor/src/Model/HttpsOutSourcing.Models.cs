namespace velranor.Model
{
    public class HttpAddBankCard
    {
    }

    public class HttpAddTaskInfo
    {
    }

    public class HttpApplyTaskFor
    {
    }

    public class HttpAttachlist
    {
    }

    public class HttpCancelOrder
    {
    }

    public class HttpDeleteOrder
    {
    }

    public class HttpGetApplyTaskList
    {
    }

    public class HttpGetOrderInformation
    {
    }

    public class HttpGetPersonSkill
    {
    }

    public class HttpGetUploadHistory
    {
    }

    public class HttpJiaCancelOrder
    {
    }

    public class HttpJiaCheckFail
    {
    }

    public class HttpJiaCheckYiHistoryReview
    {
    }

    public class HttpJiaConfirmOrderCompletion
    {
    }

    public class HttpJiaEvaluateYi
    {
    }

    public class HttpJiaGetYiSkillInformation
    {
    }

    public class HttpJiaPayByBalance
    {
    }

    public class HttpJiaSelectedYi
    {
    }

    public class HttpJiaUploadAdditionalFile
    {
    }

    public class HttpListEnterpriseInformation
    {
    }

    public class HttpModifyOrderInformation
    {
    }

    public class HttpModifyOrderTimeout
    {
    }

    public class HttpPayOrderFromEnterprise
    {
    }

    public class HttpPayOrderFromQRCode
    {
    }

    public class HttpPublishOrderTaskList
    {
    }

    public class HttpQueryBankName
    {
    }

    public class HttpRealNameAuthentication
    {
    }

    public class HttpSearchOrderListFromKey
    {
    }

    public class HttpSignPlatform
    {
    }

    public class HttpUserChecksAccountBalance
    {
    }

    public class HttpUserChecksBillRecord
    {
    }

    public class HttpWithdrawal
    {
    }

    public class HttpWritePersonSkill
    {
    }

    public class HttpYiCancelRequestTask
    {
    }

    public class HttpYiChangeOrderPrice
    {
    }

    public class HttpYiEvaluateJia
    {
    }

    public class HttpYiGetOwnRequestList
    {
    }

    public class HttpYiUploadOrderProgress
    {
    }

    public class IDcardback
    {
    }

    public class IDcardfront
    {
    }
}
