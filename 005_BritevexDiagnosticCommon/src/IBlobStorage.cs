using Britevex.Diagnostic.Common.FileSystem;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Britevex.Diagnostic.Common
{
    /// <summary>
    /// Base para utilización de Azure Blob Storage
    /// </summary>
    public interface IBlobStorage
    {
        /// <summary>
        /// Uploads the specified file name.
        /// </summary>
        /// <param name="FileName">Name of the file.</param>
        /// <param name="FileData">The file data.</param>
        void Upload(string FileName, byte[] FileData);

        /// <summary>
        /// Uploads the specified file name.
        /// </summary>
        /// <param name="FileName">Name of the file.</param>
        /// <param name="FileData">The file data.</param>
        System.Threading.Tasks.Task UploadAsync(string FileName, byte[] FileData);

        /// <summary>
        /// Deletes the specified file name.
        /// </summary>
        /// <param name="FileName">Name of the file.</param>
        void Delete(string FileName);

        /// <summary>
        /// Downloads the specified file name.
        /// </summary>
        /// <param name="FileName">Name of the file.</param>
        byte[] Download(string FileName);

        /// <summary>
        /// Download by file name
        /// </summary>
        /// <param name="fileName">FileName</param>
        /// <param name="containerID">Container ID</param>
        byte[] DownloadUWithURLByFileName(string fileName, string containerID);

        /// <summary>
        /// Get md5 hash of a file
        /// </summary>
        /// <param name="fileName"></param>
        Task<string> GetMD5FileHash(string fileName);

        /// <summary>
        /// Gets all files metadata from Azure Blob Storage
        /// </summary>
        /// <param name="fullPath">fullPath. True-all path. False-no path return</param>
        Task<List<string>> GetAllURLFromContainerAsync(bool fullPath = false);

        /// <summary>
        /// Returns the file detail properties and its urls
        /// </summary>
        /// <param name="fileName"></param>
        Task<GetFilePropertiesResult> GetFileDetailAsync(string fileName);

        /// <summary>
        /// Gets all containers inside the storage account
        /// </summary>
        Task<List<string>> GetAllContainersAsync();

        /// <summary>
        /// Comiting blob list
        /// </summary>
        /// <param name="FileName">File Name</param>
        /// <param name="list">Blocks list</param>
        /// <param name="md5Hash">md5Hash</param>
        void CommitBlockList(string FileName, List<string> list, string md5Hash);

        /// <summary>
        /// Generates URL token with SaS WriteOnly permissions
        /// </summary>
        /// <param name="fileName">Filename</param>
        Task<string> GetAllURLTokenFromContainerAsync(string fileName);

        /// <summary>
        /// Creates an uncommited block
        /// </summary>
        /// <param name="fileName">fileName</param>
        /// <param name="blockId">blockId</param>
        /// <param name="fileContent">fileContent</param>
        void CreateUncommitedBlock(string fileName, string blockId, byte[] fileContent);
    }
}
