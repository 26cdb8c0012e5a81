/*
 * Manages three library services through LibraryMgrCtr. The company part library holds classes and
 * parts keyed by the current company id. The package module library holds personal and public
 * modules, uploaded with a temporary token. Team libraries hold teams, members, seat quota and
 * team parts with symbol, footprint and datasheet files. Each request gets its answer as a view
 * command, and many listeners react to a change by asking for the affected list again rather than
 * editing it. Uploads take two steps: a button puts the picked file in uploadFile and asks for a
 * token or URL, then the matching listener moves the file and clears uploadFile.
 */
using EDA_Frame.Oss;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using velranor.Controller;
using velranor.Model;

namespace velranor.View
{
    /// <summary>
    /// Libraries: the current company's part library, the package module library, my teams and
    /// the team part library (parts with their symbol and footprint files and datasheets).
    /// </summary>
    public partial class LibraryPage : BaseDialog
    {
        public LibraryPage()
        {
            InitializeComponent();
        }

        private LibraryMgrCtr Ctrl => Global.GetCtr<LibraryMgrCtr>();
        /// <summary>
        /// -1 when no company is current. Only the class-list load after GetCompanyList14104 checks
        /// for a positive id; every other company call passes the value as it is.
        /// </summary>
        private long CompanyId => Global.GetCtr<CompanyMgrCtr>().currentCompany?.companyid ?? -1;
        private HttpComponentClass SelClass => list_classes.SelectedItem as HttpComponentClass;
        private HttpComponentInfo SelPart => list_parts.SelectedItem as HttpComponentInfo;
        private HttpLibraryModuleData SelModule => list_modules.SelectedItem as HttpLibraryModuleData;
        /// <summary>
        /// An empty string when no team is selected, and team calls receive it unchanged.
        /// </summary>
        private string TeamCode => (list_teams.SelectedItem as NewHttpsGetMyTeams_TeamInfo)?.teamCode ?? string.Empty;
        private HttpsCreateComLibPart_Return SelTeamPart => list_teamparts.SelectedItem as HttpsCreateComLibPart_Return;
        /// <summary>
        /// Text that is not a number gives -1.
        /// </summary>
        private long UserId => long.TryParse(text_userid.Text.Trim(), out long id) ? id : -1;

        /// <summary>
        /// The file being put into the team library and which of the part's files it is.
        /// </summary>
        private string uploadFile;
        /// <summary>
        /// Set on every UploadPartFile call, even when no file is picked, and read when the upload
        /// URL comes back.
        /// </summary>
        private string uploadTarget;

        public override void OpenView()
        {
            ShowMember(list_classes, "name");
            ShowMember(list_parts, "partname");
            ShowMember(list_modules, "lmname");
            ShowMember(list_teams, "teamname");
            ShowMember(list_teamparts, "title");
            Global.GetCtr<CompanyMgrCtr>().GetCompanyList14104();
            Ctrl.GetMyTeams();
        }

        private void Say(string text)
        {
            label_msg.Text = text;
        }

