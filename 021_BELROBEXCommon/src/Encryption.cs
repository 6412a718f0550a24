using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BELROBEX.Common
{
    /// <summary>
    /// Reversible encryption of stored passwords (database, SNMP and user passwords): AES with a key
    /// derived from a fixed pass phrase, written as base64. Null and empty texts pass unchanged.
    /// </summary>
    public static class Encryption
    {
        private const string PassPhrase = "BELROBEX.Common.Encryption";
        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("BELROBEX-Salt");

        public static string GetEncryptedPassword(this string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return password;
            }
            using (Aes aes = CreateAes())
            using (MemoryStream stream = new MemoryStream())
            {
                using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] plain = Encoding.UTF8.GetBytes(password);
                    crypto.Write(plain, 0, plain.Length);
                }
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Throws FormatException or CryptographicException when the text was not made by
        /// GetEncryptedPassword.
        /// </summary>
        public static string GetDecryptedPassword(string encryptedPassword)
        {
            if (string.IsNullOrEmpty(encryptedPassword))
            {
                return encryptedPassword;
            }
            byte[] cipher = Convert.FromBase64String(encryptedPassword);
            using (Aes aes = CreateAes())
            using (MemoryStream stream = new MemoryStream())
            {
                using (CryptoStream crypto = new CryptoStream(stream, aes.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    crypto.Write(cipher, 0, cipher.Length);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(PassPhrase, Salt, 1000))
            {
                aes.Key = derive.GetBytes(32);
                aes.IV = derive.GetBytes(16);
            }
            return aes;
        }
    }
}
