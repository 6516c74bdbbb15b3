/*
 * Encrypts and decrypts UTF-8 text with AES. A 16-byte value derived from the key string serves as
 * both key and IV, so decryption needs the same key string that was used to encrypt.
 */
using System.Security.Cryptography;
using System.Text;

namespace NORNEZA.Infrastructure.Core.Utils
{
    /// <summary>
    /// AES 加解密（CBC，PKCS7，密钥与向量取自 key 的 UTF-8 字节），密文为 Base64
    /// </summary>
    public static class EncryptHelper
    {
        private static Aes Create(string key)
        {
            // Key bytes are truncated or zero-padded to 16. For example, a 20-byte key keeps its
            // first 16 bytes, and a 10-byte key gets 6 trailing zeros. A null key throws.
            var bytes = new byte[16];
            Array.Copy(Encoding.UTF8.GetBytes(key), bytes, Math.Min(16, Encoding.UTF8.GetByteCount(key)));
            var aes = Aes.Create();
            aes.Key = bytes;
            aes.IV = bytes;
            return aes;
        }

        public static string AesEncrypt(string text, string key)
        {
            using (var aes = Create(key))
            {
                // A null text is encrypted as empty, so decrypting it returns an empty string, not
                // null.
                var data = Encoding.UTF8.GetBytes(text ?? string.Empty);
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string AesDecrypt(string cipher, string key)
        {
            using (var aes = Create(key))
            {
                // Invalid Base64 throws here, and nothing in this method catches it.
                var data = Convert.FromBase64String(cipher);
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}
