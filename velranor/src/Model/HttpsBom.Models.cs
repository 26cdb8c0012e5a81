using System;
using System.Collections.Generic;

namespace velranor.Model
{
    /// <summary>
    /// One row of a grouped BOM: the parts sharing value, name, number and footprint.
    /// </summary>
    public class BomMgrItem
    {
        public string PartRefStrs = string.Empty;
        public string Value = string.Empty;
        public string PartNumber = string.Empty;
        public string PartName = string.Empty;
        public string PCBFootprint = string.Empty;
        public int Count;
    }

    /// <summary>
    /// A BOM page of a diagram (10007-10009).
    /// </summary>
    public class BomPageInfo
    {
        public Int64 autoid;
        public string name = string.Empty;
        public string diagramguid = string.Empty;
    }

    public class AddBomPageInfo : BomPageInfo
    {
    }

    public class BomPageListInfo
    {
        public List<BomPageInfo> list = new List<BomPageInfo>();
        public bool pagenext;
    }

    /// <summary>
    /// One BOM row as the cloud keeps it.
    /// </summary>
    public class HttpBomPageInfo
    {
        public string devicedesc = string.Empty;
        public string devicevalue = string.Empty;
        public string partnumber = string.Empty;
        public string partreference = string.Empty;
        public string pcbfootprint = string.Empty;
        public int quantity;
    }

    public class HttpBomDataListInfo
    {
        public List<HttpBomPageInfo> list = new List<HttpBomPageInfo>();
    }

    public class UserBomModel
    {
        public Int64 autoid;
        public string diagramguid = string.Empty;
    }

    public class ChangeBomPageData
    {
        public UserBomModel userboommodel;
        public List<HttpBomPageInfo> reladevicelist = new List<HttpBomPageInfo>();
    }

    public class HttpBomPartList
    {
        public List<HttpBomPageInfo> reladevicelist = new List<HttpBomPageInfo>();
    }

    /// <summary>
    /// One of my design files on the cloud.
    /// </summary>
    public class HttpBomFileList
    {
        public Int64 autoid;
        public string name = string.Empty;
        public string diagramguid = string.Empty;
    }

    public class HttpBomFileListInfoResult
    {
        public List<HttpBomFileList> list = new List<HttpBomFileList>();
        public bool pagenext;
    }

    /// <summary>
    /// One BOM of a design file.
    /// </summary>
    public class HttpBomListInfoResult
    {
        public Int64 boomid;
        public Int64 boomchildid;
        public string name = string.Empty;
    }

    public class HttpBomListResult
    {
        public List<HttpBomListInfoResult> list = new List<HttpBomListInfoResult>();
    }

    public class HttpBomPartInfoResult : HttpBomPageInfo
    {
    }

    public class HttpBomPartListInfoResult
    {
        public List<HttpBomPartInfoResult> list = new List<HttpBomPartInfoResult>();
    }

    /// <summary>
    /// A BOM added to a design: its id (autoid).
    /// </summary>
    public class HttpAddBomInfoResult : HttpAddDingInfoResult
    {
    }

    /// <summary>
    /// The newest version of a design file on the cloud.
    /// </summary>
    public class HttpNewestDsnFileInfoResult : HttpNewestFileVersionInfo
    {
    }
}
