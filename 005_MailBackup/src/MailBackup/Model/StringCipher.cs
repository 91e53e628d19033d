/*
 * Encrypts a string into Base64 text and turns that text back into the string. Both directions
 * derive a 32-byte Rijndael key from a pass phrase and use CBC mode with a fixed IV. Decrypt
 * recovers the string only when it gets the same pass phrase that Encrypt used, because both
 * derive the key the same way with no salt.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace MailBackup.Model
{
    /// <summary>
    /// Licence Enc Dec
    /// </summary>
    public static class StringCipher
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Encrypt(string plainText, string passPhrase)
        {
            // Salt and IV
            byte[] initVectorBytes = Encoding.UTF8.GetBytes("IV_PLACEHOLDER16");
            // Plain text
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            // With no salt, the same pass phrase always yields the same key, so Decrypt can
            // rebuild the key without any stored extra data.
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, null);
            byte[] keyBytes = password.GetBytes(32);
            RijndaelManaged symmetricKey = new RijndaelManaged();
            symmetricKey.Mode = CipherMode.CBC;
            ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
            // FlushFinalBlock writes the last padded block; reading the array before this call
            // would leave that block out.
            cryptoStream.FlushFinalBlock();
            byte[] cipherTextBytes = memoryStream.ToArray();
            memoryStream.Close();
            cryptoStream.Close();
            return Convert.ToBase64String(cipherTextBytes);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Decrypt(string cipherText, string passPhrase)
        {
            // Salt and IV
            byte[] initVectorBytes = Encoding.ASCII.GetBytes("IV_PLACEHOLDER16");
            // Cipher text
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, null);
            byte[] keyBytes = password.GetBytes(32);
            RijndaelManaged symmetricKey = new RijndaelManaged();
            symmetricKey.Mode = CipherMode.CBC;
            ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(cipherTextBytes);
            CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
            // The cipher length is enough for the buffer, because padding makes the cipher at
            // least as long as the plain text.
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];
            int plainTextByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
            memoryStream.Close();
            cryptoStream.Close();
            // Only the bytes actually read are decoded, so the unused tail of the buffer is
            // dropped.
            return Encoding.UTF8.GetString(plainTextBytes, 0, plainTextByteCount);
        }
    }
}
