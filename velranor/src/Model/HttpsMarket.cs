/*
 * Models for a resource market: the upload request with its file entries, stored resources with
 * their files, paged listings, price offers, and small reply and parameter holders. ResourceFile
 * is UploadMarketFile plus fileid and resid. ResourceFileInfo carries the uploaded fields plus
 * review state, rating, purchase count, user authority and time range. Flags such as ispcb, isdsn
 * and ispackage are longs that start at -1, not bools.
 */
using System;
using System.Collections.Generic;

namespace velranor.Model
{
    public class UploadMarketResourceInfo
    {
        public string resname = string.Empty;
        public string resdesc = string.Empty;
        /// <summary>
        /// sellprice and minsellprice are doubles starting at 0; pins and the three is-flags start
        /// at -1.
        /// </summary>
        public double sellprice = 0;
        public long ispcb = -1;
        public long isdsn = -1;
        public long ispackage = -1;
        public List<string> taglist = new List<string>();
        public long pins = -1;
        public double minsellprice = 0;
        /// <summary>
        /// filelist and taglist start as empty lists rather than null.
        /// </summary>
        public List<UploadMarketFile> filelist = new List<UploadMarketFile>();
    }

    public class UploadMarketFile
    {
        public string filename = string.Empty;
        public string picpreurl = string.Empty;
        public string fileurl = string.Empty;
        public long filesize = -1;
        public string filemd5 = string.Empty;
        public string filekey = string.Empty;
        public long filetype = -1;
        public long sortorder = -1;
    }

    public class ResourceFile
    {
        public long fileid = -1;
        public long resid = -1;
        public string filename = string.Empty;
        public string picpreurl = string.Empty;
        public string fileurl = string.Empty;
        public long filesize = -1;
        public string filemd5 = string.Empty;
        public string filekey = string.Empty;
        public long filetype = -1;
        public long sortorder = -1;
    }

    public class ResourceFileInfo
    {
        public long resid = -1;
        public string resname = string.Empty;
        public string resdesc = string.Empty;
        public long uploaduserid = -1;
        public double sellprice = 0;
        public long pins = -1;
        public long ispcb = -1;
        public long isdsn = -1;
        public long ispackage = -1;
        public long checkstate = -1;
        public double scorestar = 0;
        public long purchasenum = -1;
        public DateTime uploadtime = new DateTime();
        /// <summary>
        /// userauthority defaults to 2, unlike the -1 used by most other long fields in this class.
        /// </summary>
        public long userauthority = 2;
        public DateTime begintime = new DateTime();
        public DateTime endtime = new DateTime();
        public List<ResourceFile> filelist = new List<ResourceFile>();
        public List<string> taglist = new List<string>();
    }

    public class HttpResourceFileList
    {
        public List<ResourceFileInfo> list = new List<ResourceFileInfo>();
        /// <summary>
        /// pagenext tells whether another page follows; this listing carries no total count.
        /// </summary>
        public bool pagenext = false;
    }

    public class HttpResourceFile
    {
        public List<ResourceFile> list = new List<ResourceFile>();
    }

    public class PriceOrder
    {
        public long Months = -1;
        /// <summary>
        /// Discount is a float and Sellprice a double, so arithmetic that mixes them widens
        /// Discount to double.
        /// </summary>
        public float Discount = 0;
        public double Sellprice = 0;
        public string QrcodeUrl = string.Empty;
    }

    public class HttpPriceOrder
    {
        public string ordernumber = string.Empty;
        public double balance = 0;
        public string phonecountrycode = string.Empty;
        public string phonenumber = string.Empty;
        /// <summary>
        /// Each PriceOrder pairs a month count with its discount, price and QR code URL.
        /// </summary>
        public List<PriceOrder> sellpricelist = new List<PriceOrder>();
    }

    public class uploadStruct
    {
        public string picPath = string.Empty;
        public string picUrl = string.Empty;
        public string datPath = string.Empty;
        public string datKey = string.Empty;
        /// <summary>
        /// size and filetype start at -1; every string field starts empty.
        /// </summary>
        public long size = -1;
        public string url = string.Empty;
        public string md5 = string.Empty;
        public string fileName = string.Empty;
        public long filetype = -1;
    }

    public class serverParam
    {
        public string Info = string.Empty;
    }

    public class jumpWebPage
    {
        public string url = string.Empty;
    }

    public class HttpUploadResourceResult
    {
        /// <summary>
        /// 成功失败标识
        /// </summary>
        public bool success = false;
        /// <summary>
        /// resid stays -1 unless the reply carries an id.
        /// </summary>
        public long resid = -1;
    }

    public class MorePageRemark
    {
        public string diagramdesc = string.Empty;
    }
}
