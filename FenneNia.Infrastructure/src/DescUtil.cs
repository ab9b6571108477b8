/*
 * Encrypts and decrypts locally stored passwords with DES in CBC mode and PKCS7 padding, keeping
 * Base64 text as the stored form. GenerateKey turns the machine name and Windows user name into a
 * key text. CreateDes hashes whatever key text it gets with MD5 and splits the 16 bytes into an
 * 8-byte key and an 8-byte IV. As a result, the same key text and plain text always give the same
 * cipher text, and only the same key text can decrypt it.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace FenneNia.Infrastructure
{
    /// <summary>
    /// DES 加解密（本地保存的密码）
    /// </summary>
    public static class DescUtil
    {
        /// <summary>
        /// 本机的密钥：由机器名和登录用户名得出，每次调用结果相同，只在本机本用户下能解开。
        /// </summary>
        public static string GenerateKey()
        {
            using (var md5 = MD5.Create())
            {
                // The "|" separator keeps machine "AB" with user "C" apart from machine "A" with
                // user "BC".
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Environment.UserName));
                return Convert.ToBase64String(hash);
            }
        }

        /// <summary>
        /// 加密，返回 Base64 密文；空文本返回空串。
        /// </summary>
        public static string Encrypt(string plain, string key)
        {
            if (string.IsNullOrEmpty(plain))
            {
                return string.Empty;
            }

            using (var des = CreateDes(key))
            using (ICryptoTransform encryptor = des.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(plain);
                // The UTF-8 bytes are padded up to a multiple of 8, so a 5-byte password gives 8
                // cipher bytes, which is 12 Base64 characters.
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// 解密 Encrypt 的结果；空文本返回空串。密钥不对时抛出 CryptographicException。
        /// </summary>
        public static string Decrypt(string cipher, string key)
        {
            if (string.IsNullOrEmpty(cipher))
            {
                return string.Empty;
            }

            using (var des = CreateDes(key))
            using (ICryptoTransform decryptor = des.CreateDecryptor())
            {
                byte[] data = Convert.FromBase64String(cipher);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        // 由密钥文本得出 8 字节的 Key 和 8 字节的 IV
        private static DES CreateDes(string key)
        {
            byte[] hash;
            using (var md5 = MD5.Create())
            {
                hash = md5.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
            }

            var des = DES.Create();
            des.Mode = CipherMode.CBC;
            des.Padding = PaddingMode.PKCS7;
            byte[] k = new byte[8];
            byte[] iv = new byte[8];
            // Bytes 0–7 of the hash become the key and bytes 8–15 the IV, so the IV is fixed for a
            // given key text.
            Array.Copy(hash, 0, k, 0, 8);
            Array.Copy(hash, 8, iv, 0, 8);
            des.Key = k;
            des.IV = iv;
            return des;
        }
    }
}
