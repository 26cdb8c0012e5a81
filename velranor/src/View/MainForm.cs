/*
 * Main window that lists the program's pages as buttons and shows who is signed in. Each AddPage
 * call pairs a caption with an action. Most actions go through OpenPage, which asks for a sign-in
 * first and disposes the page afterwards, while the design check, schematic tools and BOM pages
 * open modeless without that check. OpenView fills the user label and may start an automatic
 * sign-in on a background thread. Login_Update and Login_Exit refresh the label, and ShowMainView
 * brings the window forward.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using velranor.Controller;

namespace velranor.View
{
    /// <summary>
    /// The program's main window.
    /// </summary>
    public class MainForm : BaseDialog
    {
        private readonly Label label_user = new Label();
        private readonly FlowLayoutPanel panel_pages = new FlowLayoutPanel();

        public MainForm(string[] args)
        {
            Text = "电路精灵";
            ClientSize = new Size(480, 320);
            StartPosition = FormStartPosition.CenterScreen;
            label_user.Dock = DockStyle.Top;
            label_user.Height = 30;
            label_user.TextAlign = ContentAlignment.MiddleLeft;
            panel_pages.Dock = DockStyle.Fill;
            // The Fill panel is added before the Top label because WinForms docks the last-added
            // control first. The label takes its 30 pixels at the top and the panel fills what is
            // left.
            Controls.Add(panel_pages);
            Controls.Add(label_user);
            AddPage("登录", ShowLoginPage);
            AddPage("个人资料", () => OpenPage(new ProfilePage()));
            AddPage("设计检查", () => new DsnCheckPage().Show(this));
            AddPage("原理图工具", () => new DsnToolsPage().Show(this));
            AddPage("BOM", () => new BomPage().Show(this));
            AddPage("联系人", () => OpenPage(new ContactsPage()));
            AddPage("企业", () => OpenPage(new CompanyPage()));
            AddPage("器件库", () => OpenPage(new LibraryPage()));
            AddPage("市场", () => OpenPage(new MarketPage()));
            AddPage("外包", () => OpenPage(new OutSourcingPage()));
            AddPage("设计审查", () => OpenPage(new ReviewPage()));
            Application.AddMessageFilter(new MsgFilter());
        }

        /// <summary>
        /// A button on the main window that opens a page.
        /// </summary>
        protected void AddPage(string name, Action open)
        {
            var button = new Button { Text = name, AutoSize = true };
            button.Click += (s, e) => open();
            panel_pages.Controls.Add(button);
        }

        public override void OpenView()
        {
            ShowUser();
            AutoLogin();
        }

        /// <summary>
        /// A remembered sign-in (AppConfig) is made again once the start-up session's key is accepted.
        /// </summary>
        private void AutoLogin()
        {
            // Auto-login is skipped unless the flag is "1" and a user is stored;
            // LoginPage.Remember sets both together.
            if (Global.AppCfg.AutoLogin != "1" || string.IsNullOrEmpty(Global.AppCfg.User))
            {
                return;
            }
            // A background thread is used so waiting for the key never blocks the UI and never
            // keeps the process alive on exit.
            new Thread(() =>
            {
                // SpinUntil polls KeyAccepted for up to 15000 ms (15 s) and returns false on
                // timeout. In that case no login is attempted and the label keeps showing the user
                // as signed out.
                if (SpinWait.SpinUntil(() => EDA_Frame.HttpClient.HttpClient.getInstance().KeyAccepted, 15000))
                {
                    // The third argument is the same remember flag LoginPage passes from its
                    // checkbox, here fixed to true.
                    Global.GetCtr<UserLoginCtr>().Login(Global.AppCfg.User, Global.AppCfg.Pwd, true);
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Opens a page that needs a signed-in user, signing in first when there is none.
        /// </summary>
        protected void OpenPage(Form page)
        {
            // The using disposes the page on every path, including when the login is cancelled and
            // the page is never shown.
            using (page)
            {
                if (!Global.UserData.isLogin)
                {
                    ShowLoginPage();
                }
                // This is checked again because the login page can close without a sign-in, and
                // the page is then skipped.
                if (Global.UserData.isLogin)
                {
                    page.ShowDialog(this);
                }
            }
        }

        public override void RegisterListen()
        {
            Listen(ViewCmd.Login_Update, args => ShowUser());
            Listen(ViewCmd.Login_Exit, args => ShowUser());
            Listen(ViewCmd.ShowMainView, args => activeWindows());
        }

        private void ShowUser()
        {
            // Shows the nickname, then the phone number in brackets, e.g. nickname "Kit" with
            // phone "100" gives "Kit (100)".
            label_user.Text = Global.UserData.isLogin ? Global.UserData.userInfo.nickname + " (" + Global.UserData.userInfo.phonenumber + ")" : "未登录";
        }

        /// <summary>
        /// Shows the login page and returns when it closes.
        /// </summary>
        public void ShowLoginPage()
        {
            // Login can be requested from a non-UI thread such as AutoLogin's, so the call is
            // rerun on the UI thread with Invoke. Invoke blocks the caller until the dialog
            // closes.
            if (InvokeRequired)
            {
                Invoke((Action)ShowLoginPage);
                return;
            }
            using (var page = new LoginPage())
            {
                page.ShowDialog(this);
            }
        }

        /// <summary>
        /// Brings the window to the front.
        /// </summary>
        public void activeWindows()
        {
            // The window is restored first because Activate alone does not bring back a minimized
            // window.
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            Show();
            Activate();
        }
    }
}
