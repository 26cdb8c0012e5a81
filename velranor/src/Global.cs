using EDA_Frame.HttpClient;
using EDA_Frame.NewHttpClient;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using velranor.Controller;
using velranor.Interface;
using velranor.Manager;
using velranor.Model;
using velranor.Servers;
using velranor.View;

namespace velranor
{
    /// <summary>
    /// What every part of the program reaches: the controllers, the settings, the cloud clients,
    /// the EDA plug-ins and the views.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// Posted by a second copy of the program to the running one (WM_APP + 0xF0), which MsgFilter
        /// answers by bringing the main window up.
        /// </summary>
        public const int WM_SHOWME = 0x80F0;

        public static MainForm mainForm;

        public static EnumInitFlag initFlag;

        public static MsgLangConfig MsgLang => MsgLangConfig.getInstance();

        public static AppConfigInfo AppCfg => AppConfig.getInstance().Info;

        public static DsnCheckBoxItemConfig DsnCheckItemCfg => DsnCheckBoxItemConfig.getInstance();

        /// <summary>
        /// The signed-in user; the same object as UserLoginCtr.CurUserInfo.
        /// </summary>
        public static UserData UserData => GetCtr<UserLoginCtr>().CurUserInfo;

        /// <summary>
        /// The open design in front, or null when no plug-in has told one.
        /// </summary>
        public static FileStatus CurClient => GetCtr<FileCtr>().CurClient;

        #region Controllers and handlers
        private static readonly Dictionary<Type, BaseCtr> ctrs = new Dictionary<Type, BaseCtr>();

        public static T GetCtr<T>() where T : BaseCtr, new()
        {
            lock (ctrs)
            {
                if (!ctrs.TryGetValue(typeof(T), out BaseCtr ctr))
                {
                    ctr = new T();
                    ctrs[typeof(T)] = ctr;
                }
                return (T)ctr;
            }
        }

        /// <summary>
        /// Tells every controller made so far that a plug-in's connection has gone.
        /// </summary>
        public static void DestroyCtr(int clientPort)
        {
            List<BaseCtr> all;
            lock (ctrs)
            {
                all = ctrs.Values.ToList();
            }
            foreach (BaseCtr ctr in all)
            {
                ctr.DestroyCtr(clientPort);
            }
        }

        public static void AddHandler(IHandler handler)
        {
            IHandlerMgr.getInstance().AddHandler(handler);
        }
        #endregion

        #region Views
        private static readonly Dictionary<ViewCmd, List<KeyValuePair<Control, Action<object[]>>>> viewListens = new Dictionary<ViewCmd, List<KeyValuePair<Control, Action<object[]>>>>();

        /// <summary>
        /// The view hears cmd on its own UI thread until it removes itself.
        /// </summary>
        public static void AddViewListen(ViewCmd cmd, Control view, Action<object[]> listen)
        {
            lock (viewListens)
            {
                if (!viewListens.TryGetValue(cmd, out var list))
                {
                    list = new List<KeyValuePair<Control, Action<object[]>>>();
                    viewListens[cmd] = list;
                }
                list.Add(new KeyValuePair<Control, Action<object[]>>(view, listen));
            }
        }

        public static void RemoveViewListen(Control view)
        {
            lock (viewListens)
            {
                foreach (var list in viewListens.Values)
                {
                    list.RemoveAll(l => l.Key == view);
                }
            }
        }

        public static void SendViewCmd(ViewCmd cmd, params object[] args)
        {
            List<KeyValuePair<Control, Action<object[]>>> listens;
            lock (viewListens)
            {
                if (!viewListens.TryGetValue(cmd, out var list))
                {
                    return;
                }
                listens = list.ToList();
            }
            foreach (var listen in listens)
            {
                Control view = listen.Key;
                if (view.IsDisposed)
                {
                    continue;
                }
                if (view.IsHandleCreated && view.InvokeRequired)
                {
                    view.BeginInvoke(listen.Value, new object[] { args });
                }
                else
                {
                    listen.Value(args);
                }
            }
        }

        /// <summary>
        /// A view command about one open design: the views get the design's port and the data.
        /// </summary>
        public static void SendViewCmdByPort(ViewCmd cmd, int port, object data)
        {
            SendViewCmd(cmd, port, data);
        }
        #endregion

