/*
 * Turns each BOM reply into a typed model and hands it to the BomMgrCtr returned by Global.GetCtr,
 * keeping no state of its own. InitHandler has to run before replies can reach these methods: it
 * binds cloud commands through RegisterHttp and plug-in messages through RegisterClient, each
 * under its enum member's name. Cloud replies arrive as (text, result code, keyId) and are parsed
 * from o.ToString(). Plug-in messages arrive wrapped in a ResultModel; its Data is unwrapped and
 * only the sender's Port goes on to the controller.
 */
using System.Collections.Generic;
using velranor.Controller;
using velranor.Model;
using velranor.Servers;

namespace velranor.Handler
{
    /// <summary>
    /// Routes the BOM replies of the cloud and of the EDA plug-ins to BomMgrCtr.
    /// </summary>
    class BomMgrHandler : BaseHandler
    {
        /// <summary>
        /// Each route is keyed by cmd.ToString(), the enum member's name, so
        /// HttpBaseCmd.GetBomPageList10008 is registered as "GetBomPageList10008". The enum's type
        /// and numeric value play no part, so renaming a member changes the key it is registered
        /// under.
        /// </summary>
        public override void InitHandler()
        {
            // The first five commands come from HttpBaseCmd and the remaining cloud ones from
            // HttpBomCmd, but all of them feed the same BomMgrCtr.
            RegisterHandler(HttpBaseCmd.GetBomPageList10008, GetBomPageList10008);
            RegisterHandler(HttpBaseCmd.ChangeBomPageInfo10007, ChangeBomPageInfo10007);
            RegisterHandler(HttpBaseCmd.DelBomPage10009, DelBomPage10009);
            RegisterHandler(HttpBaseCmd.GetBomPageDataList10010, GetBomPageDataList10010);
            RegisterHandler(HttpBaseCmd.ChangeBomPageDataList10011, ChangeBomPageDataList10011);
            RegisterHandler(HttpBomCmd.GetUserBomList12004, GetUserBomList12004);
            RegisterHandler(HttpBomCmd.GetBomMemberInfo12005, GetBomMemberInfo12005);
            RegisterHandler(HttpBomCmd.DeleteMemberInfo12006, DeleteMemberInfo12006);
            RegisterHandler(HttpBomCmd.AddMemberInfo12007, AddMemberInfo12007);
            RegisterHandler(HttpBomCmd.ChangeUpdatePermission12008, ChangeUpdatePermission12008);
            RegisterHandler(HttpBomCmd.RegainUpdatePermission12009, RegainUpdatePermission12009);
            RegisterHandler(HttpBomCmd.CheckIsPermissionAndGetToken12010, CheckIsPermissionAndGetToken12010);
            RegisterHandler(HttpBomCmd.GetNewestVersionFileInfo12011, GetNewestVersionFileInfo12011);
            RegisterHandler(HttpBomCmd.UploadFileInfo12012, UploadFileInfo12012);
            RegisterHandler(HttpBomCmd.MemberExitProject12013, MemberExitProject12013);
            RegisterHandler(HttpBomCmd.GetBomList12014, GetBomList12014);
            RegisterHandler(HttpBomCmd.AddBomBaseInfo12015, AddBomBaseInfo12015);
            RegisterHandler(HttpBomCmd.ModifyBomName12016, ModifyBomName12016);
            RegisterHandler(HttpBomCmd.DeleteBom12017, DeleteBom12017);
            RegisterHandler(HttpBomCmd.AddBomPart12018, AddBomPart12018);
            RegisterHandler(HttpBomCmd.UpdateBomPart12019, UpdateBomPart12019);
            RegisterHandler(HttpBomCmd.GetBomPartInfo12020, GetBomPartInfo12020);
            // From here on the routes use the Client overload, so their methods get the sending
            // Client instead of a result code and keyId.
            RegisterHandler(EDAClientHandlerCmd.GenerateBOM_EndResult, GenerateBOM_EndResult);
            RegisterHandler(EDAClientHandlerCmd.GetPartPropertyList_EndResult, GetPartPropertyList_EndResult);
            RegisterHandler(EDAClientHandlerCmd.AddToBomResult, AddToBomResult);
            RegisterHandler(EDAClientHandlerCmd.RemoveFromBomResult, RemoveFromBomResult);
        }

        /// <summary>
        /// Passes neither resultCode nor keyId, so the controller gets only the parsed page list
        /// and cannot tell a failed reply from a successful one by its code.
        /// </summary>
        void GetBomPageList10008(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().GetBomPageList10008_Result(JsonHelper.FromJSON<BomPageListInfo>(o.ToString()));
        }

        /// <summary>
        /// Passes resultCode but not keyId, as DelBomPage10009 does too; from 10010 on, every cloud
        /// route passes both.
        /// </summary>
        void ChangeBomPageInfo10007(object o, int resultCode, string keyId)
        {
            // o.ToString() is evaluated first, so a null o throws here before the controller is
            // called; the same holds for every route in this class.
            Global.GetCtr<BomMgrCtr>().ChangeBomPageInfo10007_Result(JsonHelper.FromJSON<AddBomPageInfo>(o.ToString()), resultCode);
        }

        void DelBomPage10009(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().DelBomPage10009_Result(JsonHelper.FromJSON<BomPageInfo>(o.ToString()), resultCode);
        }

