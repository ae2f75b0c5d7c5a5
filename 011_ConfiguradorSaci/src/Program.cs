using System;

namespace ConfiguradorSaci
{
    static class Program
    {
        /// <summary>
        /// SQL Server settings of the application server given on the command line; empty when
        /// they are not given, so configuraBDADD reads them from Saci.exe.config.
        /// </summary>
        public static class Globals
        {
            public static string instanciaBDADD { get; set; } = "";
            public static string usuarioBDADD { get; set; } = "";
            public static string passBDADD { get; set; } = "";
        }

        /// <summary>
        /// InstallConfig_FP.exe [instancia usuario contraseña] configurar instalarBD: configurar 1
        /// restores the backed-up configs and rewrites the components' .config files; instalarBD 1
        /// then installs the databases.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length >= 5)
            {
                Globals.instanciaBDADD = args[0];
                Globals.usuarioBDADD = args[1];
                Globals.passBDADD = args[2];
            }

            saciConfig config = new saciConfig();
            if (args.Length >= 2 && args[args.Length - 2] == "1")
            {
                config.configuraReistalar();
                config.configura();
            }
            if (args.Length >= 2 && args[args.Length - 1] == "1")
            {
                config.configuraBDADD();
            }
        }
    }
}
