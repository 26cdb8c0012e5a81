/*
 * Connects server replies for three command sets to LibraryMgrCtr: the numbered library-class and
 * part commands, the numbered module-library commands, and the named team and component commands.
 * InitHandler binds each command to a private method through RegisterHandler. When a reply
 * arrives, that method turns the payload object into text, parses it, fetches the controller
 * through Global.GetCtr and calls the matching _Result method. The class holds no fields, so
 * nothing here depends on the order replies arrive in. All the named commands parse into the same
 * NewHttps_Return model, so only the chosen _Result method tells those replies apart.
 */
using velranor.Controller;

namespace velranor.Handler
{
    /// <summary>
    /// Routes library, module-library and team-library replies to LibraryMgrCtr. Every handler
    /// deserializes the reply text into a fixed model and passes it on with the same resultCode and keyId
    /// it received.
    /// </summary>
    class LibraryHandler : BaseHandler
    {
       
        /// <summary>
        /// Only commands registered here are routed by this class, even if LibraryMgrCtr has a
        /// matching _Result method. Adding a command means adding both a registration here and a
        /// handler with the (object, int, string) shape used below.
        /// </summary>
        public override void InitHandler()
        {
            // The numbered library commands share few models. The delete, add, modify and
            // delete-part replies all parse as HttpPcbDingResult, while list and search both parse
            // as HttpComponentInfoList.
            RegisterHandler(HttpLibraryCmd.DeleteLibraryClass14204, DeleteLibraryClass14204);
            RegisterHandler(HttpLibraryCmd.GetLibraryClassList14205, GetLibraryClassList14205);
            RegisterHandler(HttpLibraryCmd.GetLibraryToken14206, GetLibraryToken14206);
            RegisterHandler(HttpLibraryCmd.AddLibraryPart14207, AddLibraryPart14207);
            RegisterHandler(HttpLibraryCmd.ModifyLibraryPartManufacture14208, ModifyLibraryPartManufacture14208);
            RegisterHandler(HttpLibraryCmd.ModifyLibraryPartPdf14209, ModifyLibraryPartPdf14209);
            RegisterHandler(HttpLibraryCmd.DeleteLibraryPart14210, DeleteLibraryPart14210);
            RegisterHandler(HttpLibraryCmd.GetLibraryPartList14211, GetLibraryPartList14211);
            RegisterHandler(HttpLibraryCmd.SearchLibraryPart14212, SearchLibraryPart14212);
            RegisterHandler(HttpLibraryCmd.ModifyLibraryPart14213, ModifyLibraryPart14213);
            #region module library

            // In this set, 31001 shares HttpFileCheckAndGetTokenResult with 14206, and 31004 and
            // 31005 share one return model.
            RegisterHandler(HttpLibrarymoduleCmd.VerifyAndGetTempToken31001, VerifyAndGetTempToken31001);
            RegisterHandler(HttpLibrarymoduleCmd.UploadResourceFile31002, UploadResourceFile31002);
            RegisterHandler(HttpLibrarymoduleCmd.DeleteLibrary31003, DeleteLibrary31003);
            RegisterHandler(HttpLibrarymoduleCmd.GetPersonalLibrary31004, GetPersonalLibrary31004);
            RegisterHandler(HttpLibrarymoduleCmd.GetPublicLibrary31005, GetPublicLibrary31005);
            #endregion

            // Handler names here often differ from both the command and the controller method. For
            // example, quota goes to getTeamQuota and then TeamMemberQuota_Result, and presign
            // goes to UploadComLibPartFile and then GetUploadFileUrl_Result, so trace a reply by
            // its command.
            RegisterHandler(NewHttpsCommand.getMyTeam, GetMyTeam);
            RegisterHandler(NewHttpsCommand.createTeam, CreateTeam);
            RegisterHandler(NewHttpsCommand.destroyTeam, DestroyTeam);
            RegisterHandler(NewHttpsCommand.removeMember, RemoveTeamMember);
            RegisterHandler(NewHttpsCommand.addMember, AddToTeam);
            RegisterHandler(NewHttpsCommand.getMembersInfo, getMembersInfo);
            RegisterHandler(NewHttpsCommand.quota, getTeamQuota);
            RegisterHandler(NewHttpsCommand.updateCom, updateComLibPart);
            RegisterHandler(NewHttpsCommand.deleteCom, deleteComLibPart);
            RegisterHandler(NewHttpsCommand.presign, UploadComLibPartFile);
            RegisterHandler(NewHttpsCommand.confirm, UploadPartFileConfirm);
            RegisterHandler(NewHttpsCommand.createCom, createComLib);
            RegisterHandler(NewHttpsCommand.getComponentsByType, getComponentsByType);
            RegisterHandler(NewHttpsCommand.componentTypes, componentTypes);
            RegisterHandler(NewHttpsCommand.download, downloadFile);
            RegisterHandler(NewHttpsCommand.getLibrary, getLibrary);
            RegisterHandler(NewHttpsCommand.leave, MemberLeaveTeam);
            RegisterHandler(NewHttpsCommand.initLibrary, initLibrary);
        }

