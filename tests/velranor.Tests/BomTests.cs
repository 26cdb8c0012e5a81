/*
 * Drives the BOM controller and the BOM page end to end on a running program. Each test writes
 * designs from part rows, opens them as plugins, then generates, groups, exports, saves and
 * uploads BOMs. A step that sends a request is wrapped in ProgramFixture.WaitViewCmd, which blocks
 * until the named view command arrives and hands back its arguments; effects that arrive with no
 * awaited command are polled with SpinWait or ProgramFixture.Until. The controller, the current
 * client and the signed-in user live in Global and are shared, so every test closes its plugins
 * and resets the page selection it set.
 */
using EDA_Frame.Oss;
using NPOI.XSSF.UserModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using velranor.Controller;
using velranor.Model;
using Xunit;

namespace velranor.Tests
{
    [Collection("Program")]
    public class BomTests
    {
        /// <summary>
        /// Resolved from Global on every access rather than cached, so each call reaches whichever
        /// controller Global holds at that moment.
        /// </summary>
        private BomMgrCtr Bom => Global.GetCtr<BomMgrCtr>();

        /// <summary>
        /// Each row starts with a part reference and its value. R1 and R2 agree in every field, so
        /// grouping merges them: four parts become three rows (R1,R2 / C1 / U1), the counts
        /// asserted below.
        /// </summary>
        private static readonly string[][] Amplifier =
        {
            new[] { "R1", "10k", "0603", "RC0603-10K" },
            new[] { "R2", "10k", "0603", "RC0603-10K" },
            new[] { "C1", "100n", "0402", "CC0402-100N" },
            new[] { "U1", "LM358", "SOIC8" }
        };

        /// <summary>
        /// Writes and opens a design from Amplifier, then generates its BOM for Global.CurClient,
        /// taken to be the design just opened, and waits for the list bind so callers can read
        /// parts right away.
        /// </summary>
        private EdaPlugin.Plugin OpenGenerated(string name)
        {
            var plugin = ProgramFixture.OpenDesign(ProgramFixture.WriteDesign(name, Amplifier));
            ProgramFixture.WaitViewCmd(ViewCmd.GenerateBom_List_Bind, () => Bom.GenerateBOM(Global.CurClient));
            return plugin;
        }

        [Fact]
        public void Generate_GroupsEqualParts_ExportsToExcel_AndShowsThemInTheTool()
        {
            // The listener is registered before the BOM is generated, so the FieldNameInfo_Init
            // event raised during generation is not missed. The bare Control only keys the
            // listener so it can be removed at the end.
            object[] fields = null;
            var view = new System.Windows.Forms.Control();
            Global.AddViewListen(ViewCmd.FieldNameInfo_Init, view, a => fields = a);
            var plugin = OpenGenerated("bomgen");

            List<GenerateBOM_Result_Item> parts = Bom.GetALLBomListByPort();
            Assert.Equal(4, parts.Count);
            List<BomMgrItem> rows = Bom.GetBomListGroup(parts);
            Assert.Equal(3, rows.Count);
            // The grouped row joins its references with a comma and counts them: "R1,R2" and 2.
            Assert.Equal(new object[] { "R1,R2", 2 }, rows.Where(r => r.Value == "10k").Select(r => new object[] { r.PartRefStrs, r.Count }).Single());
            // The field event can arrive after generation returns, so wait up to five seconds
            // before reading it.
            Assert.True(SpinWait.SpinUntil(() => fields != null, 5000));
            Global.RemoveViewListen(view);
            Assert.Contains("Part Number", ((GetPartPropertyList_EndResult)fields[0]).PartNumberProperty);

            string excel = ProgramFixture.TempFile("bom.xlsx");
            // The sheet keeps the header in row 0 and one row per group in rows 1 to 3. Column 1
            // holds the references, column 2 the value and column 6 the count. The 10k row is
            // found by its value because group order is not asserted.
            Bom.toExcel(rows, excel);
            using (var file = File.OpenRead(excel))
            {
                var sheet = new XSSFWorkbook(file).GetSheetAt(0);
                Assert.Equal("位号", sheet.GetRow(0).GetCell(1).StringCellValue);
                var tenK = Enumerable.Range(1, 3).Select(sheet.GetRow).Single(r => r.GetCell(2).StringCellValue == "10k");
                Assert.Equal("R1,R2", tenK.GetCell(1).StringCellValue);
                Assert.Equal(2, tenK.GetCell(6).NumericCellValue);
            }
            plugin.Close();
        }

