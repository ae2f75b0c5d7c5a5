using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;

namespace Britevex.Diagnostic.Common.FileSystem
{
    public static class FileExtensions
    {
        /// <summary>
        /// MD5 of the file's bytes in Base64, the form a blob's ContentMD5 (BlobStorageUtil.GetMD5FileHash) has.
        /// </summary>
        public static string GetMD5FileHash(this string filePath)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(filePath))
            {
                return Convert.ToBase64String(md5.ComputeHash(stream));
            }
        }

        /// <summary>
        /// Extracts the zip file into destination; files already there are overwritten.
        /// </summary>
        public static void ExtractToDirectory(this string zipFilePath, string destination)
        {
            ZipFile.ExtractToDirectory(zipFilePath, destination, true);
        }
    }
}
