using Britevex.Diagnostic.Common.Firewall;
using Britevex.Diagnostic.Common.WindowsRegistry;
using Britevex.Diagnostic.Schema.Entities;
using Britevex.Diagnostic.Tracking;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;

namespace Britevex.Diagnostic.Common.Computer
{
    /// <summary>
    /// Datos del equipo que muestran el instalador y el diagnosticador.
    /// </summary>
    public static class DataComputerUtil
    {
        /// <summary>
        /// Lo que no se puede consultar queda en null. AntivirusProduct trae las claves de recurso
        /// "msgUnableToDisplayAntivirusInfo" o "msgNoDataAntivirus" cuando no hay un nombre.
        /// </summary>
        public static ComputerData GetDataComputer()
        {
            ComputerData computerData = new ComputerData()
            {
                HostName = Dns.GetHostName(),
                IP = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(x => x.AddressFamily == AddressFamily.InterNetwork)?.ToString(),
                InternetAccess = InternetConectivity() ? "Si" : "No",
                WindowsVersion = InstallUtilLite.GetWindowsVersion(),
                SQLServerVersion = new RegistryUtil().Read(Registry.LocalMachine, "SOFTWARE\\Microsoft\\Microsoft SQL Server\\MSSQLServer\\CurrentVersion", "CurrentVersion")
            };

            try
            {
                List<string> antivirus = InstallUtilLite.GetInstalledAntivirus();
                computerData.AntivirusProduct = antivirus.Count > 0 ? string.Join(", ", antivirus) : "msgNoDataAntivirus";
            }
            catch (Exception)
            {
                computerData.AntivirusProduct = "msgUnableToDisplayAntivirusInfo";
            }

            try
            {
                computerData.Firewall = new FirewallUtil().GetFirewallStatus(FirewallProfile.Public).ToString();
            }
            catch (Exception) { }

            return computerData;
        }

        /// <summary>
        /// Hay conexión cuando el servicio de Britevex (UrlAzureBlobs) responde, con cualquier estado.
        /// </summary>
        public static bool InternetConectivity()
        {
            try
            {
                using (HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(10) })
                {
                    client.GetAsync(ConfigUtil.Get("UrlAzureBlobs")).Wait();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Comparte en la red la carpeta path con su propio nombre y regresa la ruta del recurso,
        /// "\\EQUIPO\Carpeta"; si no se pudo compartir, false y el motivo.
        /// </summary>
        public static (bool, string) SharedFolder(string path)
        {
            string shareName = new DirectoryInfo(path).Name;

            try
            {
                using (Process process = Process.Start(new ProcessStartInfo("net.exe", $"share \"{shareName}={path}\" /GRANT:Everyone,FULL") { UseShellExecute = false, CreateNoWindow = true }))
                {
                    process.WaitForExit();
                    return process.ExitCode == 0 ? (true, $@"\\{Dns.GetHostName()}\{shareName}") : (false, $"net share terminó con el código {process.ExitCode}");
                }
            }
            catch (Exception ex)
            {
                TrackingUtil.TrackException(new Microsoft.ApplicationInsights.DataContracts.ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex });
                return (false, ex.Message);
            }
        }
    }
}
