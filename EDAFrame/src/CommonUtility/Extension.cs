using Newtonsoft.Json;
using System;
using System.Security.Cryptography;
using System.Text;

namespace CommonUtility.Extension
{
    public static class Extension
    {
        public static string ToJson(this object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T ToJsonObject<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// The MD5 of the text's UTF-8 bytes, as lower-case hex.
        /// </summary>
        public static string HashToMD5Hex(this string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        /// <summary>
        /// Escapes what may not stand in an HTTP header value (non-ASCII and control characters).
        /// </summary>
        public static string HeaderEscape(this string text)
        {
            return Uri.EscapeDataString(text ?? string.Empty);
        }

        /// <summary>
        /// The number, or 0 for null or text that is not one.
        /// </summary>
        public static int ToInt32(this string text)
        {
            int.TryParse(text, out int value);
            return value;
        }
    }
}
