/*
 * Reply shapes for the outsourcing service. Most subclasses of HttpOutSourcingResult are empty, so
 * they carry only success and differ by type name alone. A few add one value, such as an order id,
 * an application's rqsid or a signstate. Order lists, searches and single orders reuse
 * HttpOrderList and HttpOrderInfo, and an application reuses a contractor's skill fields.
 */
using System;
using System.Collections.Generic;

namespace velranor.Model
{
    // Replies of the outsourcing service. "Jia" posts an order, "Yi" is the contractor.

    /// <summary>
    /// A file of an order: attached by Jia, or delivered by Yi.
    /// </summary>
    public class HttpAttachlist
    {
        /// <summary>
        /// The same shape serves both attachlist and cplattachlist of HttpOrderInfo; md5 and size
        /// travel with the URL and the filekey.
        /// </summary>
        public long attachid;
        public string filename = string.Empty;
        public string attachurl = string.Empty;
        public string md5 = string.Empty;
        public string filekey = string.Empty;
        public long size;
    }

    public class IDcardfront
    {
        public string url = string.Empty;
        public string md5 = string.Empty;
    }

    public class IDcardback
    {
        public string url = string.Empty;
        public string md5 = string.Empty;
    }

    /// <summary>
    /// A reply that only tells whether the change was made.
    /// </summary>
    public class HttpOutSourcingResult
    {
        public bool success;
    }

    /// <summary>
    /// An outsourcing order. state: 0 open for applications, 1 in progress with the chosen Yi,
    /// 2 delivered, 3 completed, 4 cancel asked by Jia, 5 cancelled.
    /// </summary>
    public class HttpOrderInfo
    {
        /// <summary>
        /// orderid is the numeric key that HttpApplyTaskInfo, HttpReviewInfo and HttpAddTaskInfo
        /// also carry; ordernumber is text, and QR payment orders carry it too.
        /// </summary>
        public long orderid;
        public string ordernumber = string.Empty;
        public string ordername = string.Empty;
        public int ordertype;
        public int pcblayer;
        public int pcbrevision;
        public string orderdesc = string.Empty;
        public int edatype;
        public DateTime expiretime;
        public string connect = string.Empty;
        public int state;
        /// <summary>
        /// orderprice is a float, as are the prices of applications and QR orders, while
        /// HttpUserChecksAccountBalance.balance and cpldegress below are doubles.
        /// </summary>
        public float orderprice;
        public double cpldegress;
        /// <summary>
        /// Both lists are set to empty lists when an instance is constructed.
        /// </summary>
        public List<HttpAttachlist> attachlist = new List<HttpAttachlist>();
        public List<HttpAttachlist> cplattachlist = new List<HttpAttachlist>();
    }

    public class HttpOrderList
    {
        public List<HttpOrderInfo> list = new List<HttpOrderInfo>();
        public bool pagenext;
    }

    /// <summary>
    /// A contractor's skills.
    /// </summary>
    public class HttpPersonSkill
    {
        /// <summary>
        /// HttpPersonSkill is also the base of HttpApplyTaskInfo, HttpGetPersonSkill and
        /// HttpJiaGetYiSkillInformation, so all three carry the contractor's userid and skill
        /// fields.
        /// </summary>
        public long userid;
        public string nickname = string.Empty;
        public long skilltype;
        public long pcblayer;
        public string skilldesc = string.Empty;
        public string connect = string.Empty;
    }

    /// <summary>
    /// A contractor's application for an order, with the asked price.
    /// </summary>
    public class HttpApplyTaskInfo : HttpPersonSkill
    {
        /// <summary>
        /// rqsid identifies the application, and HttpApplyTaskFor also carries a rqsid; rqsuserid
        /// sits beside the inherited userid.
        /// </summary>
        public long rqsid;
        public long orderid;
        public long rqsuserid;
        public float orderprice;
        /// <summary>
        /// order has no initializer, so it stays null until a reply sets it.
        /// </summary>
        public HttpOrderInfo order;
    }

    public class HttpReviewInfo
    {
        public long orderid;
        public long userid;
        public float speedstars;
        public float qualitystars;
        public float adaptastars;
        public string connect = string.Empty;
    }