        void DeleteLibraryClass14204(object o, int resultCode, string keyId)
        {
            // o.ToString() runs before parsing, so a null payload throws NullReferenceException
            // here and the controller is never called; every handler in this class behaves the
            // same way.
            Model.HttpPcbDingResult json = JsonHelper.FromJSON<Model.HttpPcbDingResult>(o.ToString());
            // The controller is looked up again on each reply; the class keeps no reference to it.
            Global.GetCtr<LibraryMgrCtr>().DeleteLibraryClass14204_Result(json, resultCode, keyId);
        }


        void GetLibraryClassList14205(object o, int resultCode, string keyId)
        {
            Model.HttpComponentClassList json = JsonHelper.FromJSON<Model.HttpComponentClassList>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().GetLibraryClassList14205_Result(json, resultCode, keyId);
        }


        void GetLibraryToken14206(object o, int resultCode, string keyId)
        {
            // This token reply shares its model with VerifyAndGetTempToken31001 and with the
            // market GetTempToken14001 handler, so a change to HttpFileCheckAndGetTokenResult
            // affects all three.
            Model.HttpFileCheckAndGetTokenResult json = JsonHelper.FromJSON<Model.HttpFileCheckAndGetTokenResult>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().GetLibraryToken14206_Result(json, resultCode, keyId);
        }


        void AddLibraryPart14207(object o, int resultCode, string keyId)
        {
            Model.HttpPcbDingResult json = JsonHelper.FromJSON<Model.HttpPcbDingResult>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().AddLibraryPart14207_Result(json, resultCode, keyId);
        }


        void ModifyLibraryPartManufacture14208(object o, int resultCode, string keyId)
        {
            Model.HttpPcbDingResult json = JsonHelper.FromJSON<Model.HttpPcbDingResult>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().ModifyLibraryPartManufacture14208_Result(json, resultCode, keyId);
        }


        void ModifyLibraryPartPdf14209(object o, int resultCode, string keyId)
        {
            Model.HttpPcbDingResult json = JsonHelper.FromJSON<Model.HttpPcbDingResult>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().ModifyLibraryPartPdf14209_Result(json, resultCode, keyId);
        }


        void DeleteLibraryPart14210(object o, int resultCode, string keyId)
        {
            Model.HttpPcbDingResult json = JsonHelper.FromJSON<Model.HttpPcbDingResult>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().DeleteLibraryPart14210_Result(json, resultCode, keyId);
        }


        void GetLibraryPartList14211(object o, int resultCode, string keyId)
        {
            // List and search replies parse into the same HttpComponentInfoList model; the _Result
            // method each one goes to is the only point where they diverge here.
            Model.HttpComponentInfoList json = JsonHelper.FromJSON<Model.HttpComponentInfoList>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().GetLibraryPartList14211_Result(json, resultCode, keyId);
        }


