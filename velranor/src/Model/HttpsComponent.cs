/*
 * Models for component and library-module records exchanged over HTTP. HttpComponentInfo describes
 * one component with two parallel file groups, boom and pcb, each holding a name, size, key and
 * MD5. HttpLibraryModuleUploadInfo is the upload request. The 31002 reply returns success and the
 * new lmid, and HttpLibraryModuleData repeats the upload fields with lmid, userid and timestamps,
 * listed page by page in the 31004 reply.
 */
using System;
using System.Collections.Generic;

namespace velranor.Model
{
    public class HttpComponentInfo
    {
        public int index = -1;
        public long companyid = -1;
        public long libid = -1;
        public long cateid = -1;
        public string prefix = string.Empty;
        public string partnumber = string.Empty;
        public string partname = string.Empty;
        /// <summary>
        /// boomfile, boomsize, boomfilekey and boomfilemd5 describe one file; the pcb fields below
        /// follow the same pattern, with sizes at -1 until set.
        /// </summary>
        public string boomfile = string.Empty;
        public long boomsize = -1;
        public string boomfilekey = string.Empty;
        public string boomfilemd5 = string.Empty;
        public string pcbfile = string.Empty;
        public long pcbsize = -1;
        public string pcbfilekey = string.Empty;
        public string pcbfilemd5 = string.Empty;
        public string partvalue = string.Empty;
        public string packagename = string.Empty;
        public long pincount = -1;
        public List<string> pdf = new List<string>();
        public string manufacturer = string.Empty;
        public string datasheet = string.Empty;
        /// <summary>
        /// usecount starts at 0 rather than -1, so an unfilled record reads as a count of zero.
        /// </summary>
        public long usecount = 0;
        public long relalibid = -1;
        public DateTime createtime = new DateTime();
        public DateTime updatetime = new DateTime();
    }

    public class HttpLibraryModuleUploadInfo
    {
        public string lmname = string.Empty;
        public string pkname = string.Empty;
        public string lmdesc = string.Empty;
        public string pkurl = string.Empty;
        public string pkmd5 = string.Empty;
        public long pksize = -1;
        public string sdurl = string.Empty;
        public string sdmd5 = string.Empty;
        public long sdsize = -1;
        public string filekey = string.Empty;
        public long viplevel = -1;
    }

    public class HttpLibraryModuleUploadReturn31002
    {
        /// <summary>
        /// 成功失败标识
        /// </summary>
        public bool success = false;
        /// <summary>
        /// lmid stays -1 unless the reply carries an id.
        /// </summary>
        public long lmid = -1;
    }

    public class HttpLibraryModuleData
    {
        public long lmid = -1;
        public long userid = -1;
        public string lmname = string.Empty;
        public string pkname = string.Empty;
        public string lmdesc = string.Empty;
        public string pkurl = string.Empty;
        public string pkmd5 = string.Empty;
        public long pksize = -1;
        public string sdurl = string.Empty;
        public string sdmd5 = string.Empty;
        public long sdsize = -1;
        public string filekey = string.Empty;
        public long viplevel = -1;
        public DateTime createtime = new DateTime();
        public DateTime updatetime = new DateTime();
    }

    /// <summary>
    /// total starts at -1, so an unfilled result can be told apart from a real count of zero.
    /// </summary>
    public class HttpLibraryModuleReturn31004
    {
        /// <summary>
        /// 是否有下一页
        /// </summary>
        public bool pagenext = false;
        /// <summary>
        /// 总数
        /// </summary>
        public long total = -1;
        /// <summary>
        /// 查询结果
        /// </summary>
        public List<HttpLibraryModuleData> list = new List<HttpLibraryModuleData>();
    }
}
