/*
 * Wraps each outsourcing-module server command in a pair of methods. A request method checks that
 * a user is logged in, packs its arguments into an anonymous object, and passes it to
 * Global.SendHttpClient with the matching HttpOutSourcingModuleCmd value. A _Result handler takes
 * the decoded reply and a result code. On a nonzero code it shows a message dialog; otherwise it
 * forwards the reply to the views through Global.SendViewCmd under the ViewCmd of the same name.
 * YiSearchOrderListFromKey32009 is the one request method that sends without checking login first.
 */
namespace velranor.Controller
{
    using System;
    using System.Collections.Generic;
    using velranor.Model;
    using velranor.View;

    /// <summary>
    /// Holds no fields, so nothing a request method sends is remembered here. Each _Result handler
    /// works only from its own arguments and from Global.
    /// </summary>
    internal class OurSourcingCtr : BaseCtr
    {
        /// <summary>
        /// Returns false without sending when Global.UserData.isLogin is false. Otherwise it
        /// returns what SendHttpClient returns, so a false result cannot tell the caller whether
        /// the user was logged out or the send itself failed.
        /// </summary>
        public bool AddBankCard32038(string bankaccount, string bankname)
        {
            // The guard runs before the request object is built, so a logged-out caller causes no
            // request, no dialog and no view command.
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            // Each property name comes from the left of its '='. Renaming a method parameter
            // changes only the right-hand side, so the property names on the request object stay
            // the same.
            object param = new { bankaccount = bankaccount, bankname = bankname };
            // Both trailing arguments are the same literals in every request method of this
            // controller. Changing them here affects only this command.
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.AddBankCard32038, param, 6, "");
        }

        /// <summary>
        /// Three outcomes: a nonzero resultCode shows an error dialog and stops. A zero code with a
        /// non-null reply goes to the views. A zero code with a null reply does nothing at all: no
        /// dialog and no view update.
        /// </summary>
        public void AddBankCard32038_Result(HttpAddBankCard dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                // The message text comes from Global.MsgLang, keyed by the decimal string of the
                // code. For example, resultCode 5 looks up "5". The title carries the command
                // number, so the user can tell which request failed.
                dialog.ShowMessage("Error 32038", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                // The reply is wrapped in a one-element object array. A view handling
                // ViewCmd.AddBankCard32038_Result finds it at index 0 as an HttpAddBankCard.
                Global.SendViewCmd(ViewCmd.AddBankCard32038_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends only the order id. The upload history comes back as an HttpGetUploadHistory in the
        /// matching handler below.
        /// </summary>
        public bool GetUploadHistory32040(long orderid)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.GetUploadHistory32040, param, 6, "");
        }

        /// <summary>
        /// When an error dialog is shown, no view command is sent. A view waiting for
        /// ViewCmd.GetUploadHistory32040_Result therefore hears nothing on failure.
        /// </summary>
        public void GetUploadHistory32040_Result(HttpGetUploadHistory dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32040", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.GetUploadHistory32040_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends the new task with all its fields. The attachment list reference goes into the
        /// request object as passed, so a null or empty list is forwarded without any check here.
        /// </summary>
        public bool JiaAddNewTask32002(string ordername, int ordertype, int pcblayer, int pcbrevision, string orderdesc, int edatype, DateTime expiretime, string connect, List<HttpAttachlist> attachlist)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            // The properties are declared in a different order from the parameters: expiretime and
            // edatype come before orderdesc. Each value is tied to its property name, not its
            // position.
            object param = new { ordername = ordername, ordertype = ordertype, pcblayer = pcblayer, pcbrevision = pcbrevision, expiretime = expiretime, edatype = edatype, orderdesc = orderdesc, connect = connect, attachlist = attachlist };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaAddNewTask32002, param, 6, "");
        }

