using Britevex.Diagnostic.Common.FileSystem;
using Britevex.Diagnostic.Common.WindowsRegistry;
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.Params_Results;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Britevex.Diagnostic.Common.Utils
{
    public static class InstallUtil
    {
        private const string UninstallPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// Value of a HKEY_LOCAL_MACHINE key; null when the key or the value is missing.
        /// </summary>
        public static string GetInfoFromRegistryValue(string keyPath, string value)
        {
            return new RegistryUtil().Read(Registry.LocalMachine, keyPath, value);
        }

        /// <summary>
        /// SystemList entry of appsettings.json for a system; null when it is not listed.
        /// </summary>
        public static GetSystemListResult.SystemResult PathProductConfig(string system)
        {
            var systems = JsonConvert.DeserializeObject<List<GetSystemListResult.SystemResult>>(JsonConvert.SerializeObject(ConfigUtil.GetObject("SystemList")));
            return systems?.FirstOrDefault(x => string.Equals(x.Description, system, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Installed version of a system: the registry value its SystemList entry names (regSKey,
        /// regValue). Empty when the system is not installed, as the callers test it; null when it
        /// is not listed.
        /// </summary>
        public static string GetInstalledVersion(string system)
        {
            var systemResult = PathProductConfig(system);
            return systemResult == null ? null : GetInfoFromRegistryValue(systemResult.regSKey, systemResult.regValue) ?? string.Empty;
        }

        /// <summary>
        /// Applications listed under the Uninstall key of HKEY_LOCAL_MACHINE, by DisplayName and
        /// DisplayVersion.
        /// </summary>
        public static List<InstalledApplication> GetInstalledApps()
        {
            List<InstalledApplication> apps = new List<InstalledApplication>();
            using (RegistryKey uninstall = Registry.LocalMachine.OpenSubKey(UninstallPath))
            {
                foreach (string subKeyName in uninstall.GetSubKeyNames())
                {
                    using (RegistryKey app = uninstall.OpenSubKey(subKeyName))
                    {
                        string name = app?.GetValue("DisplayName") as string;
                        if (!string.IsNullOrEmpty(name))
                            apps.Add(new InstalledApplication { ApplicationName = name, Version = app.GetValue("DisplayVersion") as string });
                    }
                }
            }
            return apps;
        }

        /// <summary>
        /// The installer file exists and, with compareHash, the service (CompareHash) confirms its
        /// MD5 against the file of the same name in the blob folder it was downloaded from
        /// (blobStorage: "sql", "sqlms", "net-framework" or the system version id).
        /// </summary>
        public static bool InstallerExists(string path, string blobStorage, bool compareHash)
        {
            if (!File.Exists(path))
                return false;
            if (!compareHash)
                return true;

            var param = new GetCompareHashParam { FileName = Path.GetFileName(path), Hash = path.GetMD5FileHash(), BlobStorage = blobStorage };
            return JsonConvert.DeserializeObject<bool>(ServiceHelper.CallRestService(new CallServiceParams
            {
                AuthorizationHeader = string.Empty,
                Format = Format.JSON,
                Parameters = new object[] { param },
                RequestUri = new Uri(ConfigUtil.Get("CompareHash")),
                RestMethod = RestMethod.POST,
                TransactionKey = Guid.NewGuid()
            }));
        }
    }
}
