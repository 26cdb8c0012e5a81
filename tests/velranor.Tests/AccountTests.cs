using System.Threading;
using velranor.Controller;
using Xunit;

namespace velranor.Tests
{
    [Collection("Program")]
    public class AccountTests
    {
        [Fact]
        public void Login_WithRightPassword_SignsInOnBothClients()
        {
            ProgramFixture.Cloud.AddUser("13800000001", "abc123", "alice");
            var login = Global.GetCtr<UserLoginCtr>();

            ProgramFixture.WaitViewCmd(ViewCmd.Login_Update, () => login.Login("13800000001", "abc123", false));
            Assert.True(SpinWait.SpinUntil(() => Global.UserData.isLogin && login.CurrentUserInfo != null, 10000));

            Assert.Equal("alice", Global.UserData.userInfo.nickname);
            Assert.Equal("alice", login.CurrentUserInfo.user.nickname);
        }
    }
}
