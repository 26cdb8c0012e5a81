/*
 * Exercises the library controllers against the test cloud. It covers a company's part library
 * with categories, personal and public package modules, and team libraries with their parts and
 * files. Each request goes through a controller and its result is read from the view command it
 * raises. Users, companies, VIP status and grants are set directly on ProgramFixture.Cloud, and
 * each sign-in decides whose requests follow. Files go up through an upload token or a signed
 * upload address and are read back with WebClient, so the checks compare the exact text or bytes
 * that were stored.
 */
using EDA_Frame.Oss;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using velranor.Controller;
using velranor.Model;
using Xunit;

namespace velranor.Tests
{
    [Collection("Program")]
    public class LibraryTests
    {
        private LibraryMgrCtr Library => Global.GetCtr<LibraryMgrCtr>();

        /// <summary>
        /// Writes the text to a fresh temp file and returns its path for uploading.
        /// </summary>
        private static string TextFile(string name, string text)
        {
            string path = ProgramFixture.TempFile(name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Reads page 1 of a company's parts for one category. The reply holds a list of classes,
        /// and Single throws unless exactly one class has the category's id, so a missing category
        /// fails the test instead of giving an empty list.
        /// </summary>
        private List<HttpComponentInfo> Parts(long company, long cate)
        {
            var cs = (HttpCompanyClassPartList)ProgramFixture.WaitViewCmd(ViewCmd.GetLibraryPartList14211_Result, () => Library.GetLibraryPartList14211(company, cate, 1))[0];
            return cs.componentClassList.Single(c => c.cateid == cate).list;
        }

        [Fact]
        public void CompanyPartLibrary_CategoriesAndParts_ForTheCurrentCompany()
        {
            ProgramFixture.Cloud.AddUser("13800000051", "uma123", "uma");
            // The company, its top category and a subcategory under it are made on the cloud
            // directly and tied to this user's phone.
            long company = ProgramFixture.Cloud.AddCompany("器件公司", "13800000051");
            long resistors = ProgramFixture.Cloud.AddCategory(company, "电阻");
            long smd = ProgramFixture.Cloud.AddCategory(company, "贴片电阻", resistors);
            ProgramFixture.SignIn("13800000051", "uma123", "uma");
            ProgramFixture.WaitViewCmd(ViewCmd.GetCompanyList14104_Result, () => Global.GetCtr<CompanyMgrCtr>().GetCompanyList14104());

            // The class tree nests: one top class whose only sublist entry is the subcategory.
            var classes = (List<HttpComponentClass>)ProgramFixture.WaitViewCmd(ViewCmd.GetLibraryClassList14205_Result, () => Library.GetLibraryClassList14205(company, 1))[0];
            Assert.Equal(smd, classes.Single().sublist.Single().cateid);
            // The part is added under the subcategory, and Parts then returns it as the single
            // entry with the id the cloud gave it.
            ProgramFixture.WaitViewCmd(ViewCmd.AddLibraryPart14207_Result, () => Library.AddLibraryPart14207(company, new List<HttpComponentInfo> { new HttpComponentInfo { cateid = smd, partname = "RC0603", partnumber = "RC0603FR-0710KL", partvalue = "10k" } }));
            HttpComponentInfo part = Parts(company, smd).Single();

            // Neither edit is awaited on a view command. The test polls the part list until the
            // datasheet shows, then reads the manufacturer.
            Library.ModifyLibraryPartManufacture14208(company, part.libid, "YAGEO");
            Library.ModifyLibraryPartPdf14209(company, part.libid, "rc0603.pdf");
            Assert.True(SpinWait.SpinUntil(() => Parts(company, smd).Single().datasheet == "rc0603.pdf", 5000));
            Assert.Equal("YAGEO", Parts(company, smd).Single().manufacturer);
            // Price data is looked up by part number: a project whose only library entry carries
            // the new part number gets the part name as Description and the manufacturer as
            // Part_type.
            var priced = new DranoTro.Model.SchProject();
            priced.Libs.Add(new DranoTro.Model.SchPartLibData { Part_Number = "RC0603FR-0710KL" });
            System.Threading.Tasks.Task.Run(() => DranoTro.DsnGlobal.LoadPriceData(priced, p => { })).Wait();
            Assert.Equal(new[] { "RC0603", "YAGEO" }, new[] { priced.Libs[0].Description, priced.Libs[0].Part_type });
            DranoTro.Model.SchProject symbol = null;
            // The symbol search hands back the imported project through its callback.
            System.Threading.Tasks.Task.Run(() => DranoTro.DsnGlobal.searchPartAsync("RC0603FR-0710KL", p => symbol = p)).Wait();
            // The imported symbol exports with its pins.
            Assert.Equal(symbol.Libs.Single().Datas.OfType<DranoTro.Model.SchLibPinGraph>().Count(), DranoTro.DsnGlobal.DsnSchProjectConvertToDsnPartModel(symbol).lib.Single().children.Count(c => c.Name == "PIN"));
            // The value is changed to one containing a non-ASCII sign, and searching for that
            // exact value finds the same part by its libid.
            part.partvalue = "10kΩ";
            ProgramFixture.WaitViewCmd(ViewCmd.ModifyLibraryPart14213_Result, () => Library.ModifyLibraryPart14213(part));
            var found = (List<HttpComponentInfo>)ProgramFixture.WaitViewCmd(ViewCmd.SearchLibraryPart14212_Result, () => Library.SearchLibraryPart14212("10kΩ", 1))[0];
            Assert.Equal(part.libid, found.Single().libid);

            // The delete is not awaited either, so the test polls until the category holds no
            // parts.
            Library.DeleteLibraryPart14210(company, part.libid);
            Assert.True(SpinWait.SpinUntil(() => Parts(company, smd).Count == 0, 5000));
            using (var page = new View.LibraryPage())
            {
                page.Show();
                // The first ListBox lists the company's categories, and the last Label carries the
                // page's status text.
                var categories = page.Controls.OfType<System.Windows.Forms.ListBox>().First();
                var msg = page.Controls.OfType<System.Windows.Forms.Label>().Last();
                // Two entries: the top category and its subcategory.
                Assert.True(ProgramFixture.Until(() => categories.Items.Count == 2));
                // Asking for a library token puts the upload directory, an http address, into the
                // status label.
                ProgramFixture.Click(page, "库令牌");
                Assert.True(ProgramFixture.Until(() => msg.Text.StartsWith("上传目录: http")));
                // A deleted category leaves the list, with its subcategory.
                categories.SelectedIndex = 0;
                // Index 0 is the top category; deleting it empties the list and the status shows
                // the completion text.
                ProgramFixture.Click(page, "删除分类");
                Assert.True(ProgramFixture.Until(() => categories.Items.Count == 0 && msg.Text == "完成"));
            }
        }

        [Fact]
        public void PackageModuleLibrary_UploadedIsMineAndPublic_UntilDeleted()
        {
            ProgramFixture.Cloud.AddUser("13800000052", "vic123", "vic");
            ProgramFixture.SignIn("13800000052", "vic123", "vic");
            string file = TextFile("qfn32.lib", "QFN32 footprint");
            // The token is asked for key k1 and the .lib extension and then used for the upload.
            // The stored address, MD5 and size it yields are what the module is registered with.
            var token = (HttpFileCheckAndGetTokenResult)ProgramFixture.WaitViewCmd(ViewCmd.VerifyAndGetTempToken31001_Result, () => Library.VerifyAndGetTempToken31001("k1", ".lib"))[0];
            OssUploadFileInfo stored = View.BaseDialog.UploadWithToken(token, file);
            ProgramFixture.WaitViewCmd(ViewCmd.UploadResourceFile31002_Result, () => Library.UploadResourceFile31002(new HttpLibraryModuleUploadInfo { lmname = "QFN32", pkname = "qfn32.lib", pkurl = stored.pcburl, pkmd5 = stored.pcbmd5, pksize = stored.pcbsize, viplevel = 0 }));

            // The uploader's personal list holds the module, and its package address serves back
            // the uploaded text unchanged.
            var mine = (List<HttpLibraryModuleData>)ProgramFixture.WaitViewCmd(ViewCmd.GetPersonalLibrary31004_Result, () => Library.GetPersonalLibrary31004(1))[0];
            HttpLibraryModuleData module = mine.Single(m => m.lmname == "QFN32");
            Assert.Equal("QFN32 footprint", new WebClient().DownloadString(module.pkurl));
            // A second user, not involved in the upload, finds the module by searching the public
            // list for QFN.
            ProgramFixture.Cloud.AddUser("13800000053", "wes123", "wes");
            ProgramFixture.SignIn("13800000053", "wes123", "wes");
            Assert.Contains(((List<HttpLibraryModuleData>)ProgramFixture.WaitViewCmd(ViewCmd.GetPublicLibrary31005_Result, () => Library.GetPublicLibrary31005(1, "QFN"))[0]), m => m.lmid == module.lmid);

            // Signed back in as the uploader, the test deletes the module, and it then leaves the
            // personal list.
            ProgramFixture.SignIn("13800000052", "vic123", "vic");
            ProgramFixture.WaitViewCmd(ViewCmd.DeleteLibrary31003_Result, () => Library.DeleteLibrary31003(module.lmid));
            Assert.DoesNotContain((List<HttpLibraryModuleData>)ProgramFixture.WaitViewCmd(ViewCmd.GetPersonalLibrary31004_Result, () => Library.GetPersonalLibrary31004(1))[0], m => m.lmid == module.lmid);
        }

        [Fact]
        public void TeamLibrary_APartOneMemberUploadsIsFoundAndDownloadedByTheOther()
        {
            ProgramFixture.Cloud.AddUser("13800000054", "xia123", "xia");
            ProgramFixture.Cloud.AddUser("13800000055", "yan123", "yan");
            // The member's numeric id is read from the cloud, because adding a member takes an id
            // rather than a phone.
            long yan = ProgramFixture.Cloud.GetUser("13800000055").Id;
            ProgramFixture.SignIn("13800000054", "xia123", "xia");
            // The freshly signed-in user, not yet VIP, has no member quota.
            Assert.False(Library.TeamMemberQuota());

            ProgramFixture.WaitViewCmd(ViewCmd.ComLibPage_CreateTeamResult, () => Library.CreateTeam("硬件组"));
            var team = ((NewHttpsGetMyTeams_Data)ProgramFixture.WaitViewCmd(ViewCmd.ComLibPage_GetMyTeam, () => Library.GetMyTeams())[0]).teams.Single(t => t.teamname == "硬件组");
            // A second seat is a VIP owner's.
            ProgramFixture.Cloud.SetVip("13800000054", true);
            // VIP is on only around the add. The member count is still 2 afterwards: the creator
            // and the added member.
            ProgramFixture.WaitViewCmd(ViewCmd.ComLibPage_AddTeamMemberResult, () => Library.AddTeamMember(team.teamCode, yan));
            ProgramFixture.Cloud.SetVip("13800000054", false);
            Assert.Equal(2, ((NewHttpsGetMembersInfo_Return)ProgramFixture.WaitViewCmd(ViewCmd.ComLibPage_GetMembersInfoResult, () => Library.GetMembersInfo(team.teamCode))[0]).members.Count);

            // The part is created in the team with one datasheet entry, and its uuid ties the
            // later uploads to it.
            var part = (HttpsCreateComLibPart_Return)ProgramFixture.WaitViewCmd(ViewCmd.CreateComLibPart_Result,
                () => Library.CreateComLibPart(team.teamCode, new HttpsCreateComLibPart_Send { title = "LM358", value = "LM358", componentType = "IC/运放", footprintName = "SOIC8", datasheets = { new HttpsDatasheetStruct { name = "ti", url = "http://x/ti.pdf" } } }))[0];
            // Its MD5 in base64 has a '+', which the download's query must escape.
            string symbol = TextFile("lm358.sym", "{\"pins\":3}");
            var oss = new AliyunOSSHelper();
            // The signed upload address is asked for with the file's MD5 and size. The upload must
            // send back the Content-MD5 and Content-Type headers it returns.
            var target = (HttpsUploadFilePart_Return)ProgramFixture.WaitViewCmd(ViewCmd.GetUploadFileUrl_Result, () => Library.GetUploadFileUrl(part.uuid, team.teamCode, "SYMBOL", oss.getFileMd5(symbol), oss.getFileSize(symbol)))[0];
            OssUploadFileInfo stored = oss.UploadFileWithUrl(target.headers.ContentMD5, target.headers.ContentType, target.uploadUrl, symbol).Result;
            // Confirming the upload returns the updated part, whose symbol MD5 equals the one
            // recorded at upload.
            part = (HttpsCreateComLibPart_Return)ProgramFixture.WaitViewCmd(ViewCmd.UploadFileConfirm_Result, () => Library.UploadFileConfirm(team.teamCode, "SYMBOL", part.uuid, target, stored))[0];
            Assert.Equal(stored.pcbmd5, part.symbolMd5);
            // A binary footprint is stored byte for byte; a file other than the one the address
            // was asked for is refused.
            string footprint = ProgramFixture.TempFile("lm358.bin");
            // All 256 byte values from 0 to 255, so any text decoding on the way would change the
            // content read back.
            File.WriteAllBytes(footprint, Enumerable.Range(0, 256).Select(i => (byte)i).ToArray());
            var board = (HttpsUploadFilePart_Return)ProgramFixture.WaitViewCmd(ViewCmd.GetUploadFileUrl_Result, () => Library.GetUploadFileUrl(part.uuid, team.teamCode, "FOOTPRINT", oss.getFileMd5(footprint), oss.getFileSize(footprint)))[0];
            // An address issued for the footprint's MD5 and size refuses the symbol file, with a
            // null result, and accepts the footprint itself.
            Assert.Null(oss.UploadFileWithUrl(board.headers.ContentMD5, board.headers.ContentType, board.uploadUrl, symbol).Result);
            Assert.NotNull(oss.UploadFileWithUrl(board.headers.ContentMD5, board.headers.ContentType, board.uploadUrl, footprint).Result);
            Assert.Equal(File.ReadAllBytes(footprint), new WebClient().DownloadData(board.uploadUrl));

            // Signed in as the other member, the part is found by listing the team, by its
            // component type and by a name prefix, all with the same uuid.
            ProgramFixture.SignIn("13800000055", "yan123", "yan");
            Assert.Single(((HttpsQueryLibraryPart_Return)ProgramFixture.WaitViewCmd(ViewCmd.GetTeamLibraryPart_Result, () => Library.GetAllLibraryPart(team.teamCode))[0]).items);
            var byType = (List<HttpsCreateComLibPart_Return>)ProgramFixture.WaitViewCmd(ViewCmd.GetLibraryPartList_Result, () => Library.GetLibraryPartList(team.teamCode, "IC/运放"))[0];
            HttpsCreateComLibPart_Return found = ((List<HttpsCreateComLibPart_Return>)ProgramFixture.WaitViewCmd(ViewCmd.QueryLibraryPart_Result, () => Library.QueryLibraryPart(team.teamCode, "LM"))[0]).Single();
            Assert.Equal(byType.Single().uuid, found.uuid);
            // The download call's own return value is discarded. Its result is read from the view
            // command, and the address there serves the symbol's bytes.
            var file = (HttpsDownloadPartFile_Return)ProgramFixture.WaitViewCmd(ViewCmd.DownloadComLibPart_Result, () => { var _ = Library.DownloadComLibPart(team.teamCode, found, 1); })[0];
            Assert.Equal(File.ReadAllBytes(symbol), new WebClient().DownloadData(file.url));

            // Leaving the team removes it from this member's own team list.
            ProgramFixture.WaitViewCmd(ViewCmd.ComLibPage_MemberLeaveTeamResult, () => Library.MemberLeaveTeam(team.teamCode));
            Assert.Empty(((NewHttpsGetMyTeams_Data)ProgramFixture.WaitViewCmd(ViewCmd.ComLibPage_GetMyTeam, () => Library.GetMyTeams())[0]).teams);
        }
    }
}
