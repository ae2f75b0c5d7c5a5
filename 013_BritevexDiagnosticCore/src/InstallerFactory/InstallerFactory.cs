using Britevex.Diagnostic.Common.Utils;
using Britevex.Diagnostic.Core.InstallerFactory.Interface;

namespace Britevex.Diagnostic.Core.InstallerFactory
{
    public class InstallerFactory
    {
        /// <summary>
        /// null para un sistema que no está en SystemList.
        /// </summary>
        public IInstaller GetInstaller(string system)
        {
            return InstallUtil.PathProductConfig(system) == null ? null : new ProductInstaller(system);
        }
    }
}
