using Britevex.Diagnostic.Common.Utils;
using Britevex.Diagnostic.Schema.Params_Results;

namespace Britevex.Diagnostic.Core.DiagnoserFactory.Interface
{
    /// <summary>
    /// Datos de la instalación de un producto en este equipo.
    /// </summary>
    public interface IDiagnoser
    {
        /// <summary>
        /// Llave del producto en el registro de desinstalación de HKEY_LOCAL_MACHINE; null si no
        /// está instalado.
        /// </summary>
        string GetRegistryPath();

        BritevexUtil.InstallationType GetInstallationType(IDiagnoser diagnoser, string registryPath);

        /// <summary>
        /// Carpeta de instalación del producto, o su carpeta Servidor.
        /// </summary>
        string GetProductBasePath(bool serverFolder);

        /// <summary>
        /// Equipo del servidor del producto: el de su instancia SQL en una terminal, este equipo
        /// en otro caso.
        /// </summary>
        string GetIpServer(IDiagnoser diagnoser, string installationType);

        string GetIpSDK();

        GetBDDataParam DBDataStartPro();

        string GetUserName();

        string GetOrganizationName();

        /// <summary>
        /// Servidor del ADD que usa el componente Formatos Digitales con el tipo de instalación dado.
        /// </summary>
        GetADDSQLData CurrentDataADDComponent(string installationCodeType);

        /// <summary>
        /// Conexión SQL del ADD según la configuración del Servidor de Aplicaciones.
        /// </summary>
        GetADDSQLData CurrentDataADDSaciFile(IDiagnoser diagnoser);

        /// <summary>
        /// Equipo de la instancia SQL del archivo .properties de la subcarpeta optional.
        /// </summary>
        string GetSqlServerIp(IDiagnoser diagnoser, string optional);
        /// <summary>
        /// Instancia SQL ("EQUIPO\INSTANCIA") y archivo .properties de la carpeta del producto
        /// (optional: "Servidor" para la del servidor).
        /// </summary>
        string GetSqlInstance(IDiagnoser diagnoser, string optional);
        string GetBritevexPropertiesFilePath(IDiagnoser diagnoser, string optional);

        string GetSqlUser(IDiagnoser diagnoser, string optional);

        string GetSqlPassword(IDiagnoser diagnoser, string optional);

        string GetEmpresasPath(IDiagnoser diagnoser, string registryPath);

        /// <summary>
        /// Usuario SQL del BriteVexNOMINAS.properties de la carpeta dada.
        /// </summary>
        GetSqlInstanceInfo GetNominasSQLFullInfo(string path);

        string GetNominasSQLDecryptedPassword(string path);
    }
}
