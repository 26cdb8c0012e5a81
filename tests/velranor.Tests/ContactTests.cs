using System.IO;
using System.Linq;
using System.Threading;
using velranor.Controller;
using velranor.Model;
using Xunit;

namespace velranor.Tests
{
    [Collection("Program")]
    public class ContactTests
    {
        private ContactMgrCtr Contacts => Global.GetCtr<ContactMgrCtr>();

        private void RefreshContacts()
        {
            ProgramFixture.WaitViewCmd(ViewCmd.RefreshContact20001, () => { Contacts.setChangePageFlag(1); Contacts.GetContactList20001(); });
        }

        [Fact]
        public void FriendRequest_FromOneUserReachesTheOther_IsAnswered_ThenRenamedAndDeleted()
        {
            ProgramFixture.Cloud.AddUser("13800000031", "lee123", "lee");
            ProgramFixture.Cloud.AddUser("13800000032", "may123", "may");
            ProgramFixture.SignIn("13800000032", "may123", "may");
            ProgramFixture.WaitViewCmd(ViewCmd.Upload_Faceicon, () => Global.GetCtr<UserLoginCtr>().UploadFaceicon(System.Convert.ToBase64String(File.ReadAllBytes(SamplePng())), "png"));
            ProgramFixture.SignIn("13800000031", "lee123", "lee");

            var found = (HttpSearchContactInfo)ProgramFixture.WaitViewCmd(ViewCmd.SearchContact20002_Result, () => Contacts.SearchFriend20002("13800000032"))[0];
            Assert.Equal("may", found.nickname);
            Assert.Equal(0, ProgramFixture.WaitViewCmd(ViewCmd.AddFriend20003t_Result, () => Contacts.AddFriend20003(found.userid))[1]);

            // may, signing in, is told of the request that waited for her.
            var requests = (HttpNewFriendResultInfo)ProgramFixture.WaitViewCmd(ViewCmd.NewFriendList20004_Result, () => ProgramFixture.SignIn("13800000032", "may123", "may"))[0];
            HttpNewFriendInfo request = requests.list.Single();
            Assert.Equal("lee", request.nickname);
            ProgramFixture.WaitViewCmd(ViewCmd.AddFriendConfirm20007_Result, () => Contacts.AddFriendConfirm20007(request.userid, request.relaid));
            Assert.True(Contacts.ReadNewMessage20010(request.relaid));
            RefreshContacts();
            Assert.Equal("lee", Contacts.contactData.Single().nickname);

            // lee, back, finds may among his contacts, with her face icon.
            ProgramFixture.WaitViewCmd(ViewCmd.RefreshContact20001, () => ProgramFixture.SignIn("13800000031", "lee123", "lee"));
            HttpContactDataInfo may = Contacts.contactData.Single();
            Assert.NotNull(Contacts.getUserFaceicon(may));
            Assert.True(File.Exists(Global.GetCtr<FileCtr>().localPicturePath() + Path.GetFileName(may.faceicon)));
            Assert.Equal(CloudService.CloudServer.CodeAlreadyFriend, ProgramFixture.WaitViewCmd(ViewCmd.AddFriend20003t_Result, () => Contacts.AddFriend20003(may.contactsuserid))[1]);

            ProgramFixture.WaitViewCmd(ViewCmd.ModifyFriendMemoname20005_Result, () => Contacts.ModifyFriendMemoname20005(may.contactsuserid, "老同学"));
            RefreshContacts();
            Assert.Equal("老同学", Contacts.contactData.Single().memoname);
            ProgramFixture.WaitViewCmd(ViewCmd.DeleteFriend20006_Result, () => Contacts.DeleteFriend20006(may.contactsuserid));
            RefreshContacts();
            Assert.Empty(Contacts.contactData);

            ProgramFixture.WaitViewCmd(ViewCmd.AddFriend20003t_Result, () => Contacts.AddFriend20003(may.contactsuserid));
            ProgramFixture.SignIn("13800000032", "may123", "may");
            request = ((HttpNewFriendResultInfo)ProgramFixture.WaitViewCmd(ViewCmd.NewFriendList20004_Result, () => Contacts.NewFriendList20004())[0]).list.Single(r => r.state == 0);
            ProgramFixture.WaitViewCmd(ViewCmd.AddFriendReject20008_Result, () => Contacts.AddFriendReject20008(request.userid, request.relaid));
            RefreshContacts();
            Assert.Empty(Contacts.contactData);
        }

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
            var packages = (System.Collections.Generic.List<HttpVipPackageInfo>)ProgramFixture.WaitViewCmd(ViewCmd.GetVipPackage21001_Result, () => Contacts.GetVipPackage21001())[0];
            Assert.Equal(0, ((HttpUserVipInfo)ProgramFixture.WaitViewCmd(ViewCmd.GetUserVipInfo21002_Result, () => Contacts.GetUserVipInfo21002())[0]).isvip);

            HttpVipPackageInfo month = packages.First();
            ProgramFixture.WaitViewCmd(ViewCmd.GetQRCodeFromVipPackage21003_Result, () => Contacts.GetQRCodeFromVipPackage21003(month.id, month.price));
            Assert.Equal(0, ((HttpUserVipInfo)ProgramFixture.WaitViewCmd(ViewCmd.GetUserVipInfo21002_Result, () => Contacts.GetUserVipInfo21002())[0]).isvip);

            var team = ((HttpVipPackageList)ProgramFixture.WaitViewCmd(ViewCmd.GetTeamPackage21005_Result, () => Contacts.GetTeamPackage21005())[0]).list.Single();
            ProgramFixture.WaitViewCmd(ViewCmd.GetPayQRCodeFromTeamInfo21006_Result, () => Contacts.GetPayQRCodeFromTeamInfo21006(team.id, 3));
        }
    }
}
