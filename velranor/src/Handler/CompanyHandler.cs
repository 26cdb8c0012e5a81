/*
 * Routes HTTP company-management responses to CompanyMgrCtr. Each handler converts the raw
 * response object to its string form and deserializes it with JsonHelper into the model for that
 * command. It then calls the matching _Result method on the shared CompanyMgrCtr, passing
 * resultCode and keyId through unchanged. Nothing here validates or catches anything. A null
 * response object throws on ToString, and any parse exception propagates to whatever invoked the
 * handler.
 */
using velranor.Controller;
using velranor.Model;

namespace velranor.Handler
{
    class CompanyHandler : BaseHandler
    {
        public override void InitHandler()
        {
            // Every handler registered here has the signature (object, int resultCode, string
            // keyId). Each command maps to exactly one method, which in turn calls exactly one
            // CompanyMgrCtr method of the same name plus _Result.
            RegisterHandler(HttpCompanyCmd.GetCompanyFriendList14105, GetCompanyFriendList14105);
            RegisterHandler(HttpCompanyCmd.GetApplyJoinRequest14106, GetApplyJoinRequest14106);
            RegisterHandler(HttpCompanyCmd.ModifyCompanyFriendRemarkName14107, ModifyCompanyFriendRemarkName14107);
            RegisterHandler(HttpCompanyCmd.DeleteCompanyFriend14108, DeleteCompanyFriend14108);
            RegisterHandler(HttpCompanyCmd.AdminAgreeJoinRequest14109, AdminAgreeJoinRequest14109);
            RegisterHandler(HttpCompanyCmd.AdminRejectJoinRequest14110, AdminRejectJoinRequest14110);
            RegisterHandler(HttpCompanyCmd.GetCompanyList14104, GetCompanyList14104);
            RegisterHandler(HttpCompanyCmd.SearchCompany14111, SearchCompany14111);
            RegisterHandler(HttpCompanyCmd.GetPreOrderGoodsInfo14112, GetPreOrderGoodsInfo14112);
            RegisterHandler(HttpCompanyCmd.PackagePurchasePreOrder14113, PackagePurchasePreOrder14113);
            RegisterHandler(HttpCompanyCmd.PackagePurchaseRefreshQRCode14114, PackagePurchaseRefreshQRCode14114);
            RegisterHandler(HttpCompanyCmd.WriteWaterBill14115, WriteWaterBill14115);
            RegisterHandler(HttpCompanyCmd.GetUnpaidPackageOrderList14116, GetUnpaidPackageOrderList14116);
            RegisterHandler(HttpCompanyCmd.AddCompanyFriendInfo14117, AddCompanyFriendInfo14117);
            RegisterHandler(HttpCompanyCmd.AdminChangeCompanyAdmin14118, AdminChangeCompanyAdmin14118);
            RegisterHandler(HttpCompanyCmd.AdminDismissCompany14119, AdminDismissCompany14119);
            RegisterHandler(HttpCompanyCmd.ExitCompany14120, ExitCompany14120);
            RegisterHandler(HttpCompanyCmd.SetDefaultCompany14121, SetDefaultCompany14121);
            RegisterHandler(HttpCompanyCmd.InviteCompanyEmploy14122, InviteCompanyEmploy14122);
            RegisterHandler(HttpCompanyCmd.GetPrintOrderInfo14123, GetPrintOrderInfo14123);
        }

        /// <summary>
        /// Parses the friend list into HttpCompanyFriendListInfo; the controller gets the parsed
        /// object even when resultCode signals a failure.
        /// </summary>
        private void GetCompanyFriendList14105(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpCompanyFriendListInfo>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().GetCompanyFriendList14105_Result(cData, resultCode, keyId);
        }

        /// <summary>
        /// The join-request list parses as HttpJoinCompanyRequestList before forwarding.
        /// </summary>
        private void GetApplyJoinRequest14106(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpJoinCompanyRequestList>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().GetApplyJoinRequest14106_Result(cData, resultCode, keyId);
        }

        /// <summary>
        /// Uses the shared HttpPcbDingResult type, which eleven of the twenty commands here parse
        /// into; only the list and order commands have their own models.
        /// </summary>
        private void ModifyCompanyFriendRemarkName14107(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().ModifyCompanyFriendRemarkName14107_Result(cData, resultCode, keyId);
        }