        void SearchLibraryPart14212(object o, int resultCode, string keyId)
        {
            Model.HttpComponentInfoList json = JsonHelper.FromJSON<Model.HttpComponentInfoList>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().SearchLibraryPart14212_Result(json, resultCode, keyId);
        }


        void ModifyLibraryPart14213(object o, int resultCode, string keyId)
        {
            Model.HttpPcbDingResult json = JsonHelper.FromJSON<Model.HttpPcbDingResult>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().ModifyLibraryPart14213_Result(json, resultCode, keyId);
        }

        void VerifyAndGetTempToken31001(object o, int resultCode, string keyId)
        {
            Model.HttpFileCheckAndGetTokenResult json = JsonHelper.FromJSON<Model.HttpFileCheckAndGetTokenResult>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().VerifyAndGetTempToken31001_Result(json, resultCode, keyId);
        }

        void UploadResourceFile31002(object o, int resultCode, string keyId)
        {
            // This is the only module-library reply with its own upload model; the other four
            // reuse token, result or list models.
            Model.HttpLibraryModuleUploadReturn31002 json = JsonHelper.FromJSON<Model.HttpLibraryModuleUploadReturn31002>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().UploadResourceFile31002_Result(json, resultCode, keyId);
        }


        void DeleteLibrary31003(object o, int resultCode, string keyId)
        {
            // Library deletion parses the same HttpPcbDingResult as the numbered part commands.
            Model.HttpPcbDingResult json = JsonHelper.FromJSON<Model.HttpPcbDingResult>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().DeleteLibrary31003_Result(json, resultCode, keyId);
        }


        void GetPersonalLibrary31004(object o, int resultCode, string keyId)
        {
            Model.HttpLibraryModuleReturn31004 json = JsonHelper.FromJSON<Model.HttpLibraryModuleReturn31004>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().GetPersonalLibrary31004_Result(json, resultCode, keyId);
        }
        void GetPublicLibrary31005(object o, int resultCode, string keyId)
        {
            // The public-library reply is parsed with the personal-library model
            // HttpLibraryModuleReturn31004, so changing that model changes how both replies are
            // read.
            Model.HttpLibraryModuleReturn31004 json = JsonHelper.FromJSON<Model.HttpLibraryModuleReturn31004>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().GetPublicLibrary31005_Result(json, resultCode, keyId);
        }

        void GetMyTeam(object o, int resultCode, string keyId)
        {
            // From here on, every handler parses NewHttps_Return. Whatever differs per command
            // lives inside that one model, and the choice of _Result method is the only
            // per-command step.
            Model.NewHttps_Return json = JsonHelper.FromJSON<Model.NewHttps_Return>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().GetMyTeams_Result(json, resultCode, keyId);
        }

        void CreateTeam(object o, int resultCode, string keyId)
        {
            Model.NewHttps_Return json = JsonHelper.FromJSON<Model.NewHttps_Return>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().CreateTeam_Result(json, resultCode, keyId);
        }

        void DestroyTeam(object o, int resultCode, string keyId)
        {
            Model.NewHttps_Return json = JsonHelper.FromJSON<Model.NewHttps_Return>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().DestroyTeam_Result(json, resultCode, keyId);
        }

        void RemoveTeamMember(object o, int resultCode, string keyId)
        {
            Model.NewHttps_Return json = JsonHelper.FromJSON<Model.NewHttps_Return>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().RemoveTeamMember_Result(json, resultCode, keyId);
        }
        void MemberLeaveTeam(object o, int resultCode, string keyId)
        {
            Model.NewHttps_Return json = JsonHelper.FromJSON<Model.NewHttps_Return>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().MemberLeaveTeam_Result(json, resultCode, keyId);
        }
        void AddToTeam(object o, int resultCode, string keyId)
        {
            Model.NewHttps_Return json = JsonHelper.FromJSON<Model.NewHttps_Return>(o.ToString());
            // Registered for addMember; on the controller side the reply arrives at
            // AddTeamMember_Result.
            Global.GetCtr<LibraryMgrCtr>().AddTeamMember_Result(json, resultCode, keyId);
        }
     
