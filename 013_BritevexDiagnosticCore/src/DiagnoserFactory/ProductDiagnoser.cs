using Britevex.Diagnostic.Common.Install;
using Britevex.Diagnostic.Common.Utils;
using Britevex.Diagnostic.Common.WindowsRegistry;
using Britevex.Diagnostic.Core.DiagnoserFactory.Interface;
using Britevex.Diagnostic.Schema.Params_Results;
using Microsoft.Win32;
using System;
using System.IO;
using System.Net;
using System.Linq;
using System.Xml.Linq;

namespace Britevex.Diagnostic.Core.DiagnoserFactory
{
    /// <summary>
    /// Lee la instalación de un producto de su entrada en el registro de desinstalación, de los
    /// archivos .properties de su carpeta y de la configuración del Servidor de Aplicaciones.
    /// </summary>
    public class ProductDiagnoser : IDiagnoser
    {
        private const string ServidorAplicaciones = "Servidor de Aplicaciones";
        private readonly string system;

        public ProductDiagnoser(string system)
        {
            this.system = system;
        }

        public string GetRegistryPath()
        {
            string uninstallKey = Environment.Is64BitOperatingSystem ? "SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall" : "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
            string displayName = system == "ComercialStartPro" ? "BriteVex Comercial Start / Pro" : system;

            return new RegistryUtil().GetRouteSubkeyFromSubKey(Registry.LocalMachine, uninstallKey, "DisplayName", displayName);
        }

        /// <summary>
        /// Primer valor de aplicacion.instalacion que se reconoce en los .properties de la carpeta
        /// del producto.
        /// </summary>
        public BritevexUtil.InstallationType GetInstallationType(IDiagnoser diagnoser, string registryPath)
        {
            string basePath = InstallUtil.GetInfoFromRegistryValue(registryPath, "InstallLocation");

            if (!Directory.Exists(basePath))
            {
                return BritevexUtil.InstallationType.NoDetected;
            }

            return Directory.GetFiles(basePath, "*.properties")
                .Select(BritevexUtil.GetInstallationType)
                .FirstOrDefault(x => x != BritevexUtil.InstallationType.NoDetected, BritevexUtil.InstallationType.NoDetected);
        }

        public string GetProductBasePath(bool serverFolder)
        {
            string basePath = InstallUtil.GetInfoFromRegistryValue(GetRegistryPath(), "InstallLocation");

            return serverFolder && basePath != null ? Path.Combine(basePath, "Servidor") : basePath;
        }

        public string GetIpServer(IDiagnoser diagnoser, string installationType)
        {
            if (installationType != "terminal")
            {
                return "localhost";
            }

            string instance = system == "ComercialStartPro" ? diagnoser.DBDataStartPro().Instance : BritevexUtil.GetSqlInstance();
            return instance.Split('\\')[0];
        }

        public string GetIpSDK()
        {
            return GetIpServer(this, GetInstallationType(this, GetRegistryPath()).ToString().ToLower());
        }

        /// <summary>
        /// Base de datos de Comercial Start / Pro, de la configuración de su servicio.
        /// </summary>
        public GetBDDataParam DBDataStartPro()
        {
            string config = Path.Combine(GetProductBasePath(false), "ComercialStartProWindowsService.exe.config");
            string instance = AppSetting(config, "Instance");

            return new GetBDDataParam()
            {
                BDEngine = AppSetting(config, "BDEngine"),
                Instance = instance,
                InstanceName = instance.Substring(instance.IndexOf("\\") + 1),
                User = AppSetting(config, "User"),
                Password = AppSetting(config, "Password")
            };
        }

        public string GetUserName()
        {
            return InstallUtil.GetInfoFromRegistryValue(GetRegistryPath(), "RegOwner");
        }

        public string GetOrganizationName()
        {
            return InstallUtil.GetInfoFromRegistryValue(GetRegistryPath(), "RegCompany");
        }

        /// <summary>
        /// El tipo de instalación "301" tiene el ADD en este mismo equipo; en otro caso el ADD es el
        /// servidor que nombra la configuración de Formatos Digitales.
        /// </summary>
        public GetADDSQLData CurrentDataADDComponent(string installationCodeType)
        {
            GetADDSQLData result = ReadSaciConfig("LORLEREL I Formatos Digitales");

            if (installationCodeType == "301")
            {
                result.Ip = "127.0.0.1";
            }

            return result;
        }

        public GetADDSQLData CurrentDataADDSaciFile(IDiagnoser diagnoser)
        {
            return ReadSaciConfig("LORLEREL I " + ServidorAplicaciones);
        }

        /// <summary>
        /// DBServerName ("EQUIPO\INSTANCIA"), DBUserName y DBPassword del Saci.exe.config del
        /// componente; IsOtherInstance cuando la instancia no es la del producto.
        /// </summary>
        private GetADDSQLData ReadSaciConfig(string componentKey)
        {
            string basePath = InstallUtil.GetInfoFromRegistryValue(Path.Combine(BritevexUtil.GetBritevexRegistryPath(), componentKey), "DIRECTORIOBASE");
            string config = Path.Combine(basePath, ServidorAplicaciones, "Saci.exe.config");
            string[] server = AppSetting(config, "DBServerName").Split('\\');
            string productInstance = new BaseLineLocalManager().GetProductSQLInstance(system).SQLInstance;

            return new GetADDSQLData()
            {
                Ip = server[0],
                Instance = server.Last(),
                User = AppSetting(config, "DBUserName"),
                Password = AppSetting(config, "DBPassword"),
                IsOtherInstance = !string.Equals(server.Last(), productInstance, StringComparison.OrdinalIgnoreCase)
            };
        }

        public string GetSqlServerIp(IDiagnoser diagnoser, string optional)
        {
            return BritevexUtil.GetSqlInstance(optional).Split('\\')[0];
        }

        public string GetSqlInstance(IDiagnoser diagnoser, string optional)
        {
            return BritevexUtil.GetSqlInstance(optional);
        }

        public string GetBritevexPropertiesFilePath(IDiagnoser diagnoser, string optional)
        {
            return BritevexUtil.GetBritevexServerPropertiesFilePath(optional);
        }

        public string GetSqlUser(IDiagnoser diagnoser, string optional)
        {
            return BritevexUtil.GetSqlUser(optional);
        }

        public string GetSqlPassword(IDiagnoser diagnoser, string optional)
        {
            return BritevexUtil.GetSqlPassword(optional);
        }

        public string GetEmpresasPath(IDiagnoser diagnoser, string registryPath)
        {
            return BritevexUtil.GetEmpresasPath();
        }

        public GetSqlInstanceInfo GetNominasSQLFullInfo(string path)
        {
            return new GetSqlInstanceInfo() { User = BritevexUtil.GetSQLInfoNominas(path, "Usuario") };
        }

        public string GetNominasSQLDecryptedPassword(string path)
        {
            return EncryptDecrypt.CallDecryptAPINominas(BritevexUtil.GetSQLInfoNominas(path, "Password"), Dns.GetHostName());
        }

        private static string AppSetting(string configFile, string key)
        {
            return XDocument.Load(configFile).Descendants("appSettings").Elements("add")
                .FirstOrDefault(x => (string)x.Attribute("key") == key)?.Attribute("value")?.Value ?? string.Empty;
        }
    }
}
