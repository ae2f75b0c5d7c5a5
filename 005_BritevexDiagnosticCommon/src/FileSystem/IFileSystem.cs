using System.Collections.Generic;

namespace Britevex.Diagnostic.Common.FileSystem
{
    /// <summary>
    /// CopyPolicy
    /// </summary>
    public enum OverwritePolicies
    {
        /// <summary>
        /// Always is zero and therefore the default value of this enum.
        /// </summary>
        Always,
        Never,
        /// <summary>
        /// The two created-time members compare source and destination creation times when deciding
        /// whether CopyTo overwrites.
        /// </summary>
        NewerCreatedTime,
        OlderCreatedTime
    }

    /// <summary>
    /// File system interface.
    /// </summary>
    public interface IFileSystem
    {
        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        /// <param name="fileName">Path location to delete</param>
        void DeleteFile(string fileName);

        /// <summary>
        /// Deletes the specified file list.
        /// </summary>
        /// <param name="fileName">List of file names to delete</param>
        void DeleteFile(List<string> fileName);

        /// <summary>
        /// Creates the file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="content">The content.</param>
        void CreateFile(string fileName, byte[] content);

        /// <summary>
        /// Creates a text file with the content specified
        /// </summary>
        /// <param name="filePath">File path to create the file</param>
        /// <param name="file">String content</param>
        void CreateTextFile(string filePath, string file);

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="destination">The destination.</param>
        /// <param name="op">The op.</param>
        void CopyTo(string source, string destination, OverwritePolicies op);

        /// <summary>
        /// Reads the file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        byte[] ReadFile(string fileName);

        /// <summary>
        /// Takes the content of a file and returns it into a string
        /// </summary>
        /// <param name="filePath">File path</param>
        string ReadFileAllText(string filePath);

        /// <summary>
        /// Gets properties file
        /// </summary>
        /// <param name="fileName">File Path</param>
        GetFilePropertiesResult ReadProperty(string fileName);

        /// <summary>
        /// Verify if a file exists
        /// </summary>
        /// <param name="fileName">File path location</param>
        bool FileExists(string fileName);
    }
}