        [Fact]
        public void BomPage_ViewsAndSavesTheSelectedRows_ItsPageListFollowsTheDesignInFront()
        {
            ProgramFixture.SignIn("13800000025", "lea123", "lea");
            using (var page = new View.BomPage())
            {
                page.Show();
                // No design is open yet, so CurClient is null when "新建页" is clicked; the page list
                // later holds only the page added through the controller.
                Assert.Null(Global.CurClient);
                ProgramFixture.Click(page, "新建页");

                var plugin = ProgramFixture.OpenDesign(ProgramFixture.WriteDesign("bompage", Amplifier));
                // The page has a single grid; the first ListBox is its page list.
                var grid = page.Controls.OfType<System.Windows.Forms.DataGridView>().Single();
                var pages = page.Controls.OfType<System.Windows.Forms.ListBox>().First();
                ProgramFixture.Click(page, "生成BOM");
                Assert.True(ProgramFixture.Until(() => grid.Rows.Count == 3));
                // Grid column 1 holds the value. "BOM视图" highlights exactly the selected row's
                // parts in the design, and "退出视图" clears them.
                grid.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "10k").Selected = true;
                ProgramFixture.Click(page, "BOM视图");
                Assert.True(SpinWait.SpinUntil(() => plugin.Highlighted.SequenceEqual(new[] { "R1", "R2" }), 5000));
                ProgramFixture.Click(page, "退出视图");
                Assert.True(SpinWait.SpinUntil(() => plugin.Highlighted.Count == 0, 5000));

                // The page is added straight through the controller, and the page list follows the
                // list-bind command.
                ProgramFixture.WaitViewCmd(ViewCmd.GenerateBom_List_Bind, () => Bom.AddBomPageInfo10007("tens"));
                Assert.True(ProgramFixture.Until(() => pages.Items.Count == 1));
                pages.SelectedIndex = 0;
                // Selecting the new, empty page empties the grid; generating again refills it with
                // three rows.
                Assert.True(ProgramFixture.Until(() => grid.Rows.Count == 0));
                ProgramFixture.Click(page, "生成BOM");
                Assert.True(ProgramFixture.Until(() => grid.Rows.Count == 3));
                grid.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "10k").Selected = true;
                // "保存" stores only the selected 10k row, so reading the single page back yields R1
                // and R2 and not all four parts.
                ProgramFixture.WaitViewCmd(ViewCmd.ChangeBomPageDataList10011_Result, () => ProgramFixture.Click(page, "保存"));
                var read = (List<GenerateBOM_Result_Item>)ProgramFixture.WaitViewCmd(ViewCmd.GenerateBom_List_Bind, () => Bom.GetBomPageDataList10010(Bom.BomItemPageDataList.Single().BomId))[0];
                Assert.Equal(new[] { "R1", "R2" }, read.Select(p => p.PartRef).OrderBy(r => r));

