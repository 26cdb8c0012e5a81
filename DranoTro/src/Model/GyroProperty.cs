using System.IO.Compression;
using Newtonsoft.Json;

namespace DranoTro.Model
{
    /// <summary>
    /// 文件属性
    /// </summary>
    public class GyroProperty
    {
        /// <summary>
        /// 价格
        /// </summary>
        public float PinPrice = 0;
        /// <summary>
        /// 资源ID
        /// </summary>
        public string ResID = string.Empty;
        /// <summary>
        /// 上传者
        /// </summary>
        public string UploadUserID = string.Empty;
    }
}