        /// <summary>
        /// On success the views get an HttpAddTaskInfo under ViewCmd.JiaAddNewTask32002_Result. On
        /// a nonzero code only the "Error 32002" dialog appears.
        /// </summary>
        public void JiaAddNewTask32002_Result(HttpAddTaskInfo dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32002", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaAddNewTask32002_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Takes only the order id. Compare JiaCancelOrder32033, which also sends a reason and a
        /// ratio under a different command.
        /// </summary>
        public bool JiaCancelOrder32007(long orderid)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaCancelOrder32007, param, 6, "");
        }

        /// <summary>
        /// Same three-way outcome as the other handlers. The reply type here is HttpCancelOrder,
        /// unlike the HttpJiaCancelOrder used by 32033.
        /// </summary>
        public void JiaCancelOrder32007_Result(HttpCancelOrder dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32007", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaCancelOrder32007_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends a reason text and a float ratio along with the order id. Nothing here checks the
        /// range of ratio or whether reason is null, so any value is passed on.
        /// </summary>
        public bool JiaCancelOrder32033(long orderid, string reason, float ratio)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid, reason = reason, ratio = ratio };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaCancelOrder32033, param, 6, "");
        }

        /// <summary>
        /// HttpJiaCancelOrder is also the reply type for 32036, 32034 and 32035. Each handler sends
        /// its own ViewCmd, so views tell the four commands apart by that command value, not by the
        /// reply type.
        /// </summary>
        public void JiaCancelOrder32033_Result(HttpJiaCancelOrder dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32033", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaCancelOrder32033_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends only the order id. The reply is read as the shared HttpJiaCancelOrder type.
        /// </summary>
        public bool JiaChangeCancelOrder32036(long orderid)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaChangeCancelOrder32036, param, 6, "");
        }

        /// <summary>
        /// Forwards under ViewCmd.JiaChangeCancelOrder32036_Result, even though the reply type is
        /// the same as 32033's.
        /// </summary>
        public void JiaChangeCancelOrder32036_Result(HttpJiaCancelOrder dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32036", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaChangeCancelOrder32036_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends the order id and a free-text reason. Neither value is validated before sending.
        /// </summary>
        public bool JiaCheckFail32032(long orderid, string reason)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid, reason = reason };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaCheckFail32032, param, 6, "");
        }

        /// <summary>
        /// The error title "Error 32032" and the ViewCmd both follow the command number, matching
        /// the pattern of every other handler.
        /// </summary>
        public void JiaCheckFail32032_Result(HttpJiaCheckFail dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32032", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaCheckFail32032_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// A paged query. pageindex and pagesize are passed unchanged, so whether paging starts at
        /// 0 or 1 depends on the server side, not on anything here. rqsuserid picks whose history
        /// is requested.
        /// </summary>
        public bool JiaCheckYiHistoryReview32024(int pageindex, int pagesize, long rqsuserid)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { pageindex = pageindex, pagesize = pagesize, rqsuserid = rqsuserid };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaCheckYiHistoryReview32024, param, 6, "");
        }

        /// <summary>
        /// A successful reply reaches the views as one HttpJiaCheckYiHistoryReview at index 0 of
        /// the argument array.
        /// </summary>
        public void JiaCheckYiHistoryReview32024_Result(HttpJiaCheckYiHistoryReview dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32024", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaCheckYiHistoryReview32024_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends only the order id to confirm completion.
        /// </summary>
        public bool JiaConfirmOrderCompletion32022(long orderid)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaConfirmOrderCompletion32022, param, 6, "");
        }

        /// <summary>
        /// On a nonzero code, the dialog text is Global.MsgLang's entry for that code. For example,
        /// 12 looks up "12".
        /// </summary>
        public void JiaConfirmOrderCompletion32022_Result(HttpJiaConfirmOrderCompletion dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32022", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaConfirmOrderCompletion32022_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends only the order id for deletion.
        /// </summary>
        public bool JiaDeleteOrder32008(long orderid)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaDeleteOrder32008, param, 6, "");
        }

        /// <summary>
        /// The reply type is HttpDeleteOrder, forwarded under ViewCmd.JiaDeleteOrder32008_Result
        /// only when the code is zero.
        /// </summary>
        public void JiaDeleteOrder32008_Result(HttpDeleteOrder dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32008", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaDeleteOrder32008_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Three star ratings go out as floats with no range check, along with the order id and a
        /// connect text. YiEvaluateJia32025 sends the same five fields under its own command.
        /// </summary>
        public bool JiaEvaluateYi32023(long orderid, float speedstars, float qualitystars, float adaptastars, string connect)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid, speedstars = speedstars, qualitystars = qualitystars, adaptastars = adaptastars, connect = connect };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaEvaluateYi32023, param, 6, "");
        }

        /// <summary>
        /// Same outcome rules. The reply type is HttpJiaEvaluateYi.
        /// </summary>
        public void JiaEvaluateYi32023_Result(HttpJiaEvaluateYi dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32023", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaEvaluateYi32023_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends only the order id. The reply lists applications for that order.
        /// </summary>
        public bool JiaGetApplyTaskList32016(long orderid)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaGetApplyTaskList32016, param, 6, "");
        }

        /// <summary>
        /// Views receive an HttpGetApplyTaskList under ViewCmd.JiaGetApplyTaskList32016_Result.
        /// </summary>
        public void JiaGetApplyTaskList32016_Result(HttpGetApplyTaskList dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32016", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaGetApplyTaskList32016_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends both orderid and ordernumber. Both are always included, even if the caller fills
        /// in only one of them.
        /// </summary>
        public bool JiaGetOrderInformation32012(long orderid, string ordernumber)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid, ordernumber = ordernumber };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaGetOrderInformation32012, param, 6, "");
        }

        /// <summary>
        /// A successful reply is forwarded as HttpGetOrderInformation.
        /// </summary>
        public void JiaGetOrderInformation32012_Result(HttpGetOrderInformation dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32012", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaGetOrderInformation32012_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// A paged keyword query. The keyword string is passed as given, including null or empty.
        /// </summary>
        public bool JiaGetPublishOrderList32004(int pageindex, int pagesize, string keyword)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { pageindex = pageindex, pagesize = pagesize, keyword = keyword };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaGetPublishOrderList32004, param, 6, "");
        }

        /// <summary>
        /// The reply type is HttpPublishOrderTaskList.
        /// </summary>
        public void JiaGetPublishOrderList32004_Result(HttpPublishOrderTaskList dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32004", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaGetPublishOrderList32004_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Takes no arguments. The request still requires a logged-in user.
        /// </summary>
        public bool JiaGetRelateEnterprise32003()
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            // An anonymous object with no properties is sent instead of null.
            object param = new { };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaGetRelateEnterprise32003, param, 6, "");
        }

        /// <summary>
        /// Views receive an HttpListEnterpriseInformation on success.
        /// </summary>
        public void JiaGetRelateEnterprise32003_Result(HttpListEnterpriseInformation dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32003", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaGetRelateEnterprise32003_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Identifies one applicant by rqsuserid within one order by orderid. Both are required
        /// parameters.
        /// </summary>
        public bool JiaGetYiSkillInformation32028(long orderid, long rqsuserid)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid, rqsuserid = rqsuserid };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaGetYiSkillInformation32028, param, 6, "");
        }

        /// <summary>
        /// Reply type is HttpJiaGetYiSkillInformation.
        /// </summary>
        public void JiaGetYiSkillInformation32028_Result(HttpJiaGetYiSkillInformation dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32028", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaGetYiSkillInformation32028_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// ordertype is a string here, whereas JiaAddNewTask32002 sends an int under the same
        /// property name. A single attachment is described by separate attachid, attachurl, md5,
        /// filekey and size fields rather than a list.
        /// </summary>
        public bool JiaModifyOrderInformation32010(long orderid, string ordername, string ordertype, int pcblayer, int pcbrevision, string orderdesc, int attachid, string attachurl, string md5, string filekey, int size, int edatype)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            // Twelve properties, one for each parameter, in the same order as the parameters.
            object param = new { orderid = orderid, ordername = ordername, ordertype = ordertype, pcblayer = pcblayer, pcbrevision = pcbrevision, orderdesc = orderdesc, attachid = attachid, attachurl = attachurl, md5 = md5, filekey = filekey, size = size, edatype = edatype };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaModifyOrderInformation32010, param, 6, "");
        }

        /// <summary>
        /// Reply type is HttpModifyOrderInformation.
        /// </summary>
        public void JiaModifyOrderInformation32010_Result(HttpModifyOrderInformation dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32010", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaModifyOrderInformation32010_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends the order id and a new expiretime. The DateTime is placed in the request object as
        /// given, with no conversion to another time zone here.
        /// </summary>
        public bool JiaModifyOrderTimeout32011(long orderid, DateTime expiretime)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid, expiretime = expiretime };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaModifyOrderTimeout32011, param, 6, "");
        }

        /// <summary>
        /// Reply type is HttpModifyOrderTimeout.
        /// </summary>
        public void JiaModifyOrderTimeout32011_Result(HttpModifyOrderTimeout dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32011", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaModifyOrderTimeout32011_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends only the order id to pay from the account balance.
        /// </summary>
        public bool JiaPayByBalance32031(long orderid)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaPayByBalance32031, param, 6, "");
        }

        /// <summary>
        /// Code 32031001 is checked before the general nonzero branch. It gets a fixed Chinese
        /// message instead of a Global.MsgLang lookup, still in an error-style dialog. For example,
        /// 32031001 takes only the first branch; 7 falls to the second and looks up "7"; 0 with a
        /// reply reaches the view.
        /// </summary>
        public void JiaPayByBalance32031_Result(HttpJiaPayByBalance dic, int resultCode, string keyId)
        {
            if (resultCode == 32031001)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("错误", "余额不足！");
                dialog.ShowDialog();
            }
            else if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32031", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaPayByBalance32031_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends the order id and the companyid of the enterprise that pays.
        /// </summary>
        public bool JiaPayOrderFromEnterprise32005(long orderid, long companyid)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid, companyid = companyid };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaPayOrderFromEnterprise32005, param, 6, "");
        }

        /// <summary>
        /// Reply type is HttpPayOrderFromEnterprise.
        /// </summary>
        public void JiaPayOrderFromEnterprise32005_Result(HttpPayOrderFromEnterprise dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32005", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaPayOrderFromEnterprise32005_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends the order id and persionpaytype as an int, passed without checking which values
        /// are allowed.
        /// </summary>
        public bool JiaPayOrderFromQRCode32006(long orderid, int persionpaytype)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid, persionpaytype = persionpaytype };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaPayOrderFromQRCode32006, param, 6, "");
        }

        /// <summary>
        /// A successful reply reaches the views as HttpPayOrderFromQRCode.
        /// </summary>
        public void JiaPayOrderFromQRCode32006_Result(HttpPayOrderFromQRCode dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32006", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaPayOrderFromQRCode32006_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends the order id and the chosen applicant's rqsuserid.
        /// </summary>
        public bool JiaSelectedYi32017(long orderid, long rqsuserid)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid, rqsuserid = rqsuserid };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaSelectedYi32017, param, 6, "");
        }

        /// <summary>
        /// Reply type is HttpJiaSelectedYi.
        /// </summary>
        public void JiaSelectedYi32017_Result(HttpJiaSelectedYi dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32017", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaSelectedYi32017_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// The attachment list goes out under the name cplattachlist, unlike the attachlist name
        /// used by JiaAddNewTask32002.
        /// </summary>
        public bool JiaUploadAdditionalFile32043(long orderid, List<HttpAttachlist> cplattachlist)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid, cplattachlist = cplattachlist };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.JiaUploadAdditionalFile32043, param, 6, "");
        }

        /// <summary>
        /// Reply type is HttpJiaUploadAdditionalFile.
        /// </summary>
        public void JiaUploadAdditionalFile32043_Result(HttpJiaUploadAdditionalFile dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32043", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.JiaUploadAdditionalFile32043_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// This override of the BaseCtr hook is empty. The controller has no fields to release, and
        /// ClientPort is ignored.
        /// </summary>
        public override void DestroyCtr(int ClientPort)
        {
        }

        /// <summary>
        /// Sends only the card number. The reply carries the looked-up bank name.
        /// </summary>
        public bool QueryBankName32039(string bankaccount)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { bankaccount = bankaccount };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.QueryBankName32039, param, 6, "");
        }

        /// <summary>
        /// Two specific codes, 32039001 and 32038001, are checked before the general nonzero
        /// branch. Both show the same fixed Chinese tip in a Tip_Mesage dialog instead of an error
        /// dialog. Any other nonzero code uses the Global.MsgLang lookup under "Error 32039".
        /// </summary>
        public void QueryBankName32039_Result(HttpQueryBankName dic, int resultCode, string keyId)
        {
            if (resultCode == 32039001)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Tip_Mesage);
                dialog.ShowMessage("提示", "请输入正确的银行卡号");
                dialog.ShowDialog();
            }
            else if (resultCode == 32038001)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Tip_Mesage);
                dialog.ShowMessage("提示", "请输入正确的银行卡号");
                dialog.ShowDialog();
            }
            else if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32039", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.QueryBankName32039_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends the ID card number and the real name.
        /// </summary>
        public bool RealNameAuthentication32037(string idcard, string truename)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { idcard = idcard, truename = truename };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.RealNameAuthentication32037, param, 6, "");
        }

        /// <summary>
        /// Reply type is HttpRealNameAuthentication, which RealNameAuthentication32042_Result also
        /// uses.
        /// </summary>
        public void RealNameAuthentication32037_Result(HttpRealNameAuthentication dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32037", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.RealNameAuthentication32037_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends exactly the same two fields as RealNameAuthentication32037. Only the command
        /// value, the error title and the ViewCmd differ.
        /// </summary>
        public bool RealNameAuthentication32042(string idcard, string truename)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { idcard = idcard, truename = truename };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.RealNameAuthentication32042, param, 6, "");
        }

        /// <summary>
        /// Forwards under ViewCmd.RealNameAuthentication32042_Result, so views can separate it from
        /// 32037 even though the reply type is shared.
        /// </summary>
        public void RealNameAuthentication32042_Result(HttpRealNameAuthentication dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32042", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.RealNameAuthentication32042_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends the two ID card image objects as they are.
        /// </summary>
        public bool SignPlatform32029(IDcardfront idcardface, IDcardback idcardemblem)
        {
            // Login is checked before the two card objects are placed in the request.
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { idcardface = idcardface, idcardemblem = idcardemblem };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.SignPlatform32029, param, 6, "");
        }

        /// <summary>
        /// Reply type is HttpSignPlatform.
        /// </summary>
        public void SignPlatform32029_Result(HttpSignPlatform dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32029", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.SignPlatform32029_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Takes no arguments and sends an empty object, like JiaGetRelateEnterprise32003.
        /// </summary>
        public bool UserChecksAccountBalance32026()
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.UserChecksAccountBalance32026, param, 6, "");
        }

        /// <summary>
        /// A successful reply is forwarded as HttpUserChecksAccountBalance.
        /// </summary>
        public void UserChecksAccountBalance32026_Result(HttpUserChecksAccountBalance dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32026", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.UserChecksAccountBalance32026_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// A paged query filtered by billtype. All three ints are passed unchecked.
        /// </summary>
        public bool UserChecksBillRecord32027(int pageindex, int pagesize, int billtype)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { pageindex = pageindex, pagesize = pagesize, billtype = billtype };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.UserChecksBillRecord32027, param, 6, "");
        }

        /// <summary>
        /// Reply type is HttpUserChecksBillRecord.
        /// </summary>
        public void UserChecksBillRecord32027_Result(HttpUserChecksBillRecord dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32027", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.UserChecksBillRecord32027_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends a file guid and extension. YiUploadTaskFile32020 sends the same two fields under a
        /// different command.
        /// </summary>
        public bool VerifyAndGetTempToken32001(string fileguid, string fileext)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { fileguid = fileguid, fileext = fileext };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.VerifyAndGetTempToken32001, param, 6, "");
        }

        /// <summary>
        /// HttpFileCheckAndGetTokenResult is shared with YiUploadTaskFile32020_Result. The ViewCmd
        /// is what separates the two.
        /// </summary>
        public void VerifyAndGetTempToken32001_Result(HttpFileCheckAndGetTokenResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32001", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.VerifyAndGetTempToken32001_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// The amount is a float and the card number is a string. Neither is checked here, so zero
        /// or negative amounts are sent as given.
        /// </summary>
        public bool Withdrawal32041(float amount, string bankaccount)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { amount = amount, bankaccount = bankaccount };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.Withdrawal32041, param, 6, "");
        }

        /// <summary>
        /// Codes 32041001 and 32041002 each get their own fixed Chinese tip in a Tip_Mesage dialog,
        /// and they are checked before the general branch. For example, 32041002 matches the second
        /// test; 9 reaches the third and looks up "9" under "Error 32041".
        /// </summary>
        public void Withdrawal32041_Result(HttpWithdrawal dic, int resultCode, string keyId)
        {
            if (resultCode == 32041001)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Tip_Mesage);
                dialog.ShowMessage("提示", "签约失败,无法申请提现！");
                dialog.ShowDialog();
            }
            else if (resultCode == 32041002)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Tip_Mesage);
                dialog.ShowMessage("提示", "提现失败,余额不足！");
                dialog.ShowDialog();
            }
            else if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32041", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.Withdrawal32041_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends only the order id to accept the cancellation.
        /// </summary>
        public bool YiAcceptJiaCancelOrder32034(long orderid)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.YiAcceptJiaCancelOrder32034, param, 6, "");
        }

        /// <summary>
        /// Reply is the shared HttpJiaCancelOrder, forwarded under
        /// ViewCmd.YiAcceptJiaCancelOrder32034_Result.
        /// </summary>
        public void YiAcceptJiaCancelOrder32034_Result(HttpJiaCancelOrder dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32034", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.YiAcceptJiaCancelOrder32034_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Applies for an order with skill details and a float orderprice. pcblayer and skilltype
        /// are ints here.
        /// </summary>
        public bool YiApplyTaskForJia32015(long orderid, int skilltype, int pcblayer, string skilldesc, string connect, float orderprice)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid, skilltype = skilltype, pcblayer = pcblayer, skilldesc = skilldesc, connect = connect, orderprice = orderprice };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.YiApplyTaskForJia32015, param, 6, "");
        }

        /// <summary>
        /// Reply type is HttpApplyTaskFor.
        /// </summary>
        public void YiApplyTaskForJia32015_Result(HttpApplyTaskFor dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32015", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.YiApplyTaskForJia32015_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends only the order id to withdraw the application.
        /// </summary>
        public bool YiCancelRequestTask32019(long orderid)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.YiCancelRequestTask32019, param, 6, "");
        }

        /// <summary>
        /// Reply type is HttpYiCancelRequestTask.
        /// </summary>
        public void YiCancelRequestTask32019_Result(HttpYiCancelRequestTask dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32019", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.YiCancelRequestTask32019_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends both rqsid and orderid. The price goes out under the name purprice, not orderprice
        /// as in YiApplyTaskForJia32015.
        /// </summary>
        public bool YiChangeOrderPrice32030(long rqsid, long orderid, int skilltype, int pcblayer, string skilldesc, string connect, float purprice)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { rqsid = rqsid, orderid = orderid, skilltype = skilltype, pcblayer = pcblayer, skilldesc = skilldesc, connect = connect, purprice = purprice };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.YiChangeOrderPrice32030, param, 6, "");
        }

        /// <summary>
        /// Reply type is HttpYiChangeOrderPrice.
        /// </summary>
        public void YiChangeOrderPrice32030_Result(HttpYiChangeOrderPrice dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32030", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.YiChangeOrderPrice32030_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Same five fields as JiaEvaluateYi32023, but sent under the YiEvaluateJia32025 command.
        /// </summary>
        public bool YiEvaluateJia32025(long orderid, float speedstars, float qualitystars, float adaptastars, string connect)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid, speedstars = speedstars, qualitystars = qualitystars, adaptastars = adaptastars, connect = connect };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.YiEvaluateJia32025, param, 6, "");
        }

        /// <summary>
        /// Reply type is HttpYiEvaluateJia.
        /// </summary>
        public void YiEvaluateJia32025_Result(HttpYiEvaluateJia dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32025", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.YiEvaluateJia32025_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// A paged query with no filter beyond the page values.
        /// </summary>
        public bool YiGetOwnRequestList32018(int pageindex, int pagesize)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { pageindex = pageindex, pagesize = pagesize };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.YiGetOwnRequestList32018, param, 6, "");
        }

        /// <summary>
        /// Reply type is HttpYiGetOwnRequestList.
        /// </summary>
        public void YiGetOwnRequestList32018_Result(HttpYiGetOwnRequestList dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32018", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.YiGetOwnRequestList32018_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Takes no arguments and sends an empty object.
        /// </summary>
        public bool YiGetPersonSkill32014()
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.YiGetPersonSkill32014, param, 6, "");
        }

        /// <summary>
        /// Reply type is HttpGetPersonSkill.
        /// </summary>
        public void YiGetPersonSkill32014_Result(HttpGetPersonSkill dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32014", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.YiGetPersonSkill32014_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends only the order id to refuse the cancellation.
        /// </summary>
        public bool YiRefuseJiaCancelOrder32035(long orderid)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.YiRefuseJiaCancelOrder32035, param, 6, "");
        }

        /// <summary>
        /// Reply is the shared HttpJiaCancelOrder, forwarded under
        /// ViewCmd.YiRefuseJiaCancelOrder32035_Result.
        /// </summary>
        public void YiRefuseJiaCancelOrder32035_Result(HttpJiaCancelOrder dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32035", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.YiRefuseJiaCancelOrder32035_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Unlike every other request method here, this one does not check Global.UserData.isLogin.
        /// It always builds and sends the request and returns SendHttpClient's result.
        /// </summary>
        public bool YiSearchOrderListFromKey32009(int pageindex, int pagesize, string keyword)
        {
            object param = new { pageindex = pageindex, pagesize = pagesize, keyword = keyword };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.YiSearchOrderListFromKey32009, param, 6, "");
        }

        /// <summary>
        /// Handled like the others: the error dialog on a nonzero code, the view command on zero
        /// with a non-null HttpSearchOrderListFromKey.
        /// </summary>
        public void YiSearchOrderListFromKey32009_Result(HttpSearchOrderListFromKey dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32009", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.YiSearchOrderListFromKey32009_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// The progress value cpldegress is a double with no range check. The attachment list is
        /// forwarded as passed, including null.
        /// </summary>
        public bool YiUploadOrderProgress32021(long orderid, double cpldegress, List<HttpAttachlist> cplattachlist)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { orderid = orderid, cpldegress = cpldegress, cplattachlist = cplattachlist };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.YiUploadOrderProgress32021, param, 6, "");
        }

        /// <summary>
        /// Reply type is HttpYiUploadOrderProgress.
        /// </summary>
        public void YiUploadOrderProgress32021_Result(HttpYiUploadOrderProgress dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32021", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.YiUploadOrderProgress32021_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// Sends the same fileguid and fileext fields as VerifyAndGetTempToken32001.
        /// </summary>
        public bool YiUploadTaskFile32020(string fileguid, string fileext)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { fileguid = fileguid, fileext = fileext };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.YiUploadTaskFile32020, param, 6, "");
        }

        /// <summary>
        /// Its reply is read as HttpFileCheckAndGetTokenResult, the same type used by the 32001
        /// handler.
        /// </summary>
        public void YiUploadTaskFile32020_Result(HttpFileCheckAndGetTokenResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32020", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.YiUploadTaskFile32020_Result, new object[] { dic });
            }
        }

        /// <summary>
        /// skilltype and pcblayer are longs here, whereas YiApplyTaskForJia32015 and
        /// YiChangeOrderPrice32030 take them as ints.
        /// </summary>
        public bool YiWritePersonSkill32013(long skilltype, long pcblayer, string skilldesc, string connect)
        {
            if (!Global.UserData.isLogin)
            {
                return false;
            }
            object param = new { skilltype = skilltype, pcblayer = pcblayer, skilldesc = skilldesc, connect = connect };
            return Global.SendHttpClient(HttpOutSourcingModuleCmd.YiWritePersonSkill32013, param, 6, "");
        }

        /// <summary>
        /// Reply type is HttpWritePersonSkill, forwarded only when the code is zero and the reply
        /// is non-null.
        /// </summary>
        public void YiWritePersonSkill32013_Result(HttpWritePersonSkill dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog dialog = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                dialog.ShowMessage("Error 32013", Global.MsgLang[resultCode.ToString()]);
                dialog.ShowDialog();
            }
            else if (dic != null)
            {
                Global.SendViewCmd(ViewCmd.YiWritePersonSkill32013_Result, new object[] { dic });
            }
        }
    }
}
