using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MidaTix
{
    /// <summary>
    /// Encrypts values that go into links (the download code id of the registration mail), so
    /// that a reader of the link cannot see or change them. AES-256 with a key derived from the
    /// ENCRYPTION_KEY setting; the random IV goes first; the result is Base64, escaped for a URL.
    /// </summary>
    internal static class Security
    {
        private static readonly byte[] m_Salt = Encoding.ASCII.GetBytes("MidaTix.Security");

        public static string GetEncryptedText(string p_Text)
        {
            string l_Key = ConfigurationManager.AppSettings["ENCRYPTION_KEY"];
            if (string.IsNullOrEmpty(l_Key))
                throw new ConfigurationErrorsException("The ENCRYPTION_KEY setting is missing.");
            using (Rfc2898DeriveBytes l_Derive = new Rfc2898DeriveBytes(l_Key, m_Salt, 10000))
            using (Aes l_Aes = Aes.Create())
            using (MemoryStream l_Out = new MemoryStream())
            {
                l_Aes.Key = l_Derive.GetBytes(32);
                l_Aes.GenerateIV();
                l_Out.Write(l_Aes.IV, 0, l_Aes.IV.Length);
                using (CryptoStream l_Crypto = new CryptoStream(l_Out, l_Aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] l_Plain = Encoding.UTF8.GetBytes(p_Text);
                    l_Crypto.Write(l_Plain, 0, l_Plain.Length);
                }
                return Uri.EscapeDataString(Convert.ToBase64String(l_Out.ToArray()));
            }
        }
    }
}
