using System.Reflection;

namespace Britevex.Diagnostic.Tracking
{
    /// <summary>
    /// Version y ambiente de la herramienta en ejecucion, tomados del ensamblado de entrada.
    /// </summary>
    public static class DiagnosticToolVersion
    {
        private static Assembly EntryAssembly
        {
            get { return Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly(); }
        }

        public static string GetVersion()
        {
            return EntryAssembly.GetName().Version.ToString();
        }

        /// <summary>
        /// Un build Release corre en Production y uno Debug en Development; otro valor es Undefined.
        /// </summary>
        public static PelvefenRuntimesType GetPelvefenRuntime()
        {
            AssemblyConfigurationAttribute configuration = EntryAssembly.GetCustomAttribute<AssemblyConfigurationAttribute>();

            switch (configuration?.Configuration)
            {
                case "Release":
                    return PelvefenRuntimesType.Production;
                case "Debug":
                    return PelvefenRuntimesType.Development;
                default:
                    return PelvefenRuntimesType.Undefined;
            }
        }
    }
}
