/*
 * Wraps numbered market requests to a server. Each request method checks login where it does,
 * builds an anonymous payload and hands it to Global.SendHttpClient. A matching _Result method
 * takes the reply, shows an error dialog on a nonzero code (14006, 14007 and 14008 do not), and
 * forwards the data to views through Global.SendViewCmd. The purchased, market and uploaded
 * listings page through results: page index, size and keyword are kept in fields, items build up
 * in public lists, and the result handler re-issues the request until the server clears pagenext.
 * The remaining methods cache market pictures and files in a local folder named after the URL's
 * last directory, downloading only when no cached copy exists.
 */
using velranor.Model;
using velranor.View;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace velranor.Controller
{
    class MarketCtl : BaseCtr
    {
        /// <summary>
        /// Unlike the market requests below, this sends without a login check and passes an empty
        /// string as the last SendHttpClient argument.
        /// </summary>
        public void GetServerParam10002(string param)
        {
            var req = new { param };
            Global.SendHttpClient(HttpBaseCmd.GetServerParam10002, req, 1, "");
        }
        public void GetServerParam10002_Result(serverParam dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                // The error text is looked up in Global.MsgLang with the numeric result code as
                // the key; the title is a fixed literal rather than the "Error" entry the other
                // handlers use.
                box.ShowMessage("错误提示10002", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
                return;
            }
            // Reached only on code 0, and dic is forwarded without the null check the other
            // handlers make.
            Global.SendViewCmd(ViewCmd.GetServerParam10002_Result,new object[] { dic, resultCode});
        }

        public bool GetTempToken14001()
        {
            // When logged out it returns false without sending; otherwise it returns what
            // SendHttpClient reports.
            if (!Global.UserData.isLogin) return false;
            var req = new { };
            return Global.SendHttpClient(HttpMarketCmd.GetTempToken14001, req, 1);
        }
        public void GetTempToken14001_Result(HttpFileCheckAndGetTokenResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                box.ShowMessage(Global.MsgLang["Error"] + " 14001", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
                return;
            }
            // A successful code with no body ends here and notifies no view.
            if (dic == null) return; 
            Global.SendViewCmd(ViewCmd.GetTempToken14001_Result, new object[] { dic, resultCode });
        }

        public bool UploadResource14002(UploadMarketResourceInfo info)
        {
            if (!Global.UserData.isLogin) return false;
            // Only the listed members of info go into the payload, and their member names become
            // the payload keys.
            var req = new { info.resname, info.resdesc, info.sellprice, info.ispcb, info.isdsn, info.ispackage, info.taglist, info.pins, info.minsellprice, info.filelist };
            return Global.SendHttpClient(HttpMarketCmd.UploadResource14002, req, 1);
        }
        public void UploadResource14002_Result(HttpUploadResourceResult dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                box.ShowMessage(Global.MsgLang["Error"] + " 14002", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
                return;
            }
            if (dic == null) return; //如果上传成功会发送数据过来，否则返回
            //上传最新资源成功
            Global.SendViewCmd(ViewCmd.UploadResource14002_Result, new object[] { dic, resultCode });
            // The uploaded list, which the EDA plug-in's requests are answered from, takes it in.
            GetUploadResource14005();
        }
        /// <summary>
        /// Paging state for the purchased listing; each request overwrites it so the result handler
        /// can ask for the next page with the same size and keyword.
        /// </summary>
        private int buyedIndex = 1;
        private int buyedPageSize = 10;
        private string buyedKeyword = string.Empty;
        public List<ResourceFileInfo> buyedFileList = new List<ResourceFileInfo>();
        public bool GetBuyedResource14003(int pageindex = 1, int pageSize = 10, string keyword = "")
        {
            if (!Global.UserData.isLogin) return false;
            buyedIndex = pageindex;
            buyedPageSize = pageSize;
            buyedKeyword = keyword;
            // Page 1 starts a fresh listing, and later pages append to it. Example with pageSize
            // 10 and 25 items: page 1 clears and adds 10, pagenext raises the index to 2, page 2
            // adds 10, page 3 adds 5 and clears pagenext, so the view gets all 25 at once.
            if (pageindex == 1)
            {
                buyedFileList.Clear();
            }
            var req = new { pageindex, pageSize, keyword };
            return Global.SendHttpClient(HttpMarketCmd.GetBuyedResource14003, req, 1);
        }
        public void GetBuyedResource14003_Result(HttpResourceFileList dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                box.ShowMessage(Global.MsgLang["Error"] + " 14003", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
                return;
            }
            if (dic == null) return;
            foreach(var item in dic.list)
            {
                // Null entries in the returned page are skipped rather than stored.
                if (item == null) continue;
                buyedFileList.Add(item);
            }
            // The view is told only after the last page; pages in between send no view command. If
            // the follow-up call returns false because the user has logged out, this listing never
            // reaches the view.
            if(dic.pagenext)
            {
                buyedIndex++;
                GetBuyedResource14003(buyedIndex, buyedPageSize, buyedKeyword);
            }
            else
                Global.SendViewCmd(ViewCmd.GetBuyedResource14003_Result, new object[] { buyedFileList,resultCode});
        }

        /// <summary>
        /// Same paging scheme for the market listing, with a default page size of 50.
        /// </summary>
        private int marketIndex = 1;
        private int marketPageSize = 50;
        private string marketKeyword = string.Empty;
        public List<ResourceFileInfo> marketFileList = new List<ResourceFileInfo>();
        public bool GetMarketResouce14004(int pageindex = 1, int pageSize = 50, string keyword = "")
        {
            if (!Global.UserData.isLogin) return false;
            marketIndex = pageindex;
            marketPageSize = pageSize;
            marketKeyword = keyword;
            // As with the purchased listing, page 1 clears earlier results and later pages append.
            if (pageindex == 1)
            {
                marketFileList.Clear();
            }
            var req = new { pageindex, pageSize, keyword };
            return Global.SendHttpClient(HttpMarketCmd.GetMarketResouce14004, req, 1);
        }
        public void GetMarketResouce14004_Result(HttpResourceFileList dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                box.ShowMessage(Global.MsgLang["Error"] + " 14004", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
                return;
            }
            if (dic == null) return;
            foreach (var item in dic.list)
            {
                if (item == null) continue;
                marketFileList.Add(item);
            }
            if (dic.pagenext)
            {
                marketIndex++;
                GetMarketResouce14004(marketIndex, marketPageSize, marketKeyword);
            }
            else
                Global.SendViewCmd(ViewCmd.GetMarketResouce14004_Result, new object[] { marketFileList, resultCode });
        }

        /// <summary>
        /// Same paging scheme for the uploaded listing, which a successful upload reloads from page
        /// 1.
        /// </summary>
        private int uploadIndex = 1;
        private int uploadPageSize = 10;
        private string uploadKeyword = string.Empty;
        public List<ResourceFileInfo> uploadFileList = new List<ResourceFileInfo>();
        public bool GetUploadResource14005(int pageindex = 1, int pageSize = 10, string keyword = "")
        {
            if (!Global.UserData.isLogin) return false;
            uploadIndex = pageindex;
            uploadPageSize = pageSize;
            uploadKeyword = keyword;
            if(pageindex == 1)
            {
                uploadFileList.Clear();
            }
            var req = new { pageindex, pageSize, keyword };
            return Global.SendHttpClient(HttpMarketCmd.GetUploadResource14005, req, 1);
        }
        public void GetUploadResource14005_Result(HttpResourceFileList dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                box.ShowMessage(Global.MsgLang["Error"] + " 14005", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
                return;
            }
            // Unlike the other listings, a null body still sends the current list to the view.
            // After a page-1 request, that list is empty because it was just cleared.
            if (dic == null) { Global.SendViewCmd(ViewCmd.GetUploadResource14005_Result, new object[] { uploadFileList, resultCode }); return; }
            foreach(var item in dic.list)
            {
                if (item == null) continue;
                uploadFileList.Add(item);
            }
            if (dic.pagenext)
            {
                uploadIndex++;
                GetUploadResource14005(uploadIndex, uploadPageSize, uploadKeyword);
            }
            else
                Global.SendViewCmd(ViewCmd.GetUploadResource14005_Result, new object[] { uploadFileList, resultCode });
        }

        public bool GetResourceFileFromID14006(long id)
        {
            // Logged out, DSNCtr still gets a null answer at once, so whatever waits on the
            // resource path is not left without a reply.
            if (!Global.UserData.isLogin)
            {
                Global.GetCtr<DSNCtr>().SendMarketResPathResult(null);
                return false;
            }
            var req = new { id };
            return Global.SendHttpClient(HttpMarketCmd.GetResourceFileFromID14006, req, 1);
        }
        public void GetResourceFileFromID14006_Result(HttpResourceFile dic, int resultCode, string keyId)
        {
            if (resultCode != 0) //下载网盘文件不弹出错误对话框
            { Global.GetCtr<DSNCtr>().SendMarketResPathResult(null); return; }
            if (dic == null) return;
            Global.GetCtr<DSNCtr>().SendMarketResPathResult(dic);
        }

        public bool GetPriceFromID14007(long id)
        {
            if (!Global.UserData.isLogin) return false;
            var req = new { id };
            return Global.SendHttpClient(HttpMarketCmd.GetPriceFromID14007, req, 1);
        }

        public void GetPriceFromID14007_Result(HttpPriceOrder dic, int resultCode, string keyId)
        {
            // No code check here; the view gets both the data and the result code and decides what
            // a failure means.
            Global.SendViewCmd(ViewCmd.GetPriceFromID14007_Result, new object[] { dic, resultCode });
        }

        public bool BalanceToPay14008(long id, long month, string order)
        {
            if (!Global.UserData.isLogin) return false;
            // The resource id, month count and order string are sent as one payload.
            var req = new { id, month, order };
            return Global.SendHttpClient(HttpMarketCmd.BalanceToPay14008, req, 1);
        }

        public void BalanceToPay14008_Result(HttpPcbDingResult dic, int resultCode, string keyId)
        {
            Global.SendViewCmd(ViewCmd.BalanceToPay14008_Result, new object[] { dic, resultCode });
        }

        public bool GetJumpWebPage14009(string url)
        {
            // No login check, so this can be sent before login.
            var req = new { url };
            return Global.SendHttpClient(HttpMarketCmd.GetJumpWebPage14009, req, 1);
        }
        public void GetJumpWebPage14009_Result(jumpWebPage dic, int resultCode, string keyId)
        {
            if (resultCode != 0)
            {
                MessageBoxDialog box = new MessageBoxDialog(MessageBoxType.Error_Mesage);
                box.ShowMessage(Global.MsgLang["Error"] + " 14009", Global.MsgLang[resultCode.ToString()]);
                box.ShowDialog();
                return;
            }
            if (dic == null) return;
            //跳转
            Global.SendViewCmd(ViewCmd.GetJumpWebPage14009_Result, new object[] { dic, resultCode });
        }

        public string getPicPathFromUrl(string url)
        {
            // Null, empty, or a path to an existing local directory yields null.
            if (url == null || url.Length == 0) return null;
            if (Directory.Exists(url)) return null;
            string picName = Path.GetFileName(url);
            string picPath = Path.GetDirectoryName(url);
            string marketDirectory = Path.GetFileName(picPath);
            // The cache folder is the picture root plus the name of the URL's parent directory.
            // The root is joined without a separator, so it is expected to end with one. Example:
            // a URL ending in /123/a.png maps to <root>123\a.png.
            picPath = Global.GetCtr<FileCtr>().localMarketPicturePath() + marketDirectory;
            if (!Directory.Exists(picPath))
                Directory.CreateDirectory(picPath);
            string localPicPath = Global.GetCtr<FileCtr>().localMarketPicturePath() + marketDirectory + "\\" + picName;
            // A cached copy is returned without any download.
            if(FileHelper.IsExistFile(localPicPath))
            {
                return localPicPath;
            }
            Image img;
            bool flag = Global.SendGetHttpImage(url, out img);
            if (flag)
            {
                img.Save(localPicPath);
            }
            // On a failed download nothing is saved and null is returned; otherwise the image is
            // saved to the cache path and that path is returned.
            return flag ? localPicPath : null;
        }

        /// <summary>
        /// Uses the same cache layout as getPicPathFromUrl, but returns the Image itself.
        /// </summary>
        public Image getPictureFromUrl(string url)
        {
            if (url == null || url.Length == 0) return null;
            if (Directory.Exists(url)) return null;
            string picName = Path.GetFileName(url);
            string picPath = Path.GetDirectoryName(url);
            string marketDirectory = Path.GetFileName(picPath);
            picPath = Global.GetCtr<FileCtr>().localMarketPicturePath() + marketDirectory;
            if (!Directory.Exists(picPath))
                Directory.CreateDirectory(picPath);
            string localPicPath = Global.GetCtr<FileCtr>().localMarketPicturePath() + marketDirectory + "\\" + picName;
            Image img = null;
            if (FileHelper.IsExistFile(localPicPath))
            {
                // A cached file is loaded from disk instead of downloaded.
                img = Global.GetImageFromPath(localPicPath);
                return img;
            }
            bool flag = Global.SendGetHttpImage(url, out img);
            if (flag)
            {
                img.Save(localPicPath);
            }
            // After a failed download this returns whatever SendGetHttpImage left in img, with
            // nothing written to disk.
            return img;
        }

        //下载网盘文件
        public string getFileFromUrl(string url,string key,bool downFlag = true)
        {
            if (url == null || url.Length == 0) return string.Empty;
            // An existing local directory is returned as given, whereas the picture methods return
            // null for it.
            if (Directory.Exists(url)) return url;
            string picName = Path.GetFileName(url);
            string picPath = Path.GetDirectoryName(url);
            string marketDirectory = Path.GetFileName(picPath);
            picPath = Global.GetCtr<FileCtr>().localMarketPicturePath() + marketDirectory;
            if (!Directory.Exists(picPath))
                Directory.CreateDirectory(picPath);
            // The compressed download goes to a temporary file named "download" in the same cache
            // folder and is then decompressed to the final path.
            string downLocalFilePath = Global.GetCtr<FileCtr>().localMarketPicturePath() + marketDirectory + "\\" + "download";
            string localFilePath = Global.GetCtr<FileCtr>().localMarketPicturePath() + marketDirectory + "\\" + picName;
            // With downFlag false, the expected cache path is returned without checking that it
            // exists or downloading anything.
            if (FileHelper.IsExistFile(localFilePath) || !downFlag)
            {
                return localFilePath;
            }
            using Stream stream = Global.DownloadHttpFileStream(url);
            // A failed download stream yields an empty string before any file is touched.
            if (stream == null) return string.Empty;
            // A leftover temporary file is removed so the new download starts from an empty file.
            if (FileHelper.IsExistFile(downLocalFilePath))
                FileHelper.DeleteFile(downLocalFilePath);
            using Stream outfile = new FileStream(downLocalFilePath, FileMode.Create);
            // Copies in 1024-byte chunks until Read returns 0 at the end of the stream.
            Byte[] buffer = new Byte[1024];
            int bytesRead = stream.Read(buffer, 0, buffer.Length);
            while (bytesRead > 0)
            {
                outfile.Write(buffer, 0, bytesRead);
                bytesRead = stream.Read(buffer, 0, buffer.Length);
            }
            // Closing here flushes every byte and releases the handle before GUnzipFile reads the
            // file; the later using disposal repeats the close.
            outfile.Close();
            stream.Close();
            // The key is passed through to decompression, and any exception is caught inside
            // GUnzipFile, so the temporary file is still deleted afterwards.
            GUnzipFile(downLocalFilePath, localFilePath, key);
            if (FileHelper.IsExistFile(downLocalFilePath))
                File.Delete(downLocalFilePath);
            // A download that does not decompress leaves no file.
            return FileHelper.IsExistFile(localFilePath) ? localFilePath : string.Empty;
        }


        /// <summary>
        /// 单个文件的解压
        /// </summary>
        /// <param name="sourcePath">压缩文件路径(如 C:\\test.gz)</param>
        /// <param name="desPath">解压后文件路径(如 C:\\test.txt)</param>
        public void GUnzipFile(string sourcePath, string desPath, string filekey)
        {
            try
            {
                // Exceptions are logged through Global.SetExceptionMsg and swallowed, so a failed
                // decompression shows only as a missing destination file.
                CommonUtility.GZipUtility.DecompressFile(sourcePath, desPath, filekey);
            }
            catch (Exception e)
            {
                Global.SetExceptionMsg(e, e.ToString());
            }
        }

        /// <summary>
        /// 单个文件的解压
        /// </summary>
        /// <param name="strSaveFilePath">压缩文件路径(如 C:\\test.gz)</param>
        public string GUnzipFile(string strSaveFilePath, string filekey)
        {
            try
            {
                // Returns the utility's result, or an empty string when it throws.
                return CommonUtility.GZipUtility.DecompressFile(strSaveFilePath, filekey);
            }
            catch (Exception e)
            {
                Global.SetExceptionMsg(e, e.ToString());
            }
            return string.Empty;
        }

        public ResourceFileInfo getResourceFromId(string id)
        {
            // Searches the purchased list first, then the uploaded one; the market list is not
            // searched. resid is compared as text, so "42" matches resid 42 but "042" does not.
            // The first match wins, and null comes back when neither list holds the id, including
            // before either listing has loaded.
            ResourceFileInfo info = buyedFileList.Find(r => r.resid.ToString() == id);
            if (info != null) return info;
            info = uploadFileList.Find(r => r.resid.ToString() == id);
            if (info != null) return info;
            return null;
        }

        /// <summary>
        /// Holds no per-port resources, so there is nothing to release.
        /// </summary>
        public override void DestroyCtr(int ClientPort)
        {
        }

    }
}
