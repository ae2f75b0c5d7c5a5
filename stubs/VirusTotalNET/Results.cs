// Stand-in for the VirusTotalNET result types (see VirusTotal.cs).
namespace VirusTotalNET.Results
{
    public class ScanResult
    {
        public string ScanId { get; set; }
        public string SHA256 { get; set; }
    }

    public class FileReport
    {
        public string ScanId { get; set; }
        public string SHA256 { get; set; }
        /// <summary>Signatures found in the file.</summary>
        public int Positives { get; set; }
        /// <summary>Signatures checked.</summary>
        public int Total { get; set; }
    }
}
