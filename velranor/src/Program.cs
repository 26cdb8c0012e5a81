/*
 * Keeps the application to one running instance and otherwise boots it: a second launch wakes the
 * existing window and exits. Otherwise it loads configuration, registers handlers and applies any
 * staged update, which ends the process. If there is none, it shows the main form while a
 * background thread handles HTTP setup, the update check, session init and a local server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using velranor.Servers;

namespace velranor
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            List<Process> current = Process.GetProcessesByName("velranor").ToList();
            // Removes this process from the list, so only other instances with the same name
            // remain.
            current.RemoveAll(x => x.Id.ToString() == Process.GetCurrentProcess().Id.ToString());
            if (current.Count > 0)
            {
                // The loop starts at 1, so the first other instance found is kept and any beyond
                // it are killed; with three found, two are killed.
                for (int i = 1; i < current.Count; ++i)
                {
                    current[i].Kill();
                }

                // The kept instance is asked to show itself through a custom message posted to the
                // window with this exact title. If no such window exists, nothing is posted, but
                // this process still exits.
                System.IntPtr oTargform = User32API.FindWindow(null, "电路精灵");

                if (oTargform != (System.IntPtr)0)
                {
                    User32API.PostMessage(oTargform, (uint)Global.WM_SHOWME, System.IntPtr.Zero, System.IntPtr.Zero);
                }

                return;
            }

            try
            {
                AppConfig.getInstance().Load();
                UILangConfig.getInstance().Load();
                MsgLangConfig.getInstance().Load();
                PluginToolsConfig.getInstance().Load();
                DsnCheckBoxItemConfig.getInstance().Load();

                // Constructing this registers the handlers and initialises the handler manager;
                // the instance itself is not used again.
                Register.HandlerList list = new Register.HandlerList();

                //是否存在更新文件,存在执行替换和重启程序动作
                string savePath = Global.GetAppDirectory() + "\\Update";
                // An existing Update folder means a staged update: the flag file is ensured, files
                // are replaced, the updater is started and this process returns without opening
                // any UI.
                if (System.IO.Directory.Exists(savePath))//本地文件存在
                {
                    string UpdateFlagPath = Global.GetAppDirectory() + "\\UpdateFlag";
                    //标识文件不存在,则创建
                    if (!FileHelper.IsExistFile(UpdateFlagPath))
                    {
                        FileHelper.CreateFile(UpdateFlagPath);
                    }
                    Global.ReplaceUpdateProgram();
                    Global.StartUpdateProgram(null);
                    return;
                }

                //另起线程，避免卡顿
                new System.Threading.Thread(() =>
                {
                    Global.GetCtr<velranor.Controller.BaseCtr>().userguidInit();//初始化用户引导
                    Singleton<EDA_Frame.HttpClient.HttpClient>.getInstance().InitHttpClientInfo(Global.GetAppPid(), Global.GetAppMT(), Global.GetServiceAgreementVer(), Global.GetAppVersion());
                    Singleton<EDA_Frame.NewHttpClient.NewHttpsClient>.getInstance().InitHttpsClientInfo(Global.GetAppPid(), Global.GetAppMT(), Global.GetServiceAgreementVer(), Global.GetAppVersion());
                    Global.SendHttpClient(HttpBaseCmd.GetSeverTime10001, "", 0, "");
                    Global.UpdateProgram();
                    Global.GetCtr<velranor.Controller.UserLoginCtr>().InitSession();
                    Server.getInstance().Start("127.0.0.1", 9601, null);
                })
                {
                    // Marked as background so it does not keep the process alive after the main
                    // form closes.
                    IsBackground = true
                }.Start();

                // 启动应用程序
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.DoEvents();
                Global.mainForm = new View.MainForm(args);
                Application.Run(Global.mainForm);
            }
            catch (Exception ex)
            {
                // This only catches exceptions thrown on this thread, not inside the background
                // thread started above.
                Global.SetExceptionMsg(ex, ex.ToString());
            }
        }
    }
}
