/*
 * Names every command the program passes: view commands from controllers to windows, actions of
 * the old and new cloud APIs, and messages to and from EDA plug-ins. Global turns the old-API
 * families into requests by looking up the enum's type in its services table to pick the service,
 * and it sends the member's name as the action. New-API names are appended to a path, and plug-in
 * commands travel as the member's name in the Command field of SendModel or ResultModel. For all
 * of these the spelling, digits and case of a member are part of what goes out, so renaming one
 * changes the request.
 */
namespace velranor
{
    /// <summary>
    /// What a controller tells the views; a view listens for the ones it shows.
    /// </summary>
    public enum ViewCmd
    {
        /// <summary>
        /// Global.AddViewListen files a view's callback under one of these values, and SendViewCmd
        /// calls each listener whose view is not disposed, through BeginInvoke when the view has a
        /// handle and the caller is on another thread. A value nobody listens for is dropped
        /// without error. Members take values from 0 in declaration order, so inserting one shifts
        /// every later value. Many _Result names repeat the name and digits of the old-API request
        /// they follow, such as GetServerParam10002_Result.
        /// </summary>
        AddBankCard32038_Result,
        AddBomBaseInfo12015_Result,
        AddBomItem,
        AddCompanyFriendInfo14117_Result,
        AddFriend20003t_Result,
        AddFriendConfirm20007_Result,
        AddFriendReject20008_Result,
        AddLibraryPart14207_Result,
        AddMemberInfo12007_Result,
        AdminAgreeJoinRequest14109_Result,
        AdminChangeCompanyAdmin14118_Result,
        AdminDismissCompany14119_Result,
        AutoDealwith_GridView_Node_Update,
        BalanceToPay14008_Result,
        ChangeBomPageDataList10011_Result,
        ChangeGroupMemberInfo,
        ChangePCBEditerData,
        CheckIsPermissionAndGetToken12010_Result,
        ComLibPage_AddTeamMemberResult,
        ComLibPage_CreateTeamResult,
        ComLibPage_DestroyTeamResult,
        ComLibPage_GetMembersInfoResult,
        ComLibPage_GetMyTeam,
        ComLibPage_MemberLeaveTeamResult,
        ComLibPage_RemoveTeamMemberResult,
        ComLibPage_TeamMemberQuotaResult,
        ConfirmJson_Result,
        CreateComLibPart_Result,
        CreateIssuePins_Result,
        DeleteComLibPart_Result,
        DeleteCompanyFriend14108_Result,
        DeleteFriend20006_Result,
        DeleteGroupMember12006_Result,
        DeleteIssuePins_Result,
        DeleteLibrary31003_Result,
        DeleteLibraryClass14204_Result,
        DownloadComLibPart_MainformResult,
        DownloadComLibPart_Result,
        DownloadJson_Result,
        FieldNameInfo_Init,
        /// <summary>
        /// FileCtr.Front sends this with the design now in front, a FileStatus or null when none is
        /// open. It sends it only when the port or the file name differs from the one in front
        /// before.
        /// </summary>
        FileStatus_Change,
        ForgetPW_ShowError,
        GenerateBom_List_Bind,
        GetActiveProPages_EndResult,
        GetApplyJoinRequest14106_Result,
        GetBomList12014_Result,
        GetBomPartInfo12020_Result,
        GetBuyedResource14003_Result,
        GetCompanyList14104_Result,
        GetCompanyFriendList14105_Result,
        GetComponentTypesList_Result,
        GetComponents_Result,
        GetDsnAllPackageInfo_EndResult,
        GetIssuePins_Result,
        GetJumpWebPage14009_Result,
        GetLibraryClassList14205_Result,
        GetLibraryPartList14211_Result,
        GetLibraryPartList_Result,
        GetLibraryToken14206_Result,
        GetMarketModuleData_EndResult,
        GetMarketResouce14004_Result,
        GetNewestVersionFileInfo12011_2,
        GetNewestVersionFileInfo12011_Result,
        GetOlbAllPackageInfo_EndResult,
        GetOlbObjectPackageInfo_EndResult,
        GetPayQRCodeFromTeamInfo21006_Result,
        GetPersonalLibrary31004_Result,
        GetPreOrderGoodsInfo14112_Result,
        GetPriceFromID14007_Result,
        GetPrintOrderInfo14123_Result,
        GetPublicLibrary31005_Result,
        GetQRCodeFromVipPackage21003_Result,
        GetServerParam10002_Result,
        GetTeamLibraryPart_Result,
        GetTeamPackage21005_Result,
        GetTempToken14001_Result,
        GetUnpaidPackageOrderList14116_Result,
        GetUploadFileUrl_Result,
        GetUploadHistory32040_Result,
        GetUploadResource14005_Result,
        GetUploadTempToken13002_Result,
        GetUserBomList12004_Result,
        GetUserInfo_Result,
        GetUserVipInfo21002_Result,
        GetVipPackage21001_Result,
        InitLibrary_Result,
        InitShareCom_Result,
        InviteCompanyEmploy14122_Result,
        JiaAddNewTask32002_Result,
        JiaCancelOrder32007_Result,
        JiaCancelOrder32033_Result,
        JiaChangeCancelOrder32036_Result,
        JiaCheckFail32032_Result,
        JiaCheckYiHistoryReview32024_Result,
        JiaConfirmOrderCompletion32022_Result,
        JiaDeleteOrder32008_Result,
        JiaEvaluateYi32023_Result,
        JiaGetApplyTaskList32016_Result,
        JiaGetOrderInformation32012_Result,
        JiaGetPublishOrderList32004_Result,
        JiaGetRelateEnterprise32003_Result,
        JiaGetYiSkillInformation32028_Result,
        JiaModifyOrderInformation32010_Result,
        JiaModifyOrderTimeout32011_Result,
        JiaPayByBalance32031_Result,
        JiaPayOrderFromEnterprise32005_Result,
        JiaPayOrderFromQRCode32006_Result,
        JiaSelectedYi32017_Result,
        JiaUploadAdditionalFile32043_Result,
        ListIssuePins_Result,
        ListMyShareCom_Result,
        Lock_Control,
        Login_ChangePassWord,
        Login_Exit,
        Login_Update,
        Message_PermissionChange,
        ModifyCompanyFriendRemarkName14107_Result,
        ModifyFriendMemoname20005_Result,
        ModifyLibraryPart14213_Result,
        NewFriendList20004_Result,
        OneKeyCheckItem_Complete,
        OneKeyCheckItem_GridView_Node_Add,
        OneKeyCheckItem_GridView_Root_Add,
        PackagePurchasePreOrder14113_Result,
        PackagePurchaseRefreshQRCode14114_Result,
        PresignJson_Result,
        QueryBankName32039_Result,
        QueryLibraryPart_Result,
        RealNameAuthentication32037_Result,
        RealNameAuthentication32042_Result,
        RefreshContact20001,
        RegisterWithWx,
        Register_IsAvailabAccount,
        Register_IsAvailabNickname,
        Register_Result,
        RemoveBomItem,
        SearchCompany14111_Result,
        SearchContact20002_Result,
        SearchLibraryPart14212_Result,
        SelectModule_EndResult,
        SetPlacePortOrOffpageResult,
        ShowMainView,
        SignPlatform32029_Result,
        SwitchStickOrNotStick,
        UpdateComLibPart_Result,
        UpdateIssuePins_Result,
        UploadFileConfirm_Result,
        UploadResource14002_Result,
        UploadResourceFile31002_Result,
        Upload_Faceicon,
        UserChecksAccountBalance32026_Result,
        UserChecksBillRecord32027_Result,
        VerifyAndGetTempToken31001_Result,
        VerifyAndGetTempToken32001_Result,
        Withdrawal32041_Result,
        WriteWaterBill14115_Result,
        WxGetCode,
        YiAcceptJiaCancelOrder32034_Result,
        YiApplyTaskForJia32015_Result,
        YiCancelRequestTask32019_Result,
        YiChangeOrderPrice32030_Result,
        YiEvaluateJia32025_Result,
        YiGetOwnRequestList32018_Result,
        YiGetPersonSkill32014_Result,
        YiRefuseJiaCancelOrder32035_Result,
        YiSearchOrderListFromKey32009_Result,
        YiUploadOrderProgress32021_Result,
        YiUploadTaskFile32020_Result,
        YiWritePersonSkill32013_Result
    }