        void getMembersInfo(object o, int resultCode, string keyId)
        {
            Model.NewHttps_Return json = JsonHelper.FromJSON<Model.NewHttps_Return>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().getMembersInfo_Result(json, resultCode, keyId);
        }

        void getTeamQuota(object o, int resultCode, string keyId)
        {
            Model.NewHttps_Return json = JsonHelper.FromJSON<Model.NewHttps_Return>(o.ToString());
            // Registered for quota; the reply arrives at TeamMemberQuota_Result.
            Global.GetCtr<LibraryMgrCtr>().TeamMemberQuota_Result(json, resultCode, keyId);
        }

        void deleteComLibPart(object o, int resultCode, string keyId)
        {
            Model.NewHttps_Return json = JsonHelper.FromJSON<Model.NewHttps_Return>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().DeleteComLibPart_Result(json, resultCode, keyId);
        }

        void updateComLibPart(object o, int resultCode, string keyId)
        {
            Model.NewHttps_Return json = JsonHelper.FromJSON<Model.NewHttps_Return>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().UpdateComLibPart_Result(json, resultCode, keyId);
        }
        void UploadComLibPartFile(object o, int resultCode, string keyId)
        {
            Model.NewHttps_Return json = JsonHelper.FromJSON<Model.NewHttps_Return>(o.ToString());
            // Registered for presign; its reply goes to GetUploadFileUrl_Result. The confirm reply
            // is routed separately, through UploadPartFileConfirm.
            Global.GetCtr<LibraryMgrCtr>().GetUploadFileUrl_Result(json, resultCode, keyId);
        }
        void createComLib(object o, int resultCode, string keyId)
        {
            Model.NewHttps_Return json = JsonHelper.FromJSON<Model.NewHttps_Return>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().CreateComLibPart_Result(json, resultCode, keyId);
        }

        void getComponentsByType(object o, int resultCode, string keyId)
        {
            Model.NewHttps_Return json = JsonHelper.FromJSON<Model.NewHttps_Return>(o.ToString());
            // getComponentsByType replies land in GetLibraryPartList_Result, which is separate
            // from the numbered GetLibraryPartList14211_Result path.
            Global.GetCtr<LibraryMgrCtr>().GetLibraryPartList_Result(json, resultCode, keyId);
        }

        void componentTypes(object o, int resultCode, string keyId)
        {
            Model.NewHttps_Return json = JsonHelper.FromJSON<Model.NewHttps_Return>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().GetComponentTypesList_Result(json, resultCode, keyId);
        }

        void downloadFile(object o, int resultCode, string keyId)
        {
            Model.NewHttps_Return json = JsonHelper.FromJSON<Model.NewHttps_Return>(o.ToString());
            // The handler fetches no file itself; it only forwards the parsed download reply to
            // DownloadComLibPart_Result.
            Global.GetCtr<LibraryMgrCtr>().DownloadComLibPart_Result(json, resultCode, keyId);
        }

        void UploadPartFileConfirm(object o, int resultCode, string keyId)
        {
            Model.NewHttps_Return json = JsonHelper.FromJSON<Model.NewHttps_Return>(o.ToString());
            Global.GetCtr<LibraryMgrCtr>().UploadFileConfirm_Result(json, resultCode, keyId);
        }
        void getLibrary(object o, int resultCode, string keyId)
        {
            Model.NewHttps_Return json = JsonHelper.FromJSON<Model.NewHttps_Return>(o.ToString());
            // getLibrary replies arrive at QueryLibraryPart_Result.
            Global.GetCtr<LibraryMgrCtr>().QueryLibraryPart_Result(json, resultCode, keyId);
        }

        void initLibrary(object o, int resultCode, string keyId)
        {
            Model.NewHttps_Return json = JsonHelper.FromJSON<Model.NewHttps_Return>(o.ToString());
            // initLibrary replies arrive at InitLibrary_Result.
            Global.GetCtr<LibraryMgrCtr>().InitLibrary_Result(json, resultCode, keyId);
        }
    }
}
