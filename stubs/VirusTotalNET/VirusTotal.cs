// Stand-in for the VirusTotalNET client library and the online VirusTotal scanning service it talks to,
// which can't be had here. It keeps the calls VirusUtil makes: a scan examines the given bytes against a
// local signature list (the EICAR anti-virus test string) and keeps the report under its SHA-256 scan id,
// which GetFileReportAsync then returns.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using VirusTotalNET.Results;

namespace VirusTotalNET
{
    public class VirusTotal
    {
        private static readonly string[] Signatures =
        {
            @"X5O!P%@AP[4\PZX54(P^)7CC)7}$EICAR-STANDARD-ANTIVIRUS-TEST-FILE!$H+H*"
        };

        private readonly ConcurrentDictionary<string, FileReport> reports = new ConcurrentDictionary<string, FileReport>();

        /// <summary>
        /// The key only identifies the caller to the online service; nothing here checks it.
        /// </summary>
        public VirusTotal(string apiKey)
        {
        }

        public Task<ScanResult> ScanFileAsync(byte[] file, string fileName)
        {
            if (file == null || file.Length == 0)
                throw new ArgumentException("El archivo está vacío", nameof(file));

            string sha256 = Convert.ToHexString(SHA256.HashData(file)).ToLowerInvariant();
            string content = Encoding.ASCII.GetString(file);
            int positives = Signatures.Count(s => content.Contains(s, StringComparison.Ordinal));

            reports[sha256] = new FileReport { ScanId = sha256, SHA256 = sha256, Positives = positives, Total = Signatures.Length };
            return Task.FromResult(new ScanResult { ScanId = sha256, SHA256 = sha256 });
        }

        public Task<FileReport> GetFileReportAsync(string resource)
        {
            if (resource == null || !reports.TryGetValue(resource.ToLowerInvariant(), out FileReport report))
                throw new Exception("No existe un reporte para " + resource);
            return Task.FromResult(report);
        }
    }
}
