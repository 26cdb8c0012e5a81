using DranoTro.Model;
using EDA_Frame.Oss;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using velranor.Controller;
using velranor.Model;
using velranor.View;
using Xunit;

namespace velranor.Tests
{
    [Collection("Program")]
    public class ReviewTests
    {
        /// <summary>
        /// Looked up through Global on every use rather than kept in a field.
        /// </summary>
        private ReviewMgrCtrl Review => Global.GetCtr<ReviewMgrCtrl>();

        private static T Wait<T>(ViewCmd cmd, System.Action send)
        {
            // The first argument the views receive is cast to T, so a result of another type
            // throws InvalidCastException here; WaitViewCmd fails the test after its 10-second
            // timeout.
            return (T)ProgramFixture.WaitViewCmd(cmd, send)[0];
        }

        /// <summary>
        /// A design with two parts, shared as the review page does it; gives the code.
        /// </summary>
        private string Share(string name)
        {
            string design = ProgramFixture.WriteDesign(name, new[] { "R1", "10k", "R0603" }, new[] { "C1", "100n", "C0603" });
            ReviewFile review = ReviewPage.MakeReviewFile(design);
            string code = Wait<HttpsShareCodeReturn>(ViewCmd.InitShareCom_Result, () => Review.InitShareCom(name, "请审查")).shareCode;
            // The same length and MD5 go to both PresignJson and ConfirmJson, so they describe the
            // file that is uploaded.
            long size = new FileInfo(review.JsonFile).Length;
            var target = Wait<HttpsUploadFilePart_Return>(ViewCmd.PresignJson_Result, () => Review.PresignJson(code, review.MD5, size));
            // Wait blocks until the upload to the presigned URL ends, so ConfirmJson below is only
            // sent for a file that is already there.
            new AliyunOSSHelper().UploadFileWithUrl(target.headers.ContentMD5, target.headers.ContentType, target.uploadUrl, review.JsonFile).Wait();
            ProgramFixture.WaitViewCmd(ViewCmd.ConfirmJson_Result, () => Review.ConfirmJson(code, review.MD5, size));
            return code;
        }

        [Fact]
        public void SharedDesign_OpenedByCodeAndDrawn_PinsSeenByTheSharer()
        {
            ProgramFixture.SignIn("13800000081", "0081a", "ann81");
            string code = Share("审查板");
            Assert.Contains(code, Wait<List<HttpsListShareComReturn>>(ViewCmd.ListMyShareCom_Result, () => Review.ListMyShareCom()).Select(s => s.shareCode));

            // A second user opens the share by its code alone.
            ProgramFixture.SignIn("13800000082", "0082a", "bob82");
            Assert.Equal("审查板", Wait<NewHttpsGetComponents_Return>(ViewCmd.GetComponents_Result, () => Review.GetComponents(code)).name);
            var link = Wait<HttpsDownloadPartFile_Return>(ViewCmd.DownloadJson_Result, () => Review.DownloadJson(code));
            string json = new WebClient { Encoding = System.Text.Encoding.UTF8 }.DownloadString(link.url);
            SchProject shared = JsonConvert.DeserializeObject<SchProject>(json, new JsonPartDataConverter());
            // R1 comes before C1 because WriteDesign adds the parts in the order it is given them.
            Assert.Equal(new[] { "R1", "C1" }, shared.Pages[0].Parts.OfType<SchPartData>().Select(p => p.Propertys.Reference));
            var pin = Wait<NewHttpsCreateIssuePins_Return>(ViewCmd.CreateIssuePins_Result, () => Review.CreateIssuePins(code, new HttpsReviewIssuePinsData { content = "C1 太远", x = 12, y = 34, layer = "PAGE1" }));

            ProgramFixture.SignIn("13800000081", "0081a", "ann81");
            // Single asserts that the share has exactly one pin, the one the second user created.
            var seen = Wait<List<NewHttpsCreateIssuePins_Return>>(ViewCmd.ListIssuePins_Result, () => Review.ListIssuePins(code)).Single();
            Assert.Equal(new object[] { "C1 太远", "bob82", "open" }, new object[] { seen.content, seen.createdByName, seen.status });
            seen.status = "closed";
            // The whole pin is sent back with only its status changed.
            Assert.Equal("closed", Wait<NewHttpsCreateIssuePins_Return>(ViewCmd.UpdateIssuePins_Result, () => Review.UpdateIssuePins(code, seen.id, seen)).status);
            Assert.Equal("closed", Wait<NewHttpsCreateIssuePins_Return>(ViewCmd.GetIssuePins_Result, () => Review.GetIssuePins(code, pin.id)).status);
            Review.DeleteShareCom(code);
            // No result is awaited for DeleteShareCom, so the list is fetched again until the code
            // is gone; each fetch waits for its own ListMyShareCom_Result.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => Wait<List<HttpsListShareComReturn>>(ViewCmd.ListMyShareCom_Result, () => Review.ListMyShareCom()).All(s => s.shareCode != code), 5000));
        }

