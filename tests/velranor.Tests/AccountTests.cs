/*
 * Drives the program's account flows against the fake cloud server held by ProgramFixture:
 * password and WeChat sign-in, registration, password reset, profile changes, a dropped session,
 * remembered sign-in across separate program starts, and a self-update. Most checks call a
 * controller method through WaitViewCmd, which returns the arguments of the view command that
 * method raises, and then compare them with what the fake server stored. The Collection attribute
 * puts every test in one xUnit collection, so none of them run in parallel while they share the
 * program's global state. Each test uses its own phone numbers so the users it adds to the shared
 * server never clash, and tests that set up a remembered sign-in end with Forget.
 */
using System.Collections.Generic;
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
    public class AccountTests
    {
        /// <summary>
        /// The controller is looked up again on each access rather than cached in a field.
        /// </summary>
        private UserLoginCtr Login => Global.GetCtr<UserLoginCtr>();

        [Fact]
        public void Login_WrongPasswordShowsItsCode_RightOneSignsInOnBothClients()
        {
            ProgramFixture.Cloud.AddUser("13800000001", "abc123", "alice");
            ProgramFixture.SignOut();
            // Waits up to 10 s until the server holds a key for the client's current session, so
            // the login attempts below run on a session that is ready.
            Assert.True(SpinWait.SpinUntil(() => ProgramFixture.Cloud.SessionKeyed(EDA_Frame.HttpClient.HttpClient.getInstance().SessionId), 10000));

            // The first argument of Login_Update is the result code from the server, here the one
            // for a wrong password.
            object[] failed = ProgramFixture.WaitViewCmd(ViewCmd.Login_Update, () => Login.Login("13800000001", "wrong1", false));
            Assert.Equal(CloudService.CloudServer.CodeWrongPassword, failed[0]);

            // A successful sign-in must update both Global.UserData and the login controller's own
            // copy of the user, so the test checks the nickname in each.
            ProgramFixture.SignIn("13800000001", "abc123", "alice");
            Assert.Equal("alice", Global.UserData.userInfo.nickname);
            Assert.Equal("alice", Login.CurrentUserInfo.user.nickname);
        }

        [Fact]
        public void Register_ChecksNicknamePhoneAndCode_ThenMakesTheAccount()
        {
            var register = Global.GetCtr<UserRegisterCtrl>();
            register.InitRegisterData();
            // A seven-digit number is refused with the string PhoneError, while the accepted
            // checks below give the number 0.
            Assert.Equal("PhoneError", ProgramFixture.WaitViewCmd(ViewCmd.Register_IsAvailabAccount, () => register.IsAvailabAccount("2380000"))[0]);

            Assert.Equal(0, ProgramFixture.WaitViewCmd(ViewCmd.Register_IsAvailabNickname, () => register.IsAvailabNickname("bob"))[0]);
            Assert.Equal(0, ProgramFixture.WaitViewCmd(ViewCmd.Register_IsAvailabAccount, () => register.IsAvailabAccount("13800000002"))[0]);
            Assert.True(register.IsAvailabPwd("bob123"));
            Assert.True(register.SendVerifyCode("13800000002"));
            // The code sent by SMS is read back from the fake server, which is polled because it
            // can arrive after SendVerifyCode has returned.
            Assert.True(SpinWait.SpinUntil(() => ProgramFixture.Cloud.LastSmsCode("13800000002") != null, 5000));

            object[] done = ProgramFixture.WaitViewCmd(ViewCmd.Register_Result,
                () => register.Register("bob", "13800000002", "bob123", ProgramFixture.Cloud.LastSmsCode("13800000002")));
            Assert.Equal(0, done[0]);
            Assert.Equal("bob", ProgramFixture.Cloud.GetUser("13800000002").Nickname);
            // The same nickname is now refused with CodeNicknameTaken, which shows the account was
            // really created.
            Assert.Equal(CloudService.CloudServer.CodeNicknameTaken, ProgramFixture.WaitViewCmd(ViewCmd.Register_IsAvailabNickname, () => register.IsAvailabNickname("bob"))[0]);
        }

        [Fact]
        public void ForgetPassword_WrongCodeRefused_RightCodeLetsThePasswordBeReset()
        {
            ProgramFixture.Cloud.AddUser("13800000003", "old123", "carol");
            var forget = Global.GetCtr<ForgetPWCtrl>();
            Assert.True(forget.SendVerifyCode("13800000003"));
            Assert.True(SpinWait.SpinUntil(() => ProgramFixture.Cloud.LastSmsCode("13800000003") != null, 5000));
            string code = ProgramFixture.Cloud.LastSmsCode("13800000003");

            // The wrong code always differs from the one sent: "111111" if the real code happens
            // to be "000000", otherwise "000000".
            Assert.Equal("2004", ProgramFixture.WaitViewCmd(ViewCmd.ForgetPW_ShowError, () => forget.CheckVerifyCode(code == "000000" ? "111111" : "000000", "13800000003"))[0]);
            // The right code can take longer to check, so this wait is allowed 10 s.
            object[] unlocked = ProgramFixture.WaitViewCmd(ViewCmd.Lock_Control, () => forget.CheckVerifyCode(code, "13800000003"), 10000);
            // Lock_Control can be raised more than once. WaitViewCmd with an empty action waits
            // for the next one, until a call carries the reset token as a string in its second
            // argument.
            while (unlocked.Length < 2 || !(unlocked[1] is string))
            {
                unlocked = ProgramFixture.WaitViewCmd(ViewCmd.Lock_Control, () => { });
            }
            string token = (string)unlocked[1];

            Assert.Equal(0, ProgramFixture.WaitViewCmd(ViewCmd.Login_ChangePassWord, () => forget.ResetPassword(token, "new123", "13800000003"))[0]);
            Assert.Equal("new123", ProgramFixture.Cloud.GetUser("13800000003").Password);
        }

        [Fact]
        public void Profile_ShowsInfo_KeepsThePasswordOnARuleBreakingOrWrongOldOne_UploadsAvatar_SignsOut()
        {
            ProgramFixture.SignIn("13800000004", "dan123", "dan");

            object[] info = ProgramFixture.WaitViewCmd(ViewCmd.GetUserInfo_Result, () => Login.GetUserInfo());
            Assert.Equal("dan", ((UserInfo)info[1]).nickname);

            using (var page = new View.ProfilePage())
            {
                page.Show();
                var boxes = page.Controls.OfType<TextBox>().ToList();
                var msg = page.Controls.OfType<Label>().Last();
                // The first text box holds the old password and the second holds the new one;
                // "123" breaks the password rule.
                boxes[0].Text = "dan123";
                boxes[1].Text = "123";
                ProgramFixture.Click(page, "修改密码");
                // A rule-breaking password is refused on the page itself, so the message is
                // already shown when Click returns.
                Assert.Equal(Global.MsgLang["5005"], msg.Text);
                boxes[0].Text = "nope12";
                boxes[1].Text = "dan456";
                ProgramFixture.Click(page, "修改密码");
                // A wrong old password is only refused once the server answers, so the test polls
                // until the label shows the message for that server code.
                Assert.True(ProgramFixture.Until(() => msg.Text == Global.MsgLang[CloudService.CloudServer.CodeWrongPassword.ToString()]));
            }
            // Neither attempt may change the stored password.
            Assert.Equal("dan123", ProgramFixture.Cloud.GetUser("13800000004").Password);

            // The PNG signature followed by three bytes, sent as base64; the bytes downloaded from
            // the returned URL must match exactly.
            byte[] png = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
            object[] face = ProgramFixture.WaitViewCmd(ViewCmd.Upload_Faceicon, () => Login.UploadFaceicon(System.Convert.ToBase64String(png), "png"));
            string url = ((UploadFaceiconResult)face[1]).url;
            Assert.Equal(png, new System.Net.WebClient().DownloadData(url));

            Assert.Equal(url, Global.UserData.userInfo.faceicon);

            // AutoLogin is set to "1" first, so the check below shows that ExitLogin writes "0" to
            // the saved file.
            Global.AppCfg.AutoLogin = "1";
            ProgramFixture.WaitViewCmd(ViewCmd.Login_Exit, () => Login.ExitLogin());
            Assert.False(Global.UserData.isLogin);
            Assert.Equal("0", Saved().AutoLogin);
        }

        [Fact]
        public void WeChat_ScanOfRegisteredUserSignsIn_UnregisteredScanAsksToRegister()
        {
            ProgramFixture.Cloud.AddUser("13800000005", "eve123", "eve");
            ProgramFixture.SignOut();

            // WxGetCode is raised with the code info in its second argument, and raised again
            // after a scan with a WxGetAccessTokenInfo.
            var code = (WxWebGetCodeInfo)ProgramFixture.WaitViewCmd(ViewCmd.WxGetCode, () => Login.WxWebGetCode())[1];
            object[] unregistered = ProgramFixture.WaitViewCmd(ViewCmd.WxGetCode, () => ScanWhenConnected(code.code, "13900000000"));
            Assert.False(((WxGetAccessTokenInfo)unregistered[1]).alreadyregister);

            // A fresh code is fetched for the second scan instead of reusing the first one.
            code = (WxWebGetCodeInfo)ProgramFixture.WaitViewCmd(ViewCmd.WxGetCode, () => Login.WxWebGetCode())[1];
            ScanWhenConnected(code.code, "13800000005");
            Assert.True(SpinWait.SpinUntil(() => Global.UserData.isLogin && Global.UserData.userInfo.phonenumber == "13800000005"
                && Login.CurrentUserInfo != null && Login.CurrentUserInfo.user.nickname == "eve", 10000));
            Assert.Equal(0, ProgramFixture.WaitViewCmd(ViewCmd.GetUserInfo_Result, () => Login.GetUserInfo())[0]);
        }

        /// <summary>
        /// The scan, once the WeChat hub connection of the code is up.
        /// </summary>
        private static void ScanWhenConnected(string code, string phone)
        {
            // Waits up to 10 s until the client's WeChat hub connection for this code is open, so
            // the scan is not sent before the client can receive it.
            Assert.True(SpinWait.SpinUntil(() => ProgramFixture.Cloud.HubConnected("WxHubService", code), 10000));
            ProgramFixture.Cloud.WeChatScan(code, phone);
        }

        /// <summary>
        /// Leaves no remembered sign-in in the test build's AppConfig, as it came.
        /// </summary>
        private static void Forget()
        {
            // The chained assignment sets both RememberPwd and AutoLogin to "0".
            Global.AppCfg.RememberPwd = Global.AppCfg.AutoLogin = "0";
            Global.AppCfg.User = Global.AppCfg.Pwd = string.Empty;
            AppConfig.getInstance().Save();
        }

        /// <summary>
        /// What the program saved in its AppConfig.
        /// </summary>
        private static AppConfigInfo Saved()
        {
            // Reads the file on disk, not Global.AppCfg, so each check sees only what the program
            // actually saved.
            return JsonHelper.FromJSON<AppConfigInfo>(File.ReadAllText(Global.GetAppDirectory() + "/Config/AppConfig.txt"));
        }

        [Fact]
        public void LostSession_OpensANewOne_AndSignsInAgain()
        {
            ProgramFixture.SignIn("13800000006", "fay123", "fay");
            // A changed password is the one signed in again with, and the one remembered.
            Global.AppCfg.RememberPwd = "1";
            Global.AppCfg.User = "13800000006";
            Assert.Equal(0, ProgramFixture.WaitViewCmd(ViewCmd.Login_ChangePassWord, () => Login.ChangePassWord("fay123", "fay456"))[0]);
            Assert.Equal("fay456", Saved().Pwd);
            // The new session's sign-in must wait for its key, whichever thread runs first.
            for (int i = 0; i < 10; i++)
            {
                string before = EDA_Frame.HttpClient.HttpClient.getInstance().SessionId;
                // The fake server forgets every session, so the next request from the client
                // fails.
                ProgramFixture.Cloud.DropSessions();

                object[] failed = null;
                ProgramFixture.Loaded(() => failed = ProgramFixture.WaitViewCmd(ViewCmd.GetUserInfo_Result, () => Login.GetUserInfo()));
                // The first GetUserInfo answers 1 because the session is gone.
                Assert.Equal(1, failed[0]);
                // By then the client must be on a new session id that the server has keyed.
                Assert.True(Global.UserData.sessionId != before && ProgramFixture.Cloud.SessionKeyed(Global.UserData.sessionId));
                // A second GetUserInfo succeeds only if the client signed in again, here with
                // fay456, the password changed above. The loop repeats this 10 times so that
                // either thread order is exercised.
                Assert.Equal("fay", ((UserInfo)ProgramFixture.WaitViewCmd(ViewCmd.GetUserInfo_Result, () => Login.GetUserInfo())[1]).nickname);
            }
            // Clears the remembered sign-in set above so it does not reach later tests.
            Forget();
        }

        [Fact]
        public void RememberedUser_IsKept_WhenAnotherSignsInByWeChatAndChangesHisPassword()
        {
            ProgramFixture.Cloud.AddUser("13800000007", "ida123", "ida");
            ProgramFixture.Cloud.AddUser("13800000008", "jon123", "jon");
            ProgramFixture.SignOut();
            Assert.True(SpinWait.SpinUntil(() => ProgramFixture.Cloud.SessionKeyed(EDA_Frame.HttpClient.HttpClient.getInstance().SessionId), 10000));

            // ida signs in on the login page with 记住密码, and signs out.
            using (var page = new View.LoginPage())
            {
                page.Show();
                var boxes = page.Controls.OfType<TextBox>().ToList();
                boxes[0].Text = "13800000007";
                boxes[1].Text = "ida123";
                // The login page has exactly one check box, the remember-password option.
                page.Controls.OfType<CheckBox>().Single().Checked = true;
                ProgramFixture.Loaded(() => ProgramFixture.Click(page, "登录"));
                // The page disposes itself once the sign-in succeeds.
                Assert.True(ProgramFixture.Until(() => page.IsDisposed));
            }
            Assert.Equal("13800000007", Saved().User);
            ProgramFixture.SignOut();

            // jon scans in by WeChat while the login page offers ida, then changes his password.
            using (var page = new View.LoginPage())
            {
                page.Show();
                var code = (WxWebGetCodeInfo)ProgramFixture.WaitViewCmd(ViewCmd.WxGetCode, () => Login.WxWebGetCode())[1];
                ProgramFixture.Loaded(() => ScanWhenConnected(code.code, "13800000008"));
                Assert.True(ProgramFixture.Until(() => page.IsDisposed));
            }
            Assert.Equal(0, ProgramFixture.WaitViewCmd(ViewCmd.Login_ChangePassWord, () => Login.ChangePassWord("jon123", "jon456"))[0]);
            AppConfigInfo saved = Saved();
            // Neither jon's WeChat sign-in nor his password change may replace ida's remembered
            // phone number and password, and AutoLogin stays "0".
            Assert.Equal(new[] { "13800000007", "ida123", "0" }, new[] { saved.User, saved.Pwd, saved.AutoLogin });
            Forget();
        }

        [Fact]
        public void RememberedSignIn_SignsInOnEveryStart()
        {
            // Each start runs a separate copy of the program in its own directory, with its own
            // config file edited below.
            string app = ProgramFixture.CopyProgram();
            // Each start remembers its own user; its sign-in must wait for the start-up key.
            for (int i = 0; i < 3; i++)
            {
                // The phone numbers run from "13700000070" to "13700000072", one new user for each
                // start.
                CloudService.User user = ProgramFixture.Cloud.AddUser("1370000007" + i, "gus123", "gus" + i);
                var config = JsonHelper.FromJSON<AppConfigInfo>(File.ReadAllText(app + "/Config/AppConfig.txt"));
                config.AutoLogin = config.RememberPwd = "1";
                config.User = user.Phone;
                config.Pwd = "gus123";
                File.WriteAllText(app + "/Config/AppConfig.txt", JsonHelper.ToJSON(config));
                using (var start = ProgramFixture.Start(app))
                {
                    // A sign-in is shown by a NoticeHubService connection keyed by the user's id.
                    // The process is killed before the assert, so it ends even when the check
                    // fails.
                    bool signedIn = SpinWait.SpinUntil(() => ProgramFixture.Cloud.HubConnected("NoticeHubService", user.Id.ToString()), 20000);
                    start.Kill();
                    start.WaitForExit();
                    Assert.True(signedIn, "start " + i + " not signed in");
                }
            }
        }

        [Fact]
        public void Update_OfferedIsDownloadedOnce_ThenAppliedAndTheNewVersionStarts()
        {
            // A copy of the program, and a newer version of it that notes its start.
            string app = ProgramFixture.CopyProgram();
            string newer = ProgramFixture.TempFile("velranor.exe");
            // Compiles a small executable with version 99.0 that writes "99.0" to started.txt in
            // its own directory when it runs.
            var built = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new System.CodeDom.Compiler.CompilerParameters { GenerateExecutable = true, OutputAssembly = newer },
                "[assembly: System.Reflection.AssemblyVersion(\"99.0\")] class P { static void Main() { System.IO.File.WriteAllText(System.AppDomain.CurrentDomain.BaseDirectory + \"/started.txt\", \"99.0\"); } }");
            Assert.False(built.Errors.HasErrors);
            ProgramFixture.Cloud.PublishUpdate("99.0", "velranor.exe", File.ReadAllBytes(newer));

            // The first start downloads it, the next replaces the program and starts it again.
            using (var first = ProgramFixture.Start(app))
            {
                // The download counts as finished only once the file in Update has the full length
                // of the published executable.
                Assert.True(SpinWait.SpinUntil(() => File.Exists(app + "/Update/velranor.exe") && new FileInfo(app + "/Update/velranor.exe").Length == new FileInfo(newer).Length, 20000));
                first.Kill();
                first.WaitForExit();
            }
            using (var second = ProgramFixture.Start(app))
            {
                // The second start applies the update and must exit within 20 s, handing over to
                // the new executable.
                Assert.True(second.WaitForExit(20000));
            }
            // started.txt holding "99.0" shows that the replaced executable ran from the copy's
            // directory.
            Assert.True(SpinWait.SpinUntil(() => File.Exists(app + "/started.txt") && File.ReadAllText(app + "/started.txt") == "99.0", 20000));
            // The Update folder must be removed once the update has been applied.
            Assert.False(Directory.Exists(app + "/Update"));
            // No later start of another test is offered it.
            ProgramFixture.Cloud.PublishUpdate("0.0", "velranor.exe", new byte[0]);
        }
    }
}
