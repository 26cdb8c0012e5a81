/*
 * Dispatches HTTP contact and VIP responses to ContactMgrCtr. Each handler stringifies the raw
 * response, deserializes it with JsonHelper into the command's model, and calls the matching
 * _Result method along with the unchanged resultCode and keyId. Commands from both HttpContactsCmd
 * and HttpVipsCmd are served by this one class and the one controller. No exceptions are caught
 * here, so a null response or a parse failure propagates to the caller.
 */
using velranor.Controller;
using velranor.Model;


namespace velranor.Handler
{
    public class ContactHandle : BaseHandler
    {
        public override void InitHandler()
        {
            // Registration only binds command to method. The payload model and the controller call
            // are decided entirely inside each handler.
            RegisterHandler(HttpContactsCmd.GetContactList20001, GetContactList20001);
            RegisterHandler(HttpContactsCmd.SearchFriend20002, SearchFriend20002);
            RegisterHandler(HttpContactsCmd.AddFriend20003, AddFriend20003);
            RegisterHandler(HttpContactsCmd.NewFriendList20004, NewFriendList20004);
            RegisterHandler(HttpContactsCmd.ModifyFriendMemoname20005, ModifyFriendMemoname20005);
            RegisterHandler(HttpContactsCmd.DeleteFriend20006, DeleteFriend20006);
            RegisterHandler(HttpContactsCmd.AddFriendConfirm20007, AddFriendConfirm20007);
            RegisterHandler(HttpContactsCmd.AddFriendReject20008, AddFriendReject20008);
            RegisterHandler(HttpContactsCmd.ReadNewMessage20010, ReadNewMessage20010);
            RegisterHandler(HttpVipsCmd.GetVipPackage21001, GetVipPackage21001);
            RegisterHandler(HttpVipsCmd.GetUserVipInfo21002, GetUserVipInfo21002);
            RegisterHandler(HttpVipsCmd.GetQRCodeFromVipPackage21003, GetQRCodeFromVipPackage21003);
            RegisterHandler(HttpVipsCmd.GetPaySuccessList21004, GetPaySuccessList21004);
            RegisterHandler(HttpVipsCmd.GetTeamPackage21005, GetTeamPackage21005);
            RegisterHandler(HttpVipsCmd.GetPayQRCodeFromTeamInfo21006, GetPayQRCodeFromTeamInfo21006);
        }

        private void GetContactList20001(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpContactDataListInfo>(o.ToString());
            Global.GetCtr<ContactMgrCtr>().GetContactList20001_Result(cData, resultCode, keyId);
        }

        private void SearchFriend20002(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpSearchContactInfo>(o.ToString());
            Global.GetCtr<ContactMgrCtr>().SearchFriend20002_Result(cData, resultCode, keyId);
        }

        private void AddFriend20003(object o, int resultCode, string keyId)
        {
            // AddFriend, memo rename, delete, confirm, reject and read-message all parse into
            // HttpAddFriendResultInfo. That makes six contact commands sharing one response model.
            var cData = JsonHelper.FromJSON<HttpAddFriendResultInfo>(o.ToString());
            Global.GetCtr<ContactMgrCtr>().AddFriend20003_Result(cData, resultCode, keyId);
        }

        private void NewFriendList20004(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpNewFriendResultInfo>(o.ToString());
            Global.GetCtr<ContactMgrCtr>().NewFriendList20004_Result(cData, resultCode, keyId);
        }

        private void ModifyFriendMemoname20005(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpAddFriendResultInfo>(o.ToString());
            Global.GetCtr<ContactMgrCtr>().ModifyFriendMemoname20005_Result(cData, resultCode, keyId);
        }

        private void DeleteFriend20006(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpAddFriendResultInfo>(o.ToString());
            Global.GetCtr<ContactMgrCtr>().DeleteFriend20006_Result(cData, resultCode, keyId);
        }

        private void AddFriendConfirm20007(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpAddFriendResultInfo>(o.ToString());
            Global.GetCtr<ContactMgrCtr>().AddFriendConfirm20007_Result(cData, resultCode, keyId);
        }

        private void AddFriendReject20008(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpAddFriendResultInfo>(o.ToString());
            Global.GetCtr<ContactMgrCtr>().AddFriendReject20008_Result(cData, resultCode, keyId);
        }

        private void ReadNewMessage20010(object o, int resultCode, string keyId)
        {
            // Marking new messages read returns the same HttpAddFriendResultInfo shape as the
            // friend operations.
            var cData = JsonHelper.FromJSON<HttpAddFriendResultInfo>(o.ToString());
            Global.GetCtr<ContactMgrCtr>().ReadNewMessage20010_Result(cData, resultCode, keyId);
        }

        /// <summary>
        /// Unlike the other handlers, this one forwards only cData.list, not the parsed object. A
        /// payload that deserializes to null therefore throws here before the controller is
        /// reached.
        /// </summary>
        private void GetVipPackage21001(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpVipPackageList>(o.ToString());
            // Sends the package list alone, so the controller never sees other fields of
            // HttpVipPackageList.
            Global.GetCtr<ContactMgrCtr>().GetVipPackage21001_Result(cData.list, resultCode, keyId);
        }

        private void GetUserVipInfo21002(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpUserVipInfo>(o.ToString());
            // The user's VIP status parses into HttpUserVipInfo.
            Global.GetCtr<ContactMgrCtr>().GetUserVipInfo21002_Result(cData, resultCode, keyId);
        }

        private void GetQRCodeFromVipPackage21003(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpQRCodeFromVipPack>(o.ToString());
            // The VIP package QR code and the team pay QR code of GetPayQRCodeFromTeamInfo21006
            // share the HttpQRCodeFromVipPack model.
            Global.GetCtr<ContactMgrCtr>().GetQRCodeFromVipPackage21003_Result(cData, resultCode, keyId);
        }

        private void GetPaySuccessList21004(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpPayOrderList>(o.ToString());
            // Successful payments parse into HttpPayOrderList.
            Global.GetCtr<ContactMgrCtr>().GetPaySuccessList21004_Result(cData, resultCode, keyId);
        }

        /// <summary>
        /// Parses the same HttpVipPackageList type as GetVipPackage21001, but passes the whole
        /// object to the controller rather than its list.
        /// </summary>
        private void GetTeamPackage21005(object o, int resultCode, string keyId)
        {
            var cData = JsonHelper.FromJSON<HttpVipPackageList>(o.ToString());
            Global.GetCtr<ContactMgrCtr>().GetTeamPackage21005_Result(cData, resultCode, keyId);
        }

        private void GetPayQRCodeFromTeamInfo21006(object o, int resultCode, string keyId)
        {
            // The team pay QR code reuses HttpQRCodeFromVipPack.
            var cData = JsonHelper.FromJSON<HttpQRCodeFromVipPack>(o.ToString());
            Global.GetCtr<ContactMgrCtr>().GetPayQRCodeFromTeamInfo21006_Result(cData, resultCode, keyId);
        }
    }
}
