/*
 * Drives the contact controller end to end against the fixture's simulated cloud. Each step runs a
 * controller call inside ProgramFixture.WaitViewCmd, which waits for the named view command and
 * returns its arguments, so results are read from that payload and not from return values. Signing
 * in switches which user the controllers act for, so the order of SignIn calls decides whose
 * requests and contacts are seen. The "Program" collection keeps these tests from running in
 * parallel with other classes in that collection.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using velranor.Controller;
using velranor.Model;
using Xunit;

namespace velranor.Tests
{
    [Collection("Program")]
    public class ContactTests
    {
        /// <summary>
        /// Expression-bodied, so each access asks Global again instead of keeping one controller
        /// across the sign-ins below.
        /// </summary>
        private ContactMgrCtr Contacts => Global.GetCtr<ContactMgrCtr>();

        private void RefreshContacts()
        {
            // The flag is set to 1 before the list is fetched, and the wait ends only on
            // RefreshContact20001, so contactData is read after the new list has arrived.
            ProgramFixture.WaitViewCmd(ViewCmd.RefreshContact20001, () => { Contacts.setChangePageFlag(1); Contacts.GetContactList20001(); });
        }

        [Fact]
        public void FriendRequest_FromOneUserReachesTheOther_IsAnswered_ThenRenamedAndDeleted()
        {
            // Both users are registered first; the second signs in only to upload a face icon,
            // which the first must later download.
            ProgramFixture.Cloud.AddUser("13800000031", "lee123", "lee");
            ProgramFixture.Cloud.AddUser("13800000032", "may123", "may");
            ProgramFixture.SignIn("13800000032", "may123", "may");
            // The sample PNG is sent as Base64 text with its "png" extension, and the wait ends on
            // Upload_Faceicon.
            ProgramFixture.WaitViewCmd(ViewCmd.Upload_Faceicon, () => Global.GetCtr<UserLoginCtr>().UploadFaceicon(System.Convert.ToBase64String(File.ReadAllBytes(SamplePng())), "png"));
            ProgramFixture.SignIn("13800000031", "lee123", "lee");

            // Slot 0 of the search payload is the found contact; slot 1 of the add payload is the
            // result code, 0 for success.
            var found = (HttpSearchContactInfo)ProgramFixture.WaitViewCmd(ViewCmd.SearchContact20002_Result, () => Contacts.SearchFriend20002("13800000032"))[0];
            Assert.Equal("may", found.nickname);
            Assert.Equal(0, ProgramFixture.WaitViewCmd(ViewCmd.AddFriend20003t_Result, () => Contacts.AddFriend20003(found.userid))[1]);

            // may, signing in, is told of the request that waited for her.
            var requests = (HttpNewFriendResultInfo)ProgramFixture.WaitViewCmd(ViewCmd.NewFriendList20004_Result, () => ProgramFixture.SignIn("13800000032", "may123", "may"))[0];
            // Single fails unless exactly the one request sent above is pending.
            HttpNewFriendInfo request = requests.list.Single();
            Assert.Equal("lee", request.nickname);
            ProgramFixture.WaitViewCmd(ViewCmd.AddFriendConfirm20007_Result, () => Contacts.AddFriendConfirm20007(request.userid, request.relaid));
            // The request's message must be markable as read through the same relation id used to
            // confirm it.
            Assert.True(Contacts.ReadNewMessage20010(request.relaid));
            RefreshContacts();
            Assert.Equal("lee", Contacts.contactData.Single().nickname);

            // lee, back, finds may among his contacts, with her face icon.
            ProgramFixture.WaitViewCmd(ViewCmd.RefreshContact20001, () => ProgramFixture.SignIn("13800000031", "lee123", "lee"));
            // Signing in triggers a contact refresh, so contactData already holds the other user
            // without RefreshContacts.
            HttpContactDataInfo may = Contacts.contactData.Single();
            Assert.NotNull(Contacts.getUserFaceicon(may));
            // The icon must be stored under the local picture folder by the file name taken from
            // the faceicon value.
            Assert.True(File.Exists(Global.GetCtr<FileCtr>().localPicturePath() + Path.GetFileName(may.faceicon)));
            // Adding someone who is already a friend returns CodeAlreadyFriend in slot 1 instead
            // of 0.
            Assert.Equal(CloudService.CloudServer.CodeAlreadyFriend, ProgramFixture.WaitViewCmd(ViewCmd.AddFriend20003t_Result, () => Contacts.AddFriend20003(may.contactsuserid))[1]);

            ProgramFixture.WaitViewCmd(ViewCmd.ModifyFriendMemoname20005_Result, () => Contacts.ModifyFriendMemoname20005(may.contactsuserid, "老同学"));
            RefreshContacts();
            Assert.Equal("老同学", Contacts.contactData.Single().memoname);
            ProgramFixture.WaitViewCmd(ViewCmd.DeleteFriend20006_Result, () => Contacts.DeleteFriend20006(may.contactsuserid));
            RefreshContacts();
            Assert.Empty(Contacts.contactData);

            ProgramFixture.WaitViewCmd(ViewCmd.AddFriend20003t_Result, () => Contacts.AddFriend20003(may.contactsuserid));
            ProgramFixture.SignIn("13800000032", "may123", "may");
            // The new-friend list may also hold the earlier, already answered request, so only the
            // entry with state 0 is taken.
            request = ((HttpNewFriendResultInfo)ProgramFixture.WaitViewCmd(ViewCmd.NewFriendList20004_Result, () => Contacts.NewFriendList20004())[0]).list.Single(r => r.state == 0);
            ProgramFixture.WaitViewCmd(ViewCmd.AddFriendReject20008_Result, () => Contacts.AddFriendReject20008(request.userid, request.relaid));
            RefreshContacts();
            Assert.Empty(Contacts.contactData);
        }

        /// <summary>
        /// Writes an 8×8 PNG with one red pixel to a temp file and returns its path; the bitmap is
        /// disposed before the path is returned.
        /// </summary>
        private static string SamplePng()
        {
            string path = ProgramFixture.TempFile("face.png");
            using (var bitmap = new System.Drawing.Bitmap(8, 8))
            {
                bitmap.SetPixel(1, 1, System.Drawing.Color.Red);
                bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            return path;
        }

        [Fact]
        public void Vip_PackagesAndState_BuyingMakesAnUnpaidOrder()
        {
            ProgramFixture.SignIn("13800000033", "nia123", "nia");
            using (var page = new View.ContactsPage())
            {
                page.Show();
                // Controls are found by type and position: the second ListBox holds packages, the
                // first and last Labels show VIP state and messages.
                var packages = page.Controls.OfType<ListBox>().ElementAt(1);
                Label vip = page.Controls.OfType<Label>().First(), msg = page.Controls.OfType<Label>().Last();
                ProgramFixture.Click(page, "会员套餐");
                // Until polls, because the package list is filled when the server answers, not
                // during the click.
                Assert.True(ProgramFixture.Until(() => packages.Items.Count > 0));
                packages.SelectedIndex = 0;
                ProgramFixture.Click(page, "扫码购买");
                // The order for the chosen package, to pay by its QR code.
                Assert.True(ProgramFixture.Until(() => msg.Text.StartsWith("订单 ") && msg.Text.EndsWith("¥" + ((HttpVipPackageInfo)packages.Items[0]).price)));
                Assert.NotNull(page.Controls.OfType<PictureBox>().Single().Image);
                ProgramFixture.Click(page, "我的会员");
                Assert.True(ProgramFixture.Until(() => vip.Text == "非会员"));

                string first = msg.Text;
                // Clearing first means Count == 1 can only come from the team list, not from
                // leftover packages.
                packages.Items.Clear();
                ProgramFixture.Click(page, "团队套餐");
                Assert.True(ProgramFixture.Until(() => packages.Items.Count == 1));
                packages.SelectedIndex = 0;
                page.Controls.OfType<NumericUpDown>().Single().Value = 3;
                ProgramFixture.Click(page, "扫码购买");
                // The message must change and carry the total for quantity 3; for a package priced
                // 30 it must end with ¥90.
                Assert.True(ProgramFixture.Until(() => msg.Text != first && msg.Text.EndsWith("¥" + ((HttpVipPackageInfo)packages.Items[0]).price * 3)));
            }
        }
    }
}