    /// <summary>
    /// Old-API actions of the base service.
    /// </summary>
    public enum HttpBaseCmd
    {
        /// <summary>
        /// Global sends these to the apibase service with the name as the action. SendGetHttpClient
        /// instead turns the data object's property names and escaped values into a query joined by
        /// "&amp;". Global.UpdateProgram reaches the same service's address with an action not
        /// listed here.
        /// </summary>
        GetSeverTime10001,
        GetServerParam10002,
        ChangeBomPageInfo10007,
        GetBomPageList10008,
        DelBomPage10009,
        GetBomPageDataList10010,
        ChangeBomPageDataList10011
    }

    /// <summary>
    /// Old-API actions of the account service.
    /// </summary>
    public enum HttpAccountCmd
    {
        /// <summary>
        /// Sent to the apiaccount service; these names carry no digits and go out as written.
        /// </summary>
        Cancel,
        ChangePassWord,
        CheckVerifyCode,
        GetUserInfo,
        IsAvailabAccount,
        IsAvailabNickname,
        Login,
        Register,
        RegisterWithWx,
        ResetPassword,
        SendVerifyCode,
        UploadFaceicon,
        WxWebGetCode
    }

    /// <summary>
    /// New-API account actions, sent under "api/".
    /// </summary>
    public enum NewHttpsAccountCmd
    {
        /// <summary>
        /// This family is absent from Global's services table, so passing it to SendHttpClient
        /// would throw KeyNotFoundException. SendNewHttpsClient and GetNewHttpsClient append the
        /// name to the path they are given, and the lowercase spelling stays in the address.
        /// </summary>
        login,
        wxlogin
    }

