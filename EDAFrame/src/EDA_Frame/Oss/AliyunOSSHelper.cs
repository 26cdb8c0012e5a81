/*
 * Uploads files to object storage in two ways. The Aliyun OSS SDK path uses temporary credentials
 * and can first compress the file with a key into a cache file. The other path sends an HTTP PUT
 * to a prepared upload URL. Both return an OssUploadFileInfo in which pcbsize holds either the
 * file size or a negative status code and pcburl holds either the URL or an error message. The MD5
 * helpers supply the Content-MD5 value for the upload metadata and for the check that skips a file
 * already uploaded.
 */
using Aliyun.OSS;
using Aliyun.OSS.Common;
using Aliyun.OSS.Model;
using Aliyun.OSS.Util;
using CommonUtility;
using EDA_Frame.HttpClient;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EDA_Frame.Oss
{

    /// <summary>
    /// pcbsize starts at -1. UploadResWithTokten leaves -1 on a failed upload or an exception, -2
    /// when the file matches localMd5, and -3 when compression fails.
    /// </summary>
    public class OssUploadFileInfo
    {
        public string pcburl = string.Empty;
        public string pcbmd5 = string.Empty;
        public string filekey = string.Empty;
        public long pcbsize = -1;
    }

    public class AliyunOSSHelper
    {
        /// <summary>
        /// Returns an empty string for a missing file. File.Open with only a mode opens for
        /// read/write with no sharing, so a read-only or locked file throws to the caller.
        /// </summary>
        public string getFileMd5(string filePath)
        {
            string filemd5 = string.Empty;
            // 判断上传文件的有效性
            if (!FileHelper.IsExistFile(filePath))
            {
                return string.Empty;
            }

            using (var fs = File.Open(filePath, FileMode.Open))
            {
                filemd5 = OssUtils.ComputeContentMd5(fs, fs.Length);
            }
            return filemd5;
        }

        public long getFileSize(string filePath)
        {
            long filesize;
            using (var fs = File.Open(filePath, FileMode.Open))
            {
                filesize = fs.Length;
            }
            return filesize;
        }

        /// <summary>
        /// Reports "in use" whenever an exclusive read open fails, so a missing file or a denied
        /// permission also returns true.
        /// </summary>
        public bool IsFileInUse(string fileName)
        {
            bool inUse = true;

            FileStream fs = null;
            try
            {
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read,
                FileShare.None);

                inUse = false;
            }
            catch
            {

            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
            return inUse;//true表示正在使用,false没有使用
        }

        /// <summary>
        /// Hashes the keyed compressed form of the file, written to Cache\Temp.key under the
        /// startup folder. It shares that path with UploadResWithTokten, so the two must not run at
        /// once. It returns an empty string if the source is missing, compression fails or anything
        /// throws, and deletes the temp file only when key is non-empty.
        /// </summary>
        public string getFileMd5(string filePath, string key)
        {
            //MD5 缓存文件
            string filemd5 = string.Empty;
            string tempFilePath = Application.StartupPath + @"\Cache\Temp.key";
            // 判断上传文件的有效性
            if (!FileHelper.IsExistFile(filePath))
            {
                return "";
            }
            if (!Directory.Exists(Path.GetDirectoryName(tempFilePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(tempFilePath));
            }

            try
            {
                if (GZipUtility.CompressFile(filePath, tempFilePath, key))
                {
                    filemd5 = getFileMd5(tempFilePath);
                }

                if (key.Length > 0)
                {
                    FileHelper.DeleteFile(tempFilePath);
                }
            }
            catch (Exception ex)
            {
                filemd5 = string.Empty;
            }
            return filemd5;
        }

        public OssUploadFileInfo UploadResWithTokten(string endpoint, string accessKeyId, string accessKeySecret, string securityToken, string localFilename, string ossFilename, string res_bucketName, string res_demopic, string key, string localMd5)
        {
            OssUploadFileInfo fileInfo = new OssUploadFileInfo();
            string tmpFileUrl = "";
            string tempOssFilename = ossFilename;
            string originpcbfilepath = Application.StartupPath + @"\Cache\Temp.key";
            if (!Directory.Exists(Path.GetDirectoryName(originpcbfilepath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(originpcbfilepath));
            }

            OssClient client = new OssClient(endpoint, accessKeyId, accessKeySecret, securityToken);
            try
            {
               // The raw file's MD5 is what gets returned in pcbmd5, while the duplicate check and
               // the upload use the MD5 of the file actually sent.
               string originFileMd5 = getFileMd5(localFilename);
                if (key.Length > 0)
                {
                    if (!GZipUtility.CompressFile(localFilename, originpcbfilepath, key))
                    {
                        fileInfo.pcbsize = -3;
                        fileInfo.pcburl = "文件压缩失败";
                        return fileInfo;
                    }
                }
                else
                    originpcbfilepath = localFilename;
                string pcbFileMd5 = getFileMd5(originpcbfilepath);
                // localMd5 is compared with the MD5 of the file that would be sent, which is the
                // compressed temp file when key is set. Equal values return -2 without uploading.
                if (localMd5 == pcbFileMd5)
                {
                    fileInfo.pcbsize = -2;
                    fileInfo.pcburl = "文件已上传过,请勿重复上传";
                    return fileInfo;
                }
       
                ObjectMetadata UploadMetadata = new ObjectMetadata
                {
                    ContentMd5 = pcbFileMd5,
                };
                // The SDK sends ContentMd5 with the object. On success the returned URL is
                // res_demopic + "/" + object name.
                var result = client.PutObject(res_bucketName, tempOssFilename, originpcbfilepath, UploadMetadata);
                if (result.HttpStatusCode == HttpStatusCode.OK)
                {
                    tmpFileUrl = string.Format("{0}/{1}", res_demopic, tempOssFilename);
                }
                else
                {
                    fileInfo.pcbsize = -1;
                    fileInfo.pcburl = string.Format("本地文件:{0}上传文件:{1}/{2}失败！", localFilename, ossFilename, tempOssFilename);
                    return fileInfo;
                }
                fileInfo.pcbmd5 = originFileMd5;
                fileInfo.pcburl = tmpFileUrl;
                fileInfo.filekey = key;
                fileInfo.pcbsize = getFileSize(originpcbfilepath);

                if (key.Length > 0)
                {
                    int error = 0;
                    // Waits up to 20 × 100 ms = 2 seconds for the temp file to be released, then
                    // deletes it either way. Only the temp copy is deleted, never the caller's
                    // file.
                    while (IsFileInUse(originpcbfilepath) && error++ < 20)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    FileHelper.DeleteFile(originpcbfilepath);
                }
            }
            catch (Exception ex)
            {
                fileInfo.pcbsize = -1;
                fileInfo.pcburl = ex.Message;
                // With no key the upload path is the caller's own file, so it is deleted only when
                // key is set.
                if (FileHelper.IsExistFile(originpcbfilepath) && key.Length > 0)
                    FileHelper.DeleteFile(originpcbfilepath);
                return fileInfo;
            }
            return fileInfo;
        }

        /// <summary>
        /// Reads the whole file into memory and PUTs it with the given Content-MD5 and content
        /// type. It returns null on a non-success status or a caught exception. The file read is
        /// outside the try, so a missing file faults the returned task instead of yielding null.
        /// </summary>
        public async Task<OssUploadFileInfo> UploadFileWithUrl(string ContentMD5, string ContentType, string uploadUrl, string filePath)
        {
            OssUploadFileInfo fileInfo = new OssUploadFileInfo();

            byte[] filedata = File.ReadAllBytes(filePath);
            using (var client = new System.Net.Http.HttpClient())
            {
                try
                {
                    var content = new ByteArrayContent(filedata);
                    content.Headers.Add("Content-MD5", ContentMD5);
                    content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(ContentType);

                    // ConfigureAwait(false) lets the rest run without returning to the caller's UI
                    // context.
                    var result = await client.PutAsync(uploadUrl, content).ConfigureAwait(continueOnCapturedContext: false);
                    if (!result.IsSuccessStatusCode)
                    {
                        return null;
                    }

                    fileInfo.pcburl = uploadUrl;
                    fileInfo.pcbmd5 = ContentMD5;
                    fileInfo.filekey = string.Empty;
                    // Reopens the file to get its size, after the upload has finished.
                    fileInfo.pcbsize = getFileSize(filePath);


                    //将反馈输出      
                    Console.WriteLine(await result.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: false));
                }

                // //异常反馈
                catch (HttpRequestException hre)
                {
                    //不出所料，这是请求错误
                    Console.WriteLine("请求错误:" + hre.Message);
                    if (hre.InnerException != null)
                    {
                        Console.WriteLine("内部错误:" + hre.InnerException.Message);
                    }
                    return null;
                }
                catch (Exception e)
                {
                    //可能有其他错误
                    Console.WriteLine("发生错误:" + e.Message);
                    return null;
                }
            }

            return fileInfo;

        }
    }
}
