using Britevex.Diagnostic.Schema.Params_Results;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;

namespace Britevex.Diagnostic.Tracking
{
    /// <summary>
    /// Datos del equipo que TrackingUtil agrega a la telemetria. Copia reducida de InstallUtil,
    /// para que Tracking no dependa de Common.
    /// </summary>
    public static class InstallUtilLite
    {
        public static string GetWindowsVersion()
        {
            return RuntimeInformation.OSDescription;
        }

        /// <summary>
        /// Memoria fisica en MB.
        /// </summary>
        public static long GetInstalledMemory()
        {
            return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024);
        }

        public static Dictionary<string, string> GetProcesorInfo()
        {
            Dictionary<string, string> procesorInfo = new Dictionary<string, string>();
            procesorInfo.Add("processorCount", Environment.ProcessorCount.ToString());
            procesorInfo.Add("processorArchitecture", RuntimeInformation.ProcessArchitecture.ToString());
            return procesorInfo;
        }

        /// <summary>
        /// Antivirus registrados en el Centro de seguridad de Windows. Si no se puede consultar,
        /// la lista queda vacia.
        /// </summary>
        public static List<string> GetInstalledAntivirus()
        {
            List<string> lstAntivirus = new List<string>();
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\SecurityCenter2", "SELECT displayName FROM AntiVirusProduct"))
                {
                    foreach (ManagementBaseObject antivirus in searcher.Get())
                        lstAntivirus.Add(antivirus["displayName"]?.ToString());
                }
            }
            catch { }
            return lstAntivirus;
        }

        /// <summary>
        /// Metricas del momento (procesos y uso de memoria) y, como propiedades, los cinco procesos
        /// que mas memoria usan, en MB.
        /// </summary>
        public static RealtimeStatisticsInfoResponse getRealtimeStatisticsInfo()
        {
            RealtimeStatisticsInfoResponse response = new RealtimeStatisticsInfoResponse();
            Process[] processes = Process.GetProcesses();
            GCMemoryInfo memoryInfo = GC.GetGCMemoryInfo();

            response.metrics.Add("processCount", processes.Length);
            response.metrics.Add("memoryUsage", 100f * memoryInfo.MemoryLoadBytes / memoryInfo.TotalAvailableMemoryBytes);

            foreach (Process process in processes.OrderByDescending(p => p.WorkingSet64).Take(5))
                response.properties["process_" + process.ProcessName] = (process.WorkingSet64 / (1024 * 1024)).ToString();

            return response;
        }
    }
}