    /// <summary>
    /// New-API actions; each name is the last part of its address.
    /// </summary>
    public enum NewHttpsCommand
    {
        /// <summary>
        /// Like NewHttpsAccountCmd, these go only through the new-API methods and keep their case
        /// in the address. Pairs such as confirm and confirmJson, download and downloadJson, or
        /// presign and presignJson differ only by the suffix, and each is its own address.
        /// </summary>
        addMember,
        componentTypes,
        confirm,
        confirmJson,
        createCom,
        createIssuePins,
        createTeam,
        deleteCom,
        deleteIssuePins,
        deleteShareCom,
        destroyTeam,
        download,
        downloadJson,
        getComponents,
        getComponentsByType,
        getIssuePins,
        getLibrary,
        getMembersInfo,
        getMyTeam,
        initLibrary,
        initShareCom,
        leave,
        listIssuePins,
        listMyShareCom,
        presign,
        presignJson,
        quota,
        removeMember,
        updateCom,
        updateIssuePins
    }

    /// <summary>
    /// Old-API actions of the common service.
    /// </summary>
    public enum HttpCommonCmd
    {
        /// <summary>
        /// Sent to the apicommon service; this single member is the only action that family offers
        /// here.
        /// </summary>
        GetUploadTempToken13002
    }

    /// <summary>
    /// Old-API actions of the BOM service.
    /// </summary>
    public enum HttpBomCmd
    {
        /// <summary>
        /// Sent to the apibom service.
        /// </summary>
        GetUserBomList12004,
        GetBomMemberInfo12005,
        DeleteMemberInfo12006,
        AddMemberInfo12007,
        ChangeUpdatePermission12008,
        RegainUpdatePermission12009,
        CheckIsPermissionAndGetToken12010,
        GetNewestVersionFileInfo12011,
        UploadFileInfo12012,
        MemberExitProject12013,
        GetBomList12014,
        AddBomBaseInfo12015,
        ModifyBomName12016,
        DeleteBom12017,
        AddBomPart12018,
        UpdateBomPart12019,
        GetBomPartInfo12020
    }

    /// <summary>
    /// Old-API actions of the market service.
    /// </summary>
    public enum HttpMarketCmd
    {
        /// <summary>
        /// Sent to the apiMarket service.
        /// </summary>
        GetTempToken14001,
        UploadResource14002,
        GetBuyedResource14003,
        GetMarketResouce14004,
        GetUploadResource14005,
        GetResourceFileFromID14006,
        GetPriceFromID14007,
        BalanceToPay14008,
        GetJumpWebPage14009
    }