                // Opening a second design empties the page list because pages belong to the design
                // in front; bringing the first design back to front shows its "tens" page again.
                var other = ProgramFixture.OpenDesign(ProgramFixture.WriteDesign("bompage2", Amplifier));
                Assert.True(ProgramFixture.Until(() => pages.Items.Count == 0));
                plugin.Request("front");
                Assert.True(ProgramFixture.Until(() => pages.Items.Count == 1 && pages.GetItemText(pages.Items[0]) == "tens"));
                other.Close();
                plugin.Close();
            }
        }

        [Fact]
        public void BomPage_ACloudBomIsViewedInItsOwnDesignOnly_ALeftDesignTakesItsListsAlong()
        {
            // A second user is created to join the design as a member; the first signs in,
            // uploads, adds BOM "A" with only U1 in it, then adds the member.
            ProgramFixture.Cloud.AddUser("13800000028", "ned123", "ned");
            long ned = ProgramFixture.Cloud.GetUser("13800000028").Id;
            ProgramFixture.SignIn("13800000027", "ola123", "ola");
            var plugin = OpenGenerated("cloudview");
            HttpBomFileList file = UploadNew();
            ProgramFixture.WaitViewCmd(ViewCmd.GetBomList12014_Result, () => Bom.AddBomBaseInfo12015(file.autoid, file.diagramguid, "A", file.name));
            // Only one BOM exists, and its boomchildid is what the part request needs.
            long bom = Bom.GetBomList(file.autoid, file.name).Single().boomchildid;
            ProgramFixture.WaitViewCmd(ViewCmd.GetBomPartInfo12020_Result, () => Bom.AddBomPart12018(file.autoid, file.diagramguid, bom, Bom.GetALLBomListByPort().Where(p => p.PartRef == "U1").ToList()));
            ProgramFixture.WaitViewCmd(ViewCmd.AddMemberInfo12007_Result, () => Bom.AddMemberInfo12007(file.autoid, file.diagramguid, new List<string> { ned.ToString() }));

            using (var page = new View.BomPage())
            {
                page.Show();
                // The ListBoxes are taken by position: index 1 lists designs, 2 their BOMs and 3
                // their members. Two members means the owner plus the one added.
                var lists = page.Controls.OfType<System.Windows.Forms.ListBox>().ToList();
                ProgramFixture.Click(page, "我的设计");
                Assert.True(ProgramFixture.Until(() => lists[1].Items.Count == 1));
                lists[1].SelectedIndex = 0;
                Assert.True(ProgramFixture.Until(() => lists[2].Items.Count == 1 && lists[3].Items.Count == 2));
                lists[2].SelectedIndex = 0;
                ProgramFixture.Click(page, "BOM视图");
                // The cloud BOM holds only U1, so viewing it highlights U1 alone in its own
                // design.
                Assert.True(SpinWait.SpinUntil(() => plugin.Highlighted.SequenceEqual(new[] { "U1" }), 5000));

                // With another design in front, its own rows are viewed.
                var other = ProgramFixture.OpenDesign(ProgramFixture.WriteDesign("cloudview2", Amplifier));
                var grid = page.Controls.OfType<System.Windows.Forms.DataGridView>().Single();
                // With the second design in front, generating and viewing work on that design's
                // own rows, not on the cloud BOM.
                ProgramFixture.Click(page, "生成BOM");
                Assert.True(ProgramFixture.Until(() => grid.Rows.Count == 3));
                grid.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "10k").Selected = true;
                ProgramFixture.Click(page, "BOM视图");
                Assert.True(SpinWait.SpinUntil(() => other.Highlighted.SequenceEqual(new[] { "R1", "R2" }), 5000));
                other.Close();

                // A member who leaves the design no longer sees its BOMs and members.
                ProgramFixture.SignIn("13800000028", "ned123", "ned");
                // The page stays open across the change of user; "我的设计" now lists the shared
                // design for the member. After "退出设计" all three lists empty.
                ProgramFixture.Click(page, "我的设计");
                Assert.True(ProgramFixture.Until(() => lists[1].Items.Count == 1));
                lists[1].SelectedIndex = 0;
                Assert.True(ProgramFixture.Until(() => lists[2].Items.Count == 1 && lists[3].Items.Count == 2));
                ProgramFixture.Click(page, "退出设计");
                Assert.True(ProgramFixture.Until(() => lists[1].Items.Count == 0 && lists[2].Items.Count == 0 && lists[3].Items.Count == 0));
            }
            plugin.Close();
        }

        [Fact]
        public void PartsAddedOrRemovedInTheTool_GoToTheSelectedPage_WhichTheyAreShownIn()
        {
            ProgramFixture.SignIn("13800000026", "max123", "max");
            var plugin = OpenGenerated("bomtool");
            // Clears only the controller's local page list: a later GetBomPageList10008 still
            // returns the cloud pages. It lets Single() find just the page added next.
            Bom.DelAllItemBomPageData(false);
            ProgramFixture.WaitViewCmd(ViewCmd.GenerateBom_List_Bind, () => Bom.AddBomPageInfo10007("tool"));
            BomItemPageData page = Bom.BomItemPageDataList.Single();
            // With this page selected, parts added or removed in the tool go into it.
            Bom.SetSelBomPageData(page);
            ProgramFixture.WaitViewCmd(ViewCmd.ChangeBomPageDataList10011_Result, () => Bom.UpdateItemInBomPageData("tool", Bom.GetALLBomListByPort().Where(p => p.PartRef == "R1").ToList()));

            // The page is its own design's, in front or not: another design's parts stay out of it.
            var other = ProgramFixture.OpenDesign(ProgramFixture.WriteDesign("bomtool2", new[] { "L1", "10u", "0805" }, new[] { "C1", "1u", "0603" }));
            // The second design's request raises only AddBomItem and no page change, since the
            // page belongs to the first design even when it is not in front.
            ProgramFixture.WaitViewCmd(ViewCmd.AddBomItem, () => other.Request("addtobom L1"));
            ProgramFixture.WaitViewCmd(ViewCmd.ChangeBomPageDataList10011_Result, () => plugin.Request("addtobom U1 C1"));
            // Removing C1 in the second design leaves the page's C1, which came from the first
            // design.
            ProgramFixture.WaitViewCmd(ViewCmd.RemoveBomItem, () => other.Request("removefrombom C1"));
            plugin.Request("front");
            // Once the first design is in front again, the client's port matches its plugin, and
            // the removal goes to the page.
            Assert.True(SpinWait.SpinUntil(() => Global.CurClient.Port == plugin.LocalPort, 5000));
            ProgramFixture.WaitViewCmd(ViewCmd.ChangeBomPageDataList10011_Result, () => plugin.Request("removefrombom R1"));
            // The trace is R1, then +U1 +C1, then −R1: {C1, U1}, and the cloud copy read back
            // agrees.
            Assert.Equal(new[] { "C1", "U1" }, page.BomItemList.Select(p => p.PartRef).OrderBy(r => r));
            var read = (List<GenerateBOM_Result_Item>)ProgramFixture.WaitViewCmd(ViewCmd.GenerateBom_List_Bind, () => Bom.GetBomPageDataList10010(page.BomId))[0];
            Assert.Equal(new[] { "C1", "U1" }, read.Select(p => p.PartRef).OrderBy(r => r));
            // InBomName names the pages a part is in: "tool" for U1 and none for R1 after its
            // removal.
            Assert.Equal(new[] { "tool" }, Bom.GetALLBomListByPort().Single(p => p.PartRef == "U1").InBomName);
            Assert.Empty(Bom.GetALLBomListByPort().Single(p => p.PartRef == "R1").InBomName);
            // Clears the selection the shared controller holds for tool edits.
            Bom.SetSelBomPageData(null);
            other.Close();
            plugin.Close();
        }

        [Fact]
        public void DiagramBomPages_OnTheCloud_AddListRenameSaveReadDelete()
        {
            ProgramFixture.SignIn("13800000021", "hal123", "hal");
            var plugin = OpenGenerated("bompages");
            Bom.DelAllItemBomPageData(false);

            ProgramFixture.WaitViewCmd(ViewCmd.GenerateBom_List_Bind, () => Bom.AddBomPageInfo10007("main"));
            BomItemPageData page = Bom.BomItemPageDataList.Single();
            // The rename updates the same BomItemPageData object in place, so the reference taken
            // before still shows "power".
            ProgramFixture.WaitViewCmd(ViewCmd.GenerateBom_List_Bind, () => Bom.UpdateBomPageInfo10007(page.BomId, "power"));
            Assert.Equal("power", page.BomName);

            // Saves all four generated parts to the page; reading it back returns every reference.
            ProgramFixture.WaitViewCmd(ViewCmd.ChangeBomPageDataList10011_Result, () => Bom.UpdateItemInBomPageData("power", Bom.GetALLBomListByPort()));
            var read = (List<GenerateBOM_Result_Item>)ProgramFixture.WaitViewCmd(ViewCmd.GenerateBom_List_Bind, () => Bom.GetBomPageDataList10010(page.BomId))[0];
            Assert.Equal(new[] { "C1", "R1", "R2", "U1" }, read.Select(p => p.PartRef).OrderBy(r => r));

            // After clearing the local list, GetBomPageList10008 refetches from the cloud, which
            // shows the rename was stored there.
            Bom.DelAllItemBomPageData(false);
            ProgramFixture.WaitViewCmd(ViewCmd.GenerateBom_List_Bind, () => Bom.GetBomPageList10008());
            Assert.Equal("power", Bom.BomItemPageDataList.Single().BomName);
            ProgramFixture.WaitViewCmd(ViewCmd.GenerateBom_List_Bind, () => Bom.DelBomPage10009(page.BomId));
            Assert.Empty(Bom.BomItemPageDataList);
            plugin.Close();
        }

        /// <summary>
        /// The upload the BOM page makes with a 12010 token, then its 12012.
        /// </summary>
        private void UploadFront(long id)
        {
            // An id of -1 asks for a token to upload a new design, and an existing autoid asks for
            // one to upload a new version of it. The token covers a ".json" file.
            var token = (HttpFileCheckAndGetTokenResult)ProgramFixture.WaitViewCmd(ViewCmd.CheckIsPermissionAndGetToken12010_Result,
                () => Bom.CheckIsPermissionAndGetToken12010(id, Global.CurClient.Guid, ".json"))[0];
            // The front design's file is uploaded with the token; a zero size fails and shows the
            // returned URL.
            OssUploadFileInfo file = View.BaseDialog.UploadWithToken(token, Global.CurClient.FileName);
            Assert.True(file.pcbsize > 0, file.pcburl);
            // The newest cached version before the upload, or 0 when there is none, is the
            // baseline the wait compares against.
            long before = Bom.GetFileNewestVersion(id, Global.CurClient.Guid)?.model.versign ?? 0;
            Assert.True(Bom.UploadFileInfo12012(id, Global.CurClient.Guid, file.pcburl, file.pcbmd5, file.filekey, file.pcbsize, string.Empty, new List<HttpSvgInfo>()));
            // 12012's reply asks for the newest version (12011) itself, which caches it.
            Assert.True(SpinWait.SpinUntil(() => (Bom.GetFileNewestVersion(id, Global.CurClient.Guid)?.model.versign ?? 0) > before, 5000));
        }

        /// <summary>
        /// The design in front uploaded as a new cloud design, as my designs list it.
        /// </summary>
        private HttpBomFileList UploadNew()
        {
            UploadFront(-1);
            // Refreshes the user's design list so the entry for the front design can be looked up.
            ProgramFixture.WaitViewCmd(ViewCmd.GetUserBomList12004_Result, () => Bom.GetUserBomList12004(1));
            return Bom.getBomInfoByStatus(Global.CurClient);
        }

        [Fact]
        public void CloudDesign_UploadedVersions_ItsBomsAndParts_AndARepeatedNameIsCaught()
        {
            ProgramFixture.SignIn("13800000022", "ida123", "ida");
            var plugin = OpenGenerated("cloudbom");
            UploadFront(-1);
            var files = (List<HttpBomFileList>)ProgramFixture.WaitViewCmd(ViewCmd.GetUserBomList12004_Result, () => Bom.GetUserBomList12004(1))[0];
            // The uploaded design is listed under the design name with ".json" appended.
            HttpBomFileList file = files.Single(f => f.name == "cloudbom.json");
            // getBomInfoByStatus must hand back the same list object, found by autoid, not a copy.
            Assert.Same(file, Bom.getBomInfoByStatus(Global.CurClient) == null ? null : files.Single(f => f.autoid == Bom.getBomInfoByStatus(Global.CurClient).autoid));

            // A second upload to the same autoid becomes version 2, and its stored file equals the
            // design's bytes.
            UploadFront(file.autoid);
            var newest = (HttpNewestDsnFileInfoResult)ProgramFixture.WaitViewCmd(ViewCmd.GetNewestVersionFileInfo12011_Result, () => Bom.GetNewestVersionFileInfo12011(file.autoid, file.diagramguid, 1))[0];
            Assert.Equal(2, newest.model.versign);
            Assert.Equal(File.ReadAllBytes(plugin.DesignPath), new System.Net.WebClient().DownloadData(newest.model.pcburl));

            ProgramFixture.WaitViewCmd(ViewCmd.GetBomList12014_Result, () => Bom.AddBomBaseInfo12015(file.autoid, file.diagramguid, "A", file.name));
            // Only "A" counts as a repeated name once it is added; "B" is still free until the
            // rename.
            Assert.True(Bom.IsRepeatBomName("A"));
            Assert.False(Bom.IsRepeatBomName("B"));
            HttpBomListInfoResult bom = Bom.GetBomList(file.autoid, file.name).Single();

            ProgramFixture.WaitViewCmd(ViewCmd.GetBomList12014_Result, () => Bom.ModifyBomName12016(file.autoid, file.diagramguid, bom.boomchildid, "B", file.name));
            Assert.True(Bom.IsRepeatBomName("B"));
            // Adds the two 10k parts to the BOM, giving R1 and R2.
            ProgramFixture.WaitViewCmd(ViewCmd.GetBomPartInfo12020_Result, () => Bom.AddBomPart12018(file.autoid, file.diagramguid, bom.boomchildid, Bom.GetALLBomListByPort().Where(p => p.Value == "10k").ToList()));
            Assert.Equal(new[] { "R1", "R2" }, Bom.GetBomPartList(file.autoid, file.diagramguid, bom.boomchildid).Select(p => p.PartRef));
            // Asked again, a part names its BOM once.
            Bom.GetALLBomListByFileName();
            Assert.Equal(new[] { "B" }, Bom.GetALLBomListByFileName().Single(p => p.PartRef == "R2").InBomName);
            // The update replaces the BOM's parts outright, leaving only U1.
            ProgramFixture.WaitViewCmd(ViewCmd.GetBomPartInfo12020_Result, () => Bom.UpdateBomPart12019(file.autoid, file.diagramguid, bom.boomchildid, Bom.GetALLBomListByPort().Where(p => p.PartRef == "U1").ToList()));
            Assert.Equal(new[] { "U1" }, Bom.GetBomPartList(file.autoid, file.diagramguid, bom.boomchildid).Select(p => p.PartRef));

            // The delete is not awaited through a view command, so the test polls until "B" is no
            // longer taken.
            Bom.DeleteBom12017(file.autoid, file.diagramguid, bom.boomchildid, file.name);
            Assert.True(SpinWait.SpinUntil(() => !Bom.IsRepeatBomName("B"), 5000));
            plugin.Close();
        }

        [Fact]
        public void CloudDesign_Members_AndTheRightToUpdate()
        {
            ProgramFixture.Cloud.AddUser("13800000024", "kim123", "kim");
            long kim = ProgramFixture.Cloud.GetUser("13800000024").Id;
            ProgramFixture.SignIn("13800000023", "jon123", "jon");
            var plugin = OpenGenerated("members");
            HttpBomFileList file = UploadNew();

            // Adding one member gives a member list of two: the owner and the member.
            ProgramFixture.WaitViewCmd(ViewCmd.AddMemberInfo12007_Result, () => Bom.AddMemberInfo12007(file.autoid, file.diagramguid, new List<string> { kim.ToString() }));
            var members = (LocalDingMemberListInfoResult)ProgramFixture.WaitViewCmd(ViewCmd.ChangeGroupMemberInfo, () => Bom.GetBomMemberInfo12005(file.autoid, file.diagramguid, 1))[0];
            Assert.Equal(2, members.list.Count);

            // Granting the update right sets isuploadowners on the member; the regain request
            // takes it back.
            ProgramFixture.WaitViewCmd(ViewCmd.Message_PermissionChange, () => Bom.ChangeUpdatePermission12008(file.autoid, file.diagramguid, kim));
            members = (LocalDingMemberListInfoResult)ProgramFixture.WaitViewCmd(ViewCmd.ChangeGroupMemberInfo, () => Bom.GetBomMemberInfo12005(file.autoid, file.diagramguid, 1))[0];
            Assert.True(members.list.Single(m => m.userid == kim).isuploadowners);
            ProgramFixture.WaitViewCmd(ViewCmd.Message_PermissionChange, () => Bom.RegainUpdatePermission12009(file.autoid, file.diagramguid, kim));

            ProgramFixture.SignIn("13800000024", "kim123", "kim");
            // The member leaves while signed in, and the reply's refreshed design list no longer
            // holds the design.
            var left = (List<HttpBomFileList>)ProgramFixture.WaitViewCmd(ViewCmd.GetUserBomList12004_Result, () => Bom.MemberExitProject12013(file.autoid, file.diagramguid))[0];
            Assert.DoesNotContain(left, f => f.diagramguid == file.diagramguid);
            ProgramFixture.SignIn("13800000023", "jon123", "jon");
            // Signed back in as owner, the member list holds only the owner.
            members = (LocalDingMemberListInfoResult)ProgramFixture.WaitViewCmd(ViewCmd.ChangeGroupMemberInfo, () => Bom.GetBomMemberInfo12005(file.autoid, file.diagramguid, 1))[0];
            Assert.Equal("jon", members.list.Single().nickname);
            plugin.Close();
        }
    }
}