        public override void RegisterListen()
        {
            Listen(ViewCmd.GetCompanyList14104_Result, args => { if (CompanyId > 0) Ctrl.GetLibraryClassList14205(CompanyId, 1); });
            Listen(ViewCmd.GetLibraryClassList14205_Result, args =>
            {
                list_classes.Items.Clear();
                // Classes are flattened one level, each parent followed by its sublist, and a null
                // sublist counts as empty. A with subs A1 and A2, then B, gives A, A1, A2, B.
                foreach (HttpComponentClass c in (List<HttpComponentClass>)args[0])
                {
                    list_classes.Items.Add(c);
                    list_classes.Items.AddRange((c.sublist ?? new List<HttpComponentClass>()).ToArray());
                }
            });
            Listen(ViewCmd.GetLibraryPartList14211_Result, args =>
            {
                list_parts.Items.Clear();
                var cs = (HttpCompanyClassPartList)args[0];
                // The reply holds parts per class, but only the list of the class selected when
                // the reply arrives is shown. A null reply or a changed selection leaves the list
                // empty.
                list_parts.Items.AddRange((cs?.componentClassList.Find(c => c.cateid == SelClass?.cateid)?.list ?? new List<HttpComponentInfo>()).ToArray());
            });
            Listen(ViewCmd.SearchLibraryPart14212_Result, args =>
            {
                list_parts.Items.Clear();
                list_parts.Items.AddRange(((List<HttpComponentInfo>)args[0]).ToArray());
            });
            // One loop registers the same handler for both commands. Each lambda captures its own
            // loop variable, and neither reloads a list.
            foreach (ViewCmd done in new[] { ViewCmd.AddLibraryPart14207_Result, ViewCmd.ModifyLibraryPart14213_Result })
            {
                Listen(done, args => Say("完成"));
            }
            // After a class is deleted, page 1 of the class list is loaded again.
            Listen(ViewCmd.DeleteLibraryClass14204_Result, args => { Say("完成"); Ctrl.GetLibraryClassList14205(CompanyId, 1); });
            Listen(ViewCmd.GetLibraryToken14206_Result, args => Say("上传目录: " + ((HttpFileCheckAndGetTokenResult)args[0]).fileUploadParam.demoPic));
            // The token reply is what performs the pending module upload.
            Listen(ViewCmd.VerifyAndGetTempToken31001_Result, args => UploadModule((HttpFileCheckAndGetTokenResult)args[0]));
            // Upload and delete both reload page 1 of the personal library.
            Listen(ViewCmd.UploadResourceFile31002_Result, args => Ctrl.GetPersonalLibrary31004(1));
            Listen(ViewCmd.DeleteLibrary31003_Result, args => Ctrl.GetPersonalLibrary31004(1));
            Listen(ViewCmd.GetPersonalLibrary31004_Result, args => ShowModules((List<HttpLibraryModuleData>)args[0]));
            Listen(ViewCmd.GetPublicLibrary31005_Result, args => ShowModules((List<HttpLibraryModuleData>)args[0]));
            Listen(ViewCmd.ComLibPage_GetMyTeam, args =>
            {
                list_teams.Items.Clear();
                list_teams.Items.AddRange(((NewHttpsGetMyTeams_Data)args[0]).teams.ToArray());
            });
            // Any change to team membership fetches the teams again.
            foreach (ViewCmd changed in new[] { ViewCmd.ComLibPage_CreateTeamResult, ViewCmd.ComLibPage_DestroyTeamResult, ViewCmd.ComLibPage_MemberLeaveTeamResult })
            {
                Listen(changed, args => Ctrl.GetMyTeams());
            }
            // The selected team is read when the reply arrives, not when the request was made.
            Listen(ViewCmd.ComLibPage_AddTeamMemberResult, args => Ctrl.GetMembersInfo(TeamCode));
            Listen(ViewCmd.ComLibPage_RemoveTeamMemberResult, args => Ctrl.GetMembersInfo(TeamCode));
            Listen(ViewCmd.ComLibPage_GetMembersInfoResult, args => Say("成员: " + string.Join(", ", ((NewHttpsGetMembersInfo_Return)args[0]).members.Select(m => m.userId + " " + m.displayName))));
            Listen(ViewCmd.ComLibPage_TeamMemberQuotaResult, args =>
            {
                var quota = (NewHttpsGetTeamQuota_Return)args[0];
                Say("席位 " + quota.used + "/" + quota.total);
            });
            // Every change to a team part, including a confirmed file upload, reloads all parts of
            // the selected team.
            Listen(ViewCmd.CreateComLibPart_Result, args => Ctrl.GetAllLibraryPart(TeamCode));
            Listen(ViewCmd.UpdateComLibPart_Result, args => Ctrl.GetAllLibraryPart(TeamCode));
            Listen(ViewCmd.DeleteComLibPart_Result, args => Ctrl.GetAllLibraryPart(TeamCode));
            Listen(ViewCmd.UploadFileConfirm_Result, args => Ctrl.GetAllLibraryPart(TeamCode));
            Listen(ViewCmd.GetUploadFileUrl_Result, args => UploadTeamFile((HttpsUploadFilePart_Return)args[0]));
            Listen(ViewCmd.GetComponentTypesList_Result, args => Say("类型: " + string.Join(", ", Ctrl.ClassTypeList)));
            Listen(ViewCmd.GetLibraryPartList_Result, args => ShowTeamParts((List<HttpsCreateComLibPart_Return>)args[0]));
            Listen(ViewCmd.QueryLibraryPart_Result, args => ShowTeamParts((List<HttpsCreateComLibPart_Return>)args[0]));
            // This reply wraps the parts in items, unlike the two replies before it.
            Listen(ViewCmd.GetTeamLibraryPart_Result, args => ShowTeamParts(((HttpsQueryLibraryPart_Return)args[0]).items));
            Listen(ViewCmd.InitLibrary_Result, args => Say("团队库 " + ((List<NewHttpsInitLibrary_Return>)args[0]).Count + " 个器件"));
            // Both download replies are saved the same way.
            Listen(ViewCmd.DownloadComLibPart_Result, args => SaveDownload((HttpsDownloadPartFile_Return)args[0]));
            Listen(ViewCmd.DownloadComLibPart_MainformResult, args => SaveDownload((HttpsDownloadPartFile_Return)args[0]));
        }

