using Microsoft.Win32;

namespace Britevex.Diagnostic.Common.Utils
{
    /// <summary>
    /// Changes a Windows service straight in its registry key under
    /// HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services.
    /// </summary>
    public static class ServiceWindowsDirect
    {
        /// <summary>
        /// Points the service at another executable (ImagePath, quoted).
        /// </summary>
        public static void SetWindowsServicePath(string serviceName, string executablePath)
        {
            using (RegistryKey service = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + serviceName, true))
            {
                service.SetValue("ImagePath", "\"" + executablePath + "\"", RegistryValueKind.ExpandString);
            }
        }
    }
}