        void GetBomPageDataList10010(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().GetBomPageDataList10010_Result(JsonHelper.FromJSON<HttpBomDataListInfo>(o.ToString()), resultCode, keyId);
        }

        void ChangeBomPageDataList10011(object o, int resultCode, string keyId)
        {
            // The body is read as a flat map of string keys to string values rather than as a
            // model type.
            Global.GetCtr<BomMgrCtr>().ChangeBomPageDataList10011_Result(JsonHelper.FromJSON<Dictionary<string, string>>(o.ToString()), resultCode, keyId);
        }

        void GetUserBomList12004(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().GetUserBomList12004_Result(JsonHelper.FromJSON<HttpBomFileListInfoResult>(o.ToString()), resultCode, keyId);
        }

        void GetBomMemberInfo12005(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().GetBomMemberInfo12005_Result(JsonHelper.FromJSON<HttpPcbMemberListInfoResult>(o.ToString()), resultCode, keyId);
        }

        void DeleteMemberInfo12006(object o, int resultCode, string keyId)
        {
            // DeleteMemberInfo12006 through RegainUpdatePermission12009, MemberExitProject12013,
            // and 12016 through 12019 all parse the same HttpPcbDingResult, so a change to that
            // type affects all nine routes.
            Global.GetCtr<BomMgrCtr>().DeleteMemberInfo12006_Result(JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString()), resultCode, keyId);
        }

        void AddMemberInfo12007(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().AddMemberInfo12007_Result(JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString()), resultCode, keyId);
        }

        void ChangeUpdatePermission12008(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().ChangeUpdatePermission12008_Result(JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString()), resultCode, keyId);
        }

        void RegainUpdatePermission12009(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().RegainUpdatePermission12009_Result(JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString()), resultCode, keyId);
        }

        void CheckIsPermissionAndGetToken12010(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().CheckIsPermissionAndGetToken12010_Result(JsonHelper.FromJSON<HttpFileCheckAndGetTokenResult>(o.ToString()), resultCode, keyId);
        }

        void GetNewestVersionFileInfo12011(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().GetNewestVersionFileInfo12011_Result(JsonHelper.FromJSON<HttpNewestDsnFileInfoResult>(o.ToString()), resultCode, keyId);
        }

        void UploadFileInfo12012(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().UploadFileInfo12012_Result(JsonHelper.FromJSON<HttpUploadFileVersionInfo>(o.ToString()), resultCode, keyId);
        }

        void MemberExitProject12013(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().MemberExitProject12013_Result(JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString()), resultCode, keyId);
        }

        void GetBomList12014(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().GetBomList12014_Result(JsonHelper.FromJSON<HttpBomListResult>(o.ToString()), resultCode, keyId);
        }

        void AddBomBaseInfo12015(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().AddBomBaseInfo12015_Result(JsonHelper.FromJSON<HttpAddBomInfoResult>(o.ToString()), resultCode, keyId);
        }

        void ModifyBomName12016(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().ModifyBomName12016_Result(JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString()), resultCode, keyId);
        }

        void DeleteBom12017(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().DeleteBom12017_Result(JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString()), resultCode, keyId);
        }

        void AddBomPart12018(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().AddBomPart12018_Result(JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString()), resultCode, keyId);
        }

        void UpdateBomPart12019(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().UpdateBomPart12019_Result(JsonHelper.FromJSON<HttpPcbDingResult>(o.ToString()), resultCode, keyId);
        }

        void GetBomPartInfo12020(object o, int resultCode, string keyId)
        {
            Global.GetCtr<BomMgrCtr>().GetBomPartInfo12020_Result(JsonHelper.FromJSON<HttpBomPartListInfoResult>(o.ToString()), resultCode, keyId);
        }

        /// <summary>
        /// Only the ResultModel's Data and client.Port go on; the rest of the wrapper and the
        /// Client object itself stay here.
        /// </summary>
        void GenerateBOM_EndResult(object o, Client client)
        {
            Global.GetCtr<BomMgrCtr>().GenerateBom_Result(JsonHelper.FromJSON<ResultModel<GenerateBOM_EndResult>>(o.ToString()).Data, client.Port);
        }

        /// <summary>
        /// The route key is the enum member's name, so neither this method's name nor the
        /// controller's (which drops the _End part) plays any part in routing.
        /// </summary>
        void GetPartPropertyList_EndResult(object o, Client client)
        {
            Global.GetCtr<BomMgrCtr>().GetPartPropertyList_Result(JsonHelper.FromJSON<ResultModel<GetPartPropertyList_EndResult>>(o.ToString()).Data, client.Port);
        }

        /// <summary>
        /// AddToBomResult and RemoveFromBomResult both parse a list of GenerateBOM_Result_Item and
        /// differ only in the controller method they call.
        /// </summary>
        void AddToBomResult(object o, Client client)
        {
            Global.GetCtr<BomMgrCtr>().AddToBomResult(JsonHelper.FromJSON<ResultModel<List<GenerateBOM_Result_Item>>>(o.ToString()).Data, client.Port);
        }

        void RemoveFromBomResult(object o, Client client)
        {
            Global.GetCtr<BomMgrCtr>().RemoveFromBomResult(JsonHelper.FromJSON<ResultModel<List<GenerateBOM_Result_Item>>>(o.ToString()).Data, client.Port);
        }
    }
}
