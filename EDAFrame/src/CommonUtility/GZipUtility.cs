/*
 * Compresses byte arrays in memory with GZipStream and chains that with AES for files.
 * CompressFile reads the whole source, gzips it, encrypts it through Crypt and writes the
 * destination. Both DecompressFile overloads run the same steps backwards: one writes the bytes to
 * a file, the other returns them as UTF-8 text. The file methods catch any exception, log it
 * through APPDebug.Log and report the failure as false or an empty string instead of throwing.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace CommonUtility
{
    /// <summary>
    /// GZip on byte arrays, and the keyed file form: the file gzipped, then AES-encrypted with a
    /// key and IV made from the key text (SHA-256 and MD5 of it), so that one file and key always
    /// give the same bytes.
    /// </summary>
    public static class GZipUtility
    {
        public static byte[] Compress(byte[] data)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(data, 0, data.Length);
                }
                // The GZipStream is disposed before ToArray because disposal writes the last
                // compressed block and the gzip footer; if the array were read earlier it would be
                // truncated.
                return output.ToArray();
            }
        }

        public static byte[] DeCompress(byte[] data)
        {
            using (var input = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                input.CopyTo(output);
                return output.ToArray();
            }
        }

        public static string DeCompressStringFromArray(byte[] data)
        {
            return Encoding.UTF8.GetString(DeCompress(data));
        }

        public static bool CompressFile(string sourcePath, string destPath, string key)
        {
            try
            {
                // Compression comes before encryption and DecompressFile undoes them in reverse
                // order; destPath is written only after both steps succeed.
                File.WriteAllBytes(destPath, Crypt(Compress(File.ReadAllBytes(sourcePath)), key, true));
                return true;
            }
            catch (Exception ex)
            {
                APPDebug.Log("CompressFile: " + ex.Message);
                return false;
            }
        }

        public static bool DecompressFile(string sourcePath, string destPath, string key)
        {
            try
            {
                File.WriteAllBytes(destPath, DeCompress(Crypt(File.ReadAllBytes(sourcePath), key, false)));
                return true;
            }
            catch (Exception ex)
            {
                APPDebug.Log("DecompressFile: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The file's text, or an empty string when it cannot be read with the key.
        /// </summary>
        public static string DecompressFile(string sourcePath, string key)
        {
            try
            {
                return Encoding.UTF8.GetString(DeCompress(Crypt(File.ReadAllBytes(sourcePath), key, false)));
            }
            catch (Exception ex)
            {
                APPDebug.Log("DecompressFile: " + ex.Message);
                return string.Empty;
            }
        }

        private static byte[] Crypt(byte[] data, string key, bool encrypt)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key ?? string.Empty);
            using (Aes aes = Aes.Create())
            using (SHA256 sha = SHA256.Create())
            using (MD5 md5 = MD5.Create())
            {
                // SHA-256 gives the 32 bytes of an AES-256 key and MD5 the 16 bytes of the
                // block-sized IV; a null key is hashed as empty text.
                aes.Key = sha.ComputeHash(keyBytes);
                aes.IV = md5.ComputeHash(keyBytes);
                using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                {
                    // Aes.Create defaults to CBC with PKCS7, so decrypting with another key
                    // usually fails on padding, and the callers' catch turns that into false or
                    // empty text.
                    return transform.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }
    }
}