        private void ShowModules(List<HttpLibraryModuleData> modules)
        {
            list_modules.Items.Clear();
            list_modules.Items.AddRange(modules.ToArray());
        }

        private void ShowTeamParts(List<HttpsCreateComLibPart_Return> parts)
        {
            list_teamparts.Items.Clear();
            list_teamparts.Items.AddRange(parts.ToArray());
        }

        private void SaveDownload(HttpsDownloadPartFile_Return file)
        {
            using (var dialog = new SaveFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // DownloadFile blocks until the file is written, so the message follows a
                    // finished download. Cancelling the dialog downloads nothing.
                    new WebClient().DownloadFile(file.url, dialog.FileName);
                    Say("已下载 " + dialog.FileName);
                }
            }
        }

        private void UploadModule(HttpFileCheckAndGetTokenResult token)
        {
            if (uploadFile == null)
            {
                return;
            }
            OssUploadFileInfo file = UploadWithToken(token, uploadFile);
            // The module is named from text_name, its package name is the local file name, and
            // viplevel is fixed at 0.
            Ctrl.UploadResourceFile31002(new HttpLibraryModuleUploadInfo { lmname = text_name.Text.Trim(), pkname = Path.GetFileName(uploadFile), pkurl = file.pcburl, pkmd5 = file.pcbmd5, pksize = file.pcbsize, viplevel = 0 });
            // Clearing the file makes any later token reply do nothing.
            uploadFile = null;
        }

        private void UploadTeamFile(HttpsUploadFilePart_Return target)
        {
            // Needs both a picked file and a selected team part, and uses the part selected when
            // the URL arrives.
            if (uploadFile == null || SelTeamPart == null)
            {
                return;
            }
            var oss = new AliyunOSSHelper();
            // When the server already has the file, nothing is sent, but the MD5 and size are
            // still computed locally so the confirm carries them. Otherwise the file goes to the
            // given URL with the given headers, and .Result waits for the upload to finish.
            OssUploadFileInfo file = target.alreadyExists ? new OssUploadFileInfo { pcbmd5 = oss.getFileMd5(uploadFile), pcbsize = oss.getFileSize(uploadFile) }
                : oss.UploadFileWithUrl(target.headers.ContentMD5, target.headers.ContentType, target.uploadUrl, uploadFile).Result;
            // A null result counts as a failed upload, and no confirm is sent.
            if (file == null)
            {
                Say("上传失败 " + uploadFile);
            }
            else
            {
                Ctrl.UploadFileConfirm(TeamCode, uploadTarget, SelTeamPart.uuid, target, file);
            }
            // Cleared on success and on failure alike.
            uploadFile = null;
        }

