/*
 * Static wrapper over one VirusTotalNET client that uploads file bytes for scanning and fetches a
 * file report by id. The client is created once in the static constructor and shared by both
 * methods. Each method rethrows any failure as a plain Exception that keeps the original as its
 * inner exception.
 */
using System;
using VirusTotalNET;
using VirusTotalNET.Results;
using System.Threading.Tasks;

namespace Britevex.Diagnostic.Common
{
    public class VirusUtil
    {
        internal static VirusTotal virusTotal;
        /// <summary>
        /// Runs once, before the class is first used.
        /// </summary>
        static VirusUtil()
        {
            virusTotal = new VirusTotal("YOUR_VIRUSTOTAL_API_KEY");
        }

        public static async Task<VirusTotalNET.Results.ScanResult> ScanFileAsync(byte[] fileContent, string fileName)
        {
            try
            {
                VirusTotalNET.Results.ScanResult scanResult = await virusTotal.ScanFileAsync(fileContent, fileName);
                return scanResult;
            }
            catch (Exception ex)
            {
                throw new Exception("Exepcion al escanear por virus", ex);
            }
        }

        public static async Task<VirusTotalNET.Results.FileReport> GetFileReportAsync(string scanId)
        {
            try
            {
                VirusTotalNET.Results.FileReport fileScanResult = await virusTotal.GetFileReportAsync(scanId);
                return fileScanResult;
            }
            catch (Exception ex)
            {
                throw new Exception("Exepcion al obtener reporte de virus", ex);
            }
        }
    }
}
