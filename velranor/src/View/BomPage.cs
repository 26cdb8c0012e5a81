/*
 * Runs the BOM window for the design in front (Global.CurClient). Buttons send BomMgrCtr requests,
 * and results come back as view commands registered in RegisterListen, which refill the lists, the
 * parts grid or the status label. The lists cascade: choosing a cloud file fetches its BOMs and
 * members, and the selected file and BOM supply the ids for later BOM, part and member calls. The
 * grid's row selection decides which parts Selected hands to view mode, page saves and cloud part
 * calls.
 */
using EDA_Frame.Oss;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using velranor.Controller;
using velranor.Model;

namespace velranor.View
{
    /// <summary>
    /// BOMs: generated from the design in front (grouped, exported to Excel, shown in the tool),
    /// its BOM pages on the cloud, and my design files on the cloud with their BOMs, members and
    /// versions.
    /// </summary>
    public partial class BomPage : BaseDialog
    {
        public BomPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Looked up on every use, so the page always talks to whatever controller Global holds at
        /// that moment.
        /// </summary>
        private BomMgrCtr Ctrl => Global.GetCtr<BomMgrCtr>();
        /// <summary>
        /// These three are null when nothing is selected in their list.
        /// </summary>
        private HttpBomFileList SelFile => list_files.SelectedItem as HttpBomFileList;
        private HttpBomListInfoResult SelBom => list_boms.SelectedItem as HttpBomListInfoResult;
        private BomItemPageData SelPage => list_pages.SelectedItem as BomItemPageData;

        /// <summary>
        /// The parts generated from the design in front, each with the BOM pages and the cloud BOMs
        /// it is in.
        /// </summary>
        private List<GenerateBOM_Result_Item> Parts
        {
            get
            {
                if (Global.CurClient == null)
                {
                    return new List<GenerateBOM_Result_Item>();
                }
                // The parts come from the by-port call; the by-file-name call's return value is
                // discarded.
                List<GenerateBOM_Result_Item> parts = Ctrl.GetALLBomListByPort();
                Ctrl.GetALLBomListByFileName();
                return parts;
            }
        }

        /// <summary>
        /// The parts of the rows selected, or all when none is.
        /// </summary>
        private List<GenerateBOM_Result_Item> Selected
        {
            get
            {
                // Column 0 holds a group's comma-joined refs, so a selected row showing "R1,R2"
                // contributes both R1 and R2.
                List<string> refs = grid_parts.SelectedRows.Cast<DataGridViewRow>().SelectMany(r => r.Cells[0].Value.ToString().Split(',')).ToList();
                // With no rows selected, refs is empty and every part passes the filter, so all
                // parts are returned.
                return Parts.Where(p => refs.Count == 0 || refs.Contains(p.PartRef)).ToList();
            }
        }

        /// <summary>
        /// Whether a design is open (told on the page when none is).
        /// </summary>
        private bool DesignOpen()
        {
            if (Global.CurClient == null)
            {
                Say("没有打开的设计");
            }
            // Re-reads CurClient rather than caching it, so the result matches the message shown
            // just above.
            return Global.CurClient != null;
        }

        /// <summary>
        /// The design BOM view mode was entered for.
        /// </summary>
        private string viewFile;

        public override void OpenView()
        {
            ShowMember(list_files, "name");
            ShowMember(list_boms, "name");
            ShowMember(list_pages, "BomName");
            label_file.Text = Global.CurClient == null ? "没有打开的设计" : Global.CurClient.FileName;
            // Fills the grid from a fresh generation of the front design, or leaves it empty when
            // no design is open.
            ShowParts(Parts);
        }

        private void ShowParts(List<GenerateBOM_Result_Item> parts)
        {
            grid_parts.Rows.Clear();
            // A null grouping result shows an empty grid. The last column lists the distinct BOM
            // names of the group's parts; for example, R1 in A and R2 in A and B gives "A,B".
            foreach (BomMgrItem row in Ctrl.GetBomListGroup(parts) ?? new List<BomMgrItem>())
            {
                string[] refs = row.PartRefStrs.Split(',');
                grid_parts.Rows.Add(row.PartRefStrs, row.Value, row.PartNumber, row.PartName, row.PCBFootprint, row.Count,
                    string.Join(",", parts.Where(p => refs.Contains(p.PartRef)).SelectMany(p => p.InBomName).Distinct()));
            }
            // Clearing the selection after each refill makes Selected start out as all parts.
            grid_parts.ClearSelection();
        }