        private void list_classes_SelectedIndexChanged(object sender, EventArgs e) { if (SelClass != null) Ctrl.GetLibraryPartList14211(CompanyId, SelClass.cateid, 1); }
        private void btn_delclass_Click(object sender, EventArgs e) { if (SelClass != null) Ctrl.DeleteLibraryClass14204(CompanyId, SelClass.cateid); }
        /// <summary>
        /// Requests an upload token for an ".olb" file named from text_name.
        /// </summary>
        private void btn_token_Click(object sender, EventArgs e) => Ctrl.GetLibraryToken14206(CompanyId, text_name.Text.Trim(), ".olb");
        private void btn_search_Click(object sender, EventArgs e) => Ctrl.SearchLibraryPart14212(text_key.Text.Trim(), 1);
        private void btn_delpart_Click(object sender, EventArgs e) { if (SelPart != null) Ctrl.DeleteLibraryPart14210(CompanyId, SelPart.libid); }
        /// <summary>
        /// text_key doubles as the manufacturer here and as the datasheet value in the next
        /// handler.
        /// </summary>
        private void btn_manufacturer_Click(object sender, EventArgs e) { if (SelPart != null) Ctrl.ModifyLibraryPartManufacture14208(CompanyId, SelPart.libid, text_key.Text.Trim()); }
        private void btn_pdf_Click(object sender, EventArgs e) { if (SelPart != null) Ctrl.ModifyLibraryPartPdf14209(CompanyId, SelPart.libid, text_key.Text.Trim()); }

        private void btn_addpart_Click(object sender, EventArgs e)
        {
            if (SelClass == null)
            {
                return;
            }
            // The new part goes into the selected class, with text_key as its part number.
            Ctrl.AddLibraryPart14207(CompanyId, new List<HttpComponentInfo>
            {
                new HttpComponentInfo { cateid = SelClass.cateid, partname = text_name.Text.Trim(), partnumber = text_key.Text.Trim(), partvalue = text_value.Text.Trim() }
            });
        }

        private void btn_modpart_Click(object sender, EventArgs e)
        {
            if (SelPart != null)
            {
                // The selected item is edited in place and then sent whole.
                SelPart.partname = text_name.Text.Trim();
                SelPart.partvalue = text_value.Text.Trim();
                Ctrl.ModifyLibraryPart14213(SelPart);
            }
        }

        private void btn_modupload_Click(object sender, EventArgs e)
        {
            uploadFile = PickFile();
            // The request carries a random GUID without dashes plus the file's extension, and the
            // reply is handled by UploadModule.
            if (uploadFile != null) Ctrl.VerifyAndGetTempToken31001(Guid.NewGuid().ToString("N"), Path.GetExtension(uploadFile));
        }

        private void btn_moddelete_Click(object sender, EventArgs e) { if (SelModule != null) Ctrl.DeleteLibrary31003(SelModule.lmid); }
        private void btn_modmine_Click(object sender, EventArgs e) => Ctrl.GetPersonalLibrary31004(1, text_key.Text.Trim());
        private void btn_modpublic_Click(object sender, EventArgs e) => Ctrl.GetPublicLibrary31005(1, text_key.Text.Trim());
        private void btn_teams_Click(object sender, EventArgs e) => Ctrl.GetMyTeams();
        private void btn_createteam_Click(object sender, EventArgs e) => Ctrl.CreateTeam(text_name.Text.Trim());
        private void btn_destroyteam_Click(object sender, EventArgs e) => Ctrl.DestroyTeam(TeamCode);
        private void btn_leave_Click(object sender, EventArgs e) => Ctrl.MemberLeaveTeam(TeamCode);
        private void btn_addmember_Click(object sender, EventArgs e) => Ctrl.AddTeamMember(TeamCode, UserId);
        private void btn_removemember_Click(object sender, EventArgs e) => Ctrl.RemoveTeamMember(TeamCode, UserId);
        private void btn_members_Click(object sender, EventArgs e) => Ctrl.GetMembersInfo(TeamCode);

