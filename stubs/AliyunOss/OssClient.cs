// Stand-in: the calls the code makes to the Aliyun OSS SDK (not served by the registry). An
// object is stored with an HTTP PUT of its bytes to <endpoint>/<bucket>/<key>, with its
// Content-MD5, as the cloud stand-in takes it.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;

namespace Aliyun.OSS
{
    public class ObjectMetadata
    {
        public string ContentMd5 { get; set; }
    }

    public class PutObjectResult
    {
        public HttpStatusCode HttpStatusCode { get; internal set; }
    }

    public class OssClient
    {
        private readonly string endpoint;
        private readonly string securityToken;

        /// <summary>
        /// accessKeyId and accessKeySecret are ignored here, so no request is signed; the Aliyun
        /// SDK signs each request with them.
        /// </summary>
        public OssClient(string endpoint, string accessKeyId, string accessKeySecret, string securityToken)
        {
            this.endpoint = endpoint.Contains("://") ? endpoint : "http://" + endpoint;
            this.securityToken = securityToken;
        }

        public PutObjectResult PutObject(string bucketName, string key, string fileToUpload, ObjectMetadata metadata)
        {
            var request = (HttpWebRequest)WebRequest.Create(endpoint.TrimEnd('/') + "/" + bucketName + "/" + key);
            request.Method = "PUT";
            request.Headers.Add("x-oss-security-token", securityToken ?? string.Empty);
            if (metadata != null && metadata.ContentMd5 != null)
            {
                request.Headers.Add("Content-MD5", metadata.ContentMd5);
            }
            byte[] data = File.ReadAllBytes(fileToUpload);
            request.ContentLength = data.Length;
            using (Stream body = request.GetRequestStream())
            {
                body.Write(data, 0, data.Length);
            }
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    return new PutObjectResult { HttpStatusCode = response.StatusCode };
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse failed)
            {
                using (failed)
                {
                    return new PutObjectResult { HttpStatusCode = failed.StatusCode };
                }
            }
        }
    }
}

namespace Aliyun.OSS.Common
{
}

namespace Aliyun.OSS.Model
{
}

namespace Aliyun.OSS.Util
{
    public static class OssUtils
    {
        /// <summary>
        /// The Base64 MD5 of the stream's first partSize bytes (the Content-MD5 header form).
        /// </summary>
        public static string ComputeContentMd5(Stream input, long partSize)
        {
            byte[] data = new byte[partSize];
            int read = 0;
            while (read < partSize)
            {
                int n = input.Read(data, read, (int)(partSize - read));
                if (n == 0)
                {
                    break;
                }
                read += n;
            }
            using (MD5 md5 = MD5.Create())
            {
                return Convert.ToBase64String(md5.ComputeHash(data, 0, read));
            }
        }
    }
}
