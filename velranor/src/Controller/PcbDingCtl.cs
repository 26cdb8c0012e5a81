/*
 * Looks up locally stored PCB file records and the member list kept for each one, both read as
 * JSON through FileCtr.SqlReadFileInfo. GetFileList reads the "FileList" entry again on every call
 * and replaces HttpFileList with the result, so both lookups work on the stored data as it is at
 * call time. Missing or empty stored data gives an empty list, a null record, or a member list
 * whose pcbid is -1.
 */
using velranor.Model;
using velranor.Properties;
using EDA_Frame.HttpClient;
using EDA_Frame.WebSocket;
using System;
using System.Collections.Generic;
using System.IO;

namespace velranor.Controller
{
    internal class PcbDingCtl : BaseCtr
    {
        private List<HttpFileInfoResult> HttpFileList = new List<HttpFileInfoResult>();
        public List<HttpDingInfoResult> HttpDingList = new List<HttpDingInfoResult>();

        public string inputStr = string.Empty;

        /// <summary>
        /// Returns null when no user is logged in, when config is null, or when no record matches
        /// both the guid and the file name.
        /// </summary>
        public HttpFileInfoResult getDingInfoByConfig(FileStatus config)
        {
            if (Global.UserData.isLogin == false)
            {
                return null;
            }
            if (config == null)
            {
                return null;
            }

            List<HttpFileInfoResult> flist = GetFileList();
            // Only the file-name part of config.FileName is compared, so "C:\\a\\b.pcb" is matched
            // against a pcbname of "b.pcb".
            HttpFileInfoResult f = flist.Find(r => r.pcbguid == config.Guid && r.pcbname == Path.GetFileName(config.FileName));

            if (f == null)
            {
                return null;
            }
            return f;
        }

        /// <summary>
        /// When the guid has no record or nothing is stored for it, the result is a new object with
        /// pcbid -1 rather than null, so callers test pcbid.
        /// </summary>
        public LocalDingMemberListInfoResult GetPcbDingFileList(string guid)
        {
            LocalDingMemberListInfoResult obj = null;
            HttpFileInfoResult info = this.GetFileList().Find((HttpFileInfoResult r) => r.pcbguid == guid);
            if (info == null)
            {
                obj = new LocalDingMemberListInfoResult();
                obj.pcbid = -1L;
                return obj;
            }
            // The storage key joins the record's autoid and guid with "&"; autoid 12 and guid
            // "abc" give "12&abc".
            string str = Global.GetCtr<FileCtr>().SqlReadFileInfo(info.autoid.ToString() + "&" + info.pcbguid);
            if ((str == null) || (str.Length == 0))
            {
                obj = new LocalDingMemberListInfoResult();
                obj.pcbid = -1L;
                return obj;
            }
            obj = JsonHelper.FromJSON<LocalDingMemberListInfoResult>(str);
            return obj;
        }

        /// <summary>
        /// An empty or null entry gives a new empty list.
        /// </summary>
        public List<HttpFileInfoResult> GetFileList()
        {
            string json = string.Empty;

            json = Global.GetCtr<FileCtr>().SqlReadFileInfo("FileList");

            if (json == null || json.Length == 0)
            {
                HttpFileList = new List<HttpFileInfoResult>();
                return HttpFileList;
            }
            else
            {
                HttpFileList = JsonHelper.FromJSON<List<HttpFileInfoResult>>(json);
                return HttpFileList;
            }
        }

        public override void DestroyCtr(int ClientPort)
        {
        }
    }
}