        #region Cloud requests
        private static readonly Dictionary<Type, HttpServiceUrlEnum> services = new Dictionary<Type, HttpServiceUrlEnum>
        {
            { typeof(HttpBaseCmd), HttpServiceUrlEnum.apibase },
            { typeof(HttpAccountCmd), HttpServiceUrlEnum.apiaccount },
            { typeof(HttpContactsCmd), HttpServiceUrlEnum.apicontacts },
            { typeof(HttpBomCmd), HttpServiceUrlEnum.apibom },
            { typeof(HttpCommonCmd), HttpServiceUrlEnum.apicommon },
            { typeof(HttpMarketCmd), HttpServiceUrlEnum.apiMarket },
            { typeof(HttpCompanyCmd), HttpServiceUrlEnum.apiCompany },
            { typeof(HttpLibraryCmd), HttpServiceUrlEnum.apiComponent },
            { typeof(HttpVipsCmd), HttpServiceUrlEnum.apiVips },
            { typeof(HttpLibrarymoduleCmd), HttpServiceUrlEnum.apiLibrarymodule },
            { typeof(HttpOutSourcingModuleCmd), HttpServiceUrlEnum.apiOutSourcing },
        };

        /// <summary>
        /// Sends an old-API request: the command's family picks the service, its name is the action,
        /// and the reply reaches the handler registered for it with keyId unchanged. encryType is
        /// the body encryption (6: the session's 3DES key).
        /// </summary>
        public static bool SendHttpClient(Enum cmd, object data, short encryType = 6, string keyId = "")
        {
            HttpClient.getInstance().SendHttp(services[cmd.GetType()], cmd.ToString(), data, keyId, null, encryType);
            return true;
        }

        public static bool SendGetHttpClient(Enum cmd, object data, short encryType)
        {
            string query = data == null ? null : string.Join("&", data.GetType().GetProperties().Select(p => p.Name + "=" + Uri.EscapeDataString(Convert.ToString(p.GetValue(data)))));
            HttpClient.getInstance().SendGetHttp(services[cmd.GetType()], cmd.ToString(), query, "", null, encryType);
            return true;
        }

        /// <summary>
        /// Posts to the new API at path + the command's name; httpCmd's properties go into the query.
        /// The reply reaches the handler registered for the command, with the path as keyId.
        /// </summary>
        public static bool SendNewHttpsClient(string path, Enum cmd, object body, short encryType = 0, object httpCmd = null)
        {
            NewHttpsClient.getInstance().SendPostHttps(path, body, cmd.ToString(), encryType, httpCmd);
            return true;
        }

        public static bool GetNewHttpsClient(string path, Enum cmd, object query)
        {
            NewHttpsClient.getInstance().SendGetHttps(path, query, cmd.ToString());
            return true;
        }

        public static bool SendGetHttpImage(string url, out Image img)
        {
            img = null;
            try
            {
                using (var web = new WebClient())
                using (var stream = new MemoryStream(web.DownloadData(url)))
                {
                    img = new Bitmap(Image.FromStream(stream));
                }
                return true;
            }
            catch (Exception ex)
            {
                APPDebug.Log("SendGetHttpImage " + url + ": " + ex.Message);
                return false;
            }
        }

        public static Image GetImageFromPath(string path)
        {
            using (var stream = new MemoryStream(File.ReadAllBytes(path)))
            {
                return new Bitmap(Image.FromStream(stream));
            }
        }

        /// <summary>
        /// The downloaded file as a stream, or null when it cannot be had.
        /// </summary>
        public static Stream DownloadHttpFileStream(string url)
        {
            try
            {
                using (var web = new WebClient())
                {
                    return new MemoryStream(web.DownloadData(url));
                }
            }
            catch (Exception ex)
            {
                APPDebug.Log("DownloadHttpFileStream " + url + ": " + ex.Message);
                return null;
            }
        }

        public static bool IsVIP()
        {
            UserLoginCtr login = GetCtr<UserLoginCtr>();
            return login.CurrentUserInfo != null && login.CurrentUserInfo.vip != null && login.CurrentUserInfo.vip.active;
        }
        #endregion

        #region EDA plug-ins
        public static void SendCmdToClient<T>(EDAClientCmd cmd, T data)
        {
            FileStatus cur = CurClient;
            if (cur != null)
            {
                SendCmdToClient(cur.client, cmd, data);
            }
        }

        public static void SendCmdToClient<T>(Client client, EDAClientCmd cmd, T data)
        {
            if (client != null)
            {
                client.Send(new SendModel<T> { Command = cmd.ToString(), Data = data });
            }
        }

