/*
 * Encrypts a string with AES under a fresh IV, writes the IV ahead of the ciphertext and returns
 * both as URL-safe base64. Decrypt undoes each step in reverse: it restores the base64 alphabet
 * and padding, splits off the IV and decrypts the rest. Both get their key from GetKey.
 */
using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PMSLIB
{
    /// <summary>
    /// AES encryption of short strings (query strings, ids) into URL-safe text: base64 with
    /// '+' as '-', '/' as '_' and no '=' padding. The key comes from appSettings "EncryptionKey",
    /// else a fixed key.
    /// </summary>
    public static class EncryptedQueryString
    {
        private const string DefaultKey = "PMSLIB-EncryptedQueryString-Key";

        public static string Encrypt(string value)
        {
            if (value == null)
                return null;
            using (Aes aes = Aes.Create())
            {
                aes.Key = GetKey();
                // A new random IV on each call makes the same input encrypt differently each time;
                // Decrypt reads it back from the first bytes.
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    // The IV goes into the stream before any ciphertext, so the output is IV
                    // followed by ciphertext.
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] data = Encoding.UTF8.GetBytes(value);
                        cs.Write(data, 0, data.Length);
                    }
                    // ToArray runs after the CryptoStream is disposed, which writes the final
                    // padded block.
                    return Convert.ToBase64String(ms.ToArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_');
                }
            }
        }

        /// <summary>
        /// Returns null when the text is empty or not something Encrypt produced
        /// (TrackRequest passes any path segment and still serves its image).
        /// </summary>
        public static string Decrypt(string value)
        {
            if (string.IsNullOrEmpty(value))
                return null;
            try
            {
                string b64 = value.Replace('-', '+').Replace('_', '/');
                // Restores the padding that Encrypt trimmed: 22 characters give (4 - 2) % 4 = 2
                // '=' signs, and 24 characters get none.
                b64 = b64.PadRight(b64.Length + (4 - b64.Length % 4) % 4, '=');
                byte[] all = Convert.FromBase64String(b64);
                using (Aes aes = Aes.Create())
                {
                    byte[] iv = new byte[aes.BlockSize / 8];
                    // There must be at least one byte after the IV, which is 16 bytes for AES's
                    // 128-bit block.
                    if (all.Length <= iv.Length)
                        return null;
                    Array.Copy(all, iv, iv.Length);
                    aes.Key = GetKey();
                    aes.IV = iv;
                    using (ICryptoTransform dec = aes.CreateDecryptor())
                    {
                        byte[] plain = dec.TransformFinalBlock(all, iv.Length, all.Length - iv.Length);
                        return Encoding.UTF8.GetString(plain);
                    }
                }
            }
            catch (Exception)
            {
                // Bad base64 or a decryption that throws gives null instead of an exception.
                return null;
            }
        }

        private static byte[] GetKey()
        {
            string key = ConfigurationManager.AppSettings["EncryptionKey"];
            if (string.IsNullOrEmpty(key))
                key = DefaultKey;
            using (SHA256 sha = SHA256.Create())
            {
                // SHA-256 always gives 32 bytes, so any setting length yields a 256-bit AES key.
                return sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            }
        }
    }
}