        private void btn_quota_Click(object sender, EventArgs e)
        {
            // false means the quota request was not made. When true, the result arrives through
            // ComLibPage_TeamMemberQuotaResult.
            if (!Ctrl.TeamMemberQuota())
            {
                Say("席位查询仅限会员");
            }
        }

        private void btn_createpart_Click(object sender, EventArgs e)
        {
            // text_key is sent as the footprint name.
            Ctrl.CreateComLibPart(TeamCode, new HttpsCreateComLibPart_Send { title = text_name.Text.Trim(), value = text_value.Text.Trim(), componentType = text_type.Text.Trim(), footprintName = text_key.Text.Trim() });
        }

        private void btn_updatepart_Click(object sender, EventArgs e)
        {
            if (SelTeamPart != null)
            {
                SelTeamPart.title = text_name.Text.Trim();
                SelTeamPart.value = text_value.Text.Trim();
                Ctrl.UpdateComLibPart(SelTeamPart, TeamCode);
            }
        }

        private void btn_deletepart_Click(object sender, EventArgs e) { if (SelTeamPart != null) Ctrl.DeleteComLibPart(SelTeamPart.uuid, TeamCode); }

        private void UploadPartFile(string target)
        {
            // With no part selected, no dialog opens and uploadFile is null, but uploadTarget is
            // still set.
            uploadFile = SelTeamPart == null ? null : PickFile();
            uploadTarget = target;
            if (uploadFile != null)
            {
                var oss = new AliyunOSSHelper();
                // MD5 and size are worked out before the URL request, and UploadTeamFile handles
                // the reply.
                Ctrl.GetUploadFileUrl(SelTeamPart.uuid, TeamCode, target, oss.getFileMd5(uploadFile), oss.getFileSize(uploadFile));
            }
        }

        private void btn_symbol_Click(object sender, EventArgs e) => UploadPartFile("SYMBOL");
        private void btn_footprint_Click(object sender, EventArgs e) => UploadPartFile("FOOTPRINT");
        private void btn_types_Click(object sender, EventArgs e) => Ctrl.GetComponentTypesList(TeamCode);
        private void btn_bytype_Click(object sender, EventArgs e) => Ctrl.GetLibraryPartList(TeamCode, text_type.Text.Trim());
        private void btn_query_Click(object sender, EventArgs e) => Ctrl.QueryLibraryPart(TeamCode, text_key.Text.Trim());
        private void btn_allparts_Click(object sender, EventArgs e) => Ctrl.GetAllLibraryPart(TeamCode);
        /// <summary>
        /// Starts the team library with an empty part list.
        /// </summary>
        private void btn_init_Click(object sender, EventArgs e) => Ctrl.InitLibrary(TeamCode, new List<NewHttpsInitLibrary_Return>());
        /// <summary>
        /// The returned task is discarded.
        /// </summary>
        private void btn_dlsymbol_Click(object sender, EventArgs e) { if (SelTeamPart != null) _ = Ctrl.DownloadComLibPart(TeamCode, SelTeamPart, 1); }
        /// <summary>
        /// The footprint is fetched by the part's footprintMd5 rather than its uuid.
        /// </summary>
        private void btn_dlfootprint_Click(object sender, EventArgs e) { if (SelTeamPart != null) Ctrl.DownloadComLibFootprint(TeamCode, SelTeamPart.footprintMd5); }

        private void btn_datasheet_Click(object sender, EventArgs e)
        {
            // Nothing opens without a selected part or without any datasheet.
            if (SelTeamPart == null || SelTeamPart.datasheets.Count == 0)
            {
                return;
            }
            using (var dialog = new SelectPartDialog(SelTeamPart.datasheets))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Only shows the chosen datasheet's name and URL; nothing is opened or
                    // downloaded.
                    Say("规格书: " + dialog.selectitem.name + " " + dialog.selectitem.url);
                }
            }
        }
    }
}
