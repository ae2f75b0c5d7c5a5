/*
 * Turns a problem id into the Spanish message shown with it, using a fixed table built once when
 * the class is first used. The ids are public string constants, so callers and the table share the
 * same keys. getErrorCodeMessage reads that table and never fails: a null or unlisted id falls
 * back to the ERR_GENERIC entry.
 */
using System.Collections.Generic;

namespace Britevex.Diagnostic.Common
{
    /// <summary>
    /// Problem ids sent with exception telemetry, and the message of each.
    /// </summary>
    public static class ExceptionsCatalog
    {
        /// <summary>
        /// Each id's value is its own name, so the id sent with telemetry reads the same as the
        /// constant.
        /// </summary>
        public const string ERR_GENERIC = "ERR_GENERIC";
        public const string ERR_INSTALL_PRODUCT = "ERR_INSTALL_PRODUCT";
        public const string ERR_INSTALL_NET_FRAMEWORK = "ERR_INSTALL_NET_FRAMEWORK";
        public const string ERR_INSTALL_SSMS = "ERR_INSTALL_SSMS";
        public const string ERR_INSTALL_SQL_SERVER = "ERR_INSTALL_SQL_SERVER";
        public const string ERR_DOWNLOAD_PRODUCT = "ERR_DOWNLOAD_PRODUCT";
        public const string ERR_DOWNLOAD_NET_FRAMEWORK = "ERR_DOWNLOAD_NET_FRAMEWORK";
        public const string ERR_DOWNLOAD_SSMS = "ERR_DOWNLOAD_SSMS";
        public const string ERR_DOWNLOAD_SQL_SERVER = "ERR_DOWNLOAD_SQL_SERVER";
        public const string ERR_CHECK_NET_FRAMEWORK = "ERR_CHECK_NET_FRAMEWORK";
        public const string ERR_CHECK_SQL_SERVER = "ERR_CHECK_SQL_SERVER";
        public const string ERR_CHECK_SSMS = "ERR_CHECK_SSMS";
        public const string ERR_CONNECT_TO_SQL_SERVER = "ERR_CONNECT_TO_SQL_SERVER";
        public const string ERR_VALIDATION_INSTANCE_SQL_SERVER = "ERR_VALIDATION_INSTANCE_SQL_SERVER";

        /// <summary>
        /// Uses the default comparer, which is ordinal and case-sensitive, so "err_generic" is not
        /// found. A new id needs both a constant and an entry here. A duplicate key makes Add throw
        /// inside the static initializer, and the class then fails on first use.
        /// </summary>
        private static readonly Dictionary<string, string> messages = new Dictionary<string, string>
        {
            { ERR_GENERIC, "Ocurrió un error inesperado." },
            { ERR_INSTALL_PRODUCT, "No fue posible instalar el producto." },
            { ERR_INSTALL_NET_FRAMEWORK, "No fue posible instalar .NET Framework." },
            { ERR_INSTALL_SSMS, "No fue posible instalar SQL Server Management Studio." },
            { ERR_INSTALL_SQL_SERVER, "No fue posible instalar SQL Server." },
            { ERR_DOWNLOAD_PRODUCT, "No fue posible descargar el instalador del producto." },
            { ERR_DOWNLOAD_NET_FRAMEWORK, "No fue posible descargar el instalador de .NET Framework." },
            { ERR_DOWNLOAD_SSMS, "No fue posible descargar el instalador de SQL Server Management Studio." },
            { ERR_DOWNLOAD_SQL_SERVER, "No fue posible descargar el instalador de SQL Server." },
            { ERR_CHECK_NET_FRAMEWORK, "No fue posible validar la versión de .NET Framework." },
            { ERR_CHECK_SQL_SERVER, "No fue posible validar la instalación de SQL Server." },
            { ERR_CHECK_SSMS, "No fue posible validar la instalación de SQL Server Management Studio." },
            { ERR_CONNECT_TO_SQL_SERVER, "No fue posible conectarse a SQL Server." },
            { ERR_VALIDATION_INSTANCE_SQL_SERVER, "No fue posible validar la instancia de SQL Server." }
        };

        /// <summary>
        /// Message of a problem id; an id not in the catalog gets the generic message.
        /// </summary>
        public static string getErrorCodeMessage(string errorCode)
        {
            string message;
            // Null is tested first because TryGetValue throws ArgumentNullException for a null
            // key.
            if (errorCode == null || !messages.TryGetValue(errorCode, out message))
            {
                // This lookup cannot throw only while the table keeps its ERR_GENERIC entry.
                message = messages[ERR_GENERIC];
            }
            return message;
        }
    }
}