    /// <summary>
    /// Old-API actions of the company service.
    /// </summary>
    public enum HttpCompanyCmd
    {
        /// <summary>
        /// Sent to the apiCompany service.
        /// </summary>
        GetCompanyList14104,
        GetCompanyFriendList14105,
        GetApplyJoinRequest14106,
        ModifyCompanyFriendRemarkName14107,
        DeleteCompanyFriend14108,
        AdminAgreeJoinRequest14109,
        AdminRejectJoinRequest14110,
        SearchCompany14111,
        GetPreOrderGoodsInfo14112,
        PackagePurchasePreOrder14113,
        PackagePurchaseRefreshQRCode14114,
        WriteWaterBill14115,
        GetUnpaidPackageOrderList14116,
        AddCompanyFriendInfo14117,
        AdminChangeCompanyAdmin14118,
        AdminDismissCompany14119,
        ExitCompany14120,
        SetDefaultCompany14121,
        InviteCompanyEmploy14122,
        GetPrintOrderInfo14123
    }

    /// <summary>
    /// Old-API actions of the component (company part library) service.
    /// </summary>
    public enum HttpLibraryCmd
    {
        /// <summary>
        /// Global sends this family to the apiComponent service, not to a service named for
        /// libraries. HttpLibrarymoduleCmd is a separate family with its own service.
        /// </summary>
        DeleteLibraryClass14204,
        GetLibraryClassList14205,
        GetLibraryToken14206,
        AddLibraryPart14207,
        ModifyLibraryPartManufacture14208,
        ModifyLibraryPartPdf14209,
        DeleteLibraryPart14210,
        GetLibraryPartList14211,
        SearchLibraryPart14212,
        ModifyLibraryPart14213
    }

    /// <summary>
    /// Old-API actions of the contacts service.
    /// </summary>
    public enum HttpContactsCmd
    {
        /// <summary>
        /// Sent to the apicontacts service.
        /// </summary>
        GetContactList20001,
        SearchFriend20002,
        AddFriend20003,
        NewFriendList20004,
        ModifyFriendMemoname20005,
        DeleteFriend20006,
        AddFriendConfirm20007,
        AddFriendReject20008,
        ReadNewMessage20010
    }

    /// <summary>
    /// Old-API actions of the VIP service.
    /// </summary>
    public enum HttpVipsCmd
    {
        /// <summary>
        /// Sent to the apiVips service.
        /// </summary>
        GetVipPackage21001,
        GetUserVipInfo21002,
        GetQRCodeFromVipPackage21003,
        GetPaySuccessList21004,
        GetTeamPackage21005,
        GetPayQRCodeFromTeamInfo21006
    }

    /// <summary>
    /// Old-API actions of the package module library service.
    /// </summary>
    public enum HttpLibrarymoduleCmd
    {
        /// <summary>
        /// Sent to the apiLibrarymodule service.
        /// </summary>
        VerifyAndGetTempToken31001,
        UploadResourceFile31002,
        DeleteLibrary31003,
        GetPersonalLibrary31004,
        GetPublicLibrary31005
    }