    public class HttpAddTaskInfo : HttpOutSourcingResult
    {
        /// <summary>
        /// Beyond success, this reply carries the new order's orderid and ordernumber.
        /// </summary>
        public long orderid;
        public string ordernumber = string.Empty;
    }

    public class HttpListEnterpriseInformation
    {
        public List<HttpCompanyDataInfo> list = new List<HttpCompanyDataInfo>();
    }

    /// <summary>
    /// These reuse HttpOrderList or HttpOrderInfo unchanged, so each reply type has its own name
    /// while sharing the order fields.
    /// </summary>
    public class HttpPublishOrderTaskList : HttpOrderList { }
    public class HttpSearchOrderListFromKey : HttpOrderList { }
    public class HttpGetOrderInformation : HttpOrderInfo { }
    public class HttpPayOrderFromEnterprise : HttpOutSourcingResult { }

    public class HttpPayOrderFromQRCode
    {
        public string ordernumber = string.Empty;
        public string qrcode = string.Empty;
        public float price;
    }

    public class HttpCancelOrder : HttpOutSourcingResult { }
    public class HttpDeleteOrder : HttpOutSourcingResult { }
    public class HttpModifyOrderInformation : HttpOutSourcingResult { }
    public class HttpModifyOrderTimeout : HttpOutSourcingResult { }
    public class HttpWritePersonSkill : HttpOutSourcingResult { }
    public class HttpGetPersonSkill : HttpPersonSkill { }

    public class HttpApplyTaskFor : HttpOutSourcingResult
    {
        public long rqsid;
    }

    public class HttpGetApplyTaskList
    {
        public List<HttpApplyTaskInfo> list = new List<HttpApplyTaskInfo>();
    }

    public class HttpJiaSelectedYi : HttpOutSourcingResult { }

    public class HttpYiGetOwnRequestList
    {
        public List<HttpApplyTaskInfo> list = new List<HttpApplyTaskInfo>();
        public bool pagenext;
    }

    public class HttpYiCancelRequestTask : HttpOutSourcingResult { }
    public class HttpYiUploadOrderProgress : HttpOutSourcingResult { }
    public class HttpJiaConfirmOrderCompletion : HttpOutSourcingResult { }
    public class HttpJiaEvaluateYi : HttpOutSourcingResult { }

    public class HttpJiaCheckYiHistoryReview
    {
        public List<HttpReviewInfo> list = new List<HttpReviewInfo>();
        public bool pagenext;
    }

    public class HttpYiEvaluateJia : HttpOutSourcingResult { }

    public class HttpUserChecksAccountBalance
    {
        public double balance;
    }

    public class HttpUserChecksBillRecord
    {
        /// <summary>
        /// Bill rows reuse the ordernumber, qrcode and price shape of HttpPayOrderFromQRCode.
        /// </summary>
        public List<HttpPayOrderFromQRCode> list = new List<HttpPayOrderFromQRCode>();
        public bool pagenext;
    }

    public class HttpJiaGetYiSkillInformation : HttpPersonSkill { }

    public class HttpSignPlatform : HttpOutSourcingResult
    {
        /// <summary>
        /// signstate is an int beside success; HttpRealNameAuthentication carries the same field.
        /// </summary>
        public int signstate;
    }

    public class HttpYiChangeOrderPrice : HttpOutSourcingResult { }
    public class HttpJiaPayByBalance : HttpOutSourcingResult { }
    public class HttpJiaCheckFail : HttpOutSourcingResult { }
    public class HttpJiaCancelOrder : HttpOutSourcingResult { }

    public class HttpRealNameAuthentication : HttpOutSourcingResult
    {
        public int signstate;
    }

    public class HttpAddBankCard : HttpOutSourcingResult { }

    public class HttpQueryBankName
    {
        public string bankname = string.Empty;
    }

    public class HttpGetUploadHistory
    {
        /// <summary>
        /// The upload history is a list of whole orders, and unlike HttpOrderList it has no
        /// pagenext.
        /// </summary>
        public List<HttpOrderInfo> list = new List<HttpOrderInfo>();
    }

    public class HttpWithdrawal : HttpOutSourcingResult { }
    public class HttpJiaUploadAdditionalFile : HttpOutSourcingResult { }
}
