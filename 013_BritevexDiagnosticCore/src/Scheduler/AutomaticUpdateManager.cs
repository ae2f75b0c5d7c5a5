using Britevex.Diagnostic.Schema.Params_Results;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace Britevex.Diagnostic.Core.Scheduler
{
    /// <summary>
    /// Configuración de las actualizaciones automáticas por producto (día y hora) y bitácora de
    /// las actualizaciones realizadas. Ambas se guardan como JSON en la carpeta pelvefen de
    /// Program Files, junto a las bases locales del diagnosticador.
    /// </summary>
    public class AutomaticUpdateManager
    {
        private const string ConfigurationFile = "automaticUpdateConfiguration.json";
        private const string LogFile = "automaticUpdateLog.json";
        private static readonly object logLock = new object();

        private static string prog = Environment.GetFolderPath(Environment.Is64BitOperatingSystem
                    ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles);
        private static readonly string PathData = Path.Combine(prog, "pelvefen");

        /// <summary>
        /// Regresa la configuración guardada, o null si aún no se ha configurado.
        /// </summary>
        public GetConfigurationObjectResult getUpdateConfiguration()
        {
            string path = Path.Combine(PathData, ConfigurationFile);
            if (!File.Exists(path))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<GetConfigurationObjectResult>(File.ReadAllText(path));
        }

        /// <summary>
        /// Reemplaza la configuración con los productos recibidos.
        /// </summary>
        public bool saveUpdateConfiguration(GetConfigurationObjectProductList configuration)
        {
            GetConfigurationObjectResult result = new GetConfigurationObjectResult();
            result.products.AddRange(configuration.products);
            Directory.CreateDirectory(PathData);
            File.WriteAllText(Path.Combine(PathData, ConfigurationFile), JsonConvert.SerializeObject(result));
            return true;
        }

        /// <summary>
        /// Regresa los registros de la bitácora en el orden en que se escribieron.
        /// </summary>
        public List<GetLogUpdateRegisterResultNw> readLogRegisters()
        {
            string path = Path.Combine(PathData, LogFile);
            lock (logLock)
            {
                if (!File.Exists(path))
                {
                    return new List<GetLogUpdateRegisterResultNw>();
                }
                return JsonConvert.DeserializeObject<List<GetLogUpdateRegisterResultNw>>(File.ReadAllText(path));
            }
        }

        /// <summary>
        /// Agrega un registro al final de la bitácora.
        /// </summary>
        public void addRegisterToLog(GetLogUpdateRegisterResult register)
        {
            string path = Path.Combine(PathData, LogFile);
            lock (logLock)
            {
                List<GetLogUpdateRegisterResult> registers = File.Exists(path)
                    ? JsonConvert.DeserializeObject<List<GetLogUpdateRegisterResult>>(File.ReadAllText(path))
                    : new List<GetLogUpdateRegisterResult>();
                registers.Add(register);
                Directory.CreateDirectory(PathData);
                File.WriteAllText(path, JsonConvert.SerializeObject(registers));
            }
        }
    }
}