        private void Say(string text)
        {
            label_msg.Text = text;
        }

        public override void RegisterListen()
        {
            Listen(ViewCmd.GenerateBom_List_Bind, args =>
            {
                // The selected page stays selected while it is listed.
                binding = true;
                list_pages.Items.Clear();
                list_pages.Items.AddRange(Ctrl.BomItemPageDataList.ToArray());
                // Selects the controller's page, then writes back whatever the list actually
                // selected, so the controller and the list agree.
                list_pages.SelectedItem = Ctrl.SelBomPageData;
                Ctrl.SetSelBomPageData(SelPage);
                binding = false;
                // A part list passed in args[0] is shown as it is; otherwise the grid is
                // regenerated from the design.
                ShowParts(args.Length > 0 && args[0] is List<GenerateBOM_Result_Item> read ? read : Parts);
            });
            Listen(ViewCmd.FieldNameInfo_Init, args => Say("零件属性: " + string.Join(", ", ((GetPartPropertyList_EndResult)args[0]).PartNumberProperty)));
            Listen(ViewCmd.AddBomItem, args => Say("加入BOM: " + string.Join(", ", ((List<GenerateBOM_Result_Item>)args[0]).Select(p => p.PartRef))));
            Listen(ViewCmd.RemoveBomItem, args => Say("移出BOM: " + string.Join(", ", ((List<GenerateBOM_Result_Item>)args[0]).Select(p => p.PartRef))));
            Listen(ViewCmd.FileStatus_Change, args =>
            {
                // A file status change repeats the open steps and then re-requests the page list.
                OpenView();
                btn_pages_Click(this, EventArgs.Empty);
            });
            Listen(ViewCmd.ChangeBomPageDataList10011_Result, args => Say("BOM页已保存"));
            Listen(ViewCmd.GetUserBomList12004_Result, args =>
            {
                list_files.Items.Clear();
                list_files.Items.AddRange(((List<HttpBomFileList>)args[0]).ToArray());
                // Calls the selection handler directly so the BOMs and members follow the newly
                // loaded file list.
                list_files_SelectedIndexChanged(this, EventArgs.Empty);
            });
            Listen(ViewCmd.GetBomList12014_Result, args =>
            {
                list_boms.Items.Clear();
                // A null result or a null list empties the BOM list.
                list_boms.Items.AddRange((((HttpBomListResult)args[0])?.list ?? new List<HttpBomListInfoResult>()).ToArray());
            });
            Listen(ViewCmd.AddBomBaseInfo12015_Result, args => Say("BOM已添加"));
            // The ids are read from the file and BOM selected when the result arrives, not when
            // the request was sent.
            Listen(ViewCmd.GetBomPartInfo12020_Result, args => ShowParts(Ctrl.GetBomPartList(SelFile.autoid, SelFile.diagramguid, SelBom.boomchildid)));
            Listen(ViewCmd.ChangeGroupMemberInfo, args =>
            {
                list_members.Items.Clear();
                foreach (HttpDingMemberInfoResult m in ((LocalDingMemberListInfoResult)args[0]).list)
                {
                    list_members.Items.Add(m.userid + " " + m.nickname + (m.isgroupowners ? " [组长]" : string.Empty) + (m.isuploadowners ? " [可更新]" : string.Empty));
                }
            });
            // Adding or removing members and a permission message all re-request the member list
            // of the selected file.
            Listen(ViewCmd.AddMemberInfo12007_Result, args => Members());
            Listen(ViewCmd.DeleteGroupMember12006_Result, args => Members());
            Listen(ViewCmd.Message_PermissionChange, args => Members());
            // The upload itself starts only once the permission check returns a token.
            Listen(ViewCmd.CheckIsPermissionAndGetToken12010_Result, args => Upload((HttpFileCheckAndGetTokenResult)args[0]));
            Listen(ViewCmd.GetNewestVersionFileInfo12011_Result, args =>
            {
                HttpNewestFileModel model = ((HttpNewestDsnFileInfoResult)args[0]).model;
                Say("最新版本 " + model.versign + ": " + model.pcburl);
            });
        }

        private void btn_generate_Click(object sender, EventArgs e)
        {
            label_file.Text = Global.CurClient == null ? "没有打开的设计" : Global.CurClient.FileName;
            Ctrl.GenerateBOM(Global.CurClient);
        }