    /// <summary>
    /// Old-API actions of the outsourcing (layout) service.
    /// </summary>
    public enum HttpOutSourcingModuleCmd
    {
        /// <summary>
        /// Sent to the apiOutSourcing service. Names that differ only in their digits, such as
        /// JiaCancelOrder32007 and JiaCancelOrder32033, are separate actions.
        /// </summary>
        VerifyAndGetTempToken32001,
        JiaAddNewTask32002,
        JiaGetRelateEnterprise32003,
        JiaGetPublishOrderList32004,
        JiaPayOrderFromEnterprise32005,
        JiaPayOrderFromQRCode32006,
        JiaCancelOrder32007,
        JiaDeleteOrder32008,
        YiSearchOrderListFromKey32009,
        JiaModifyOrderInformation32010,
        JiaModifyOrderTimeout32011,
        JiaGetOrderInformation32012,
        YiWritePersonSkill32013,
        YiGetPersonSkill32014,
        YiApplyTaskForJia32015,
        JiaGetApplyTaskList32016,
        JiaSelectedYi32017,
        YiGetOwnRequestList32018,
        YiCancelRequestTask32019,
        YiUploadTaskFile32020,
        YiUploadOrderProgress32021,
        JiaConfirmOrderCompletion32022,
        JiaEvaluateYi32023,
        JiaCheckYiHistoryReview32024,
        YiEvaluateJia32025,
        UserChecksAccountBalance32026,
        UserChecksBillRecord32027,
        JiaGetYiSkillInformation32028,
        SignPlatform32029,
        YiChangeOrderPrice32030,
        JiaPayByBalance32031,
        JiaCheckFail32032,
        JiaCancelOrder32033,
        YiAcceptJiaCancelOrder32034,
        YiRefuseJiaCancelOrder32035,
        JiaChangeCancelOrder32036,
        RealNameAuthentication32037,
        AddBankCard32038,
        QueryBankName32039,
        GetUploadHistory32040,
        Withdrawal32041,
        RealNameAuthentication32042,
        JiaUploadAdditionalFile32043
    }

    /// <summary>
    /// Commands the app sends to an EDA plug-in.
    /// </summary>
    public enum EDAClientCmd
    {
        /// <summary>
        /// Global.SendCmdToClient puts the member's name into SendModel.Command and sends it to one
        /// of three targets: the plug-in of the design in front, the plug-in holding a named file,
        /// or a given client. When there is no design in front, no matching file or a null client,
        /// nothing is sent. SendResultToClient uses the same names in ResultModel, alongside a
        /// status and a message.
        /// </summary>
        AdjustRefAndValue,
        AutoDealwithDsn,
        DsnCheck,
        EnterBomViewMode,
        ExitBomViewMode,
        GenerateBOM,
        /// <summary>
        /// Although these end in _EndResult, they are EDAClientCmd members, so they go out through
        /// the same Global methods as the rest.
        /// </summary>
        GetMarketResPath_EndResult,
        GetSelfId_EndResult,
        JumpToDsn,
        PlaceDSNModule,
        PlaceDsnLibPartModule,
        RenameRef,
        SetPlaceOffpageType,
        SetPlacePortType,
        /// <summary>
        /// ViewCmd also has a member of this name, but the two are separate types. Global's methods
        /// take EDAClientCmd or ViewCmd explicitly, so the one cannot be passed where the other is
        /// wanted.
        /// </summary>
        SwitchStickOrNotStick,
        DsnCancel
    }

    /// <summary>
    /// Messages an EDA plug-in sends to the app.
    /// </summary>
    public enum EDAClientHandlerCmd
    {
        /// <summary>
        /// Several names here also appear in ViewCmd, such as SelectModule_EndResult and
        /// GetActiveProPages_EndResult. Their numeric values differ between the enums, so a cast
        /// from one enum to the other lands on an unrelated member; they can only be matched by
        /// name.
        /// </summary>
        AutoDealwithDsn_EndResult,
        DsnCheck_EndResult,
        DsnCheck_Result,
        FileStatus,
        JumpToDsn_EndResult,
        AddToBomResult,
        RemoveFromBomResult,
        GenerateBOM_EndResult,
        GetPartPropertyList_EndResult,
        SelectModule_EndResult,
        GetMarketModuleData_EndResult,
        GetMarketResPath,
        GetSelfId,
        GetDsnAllPackageInfo_EndResult,
        GetOlbAllPackageInfo_EndResult,
        GetOlbObjectPackageInfo_EndResult,
        SwitchStickOrNotStick_EndResult,
        SetPlacePortType_EndResult,
        SetPlaceOffpageType_EndResult,
        AdjustRefAndValue_EndResult,
        RenameRef_EndResult,
        GetActiveProPages_EndResult,
        DsnCancel_EndResult
    }
}

namespace velranor
{
    /// <summary>
    /// What the cloud clients pass on under a name of their own: the old client's call to sign in
    /// again, and the messages of the notice hubs.
    /// </summary>
    public enum HttpNoticeCmd
    {
        NeedRelogin,
        LoginNotice,
        ReceiveMsg,
        GetOutlineMsg,
        WxLoginNotice,
        WxReceiveMsg
    }
}
