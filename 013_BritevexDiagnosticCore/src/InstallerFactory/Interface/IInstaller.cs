using Britevex.Diagnostic.Schema.Params_Results;
using System.Collections.Generic;

namespace Britevex.Diagnostic.Core.InstallerFactory.Interface
{
    /// <summary>
    /// Instalación de un producto. Message del resultado es una clave de Resource.
    /// </summary>
    public interface IInstaller
    {
        GetDataMessageResult InstallProduct(List<InstallProduct> installProducts, string system, string version, string sqlInstance, string sqlPassword);

        GetDataMessageResult InstallServicePack(string version, string spVersion);
    }
}
