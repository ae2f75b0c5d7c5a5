using Britevex.Diagnostic.Common.WindowsRegistry;
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.Entities;
using Britevex.Diagnostic.Tracking;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.Win32;
using System;
using System.IO;

namespace Britevex.Diagnostic.Common.Engine
{
    /// <summary>
    /// Aplica la reparación que dejó el diagnóstico: copia los archivos faltantes o alterados desde
    /// la carpeta descargada de la versión, registra los componentes COM y escribe los valores del
    /// registro que faltan.
    /// </summary>
    public class Engine
    {
        /// <summary>
        /// path es la carpeta de la versión en las actualizaciones, con los archivos por nombre.
        /// </summary>
        public void ExecuteScript(BaseLineDetails script, string path, string system)
        {
            foreach (Schema.Entities.FileSystem file in script.FileSystem)
            {
                string destination = Environment.ExpandEnvironmentVariables(file.Path);
                Directory.CreateDirectory(destination);
                new Common.FileSystem.FileSystemUtil().CopyTo(Path.Combine(path, file.Name), Path.Combine(destination, file.Name), Common.FileSystem.OverwritePolicies.Always);
                Trace($"Se restituyó el archivo {file.Name} de {system}");
            }

            foreach (COM com in script.Com)
            {
                new COMUtil().RegisterCOM(Environment.ExpandEnvironmentVariables(com.Path), com.Name);
                Trace($"Se registró el componente {com.Name} de {system}");
            }

            RegistryUtil registryUtil = new RegistryUtil();

            foreach (Schema.WindowsRegistry registry in script.WindowsRegistry)
            {
                RegistryKey root = registry.Key == "HKEY_CURRENT_USER" ? Registry.CurrentUser : Registry.LocalMachine;
                registry.Values?.ForEach(x => registryUtil.Write(root, registry.SubKey, x.Name, x.Value));
                Trace($"Se escribió la llave {registry.SubKey} de {system}");
            }
        }

        private static void Trace(string message)
        {
            TrackingUtil.TrackTrace(new TraceTelemetry { Message = message, Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
        }
    }
}