        [Fact]
        public void SignedOut_NothingIsSent_AndOnlyTheSharerDeletesAShare()
        {
            ProgramFixture.SignIn("13800000083", "0083a", "cat83");
            string code = Share("别人的板");
            ProgramFixture.SignOut();
            // Signed out, each of the three calls returns false.
            Assert.Equal(new[] { false, false, false }, new[] { Review.InitShareCom("板", ""), Review.GetComponents(code), Review.ListIssuePins(code) });

            ProgramFixture.SignIn("13800000084", "0084a", "dan84");
            // The second user isn't the sharer, so the sharer's list below must still hold the
            // code.
            Review.DeleteShareCom(code);
            ProgramFixture.SignIn("13800000083", "0083a", "cat83");
            Assert.Contains(code, Wait<List<HttpsListShareComReturn>>(ViewCmd.ListMyShareCom_Result, () => Review.ListMyShareCom()).Select(s => s.shareCode));
        }

        [Fact]
        public void UploadToken_ForSharingIntoTheLibrary_ComesWithItsResultCodeFirst()
        {
            ProgramFixture.SignIn("13800000085", "0085a", "eve85");
            // The upload-token result carries its result code first, then the token.
            object[] got = ProgramFixture.WaitViewCmd(ViewCmd.GetUploadTempToken13002_Result, () => Global.GetCtr<ShareDSNCtr>().GetUploadTempToken13002("板", ".json"));
            Assert.Equal(0, got[0]);
            Assert.IsType<HttpUploadFileToken>(got[1]);
        }

        [Fact]
        public void ReviewFile_ReadsAnAltiumSchematicByItsExtension_ThePageTellsOfAFileThatIsNoDesign()
        {
            // The rows make an Altium schematic with one part, whose designator R1 must come out
            // as the part's reference in the JSON.
            ReviewFile review = ReviewPage.MakeReviewFile(DranoTroTests.SchDoc(
                "|RECORD=31|WIDTH=1000|HEIGHT=800|",
                "|RECORD=1|SOURCELIBRARYNAME=Misc.SchLib|LOCATION.X=100|LOCATION.Y=200|CURRENTPARTID=1|DESIGNITEMID=RES|",
                "|RECORD=34|NAME=PARTDESIGNATOR|TEXT=R1|"));
            SchProject shared = JsonConvert.DeserializeObject<SchProject>(File.ReadAllText(review.JsonFile), new JsonPartDataConverter());
            Assert.Equal("R1", shared.Pages.Single().Parts.OfType<SchPartData>().Single().Propertys.Reference);

            string notes = ProgramFixture.TempFile("notes.json");
            File.WriteAllText(notes, "no design here");
            using (var page = new ReviewPage())
            {
                page.Show();
                // Clicking the share button opens the file dialog, and PickFile answers it with a
                // file that holds plain text rather than a design.
                ProgramFixture.PickFile(notes, () => ProgramFixture.Click(page, "分享设计"));
                Assert.Contains(page.Controls.OfType<System.Windows.Forms.Label>(), l => l.Text.StartsWith("无法读取设计"));
            }
        }

        [Fact]
        public void ReviewPage_APinIsGoneFromTheListOnlyWhenTheServerDeletedIt()
        {
            ProgramFixture.SignIn("13800000086", "0086a", "fay86");
            string code = Share("批注板");
            var mine = Wait<NewHttpsCreateIssuePins_Return>(ViewCmd.CreateIssuePins_Result, () => Review.CreateIssuePins(code, new HttpsReviewIssuePinsData { content = "mine", layer = "PAGE1" }));
            ProgramFixture.SignIn("13800000087", "0087a", "gil87");
            Wait<NewHttpsCreateIssuePins_Return>(ViewCmd.CreateIssuePins_Result, () => Review.CreateIssuePins(code, new HttpsReviewIssuePinsData { content = "theirs", layer = "PAGE1" }));
            using (var page = new ReviewPage())
            {
                page.Show();
                // The third TextBox is taken as the share-code box and the second ListBox as the
                // pin list; these picks rely on the page's control order.
                page.Controls.OfType<System.Windows.Forms.TextBox>().ElementAt(2).Text = code;
                var pins = page.Controls.OfType<System.Windows.Forms.ListBox>().ElementAt(1);
                ProgramFixture.Click(page, "批注列表");
                // Both pins, one from each user, are listed.
                Assert.True(ProgramFixture.Until(() => pins.Items.Count == 2));

                // Someone else's: refused, and still listed.
                pins.SelectedIndex = pins.Items.Cast<NewHttpsCreateIssuePins_Return>().ToList().FindIndex(p => p.id == mine.id);
                // The first user's pin is selected while the second user is signed in; the delete
                // must leave the count at 2 for the whole second below.
                ProgramFixture.Click(page, "删除批注");
                Assert.False(ProgramFixture.Until(() => pins.Items.Count != 2, 1000));

                // Now the signed-in user's own pin is selected.
                pins.SelectedIndex = pins.Items.Cast<NewHttpsCreateIssuePins_Return>().ToList().FindIndex(p => p.id != mine.id);
                ProgramFixture.Click(page, "删除批注");
                // Only the other pin is left once the server has deleted this one.
                Assert.True(ProgramFixture.Until(() => pins.Items.Count == 1 && ((NewHttpsCreateIssuePins_Return)pins.Items[0]).id == mine.id));
            }
        }
    }
}
