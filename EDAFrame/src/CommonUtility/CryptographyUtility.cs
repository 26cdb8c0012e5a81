/*
 * Encrypts or decrypts a whole byte array in one TransformFinalBlock call. For 3DES, Create builds
 * the cipher from encoded key and IV text; for RSA, UTF-8 text is encrypted under an imported
 * public key.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace CommonUtility
{
    /// <summary>
    /// 3DES with a text key (PKCS7 padding) and RSA with a public key given as Base64 modulus and
    /// exponent (PKCS#1 v1.5 padding).
    /// </summary>
    public static class CryptographyUtility
    {
        public static byte[] TripleDesEncrypt(string key, string iv, byte[] data, Encoding encoding, CipherMode mode = CipherMode.ECB)
        {
            using (TripleDES des = Create(key, iv, encoding, mode))
            using (ICryptoTransform transform = des.CreateEncryptor())
            {
                // PKCS7 always pads, so the output is the input rounded up to the next 8-byte
                // block: 13 bytes give 16, and 16 give 24.
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }

        public static byte[] TripleDesDecrypt(string key, string iv, byte[] data, Encoding encoding, CipherMode mode = CipherMode.ECB)
        {
            using (TripleDES des = Create(key, iv, encoding, mode))
            using (ICryptoTransform transform = des.CreateDecryptor())
            {
                // Input whose length is not a multiple of 8 throws CryptographicException, and a
                // wrong key can do the same through invalid padding.
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }

        private static TripleDES Create(string key, string iv, Encoding encoding, CipherMode mode)
        {
            TripleDES des = TripleDES.Create();
            // The encoded key must be 16 or 24 bytes, for example 24 ASCII characters under UTF-8;
            // any other length makes this setter throw.
            des.Key = encoding.GetBytes(key);
            des.Mode = mode;
            des.Padding = PaddingMode.PKCS7;
            if (iv != null)
            {
                des.IV = encoding.GetBytes(iv);
            }
            return des;
        }

        public static byte[] RsaEncryptByParameters(string plain, string modulus, string exponent)
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportParameters(new RSAParameters
                {
                    Modulus = Convert.FromBase64String(modulus),
                    Exponent = Convert.FromBase64String(exponent)
                });
                // With PKCS#1 v1.5 the input is capped at the modulus length minus 11 bytes, so a
                // 1024-bit key takes at most 117 UTF-8 bytes; more throws.
                return rsa.Encrypt(Encoding.UTF8.GetBytes(plain), false);
            }
        }
    }
}
