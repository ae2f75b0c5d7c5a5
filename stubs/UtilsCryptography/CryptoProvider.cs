// Stands in for the maker's UtilsCryptography library (not published): CryptoProvider encrypts
// the passwords the configurator writes into the components' .config files (the sibling
// "<key>_Crypto" entry marks them). Its format here: Base64 of a random IV followed by the
// AES-CBC ciphertext of the UTF-8 text, under the key of this stand-in.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UtilsCryptography
{
    public static class CryptoProvider
    {
        internal static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("UtilsCryptography.CryptoProvider"));

        public static string Encrypt(string plainText)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(plainText);
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
                Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
                return Convert.ToBase64String(result);
            }
        }

        internal static string Decrypt(string cipherText)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                byte[] iv = new byte[aes.BlockSize / 8];
                Buffer.BlockCopy(data, 0, iv, 0, iv.Length);
                aes.IV = iv;
                byte[] plain = aes.CreateDecryptor().TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}
