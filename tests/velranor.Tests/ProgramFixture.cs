using System;
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// What the program wrote to its log, line by line (the messages it shows the user too).
        /// </summary>
        private static readonly List<string> log = new List<string>();

        private class LogWriter : System.IO.TextWriter
        {
            private readonly System.IO.TextWriter inner;

            public LogWriter(System.IO.TextWriter inner)
            {
                this.inner = inner;
            }

            public override System.Text.Encoding Encoding => inner.Encoding;

            public override void WriteLine(string value)
            {
                lock (log)
                {
                    log.Add(value);
                }
                inner.WriteLine(value);
            }
        }

        /// <summary>
        /// The message the program shows the user after send, such as an error dialog's text.
        /// </summary>
        public static string WaitMessage(Action send, int timeoutMs = 10000)
        {
            int start;
            lock (log)
            {
                start = log.Count;
            }
            send();
            string found = null;
            Assert.True(SpinWait.SpinUntil(() =>
            {
                lock (log)
                {
                    found = log.Skip(start).FirstOrDefault(l => l != null && l.Contains(" Message: "));
                }
                return found != null;
            }, timeoutMs), "no message");
            return found.Substring(found.IndexOf(" Message: ") + 10);
        }

        /// <summary>
        /// Where the log stands now, to read later what the program showed the user since.
        /// </summary>
        public static int LogMark()
        {
            lock (log)
            {
                return log.Count;
            }
        }

        /// <summary>
        /// The messages the program showed the user since the mark.
        /// </summary>
        public static List<string> MessagesSince(int mark)
        {
            lock (log)
            {
                return log.Skip(mark).Where(l => l != null && l.Contains(" Message: ")).ToList();
            }
        }

        public ProgramFixture()
        {
            Console.SetOut(new LogWriter(Console.Out));
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Cloud = new CloudService.CloudServer(port);
            Cloud.Start();
            System.IO.File.WriteAllText(Global.GetAppDirectory() + "/Config/ServiceHost.txt", Cloud.BaseAddress);
            if (System.IO.Directory.Exists(Global.GetAppDirectory() + "/Cache"))
            {
                System.IO.Directory.Delete(Global.GetAppDirectory() + "/Cache", true);
            }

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

            var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            ServerPort = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            new Thread(() => Servers.Server.getInstance().Start("127.0.0.1", ServerPort, null)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The port the program's Server listens on for the EDA plug-ins.
        /// </summary>
        public static int ServerPort;

        /// <summary>
        /// A plug-in stand-in with the design open, connected and in front.
        /// </summary>
        public static EdaPlugin.Plugin OpenDesign(string path)
        {
            var plugin = new EdaPlugin.Plugin(path);
            for (int i = 0; ; i++)
            {
                try
                {
                    plugin.Connect("127.0.0.1", ServerPort);
                    break;
                }
                catch (System.Net.Sockets.SocketException) when (i < 50)
                {
                    Thread.Sleep(100);
                }
            }
            Assert.True(SpinWait.SpinUntil(() => Global.CurClient != null && Global.CurClient.Port == plugin.LocalPort, 10000), "design not in front");
            return plugin;
        }

        /// <summary>
        /// A new temporary file's or folder's path (nothing there yet).
        /// </summary>
        public static string TempFile(string name)
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "velranor-tests", name);
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            if (System.IO.Directory.Exists(path))
            {
                System.IO.Directory.Delete(path, true);
            }
            System.IO.File.Delete(path);
            return path;
        }

        /// <summary>
        /// Runs open on this thread, answering the file dialog it shows with path, as a user
        /// picking that file.
        /// </summary>
        public static void PickFile(string path, Action open)
        {
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == "DialogForm");
                    if (dialog != null)
                    {
                        timer.Stop();
                        All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                        All(dialog).OfType<Button>().First(b => b.Text.Contains("Open") || b.Text.Contains("打开")).PerformClick();
                    }
                };
                timer.Start();
                open();
            }
        }

        /// <summary>
        /// Clicks the page's button of that text.
        /// </summary>
        public static void Click(Control page, string button)
        {
            All(page).OfType<Button>().Single(b => b.Text == button).PerformClick();
        }

        /// <summary>
        /// The control and every control within it.
        /// </summary>
        public static IEnumerable<Control> All(Control control)
        {
            return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(All));
        }

        /// <summary>
        /// A copy of the program's folder (without its cache and updates), pointed at the stand-in.
        /// </summary>
        public static string CopyProgram()
        {
            string app = TempFile("app");
            string dir = Global.GetAppDirectory();
            foreach (string file in System.IO.Directory.GetFiles(dir, "*", System.IO.SearchOption.AllDirectories).Where(f => !f.Contains("/Cache/") && !f.Contains("/Update/")))
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(app + file.Substring(dir.Length)));
                System.IO.File.Copy(file, app + file.Substring(dir.Length));
            }
            return app;
        }

        /// <summary>
        /// The program in that folder, started as its own process.
        /// </summary>
        public static System.Diagnostics.Process Start(string app)
        {
            return System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono", "velranor.exe") { WorkingDirectory = app, UseShellExecute = false });
        }

        /// <summary>
        /// A design file (DranoTro's JSON project) of one page with the parts given as
        /// reference, value, footprint and part number.
        /// </summary>
        public static string WriteDesign(string name, params string[][] parts)
        {
            var project = new DranoTro.Model.SchProject { ProjectName = name };
            var page = new DranoTro.Model.SchPageData { PageName = "PAGE1" };
            project.Pages.Add(page);
            for (int i = 0; i < parts.Length; i++)
            {
                var part = new DranoTro.Model.SchPartData { PartType = "Part", StartPoint = new float[] { 100 * (parts.Length - i), 100 } };
                part.Propertys.Reference = parts[i][0];
                part.Propertys.Value = parts[i][1];
                part.Propertys.PCB_Footprint = parts[i][2];
                part.Propertys.PackageName = parts[i][2];
                if (parts[i].Length > 3)
                {
                    part.UserPropertys["Part Number"] = parts[i][3];
                    part.UserPropertys["Part Name"] = parts[i][1] + " " + parts[i][2];
                }
                page.Parts.Add(part);
            }
            string path = TempFile(name + ".json");
            System.IO.File.WriteAllText(path, Newtonsoft.Json.JsonConvert.SerializeObject(project));
            return path;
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
            SignOut();
            Assert.True(SpinWait.SpinUntil(() => Cloud.SessionKeyed(EDA_Frame.HttpClient.HttpClient.getInstance().SessionId), 10000), "no session");
            Loaded(() => login.Login(phone, password, false));
            string name = Cloud.GetUser(phone).Nickname;
            Assert.True(SpinWait.SpinUntil(() => Global.UserData.isLogin && Global.UserData.userInfo.nickname == name
                && login.CurrentUserInfo != null && login.CurrentUserInfo.user.phoneNumber == phone, 10000), "not signed in");
        }

        /// <summary>
        /// Runs what signs a user in, and waits for what a sign-in loads (the market resources and
        /// the companies), so that no request of it is still under way when the test goes on.
        /// </summary>
        public static void Loaded(Action signIn)
        {
            var view = new Control();
            int loaded = 0;
            foreach (ViewCmd cmd in new[] { ViewCmd.GetBuyedResource14003_Result, ViewCmd.GetUploadResource14005_Result, ViewCmd.GetCompanyList14104_Result })
            {
                Global.AddViewListen(cmd, view, args => Interlocked.Increment(ref loaded));
            }
            signIn();
            Assert.True(SpinWait.SpinUntil(() => loaded == 3, 10000), "sign-in not loaded");
            Global.RemoveViewListen(view);
        }

        /// <summary>
        /// The user signed in signs out, leaving the notice hub.
        /// </summary>
        public static void SignOut()
        {
            if (Global.UserData.isLogin)
            {
                string before = Global.UserData.userid.ToString();
                string session = EDA_Frame.HttpClient.HttpClient.getInstance().SessionId;
                Global.GetCtr<Controller.UserLoginCtr>().ExitLogin();
                // Signed out, off the hub, and the next session opened with its key.
                Assert.True(SpinWait.SpinUntil(() => !Global.UserData.isLogin && !Cloud.HubConnected("NoticeHubService", before)
                    && EDA_Frame.HttpClient.HttpClient.getInstance().SessionId != session && Cloud.SessionKeyed(EDA_Frame.HttpClient.HttpClient.getInstance().SessionId), 10000), "not signed out");
            }
        }

        /// <summary>
        /// Whether done comes true within the timeout, while this thread's windows take their
        /// messages.
        /// </summary>
        public static bool Until(Func<bool> done, int timeoutMs = 5000)
        {
            return SpinWait.SpinUntil(() => { Application.DoEvents(); return done(); }, timeoutMs);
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
