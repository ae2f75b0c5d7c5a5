/*
 * Checks whether a terminal can reach a folder that the server reports as shared. It rewrites the
 * folder's UNC path to use the server's IP. When the folder is not visible and a user is given, it
 * tries once to connect to the share through the Windows networking API. The response's success
 * and data, plus the two out paths, tell the caller whether access works and whether credentials
 * are what is missing.
 */
using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Schema.Params_Results;
using Britevex.Diagnostic.Tracking;
using Microsoft.ApplicationInsights.DataContracts;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Britevex.Diagnostic.Core.Middleware.API
{
    /// <summary>
    /// Acceso desde una terminal a las carpetas compartidas del servidor.
    /// </summary>
    public class FileSystemController
    {
        /// <summary>
        /// Marshaled by field order to the native structure, so the fields must stay in this order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class NetResource
        {
            public int Scope;
            public int Type = 1;
            public int DisplayType;
            public int Usage;
            public string LocalName;
            public string RemoteName;
            public string Comment;
            public string Provider;
        }

        /// <summary>
        /// Returns 0 on success and otherwise a Windows error code, which ends up in the failure
        /// message.
        /// </summary>
        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetAddConnection2(NetResource netResource, string password, string username, int flags);

        /// <summary>
        /// path es la carpeta como la reporta el servidor, "\\EQUIPO\Recurso\Carpeta" cuando está
        /// compartida. uncPath es el recurso en la ip del servidor ("\\ip\Recurso") y nonSharePath la
        /// carpeta a través de él ("\\ip\Recurso\Carpeta"). Sin acceso, data es "1" cuando hacen
        /// falta credenciales para el recurso.
        /// </summary>
        public Response<string> HasAccessToSharedFolder(string ip, string path, string user, string password, out string uncPath, out string nonSharePath)
        {
            Response<string> response = new Response<string>();
            // "\\EQUIPO\Recurso\Carpeta\Sub" splits, with a limit of 3, into "EQUIPO", "Recurso"
            // and "Carpeta\Sub"; the host is discarded and replaced by ip.
            string[] parts = (path ?? string.Empty).TrimStart('\\').Split('\\', 3);
            uncPath = null;
            nonSharePath = null;

            // A local path such as "C:\Datos", or a bare "\\EQUIPO", fails here and leaves both
            // out paths null.
            if (!(path ?? string.Empty).StartsWith(@"\\") || parts.Length < 2)
            {
                response.success = false;
                response.messages.Add(new ResponseMessage { type = MessageType.Error, message = $"La carpeta {path} no se encuentra compartida en el servidor {ip}." });
                return response;
            }

            uncPath = $@"\\{ip}\{parts[1]}";
            nonSharePath = parts.Length > 2 ? Path.Combine(uncPath, parts[2]) : uncPath;

            // Already reachable, for example through an existing session, so the response is
            // returned untouched and no credentials are needed.
            if (Directory.Exists(nonSharePath))
            {
                return response;
            }

            response.success = false;
            // Marks the credentials case; it is cleared only after a successful connection.
            response.data = "1";

            if (string.IsNullOrEmpty(user))
            {
                response.messages.Add(new ResponseMessage { type = MessageType.Error, message = $"Se requieren credenciales para acceder a la carpeta {uncPath}." });
                return response;
            }

            try
            {
                int result = WNetAddConnection2(new NetResource { RemoteName = uncPath }, password, user, 0);
                // A successful connection alone is not enough; the folder itself must be visible
                // through it.
                if (result == 0 && Directory.Exists(nonSharePath))
                {
                    response.success = true;
                    response.data = null;
                    return response;
                }
                response.messages.Add(new ResponseMessage { type = MessageType.Error, message = $"No fue posible acceder a la carpeta {uncPath} con las credenciales indicadas (error {result})." });
            }
            catch (Exception ex)
            {
                // The exception is tracked and reported, and data stays "1".
                TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                response.messages.Add(new ResponseMessage { type = MessageType.Error, message = $"No fue posible acceder a la carpeta {uncPath}: {ex.Message}" });
            }

            return response;
        }
    }
}
