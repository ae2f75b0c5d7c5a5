/*
 * Exercises BlobStorageUtil and Downloader against the emulator that AzuriteFixture supplies. Each
 * test works in a container named with a fresh GUID in lowercase hex, so tests and repeated runs
 * never see each other's blobs. The assertions pin the expected behaviour: upload, download, MD5,
 * details, URL listing and delete; staged blocks that only become a blob once committed; and a
 * ranged download written to one file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Britevex.Diagnostic.Common.Tests
{
    public class BlobStorageTests : IClassFixture<AzuriteFixture>
    {
        /// <summary>
        /// devstoreaccount1 is the development account of the Azure storage emulators, so a blob
        /// URL is host, account, container and blob name.
        /// </summary>
        private const string BlobUrl = "http://127.0.0.1:10000/devstoreaccount1/";

        [Fact]
        public async Task UploadDownloadListHashAndDelete()
        {
            string container = "pruebas" + Guid.NewGuid().ToString("N");
            byte[] data = Encoding.UTF8.GetBytes("carta técnica");
            var storage = new BlobStorageUtil(container);

            storage.Upload("carta.txt", data);
            Assert.Equal(data, storage.Download("carta.txt"));
            // The expected hash is Base64 of the raw 16-byte MD5, the form the blob service keeps
            // as Content-MD5, not a hex string.
            Assert.Equal(Convert.ToBase64String(MD5.HashData(data)), await storage.GetMD5FileHash("carta.txt"));
            var detail = await storage.GetFileDetailAsync("carta.txt");
            Assert.Equal(data.Length, detail.Length);
            // The extension is expected without its leading dot.
            Assert.Equal("txt", detail.FileExtention);
            Assert.Contains(container, await storage.GetAllContainersAsync());
            // With the argument true, the listing is expected to give full URLs built as BlobUrl +
            // container + "/" + blob name.
            Assert.Equal(new List<string> { BlobUrl + container + "/carta.txt" }, await storage.GetAllURLFromContainerAsync(true));

            string local = Path.GetTempFileName();
            storage.DownloadUWithURL(BlobUrl + container + "/carta.txt", local);
            Assert.Equal(data, File.ReadAllBytes(local));

            storage.Delete("carta.txt");
            Assert.Empty(await storage.GetAllURLFromContainerAsync(true));
            // After the delete, the details call is expected to give null rather than throw.
            Assert.Null(await storage.GetFileDetailAsync("carta.txt"));
        }

        [Fact]
        public async Task BlocksMakeTheBlobOnlyOnceCommitted()
        {
            string container = "bloques" + Guid.NewGuid().ToString("N");
            var storage = new BlobStorageUtil(container);
            byte[] first = Encoding.ASCII.GetBytes("parte1-"), second = Encoding.ASCII.GetBytes("parte2");
            // Block ids must be Base64, and all ids of one blob must have the same length; both
            // come from four-byte inputs, so they match.
            string id1 = Convert.ToBase64String(Encoding.ASCII.GetBytes("b001")), id2 = Convert.ToBase64String(Encoding.ASCII.GetBytes("b002"));

            storage.CreateUncommitedBlock("grande.bin", id1, first);
            storage.CreateUncommitedBlock("grande.bin", id2, second);
            // Staged but uncommitted blocks make no visible blob yet, so the hash lookup is
            // expected to give null.
            Assert.Null(await storage.GetMD5FileHash("grande.bin"));

            byte[] whole = Encoding.ASCII.GetBytes("parte1-parte2");
            string md5 = Convert.ToBase64String(MD5.HashData(whole));
            // The order of the list fixes the byte order of the blob: id1 then id2 gives
            // "parte1-parte2" (13 bytes), and the MD5 passed is the hash of that joined content.
            storage.CommitBlockList("grande.bin", new List<string> { id1, id2 }, md5);
            Assert.Equal(whole, storage.Download("grande.bin"));
            Assert.Equal(md5, await storage.GetMD5FileHash("grande.bin"));
        }

        [Fact]
        public void DownloaderWritesTheRangesItGot()
        {
            string container = "descargas" + Guid.NewGuid().ToString("N");
            byte[] data = Encoding.ASCII.GetBytes(new string('x', 5000));
            new BlobStorageUtil(container).Upload("paquete.zip", data);
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            string destination = Path.Combine(folder, "paquete.zip");

            // Asks for 2 parallel parts. For this 5000-byte blob the result is expected to report
            // just 1, and the file is expected to land in the folder under the blob's name.
            DownloadResult result = Downloader.Download(BlobUrl + container + "/paquete.zip", folder, 2);

            Assert.Equal(destination, result.FilePath);
            Assert.Equal(1, result.ParallelDownloads);
            Assert.Equal(data, File.ReadAllBytes(destination));
        }
    }
}