        /// <summary>
        /// Deleting a company friend returns the generic HttpPcbDingResult shape.
        /// </summary>
        private void DeleteCompanyFriend14108(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().DeleteCompanyFriend14108_Result(cData, resultCode, keyId);
        }

        /// <summary>
        /// The admin approval and the rejection below share HttpPcbDingResult and differ only in
        /// the controller method called.
        /// </summary>
        private void AdminAgreeJoinRequest14109(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().AdminAgreeJoinRequest14109_Result(cData, resultCode, keyId);
        }

        /// <summary>
        /// Written with the namespace-qualified Model.HttpCompanyDataListInfo; it resolves to the
        /// same velranor.Model type the using directive brings in.
        /// </summary>
        private void GetCompanyList14104(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<Model.HttpCompanyDataListInfo>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().GetCompanyList14104_Result(cData, resultCode, keyId);
        }

        /// <summary>
        /// Rejection result, parsed like the approval in AdminAgreeJoinRequest14109.
        /// </summary>
        private void AdminRejectJoinRequest14110(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().AdminRejectJoinRequest14110_Result(cData, resultCode, keyId);
        }

        /// <summary>
        /// Search results parse into HttpSearchCompanyDataList, a separate type from the full
        /// company list of GetCompanyList14104.
        /// </summary>
        private void SearchCompany14111(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpSearchCompanyDataList>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().SearchCompany14111_Result(cData, resultCode, keyId);
        }

        /// <summary>
        /// Goods information for the pre-order step parses as HttpPrePayGoodInfo.
        /// </summary>
        private void GetPreOrderGoodsInfo14112(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpPrePayGoodInfo>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().GetPreOrderGoodsInfo14112_Result(cData, resultCode, keyId);
        }

        /// <summary>
        /// The package pre-order response becomes HttpCompanyOrderInfo.
        /// </summary>
        private void PackagePurchasePreOrder14113(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpCompanyOrderInfo>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().PackagePurchasePreOrder14113_Result(cData, resultCode, keyId);
        }

        /// <summary>
        /// A refreshed QR code arrives as HttpCompanyUnpaidOrderQRCode, the same model family as
        /// the unpaid order list in GetUnpaidPackageOrderList14116.
        /// </summary>
        private void PackagePurchaseRefreshQRCode14114(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpCompanyUnpaidOrderQRCode>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().PackagePurchaseRefreshQRCode14114_Result(cData, resultCode, keyId);
        }

        /// <summary>
        /// Writing a water bill returns only the generic HttpPcbDingResult.
        /// </summary>
        private void WriteWaterBill14115(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().WriteWaterBill14115_Result(cData, resultCode, keyId);
        }

        /// <summary>
        /// Parses the unpaid package orders into HttpCompanyUnpaidPackageOrderList.
        /// </summary>
        private void GetUnpaidPackageOrderList14116(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpCompanyUnpaidPackageOrderList>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().GetUnpaidPackageOrderList14116_Result(cData, resultCode, keyId);
        }

        /// <summary>
        /// Adding company friend info returns the generic result shape.
        /// </summary>
        private void AddCompanyFriendInfo14117(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().AddCompanyFriendInfo14117_Result(cData, resultCode, keyId);
        }

        /// <summary>
        /// The admin transfer, dismissal, exit and default-company commands below all parse into
        /// HttpPcbDingResult.
        /// </summary>
        private void AdminChangeCompanyAdmin14118(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().AdminChangeCompanyAdmin14118_Result(cData, resultCode, keyId);
        }

        private void AdminDismissCompany14119(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().AdminDismissCompany14119_Result(cData, resultCode, keyId);
        }

        private void ExitCompany14120(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().ExitCompany14120_Result(cData, resultCode, keyId);
        }

        private void SetDefaultCompany14121(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().SetDefaultCompany14121_Result(cData, resultCode, keyId);
        }
        /// <summary>
        /// Employee invitations also return HttpPcbDingResult.
        /// </summary>
        private void InviteCompanyEmploy14122(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().InviteCompanyEmploy14122_Result(cData, resultCode, keyId);
        }
        /// <summary>
        /// Print order details parse into HttpPrintOrderInfoList.
        /// </summary>
        private void GetPrintOrderInfo14123(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpPrintOrderInfoList>(o.ToString());
            Global.GetCtr<CompanyMgrCtr>().GetPrintOrderInfo14123_Result(cData, resultCode, keyId);
        }
    }
}
