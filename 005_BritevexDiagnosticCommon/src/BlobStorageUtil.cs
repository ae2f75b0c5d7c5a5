/*
 * Wraps one Azure blob container for uploading, staging, deleting, listing and describing blobs,
 * while downloads go through plain HTTP against a configured base URL. The static constructor
 * reads the connection string and base URL from ConfigUtil once per process. The containerID
 * constructor then gets the container reference, refuses a container whose Active metadata is "0"
 * or creates a missing one, and opens its blobs to anonymous read. Blobs written by Upload carry
 * Active = "1". Write and delete failures are rethrown as a plain Exception whose message starts
 * with a numeric code, while the listing and property methods return an empty value or null
 * instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Web;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Britevex.Diagnostic.Common.FileSystem;

namespace Britevex.Diagnostic.Common
{
    public class BlobStorageUtil : IBlobStorage
    {
        private static string BlobStorageConnectionString;
        /// <summary>
        /// Holds the same setting as BlobStorageConnectionString; the constructor and
        /// GetAllContainersAsync parse this one, GetAccountSASToken the other.
        /// </summary>
        private static string documentsConnection { get; set; }

        /// <summary>
        /// Base address that blob URLs are built on by appending the container and the encoded file
        /// name, so it is expected to end with a slash.
        /// </summary>
        private static string urlDocuments { get; set; }

        private CloudBlobContainer Container;
        /// <summary>
        /// Metadata key marking a container or blob as active ("1") or retired ("0");
        /// ContainerValidToUse refuses a container marked "0".
        /// </summary>
        private const string ACTIVE = "Active";
        private const string ACTIVE_VALUE = "1";
        private const string INACTIVE_VALUE = "0";
        private const string MSG_ERROR_DELETEFILE = "El archivo solicitado no se encuentra o ha sido eliminado. Archivo :";
        private const string MSG_ERROR_DELETEFILES = "Uno o varios archivos que intenta eliminar no existen.";
        private const string MSG_ERROR_DELETECONTAINER = "El contenedor solicitado no se encuentra o ha sido eliminado.";
        private const string MSG_ERROR_CREATECONTAINER = "Error al crear el contenedor, el contenedor ya existe.";
        /// <summary>
        /// These codes are put in front of exception messages in the form "code - details".
        /// </summary>
        private const int ERROR_CODE_UPLOAD_FILE = 501;
        private const int ERROR_CODE_DOWLOAD_FILE = 502;
        private const int ERROR_CODE_DELETE_FILE = 503;
        private const int ERROR_CODE_DELETE_ALLFILES = 504;
        private const int ERROR_CODE_DELETE_CONTAINER = 505;
        private const int ERROR_CODE_ACTIVE_CONTAINER_DELETE = 506;
        private const int ERROR_CODE_GET_CONTAINER_METADATA = 507;
        private const int ERROR_CODE_CONTAINER_DELETE = 508;
        private const int ERROR_CODE_CONTAINER_VALID_TO_USE = 509;

        static BlobStorageUtil()
        {
            // A failure while reading the connection string is swallowed, leaving both fields null
            // so the containerID constructor fails later when parsing. The UrlAzureBlobs lookup is
            // outside the try, so a missing key there makes type initialization fail.
            try
            {
                documentsConnection = ConfigUtil.Get("BlobStorageConnectionString");
                BlobStorageConnectionString = ConfigUtil.Get("BlobStorageConnectionString");

            }
            catch
            {
            }

            urlDocuments = ConfigUtil.Get("UrlAzureBlobs");
        }

        /// <summary>
        /// Leaves Container unset, so only members that don't touch Container (the URL downloads
        /// and GetAllContainersAsync) work on such an instance.
        /// </summary>
        public BlobStorageUtil()
        {

        }

        public BlobStorageUtil(string containerID)
        {
            try
            {
                var client = CloudStorageAccount
                            .Parse(documentsConnection)
                            .CreateCloudBlobClient();

                // Azure requires lowercase container names, so the ID is lowered first. The two
                // calls after it must keep this order, because permissions can only be set on a
                // container that exists.
                Container = client.GetContainerReference(containerID.ToLower());
                ContainerValidToUse();
                SetPublicContainerPermissions();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Sets the access level to Blob, so anyone can read a blob by its URL without a token but
        /// cannot list the container; Download depends on this because it fetches through the plain
        /// URL.
        /// </summary>
        private void SetPublicContainerPermissions()
        {
            //Permisos publicos
            var permissions = Container.GetPermissionsAsync().Result;
            permissions.PublicAccess = BlobContainerPublicAccessType.Blob;
            Container.SetPermissionsAsync(permissions).Wait();
        }

        /// <summary>
        /// Valida que el contenedor sea valido para usar.
        /// </summary>
        private void ContainerValidToUse()
        {
            try
            {
                // Metadata is only filled after FetchAttributesAsync, so the Active check must
                // follow it. An existing container with Active = "0" is refused with 508, and a
                // container without the key counts as usable.
                if (Container.ExistsAsync().Result)
                {
                    Container.FetchAttributesAsync().Wait();
                    if (Container.Metadata.ContainsKey(ACTIVE) && Container.Metadata[ACTIVE].Equals(INACTIVE_VALUE))
                        throw new Exception(ERROR_CODE_CONTAINER_DELETE + " - " + MSG_ERROR_DELETECONTAINER);
                }
                else
                {
                    Container.CreateIfNotExistsAsync().Wait();
                }
            }
            catch (Exception ex)
            {
                // Every failure, the 508 refusal included, is wrapped again, so the message reads
                // like "509 - System.Exception: 508 - ...".
                throw new Exception(ERROR_CODE_CONTAINER_VALID_TO_USE + " - " + ex.ToString(), ex);
            }
        }

        /// <summary>
        /// Returns the base64 of the 16-byte MD5 digest, the form the blob service expects as
        /// Content-MD5 so it can check a staged block on arrival.
        /// </summary>
        private string GetMD5HashFromStream(byte[] data)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            return Convert.ToBase64String(md5.ComputeHash(data), 0, 16);
        }

        /// <summary>
        /// Builds an account-level SAS from the shared-key credentials in the connection string:
        /// read-only, object level, blob and file services, HTTPS only, and valid for 5000 ms, so a
        /// URL carrying it must be used within about five seconds.
        /// </summary>
        private string GetAccountSASToken()
        {
            // To create the account SAS, you need to use Shared Key credentials.
            CloudStorageAccount storageAccount = CloudStorageAccount.Parse(BlobStorageConnectionString);

            // Create a new access policy for the account.
            SharedAccessAccountPolicy policy = new SharedAccessAccountPolicy()
            {
                Permissions = SharedAccessAccountPermissions.Read,
                Services = SharedAccessAccountServices.Blob | SharedAccessAccountServices.File,
                ResourceTypes = SharedAccessAccountResourceTypes.Object,
                SharedAccessExpiryTime = DateTime.UtcNow.AddMilliseconds(5000),
                Protocols = SharedAccessProtocol.HttpsOnly
            };

            // Return the SAS token.
            return storageAccount.GetSharedAccessSignature(policy);
        }

        /// <summary>
        /// Guarda un archivo en el contenedor.
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="FileData"></param>
        public void Upload(string FileName, byte[] FileData)
        {
            try
            {
                var cloudBlockBlob = Container.GetBlockBlobReference(FileName);
                // Metadata is set on the reference before the upload so that it is sent with the
                // blob.
                cloudBlockBlob.Metadata.Add(ACTIVE, ACTIVE_VALUE);
                MemoryStream ms = new MemoryStream(FileData);
                cloudBlockBlob.UploadFromStreamAsync(ms).Wait();
                ms.Close();
            }
            catch (Exception ex)
            {
                // Any failure surfaces as an Exception whose message starts with "501 - " and
                // keeps the original as InnerException.
                throw new Exception(ERROR_CODE_UPLOAD_FILE.ToString() + " - " + ex.ToString(), ex);
            }
        }

        /// <summary>
        /// Stages one block without making it part of the blob; it stays invisible until
        /// CommitBlockList names its blockId. The block's MD5 is sent so the service rejects a
        /// block corrupted in transit. Azure requires block IDs to be base64 strings of equal
        /// length within one blob.
        /// </summary>
        public void CreateUncommitedBlock(string fileName,string blockId,byte[] fileContent )
        {
            try
            {
                var cloudBlockBlob = Container.GetBlockBlobReference(fileName);
                var contentMD5 = GetMD5HashFromStream(fileContent);
                cloudBlockBlob.PutBlockAsync(blockId, new MemoryStream(fileContent), contentMD5).Wait();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Commits the staged blocks, in list order, as the blob's content; md5Hash is stored as
        /// the blob's Content-MD5 property and is what GetMD5FileHash later returns.
        /// </summary>
        public void CommitBlockList(string FileName, List<string> list,string md5Hash)
        {
            try
            {
                var cloudBlockBlob = Container.GetBlockBlobReference(FileName);
                cloudBlockBlob.Properties.ContentMD5 = md5Hash;
                cloudBlockBlob.PutBlockListAsync(list).Wait();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Guarda un archivo en el contenedor.
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="FileData"></param>
        public async Task UploadAsync(string FileName, byte[] FileData)
        {
            // Same steps and 501 wrapping as Upload, but awaited instead of blocking on Wait.
            try
            {
                var cloudBlockBlob = Container.GetBlockBlobReference(FileName);
                cloudBlockBlob.Metadata.Add(ACTIVE, ACTIVE_VALUE);
                MemoryStream ms = new MemoryStream(FileData);
                await cloudBlockBlob.UploadFromStreamAsync(ms);
                ms.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(ERROR_CODE_UPLOAD_FILE.ToString() + " - " + ex.ToString(), ex);
            }
        }

        /// <summary>
        /// Elimina un archivo del contenedor.
        /// </summary>
        /// <param name="FileName"></param>
        public void Delete(string FileName)
        {
            try
            {
                var cloudBlockBlob = Container.GetBlockBlobReference(FileName);
                cloudBlockBlob.Metadata.Add(ACTIVE, ACTIVE_VALUE);
                // A missing blob makes the delete fail, and that failure is reported with the 503
                // prefix.
                cloudBlockBlob.DeleteAsync().Wait();
            }
            catch (Exception ex)
            {
                throw new Exception(ERROR_CODE_DELETE_FILE.ToString() + " - " + ex.ToString(), ex);
            }
        }

        /// <summary>
        /// Descarga un archivo del contenedor.
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public byte[] Download(string FileName)
        {
            // Reads through the public blob URL rather than the SDK, so it works only while the
            // container allows anonymous blob reads.
            return DownloadUWithURLByFileName(FileName, Container.Name);
        }

        public void DownloadUWithURL(string url, string destinationFile)
        {
            // DownloadFile blocks until the whole response body is written to destinationFile.
            WebClient myWebClient = new WebClient();
            myWebClient.DownloadFile(url, destinationFile);
        }

        public byte[] DownloadUWithURLByFileName(string fileName, string containerID)
        {
            // With base URL B, container "docs" and file "report.pdf" this gives B +
            // "docs/report.pdf"; only the file name is URL-encoded, the container is not.
            var url = urlDocuments + containerID + "/" + HttpUtility.UrlEncode(fileName);
            var destinationFile = Path.GetTempFileName();
            // The body goes through a temporary file, which finally deletes whether the download
            // and read succeed or not.
            try
            {
                DownloadUWithURL(url, destinationFile);
                return File.ReadAllBytes(destinationFile);
            }
            finally
            {
                File.Delete(destinationFile);
            }
        }

        public void DownloadUWithURLByFileName(string fileName, string containerID,string destinationPath)
        {
            var url = urlDocuments + containerID + "/" + HttpUtility.UrlEncode(fileName);
            // Saves under destinationPath with the blob's own name and keeps the file; nothing is
            // returned.
            var destinationFile = Path.Combine(destinationPath, fileName);
            DownloadUWithURL(url, destinationFile);
        }

        public async Task<string> GetAllURLTokenFromContainerAsync(string fileName)
        {
            var uriList = new List<string>();
            try
            {
                // Reads one listing segment with no continuation token, picks the first blob whose
                // name equals fileName and appends a fresh SAS token to its primary URI.
                // Uri.Segments for "/docs/report.pdf" are "/", "docs/" and "report.pdf", so index
                // 2 is the blob name. No match makes First throw, and that failure, like any
                // other, returns an empty string.
                return (await Container.ListBlobsSegmentedAsync(
                    String.Empty,
                    false,
                    BlobListingDetails.None,
                    Int32.MaxValue,
                    null,
                    null,
                    null))
                    .Results.Where(x => x.Uri.Segments[2] == fileName).First().StorageUri.PrimaryUri + GetAccountSASToken();
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        public async Task<List<string>> GetAllURLFromContainerAsync(bool fullPath = false)
        {
            var uriList = new List<string>();
            try
            {
                // With fullPath true each entry is the blob's absolute URI; otherwise it is the
                // name taken from Uri.Segments[2]. Only the first listing segment is read, and a
                // failure is swallowed, returning the empty list.
                if (fullPath)
                {
                    uriList = (await Container.ListBlobsSegmentedAsync(
                    String.Empty,
                    false,
                    BlobListingDetails.None,
                    Int32.MaxValue,
                    null,
                    null,
                    null))
                    .Results
                    .Select(blob => blob.Uri.AbsoluteUri).ToList();
                }
                else
                {
                    //Tods los blobs del contenedor
                    var segment = await Container.ListBlobsSegmentedAsync(
                    String.Empty,
                    false,
                    BlobListingDetails.None,
                    Int32.MaxValue,
                    null,
                    null,
                    null);

                    var uri = segment
                    .Results
                    .Select(blob => blob.Uri).ToList();

                    uriList = segment
                    .Results
                    .Select(blob => blob.Uri.Segments[2]).ToList();
                }
            }
            catch (Exception ex)
            {
            }
            return uriList;
        }

        public async Task<List<string>> GetAllContainersAsync()
        {
            var containerList = new List<string>();
            try
            {
                // Uses a new client from documentsConnection, independent of Container, and reads
                // only the first segment of container names; a failure gives an empty list.
                var client = CloudStorageAccount
                            .Parse(documentsConnection)
                            .CreateCloudBlobClient();
                var containerResultSegment = await client.ListContainersSegmentedAsync(null);

                containerList = containerResultSegment.Results.Select(data => data.Name).ToList();
            }
            catch (Exception ex)
            {
            }

            return containerList;
        }

        /// <summary>
        /// Gives the MD5 as 32 lowercase hex characters, not the base64 form used for Content-MD5.
        /// </summary>
        private static string CalculateMD5(byte[] file)
        {
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(file)).Replace("-", "").ToLowerInvariant();
            }
        }

        public async Task<string> GetMD5FileHash(string fileName)
        {
            try
            {
                var cloudBlockBlob = Container.GetBlockBlobReference(fileName);
                // Properties are filled only after fetching attributes. ContentMD5 is null when
                // the blob has none stored, and any failure, such as a missing blob, also returns
                // null.
                cloudBlockBlob.FetchAttributesAsync().Wait();
                return cloudBlockBlob.Properties.ContentMD5;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async Task<GetFilePropertiesResult> GetFileDetailAsync(string fileName)
        {
            try
            {
                var cloudBlockBlob = Container.GetBlockBlobReference(fileName);
                await cloudBlockBlob.FetchAttributesAsync();

                // CreationTime is filled from the blob's last-modified time. The extension loses
                // its dot, so "a.pdf" gives "pdf" and a name without an extension gives an empty
                // string. Any failure returns null.
                return new GetFilePropertiesResult()
                {
                    CreationTime = cloudBlockBlob.Properties.LastModified.Value.DateTime,
                    Name = cloudBlockBlob.Name,
                    Length = cloudBlockBlob.Properties.Length,
                    FileExtention = Path.GetExtension(cloudBlockBlob.Name).TrimStart('.')
                };
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
