using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace velranor.Tests
{
    /// <summary>
    /// The program joined as Program.Main joins it: settings loaded, every handler registered.
    /// </summary>
    public class ProgramFixture
    {
        /// <summary>
        /// The cloud stand-in the program is pointed at, as Config\ServiceHost.txt points it.
        /// </summary>
        public static CloudService.CloudServer Cloud;

        public ProgramFixture()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Cloud = new CloudService.CloudServer(port);
            Cloud.Start();
            System.IO.File.WriteAllText(Global.GetAppDirectory() + "/Config/ServiceHost.txt", Cloud.BaseAddress);

            AppConfig.getInstance().Load();
            UILangConfig.getInstance().Load();
            MsgLangConfig.getInstance().Load();
            PluginToolsConfig.getInstance().Load();
            DsnCheckBoxItemConfig.getInstance().Load();
            new Register.HandlerList();

            // As Program.Main's start-up thread: the clients, then the session.
            EDA_Frame.HttpClient.HttpClient.getInstance().InitHttpClientInfo(Global.GetAppPid(), Global.GetAppMT(), Global.GetServiceAgreementVer(), Global.GetAppVersion());
            EDA_Frame.NewHttpClient.NewHttpsClient.getInstance().InitHttpsClientInfo(Global.GetAppPid(), Global.GetAppMT(), Global.GetServiceAgreementVer(), Global.GetAppVersion());
            Global.GetCtr<Controller.UserLoginCtr>().InitSession();
            Assert.True(SpinWait.SpinUntil(() => Cloud.SessionKeyed(EDA_Frame.HttpClient.HttpClient.getInstance().SessionId), 10000), "no session");
        }

        /// <summary>
        /// A user of the stand-in, signed in through UserLoginCtr on both clients.
        /// </summary>
        public static void SignIn(string phone, string password, string nickname)
        {
            if (Cloud.GetUser(phone) == null)
            {
                Cloud.AddUser(phone, password, nickname);
            }
            var login = Global.GetCtr<Controller.UserLoginCtr>();
            Assert.True(SpinWait.SpinUntil(() => Cloud.SessionKeyed(EDA_Frame.HttpClient.HttpClient.getInstance().SessionId), 10000), "no session");
            login.Login(phone, password, false);
            Assert.True(SpinWait.SpinUntil(() => Global.UserData.isLogin && Global.UserData.userInfo.phonenumber == phone
                && login.CurrentUserInfo != null && login.CurrentUserInfo.user.phoneNumber == phone, 10000), "not signed in");
        }

        /// <summary>
        /// Waits for the next time the views are sent cmd, and gives its arguments.
        /// </summary>
        public static object[] WaitViewCmd(ViewCmd cmd, Action send, int timeoutMs = 10000)
        {
            var view = new Control();
            object[] got = null;
            using (var done = new ManualResetEventSlim())
            {
                Global.AddViewListen(cmd, view, args => { got = args; done.Set(); });
                try
                {
                    send();
                    Assert.True(done.Wait(timeoutMs), "no " + cmd);
                }
                finally
                {
                    Global.RemoveViewListen(view);
                }
            }
            return got;
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
