using System;
using System.Collections.Generic;
using System.IO;

namespace Britevex.Diagnostic.Common.FileSystem
{
    public class FileSystemUtil : IFileSystem
    {
        /// <summary>
        /// Root of the drive that holds the operating system, e.g. "C:\".
        /// </summary>
        public static string GetMainDrive()
        {
            return Path.GetPathRoot(Environment.SystemDirectory);
        }

        public void DeleteFile(string fileName)
        {
            File.Delete(fileName);
        }

        public void DeleteFile(List<string> fileName)
        {
            fileName.ForEach(File.Delete);
        }

        /// <summary>
        /// Deletes the file when it is there. True when a file was deleted.
        /// </summary>
        public bool DeleteFileIfExists(string fileName)
        {
            if (!File.Exists(fileName))
                return false;
            File.Delete(fileName);
            return true;
        }

        public void CreateFile(string fileName, byte[] content)
        {
            File.WriteAllBytes(fileName, content);
        }

        public void CreateTextFile(string filePath, string file)
        {
            File.WriteAllText(filePath, file);
        }

        /// <summary>
        /// A missing destination is always copied. An existing one is overwritten for Always, kept
        /// for Never, and for the created-time policies overwritten when the source was created
        /// later (NewerCreatedTime) or earlier (OlderCreatedTime) than it.
        /// </summary>
        public void CopyTo(string source, string destination, OverwritePolicies op)
        {
            if (File.Exists(destination))
            {
                DateTime sourceCreated = File.GetCreationTime(source);
                DateTime destinationCreated = File.GetCreationTime(destination);
                if (op == OverwritePolicies.Never
                    || (op == OverwritePolicies.NewerCreatedTime && sourceCreated <= destinationCreated)
                    || (op == OverwritePolicies.OlderCreatedTime && sourceCreated >= destinationCreated))
                    return;
            }
            File.Copy(source, destination, true);
        }

        public byte[] ReadFile(string fileName)
        {
            return File.ReadAllBytes(fileName);
        }

        public string ReadFileAllText(string filePath)
        {
            return File.ReadAllText(filePath);
        }

        public GetFilePropertiesResult ReadProperty(string fileName)
        {
            FileInfo fileInfo = new FileInfo(fileName);
            return new GetFilePropertiesResult
            {
                Name = fileInfo.Name,
                CreationTime = fileInfo.CreationTime,
                Length = fileInfo.Length,
                FileExtention = fileInfo.Extension.TrimStart('.')
            };
        }

        public bool FileExists(string fileName)
        {
            return File.Exists(fileName);
        }
    }
}
