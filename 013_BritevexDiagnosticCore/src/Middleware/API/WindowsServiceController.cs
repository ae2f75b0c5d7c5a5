using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Schema;
using System.Collections.Generic;
using System.IO;

namespace Britevex.Diagnostic.Core.Middleware.API
{
    /// <summary>
    /// Restituye los servicios de Windows de un producto después de reparar o reinstalar.
    /// </summary>
    public class WindowsServiceController
    {
        private const int timeoutMilliseconds = 60000;

        /// <summary>
        /// Description es el nombre del servicio, Path y Name la carpeta y el ejecutable. Un
        /// servicio que no existe se instala; todos quedan con sus opciones de recuperación y, con
        /// start, en ejecución.
        /// </summary>
        public void RepairSevice(List<WindowsService> services, bool start)
        {
            WindowsServiceUtil windowsServiceUtil = new WindowsServiceUtil();

            foreach (WindowsService service in services)
            {
                if (!windowsServiceUtil.ServiceExists(service.Description))
                {
                    windowsServiceUtil.InstallService(service.Description, Path.Combine(service.Path, service.Name), string.Empty);
                }

                windowsServiceUtil.SetRecoveryOptions(service.Description);

                if (start)
                {
                    windowsServiceUtil.StartService(service.Description, timeoutMilliseconds);
                }
            }
        }
    }
}
