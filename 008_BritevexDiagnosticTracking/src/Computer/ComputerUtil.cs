using System;
using System.Security.Cryptography;
using System.Text;

namespace Britevex.Diagnostic.Common.Computer
{
    /// <summary>
    /// Identificador del equipo. Vive en el ensamblado de Tracking para que TrackingUtil y la
    /// aplicacion web lo usen sin que Tracking dependa de Common.
    /// </summary>
    public static class ComputerUtil
    {
        /// <summary>
        /// UUID del equipo: el mismo nombre de equipo da siempre el mismo identificador.
        /// </summary>
        public static string GetComputerID()
        {
            using (MD5 md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName))).ToString();
            }
        }
    }
}