        private void btn_excel_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { Filter = "Excel|*.xlsx", FileName = "BOM.xlsx" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Exports a fresh grouping of all parts, whatever rows are selected in the
                    // grid.
                    Ctrl.toExcel(Ctrl.GetBomListGroup(Parts), dialog.FileName);
                    Say("已导出 " + dialog.FileName);
                }
            }
        }

        private void btn_view_Click(object sender, EventArgs e)
        {
            if (!DesignOpen())
            {
                return;
            }
            // Remembers the design, so Exit later leaves view mode on that file even if another
            // design comes to the front.
            viewFile = Global.CurClient.FileName;
            // The cloud BOM is viewed only when a BOM is selected and its file's guid matches the
            // design in front; otherwise the selected local parts are shown.
            if (SelBom != null && SelFile.diagramguid == Global.CurClient.Guid)
            {
                Ctrl.EnterBomViewMode(SelFile.autoid, SelFile.diagramguid, SelBom.boomchildid);
            }
            else
            {
                Ctrl.EnterBomViewMode(viewFile, Selected);
            }
        }

        private void btn_exitview_Click(object sender, EventArgs e)
        {
            // Does nothing if view mode was never entered from this page.
            if (viewFile != null)
            {
                Ctrl.ExitBomViewModeByName(viewFile);
            }
        }

        private void btn_pages_Click(object sender, EventArgs e)
        {
            // Local page data is cleared before the page list is requested again.
            Ctrl.DelAllItemBomPageData(true);
            Ctrl.GetBomPageList10008();
        }

        private void btn_pageadd_Click(object sender, EventArgs e)
        {
            if (DesignOpen()) Ctrl.AddBomPageInfo10007(text_name.Text.Trim());
        }

        private void btn_pagerename_Click(object sender, EventArgs e)
        {
            if (SelPage != null && DesignOpen()) Ctrl.UpdateBomPageInfo10007(SelPage.BomId, text_name.Text.Trim());
        }

        private void btn_pagedel_Click(object sender, EventArgs e)
        {
            if (SelPage != null && DesignOpen()) Ctrl.DelBomPage10009(SelPage.BomId);
        }

        /// <summary>
        /// True while GenerateBom_List_Bind refills list_pages, so the selection events it raises
        /// do not set the page or re-read it.
        /// </summary>
        private bool binding;

        private void list_pages_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (binding)
            {
                return;
            }
            // A page picked by the user is set in the controller and then read at once.
            Ctrl.SetSelBomPageData(SelPage);
            btn_pageread_Click(sender, e);
        }

        private void btn_pageread_Click(object sender, EventArgs e)
        {
            if (SelPage != null) Ctrl.GetBomPageDataList10010(SelPage.BomId);
        }

        private void btn_pagesave_Click(object sender, EventArgs e)
        {
            // Saves the selected parts, or all parts when no rows are selected, into the page
            // named by the selected page.
            if (SelPage != null && DesignOpen()) Ctrl.UpdateItemInBomPageData(SelPage.BomName, Selected);
        }

        private void btn_files_Click(object sender, EventArgs e)
        {
            Ctrl.GetUserBomList12004(1);
        }

        private void list_files_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelFile != null)
            {
                Ctrl.GetBomList12014(SelFile.autoid, SelFile.name);
                Members();
            }
            else
            {
                list_boms.Items.Clear();
                list_members.Items.Clear();
            }
        }

        private void Members()
        {
            // Members are always fetched for the selected file, never for a BOM.
            if (SelFile != null) Ctrl.GetBomMemberInfo12005(SelFile.autoid, SelFile.diagramguid, 1);
        }

        private void btn_bomadd_Click(object sender, EventArgs e)
        {
            if (SelFile == null)
            {
                return;
            }
            // A duplicate name is caught locally, and no request is sent.
            if (Ctrl.IsRepeatBomName(text_bom.Text.Trim()))
            {
                Say("BOM名称已存在");
                return;
            }
            Ctrl.AddBomBaseInfo12015(SelFile.autoid, SelFile.diagramguid, text_bom.Text.Trim(), SelFile.name);
        }

        private void btn_bomrename_Click(object sender, EventArgs e)
        {
            if (SelBom != null) Ctrl.ModifyBomName12016(SelFile.autoid, SelFile.diagramguid, SelBom.boomchildid, text_bom.Text.Trim(), SelFile.name);
        }

        private void btn_bomdel_Click(object sender, EventArgs e)
        {
            if (SelBom != null) Ctrl.DeleteBom12017(SelFile.autoid, SelFile.diagramguid, SelBom.boomchildid, SelFile.name);
        }

        private void btn_partadd_Click(object sender, EventArgs e)
        {
            if (SelBom != null) Ctrl.AddBomPart12018(SelFile.autoid, SelFile.diagramguid, SelBom.boomchildid, Selected);
        }

        private void btn_partupdate_Click(object sender, EventArgs e)
        {
            if (SelBom != null) Ctrl.UpdateBomPart12019(SelFile.autoid, SelFile.diagramguid, SelBom.boomchildid, Selected);
        }

        private void btn_partread_Click(object sender, EventArgs e)
        {
            if (SelBom != null) Ctrl.GetBomPartInfo12020(SelFile.autoid, SelFile.diagramguid, SelBom.boomchildid);
        }

        /// <summary>
        /// Holds a single id, which is the trimmed text box content.
        /// </summary>
        private List<string> UserIds => new List<string> { text_userid.Text.Trim() };

        private void btn_memberadd_Click(object sender, EventArgs e)
        {
            if (SelFile != null) Ctrl.AddMemberInfo12007(SelFile.autoid, SelFile.diagramguid, UserIds);
        }

        private void btn_memberdel_Click(object sender, EventArgs e)
        {
            if (SelFile != null) Ctrl.DeleteMemberInfo12006(SelFile.autoid, SelFile.diagramguid, UserIds);
        }

        private void btn_grant_Click(object sender, EventArgs e)
        {
            // A user id that does not parse as a long is ignored without any message.
            if (SelFile != null && long.TryParse(text_userid.Text.Trim(), out long userId)) Ctrl.ChangeUpdatePermission12008(SelFile.autoid, SelFile.diagramguid, userId);
        }

        private void btn_regain_Click(object sender, EventArgs e)
        {
            if (SelFile != null && long.TryParse(text_userid.Text.Trim(), out long userId)) Ctrl.RegainUpdatePermission12009(SelFile.autoid, SelFile.diagramguid, userId);
        }

        private void btn_exit_Click(object sender, EventArgs e)
        {
            if (SelFile != null) Ctrl.MemberExitProject12013(SelFile.autoid, SelFile.diagramguid);
        }

        /// <summary>
        /// The file of the design in front on the cloud, if it is there.
        /// </summary>
        private HttpBomFileList FrontFile => Ctrl.getBomInfoByStatus(Global.CurClient);

        private void btn_upload_Click(object sender, EventArgs e)
        {
            if (Global.CurClient != null)
            {
                // Sends -1 as the id when the front design has no cloud file. The extension comes
                // from the file name; for example, "board.dsn" gives ".dsn".
                Ctrl.CheckIsPermissionAndGetToken12010(FrontFile?.autoid ?? -1, Global.CurClient.Guid, Path.GetExtension(Global.CurClient.FileName));
            }
        }

        /// <summary>
        /// Stores the design in front with the token, then records the new version.
        /// </summary>
        private void Upload(HttpFileCheckAndGetTokenResult token)
        {
            long id = FrontFile?.autoid ?? -1;
            string guid = Global.CurClient.Guid;
            // The newest known version's MD5 is passed on as oldMd5, and it is empty when no
            // version is found.
            string oldMd5 = Ctrl.GetFileNewestVersion(id, guid)?.model.pcbmd5 ?? string.Empty;
            OssUploadFileInfo file = UploadWithToken(token, Global.CurClient.FileName, string.Empty, oldMd5);
            // A negative size marks a failed upload, and pcburl then carries the text shown to the
            // user.
            if (file.pcbsize < 0)
            {
                Say(file.pcburl);
                return;
            }
            // The new version is recorded with an empty string and no SVG entries.
            Ctrl.UploadFileInfo12012(id, guid, file.pcburl, file.pcbmd5, file.filekey, file.pcbsize, string.Empty, new List<HttpSvgInfo>());
            Say("已上传 " + file.pcburl);
        }

        private void btn_newest_Click(object sender, EventArgs e)
        {
            if (SelFile != null) Ctrl.GetNewestVersionFileInfo12011(SelFile.autoid, SelFile.diagramguid, 1);
        }
    }
}
