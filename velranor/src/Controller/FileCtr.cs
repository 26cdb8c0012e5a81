using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using velranor.Model;

namespace velranor.Controller
{
    /// <summary>
    /// The designs the EDA plug-ins have open, which of them is in front, and the local store of
    /// file information (Cache\FileStore.json: a FileInfo table and a DsnFileInfo table of
    /// JSON values by key).
    /// </summary>
    public class FileCtr : BaseCtr
    {
        private readonly List<FileStatus> files = new List<FileStatus>();
        private readonly object storeLock = new object();
        private string StorePath = Global.GetAppDirectory() + @"\Cache\FileStore.json";

        /// <summary>
        /// The design last reported by a plug-in, while it is open.
        /// </summary>
        public FileStatus CurClient { get; private set; }

        /// <summary>
        /// A plug-in reports a design: "Close" forgets it; any other status puts it in front.
        /// </summary>
        public void FileStatusChange(FileStatus status)
        {
            status.Port = status.client.Port;
            lock (files)
            {
                files.RemoveAll(f => f.Port == status.Port && f.FileName == status.FileName);
                if (status.Status != "Close")
                {
                    files.Add(status);
                }
            }
            Front();
        }

        /// <summary>
        /// The design last reported comes in front; the views follow when another comes there.
        /// </summary>
        private void Front()
        {
            FileStatus before = CurClient;
            lock (files)
            {
                CurClient = files.LastOrDefault();
            }
            if (before?.Port != CurClient?.Port || before?.FileName != CurClient?.FileName)
            {
                Global.SendViewCmd(ViewCmd.FileStatus_Change, CurClient);
            }
        }

        public FileStatus GetFileStatus(string fileName)
        {
            lock (files)
            {
                return files.LastOrDefault(f => f.FileName == fileName);
            }
        }

        public override void DestroyCtr(int ClientPort)
        {
            lock (files)
            {
                files.RemoveAll(f => f.Port == ClientPort);
            }
            Front();
        }

        /// <summary>
        /// Brings the program's window to the front ("0": the main window).
        /// </summary>
        public void ProcessesWindowTop(string pid)
        {
            var form = Global.mainForm;
            if (form != null && !form.IsDisposed)
            {
                form.Invoke((System.Action)form.activeWindows);
            }
        }

        public string SqlReadFileInfo(string key)
        {
            return Read("FileInfo", key);
        }

        public string SqlReadDsnFileInfo(string key)
        {
            return Read("DsnFileInfo", key);
        }

        public void SqlWriteDsnFileInfo(string key, object value)
        {
            Write("DsnFileInfo", key, JsonHelper.ToJSON(value));
        }

        /// <summary>
        /// The folder of market pictures, ending in a separator.
        /// </summary>
        public string localMarketPicturePath()
        {
            return Folder("Market");
        }

        /// <summary>
        /// The folder of contacts' pictures, ending in a separator.
        /// </summary>
        public string localPicturePath()
        {
            return Folder("Picture");
        }

        /// <summary>
        /// A folder of the cache, with this system's separators (images are saved under it).
        /// </summary>
        private static string Folder(string name)
        {
            string path = Path.Combine(Global.GetAppDirectory(), "Cache", name);
            Directory.CreateDirectory(path);
            return path + Path.DirectorySeparatorChar;
        }

        private Dictionary<string, Dictionary<string, string>> Load()
        {
            return JsonHelper.FromJSON<Dictionary<string, Dictionary<string, string>>>(FileHelper.FileToString(StorePath, Encoding.UTF8))
                ?? new Dictionary<string, Dictionary<string, string>>();
        }

        private string Read(string table, string key)
        {
            lock (storeLock)
            {
                return Load().TryGetValue(table, out var rows) && rows.TryGetValue(key, out string value) ? value : string.Empty;
            }
        }

        private void Write(string table, string key, string value)
        {
            lock (storeLock)
            {
                var store = Load();
                if (!store.TryGetValue(table, out var rows))
                {
                    rows = new Dictionary<string, string>();
                    store[table] = rows;
                }
                rows[key] = value;
                Directory.CreateDirectory(Global.GetAppDirectory() + @"\Cache");
                File.WriteAllText(StorePath, JsonHelper.ToJSON(store), Encoding.UTF8);
            }
        }
    }
}