        public static void SendCmdToClient<T>(string fileName, EDAClientCmd cmd, T data)
        {
            SendCmdToClientByFileName(fileName, cmd, data);
        }

        /// <summary>
        /// Sends to the plug-in that has the design of that file open.
        /// </summary>
        public static void SendCmdToClientByFileName<T>(string fileName, EDAClientCmd cmd, T data)
        {
            FileStatus status = GetCtr<FileCtr>().GetFileStatus(fileName);
            if (status != null)
            {
                SendCmdToClient(status.client, cmd, data);
            }
        }

        /// <summary>
        /// Answers a plug-in's request; status 0 is success. A null client has nobody to answer.
        /// </summary>
        public static void SendResultToClient<T>(Client client, EDAClientCmd cmd, T data, int status, string msg)
        {
            if (client != null)
            {
                client.Send(new ResultModel<T> { Command = cmd.ToString(), Data = data, Status = status, Msg = msg });
            }
        }
        #endregion

        #region Program
        public static string GetAppDirectory()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }

        public static string GetAppPid()
        {
            return "velranor";
        }

        /// <summary>
        /// The machine type of the client.
        /// </summary>
        public static string GetAppMT()
        {
            return "PC";
        }

        public static string GetAppVersion()
        {
            return typeof(Global).Assembly.GetName().Version.ToString();
        }

        public static string GetServiceAgreementVer()
        {
            return "1.0";
        }

        /// <summary>
        /// Asks the base service for a newer version and downloads the file it offers into the
        /// Update folder, where the next start applies it.
        /// </summary>
        public static void UpdateProgram()
        {
            try
            {
                string address = HttpClient.getInstance().urlList[(int)HttpServiceUrlEnum.apibase].TrimEnd('/') + "/UpdateProgram?version=" + Uri.EscapeDataString(GetAppVersion());
                using (var web = new WebClient())
                {
                    UpdateProgramInfo info = JsonHelper.FromJSON<UpdateProgramInfo>(web.DownloadString(address));
                    if (info == null || info.code != 0 || string.IsNullOrEmpty(info.data.url))
                    {
                        return;
                    }
                    string updateDir = GetAppDirectory() + "\\Update";
                    Directory.CreateDirectory(updateDir);
                    web.DownloadFile(info.data.url, Path.Combine(updateDir, Path.GetFileName(new Uri(info.data.url).LocalPath)));
                    APPDebug.Log("Update downloaded: " + info.data.desc);
                }
            }
            catch (Exception ex)
            {
                APPDebug.Log("UpdateProgram: " + ex.Message);
            }
        }

        /// <summary>
        /// Puts the files of the Update folder in place of the program's own.
        /// </summary>
        public static void ReplaceUpdateProgram()
        {
            string updateDir = GetAppDirectory() + "\\Update";
            foreach (string file in Directory.GetFiles(updateDir))
            {
                string target = Path.Combine(GetAppDirectory(), Path.GetFileName(file));
                FileHelper.DeleteFile(target);
                File.Copy(file, target);
            }
        }

        /// <summary>
        /// Ends an update that ReplaceUpdateProgram has applied: the Update folder and the flag file
        /// go, and the program starts again as updated (the caller then ends).
        /// </summary>
        public static void StartUpdateProgram(string args)
        {
            Directory.Delete(GetAppDirectory() + "\\Update", true);
            FileHelper.DeleteFile(GetAppDirectory() + "\\UpdateFlag");
            APPDebug.Log("Update applied");
            Process.Start(new ProcessStartInfo(Application.ExecutablePath, args ?? string.Empty) { UseShellExecute = false });
        }

        public static void SetExceptionMsg(Exception ex, string msg)
        {
            APPDebug.Log("Exception: " + msg);
        }

        /// <summary>
        /// Lets only digits, one decimal point, backspace and a leading minus into a text box.
        /// </summary>
        public static void KeyPress_Only_Float(object sender, KeyPressEventArgs e)
        {
            string text = (sender as Control)?.Text ?? string.Empty;
            bool ok = char.IsDigit(e.KeyChar) || e.KeyChar == '\b'
                || (e.KeyChar == '.' && !text.Contains("."))
                || (e.KeyChar == '-' && !text.Contains("-"));
            e.Handled = !ok;
        }
        #endregion
    }
}
