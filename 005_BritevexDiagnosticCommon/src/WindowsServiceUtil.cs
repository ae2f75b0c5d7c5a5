using Britevex.Diagnostic.Common.Utils;
using Britevex.Diagnostic.Common.WindowsService;
using Britevex.Diagnostic.Tracking;
using Microsoft.ApplicationInsights.DataContracts;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;

namespace Britevex.Diagnostic.Common
{
    /// <summary>
    /// Clase para detener e iniciar servicios de windows
    /// </summary>
    public class WindowsServiceUtil : IWindowsService
    {
        #region Miembros de IWindowsService

        /// <summary>
        /// Obtiene la lista de nombres de servicios que se estan ejecutando
        /// </summary>
        public List<string> RunningService()
        {
            // The list includes only services whose status is exactly Running; services that are
            // starting, stopping or paused are left out.
            return ServiceController.GetServices().Where(x => x.Status == ServiceControllerStatus.Running).Select(s => s.ServiceName).ToList();
        }

        /// <summary>
        /// Obtiene el nombre de un servicio a partir del nombre de visualizacion (displayName)
        /// </summary>
        /// <param name="displayName">Nombre de visualizacion del servicio</param>
        /// <returns>Nombre del servicio</returns>
        public string GetServiceName(string displayName)
        {
            string serviceName;
            try
            {
                // The display name match is exact and case-sensitive, and the first match wins.
                ServiceController sc = ServiceController.GetServices().FirstOrDefault(x => x.DisplayName == displayName);
                serviceName = sc?.ServiceName;
                if (serviceName != null)
                {
                    return serviceName;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            // When no service has that display name, the result is an empty string rather than
            // null, so callers should test for empty.
            return "";
        }

        /// <summary>
        /// Verifica si un nombre de servicio dado existe
        /// </summary>
        /// <param name="serviceName">Nombre de servicio</param>
        /// <returns>Verdadero en caso de que exista o falso en caso contrario</returns>
        public bool ServiceExists(string serviceName)
        {
            try
            {
                // The match ignores case, so "msmq" finds "MSMQ". A null serviceName throws inside
                // the lambda as soon as one service is compared.
                ServiceController sc = ServiceController.GetServices().FirstOrDefault(x => x.ServiceName.ToLower() == serviceName.ToLower());
                if (sc != null)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return false;
        }

        /// <summary>
        /// Inicia o reanuda un servicio con tiempo de espera personalizado.
        /// </summary>
        /// <param name="serviceName">Nombre del servicio</param>
        /// <param name="timeoutMilliseconds">Tiempo de espera para verificar que el servicio se inició correctamente.</param>
        /// <returns>true si se inició correctamente el servicio. false en caso contrario.</returns>
        public bool StartService(string serviceName, int timeoutMilliseconds)
        {
            int tempTime = 0;
            try
            {
                using (ServiceController controller = new ServiceController(serviceName))
                {
                    // Any status other than Running leads to Start, including Paused and the
                    // pending states.
                    if (controller.Status != ServiceControllerStatus.Running)
                    {
                        int currentTimeStart = Environment.TickCount;
                        // tempTime is 0, so the wait gets the whole budget; 60000 gives a 60
                        // second wait.
                        var timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds - tempTime);
                        controller.Start();
                        // WaitForStatus throws System.ServiceProcess.TimeoutException when the
                        // wait runs out, so a timeout usually ends in the catch below and returns
                        // false.
                        controller.WaitForStatus(ServiceControllerStatus.Running, timeout);
                        if (controller.Status != ServiceControllerStatus.Running)
                        {
                            Tracking.TrackingUtil.TrackTrace(new TraceTelemetry
                            {
                                Message = string.Format("Se terminó el tiempo de espera para iniciar el servicio {0}",serviceName),
                                Timestamp = DateTime.Now,
                                SeverityLevel = SeverityLevel.Information
                            });
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    // A service that is already running is left alone and counts as success.
                    return true;
                }
            }
            catch (Exception e)
            {
                // Every failure is logged and returned as false, including a name that matches no
                // service, because reading Status then throws. This method never passes an
                // exception to its caller.
                Tracking.TrackingUtil.TrackException(new ExceptionTelemetry
                {
                    Message = string.Format("Se generó la excepción {0} en el método {1} de la clase {2}", e.Message, MethodBase.GetCurrentMethod().Name, GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                }
                );
                return false;
            }
        }

        /// <summary>
        /// Detiene el servicio con tiempo de espera personalizado.
        /// </summary>
        /// <param name="serviceName">Nombre del servicio</param>
        /// <param name="timeoutMilliseconds">Tiempo de espera para verificar que el servicio se detuvo correctamente.</param>
        /// <returns>true si se detuvo correctamente el servicio. false en caso contrario.</returns>
        public bool StopService(string serviceName, int timeoutMilliseconds)
        {
            int tempTime = 0;
            try
            {
                using (ServiceController controller = new ServiceController(serviceName))
                {
                    // Any status other than Stopped leads to Stop, including StopPending.
                    if (controller.Status != ServiceControllerStatus.Stopped)
                    {
                        int currentTimeStart = Environment.TickCount;
                        var timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds - tempTime);
                        controller.Stop();
                        controller.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                        if (controller.Status != ServiceControllerStatus.Stopped)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                // Unlike StartService, failures here reach the caller, and that includes a timeout
                // from WaitForStatus.
                throw e;
            }
        }

        /// <summary>
        /// Reinicia el servicio con tiempo de espera personalizado.
        /// </summary>
        /// <param name="serviceName">Nombre del servicio</param>
        /// <param name="timeoutMilliseconds">Tiempo de espera para verificar que el servicio se reinició correctamente.</param>
        public void RestartService(string serviceName, int timeoutMilliseconds)
        {
            try
            {
                // Each step gets its own full timeout, so the whole restart can take about twice
                // timeoutMilliseconds. A false from StopService does not block the start attempt,
                // but an exception from it does.
                StopService(serviceName, timeoutMilliseconds);
                StartService(serviceName, timeoutMilliseconds);
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Obtiene el estatus del servicio obtenido.
        /// </summary>
        /// <param name="name">Nombre del servicio a consultar.</param>
        /// <returns>Estatus del servicio en cuestión.</returns>
        public ServiceControllerStatus GetStatus(string name)
        {
            try
            {
                using (ServiceController sC = new ServiceController(name))
                {
                    // An unknown service name throws when Status is read, and the exception is
                    // passed on.
                    return sC.Status;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Asigna las opciones de recuperación del servicio para que se reinicie al fallar.
        /// </summary>
        /// <param name="serviceName">Nombre del servicio</param>
        public void SetRecoveryOptions(string serviceName)
        {
            try
            {
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = "sc";
                    // sc wants "option= value" with a space after the equals sign. This sets three
                    // restart actions with a 0 ms delay and a failure-count reset period of 0
                    // seconds.
                    p.StartInfo.Arguments = string.Format("failure \"{0}\" actions= restart/0/restart/0/restart/0 reset= 0 ", EscapeArgument(serviceName));
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.Start();
                    p.WaitForExit();
                    // A non-zero exit code is only traced, so the caller is not told that the
                    // recovery options were not applied.
                    if (p.ExitCode != 0)
                    {
                        Tracking.TrackingUtil.TrackTrace(new TraceTelemetry
                        {
                            Message = string.Format("Ocurrió un error al asignar opciones de recuperación del servicio {0}, codigo de error {1}", serviceName, p.ExitCode),
                            Timestamp = DateTime.Now,
                            SeverityLevel = SeverityLevel.Information
                        });
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Asigna el tipo de inicio del servicio.
        /// </summary>
        /// <param name="serviceName">Nombre del servicio</param>
        /// <param name="serviceStartType">Tipo de inicio del servicio</param>
        public void SetStartType(string serviceName, ServiceStartType serviceStartType)
        {
            try
            {
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = "sc";
                    // The enum value is written by its member name, so ServiceStartType member
                    // names must be start= keywords that sc accepts.
                    p.StartInfo.Arguments = string.Format("config \"{0}\" start= {1}", EscapeArgument(serviceName), serviceStartType);
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.Start();
                    p.WaitForExit();
                    if (p.ExitCode != 0)
                    {
                        Tracking.TrackingUtil.TrackTrace(new TraceTelemetry
                        {
                            Message = string.Format("Ocurrió un error al asignar tipo de inicio del servicio {0}, codigo de error {1}", serviceName, p.ExitCode),
                            Timestamp = DateTime.Now,
                            SeverityLevel = SeverityLevel.Information
                        });
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Instala un servicio de windows con el metodo incluido sc.exe.
        /// </summary>
        /// <param name="serviceName">Nombre del servicio</param>
        /// <param name="installerPathWithName">Ruta del servicio a instalar.</param>
        /// <param name="depend">Dependencias del servicio</param>
        /// <returns>true si instala false en caso contrario.</returns>
        public bool InstallService(string serviceName, string installerPathWithName, string depend)
        {
            try
            {
                string displayName=string.Empty;
                // Two known service names get fixed display names, and every other service shows
                // its service name.
                if (serviceName == "Saci_BriteVex")
                {
                    displayName = "Servidor de aplicaciones Britevex";
                }
                else if (serviceName== "AppKeyLicenseServer_NOMINAS")
                {
                    displayName = "Servidor de Licencias Velrilor - LORLEREL i® NÓMINAS";
                }
                else
                {
                    displayName = serviceName;
                }
                // depend becomes the whole "depend= ..." option. When it is null or empty, it
                // formats as nothing and the option is left out.
                if (!string.IsNullOrEmpty(depend))
                {
                    depend = "depend= \"" + EscapeArgument(depend) + "\"";
                }
                
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = "sc";
                    // For serviceName "Svc" with no dependencies, the arguments are: create "Svc"
                    // binpath= "<path>" DisplayName= "Svc"  start= auto. The service always gets
                    // automatic start.
                    p.StartInfo.Arguments = string.Format("create \"{0}\" binpath= \"{1}\" DisplayName= \"{2}\" {3} start= auto", EscapeArgument(serviceName), EscapeArgument(installerPathWithName), EscapeArgument(displayName),depend);
                    p.StartInfo.UseShellExecute = true;
                    p.StartInfo.RedirectStandardOutput = false;
                    p.StartInfo.Verb = "runas";
                    p.Start();
                    p.WaitForExit();
                    // The full command line goes to telemetry so a failed create can be
                    // reproduced.
                    if (p.ExitCode != 0)
                    {
                        Tracking.TrackingUtil.TrackTrace(new TraceTelemetry
                        {
                            Message = string.Format("No fue posible instalar el servicio {0}, codigo de error {1}, comando: {2} {3})", serviceName, p.ExitCode,p.StartInfo.FileName,p.StartInfo.Arguments),
                            Timestamp = DateTime.Now,
                            SeverityLevel = SeverityLevel.Information
                        });
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions such as sc not being found become false and are logged, never thrown.
                Tracking.TrackingUtil.TrackException(new ExceptionTelemetry
                {
                    Message = string.Format("Se generó la excepción {0} en el método {1} de la clase {2}", e.Message, MethodBase.GetCurrentMethod().Name, GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                }
                );
                return false;
            }
            return true;
        }

        /// <summary>
        /// Desistala un servicio dado su nombre.
        /// </summary>
        /// <param name="serviceName">Nombre del servicio.</param>
        /// <returns>true si desistala false en caso contrario.</returns>
        public bool UninstallService(string serviceName)
        {
            try
            {
                // The service is stopped first so the delete takes effect now, not just marked
                // while it runs. A false result from the stop is ignored, but an exception from it
                // skips the delete and ends up returning false.
                StopService(serviceName, 50000);
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = "sc";
                    p.StartInfo.Arguments = string.Format("delete \"{0}\"", EscapeArgument(serviceName));
                    p.StartInfo.UseShellExecute = true;
                    p.StartInfo.RedirectStandardOutput = false;
                    p.StartInfo.Verb = "runas";
                    p.Start();
                    p.WaitForExit();
                    if (p.ExitCode != 0)
                    {
                        Tracking.TrackingUtil.TrackTrace(new TraceTelemetry
                        {
                            Message = string.Format("No fue posible eliminar el servicio {0}, codigo de error {1}, comando: {2} {3})", serviceName, p.ExitCode, p.StartInfo.FileName, p.StartInfo.Arguments),
                            Timestamp = DateTime.Now,
                            SeverityLevel = SeverityLevel.Information
                        });
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception becomes false here with no telemetry.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Valida el estado del cliente de servidor de MSMQ y lo inicia de ser necesario, en caso de no existir realiza la instalación.
        /// </summary>
        /// <param name="serviceName">Nombre de servicio</param>
        /// <returns>true si el servico se inició exitosamente . false en caso contrario.</returns>
        public bool RepairMSMQ(string serviceName)
        {
            bool result = false;
            try
            {
                // When the service already exists, the only step is to start it. The feature
                // install below runs only when the service is missing.
                if (ServiceExists(serviceName))
                {
                    if (StartService(serviceName, 60000))
                    {
                        Tracking.TrackingUtil.TrackTrace(new TraceTelemetry
                        {
                            Message = string.Format("Se ejecutó correctamente el metodo {0} de la clase {1} Y se inició el servicio MSMQ", MethodBase.GetCurrentMethod().Name, GetType().Name),
                            Timestamp = DateTime.Now,
                            SeverityLevel = SeverityLevel.Information
                        });
                        return true;
                    }
                    else
                    {
                        Tracking.TrackingUtil.TrackTrace(new TraceTelemetry
                        {
                            Message = string.Format("Se ejecutó correctamente el metodo {0} de la clase {1}. Sin embargo, no se pudo iniciar el servicio MSMQ", MethodBase.GetCurrentMethod().Name, GetType().Name),
                            Timestamp = DateTime.Now,
                            SeverityLevel = SeverityLevel.Warning
                        });
                        return false;
                    }
                }
                using (Process p = new Process())
                {
                    List<int> sesiones = BritevexUtil.obtenerSesionesProcesos();
                    // An empty list becomes an exception so the catch below logs it and the method
                    // returns false.
                    if (sesiones.Count==0)
                    {
                        throw new Exception();
                    }
                    // The first entry is passed to PsExec as the -i session.
                    int idSession = sesiones[0];

                    // PsExec has to be in the PSTools folder under the base path given by
                    // BritevexUtil.GetPelvefenBasePath.
                    string directoryPSTools = Path.Combine(BritevexUtil.GetPelvefenBasePath(),"PSTools","PsExec.exe");
                    // -i runs dism in that session, -h uses the elevated token, and -accepteula
                    // stops the licence prompt from blocking. /all also enables the parent
                    // features, and /norestart prevents a reboot.
                    string arguments = string.Format(" -i {0} -h -accepteula dism.exe /online /enable-feature /featurename:MSMQ-Server /all /norestart", idSession);
                    p.StartInfo.FileName = directoryPSTools;
                    p.StartInfo.Arguments = arguments;
                    // Shell execution is needed for the runas verb to ask for elevation.
                    p.StartInfo.UseShellExecute = true;
                    p.StartInfo.Verb = "runas";
                    p.Start();
                    p.WaitForExit();
                    // Any non-zero exit code from PsExec or dism returns false with no telemetry.
                    if (p.ExitCode != 0)
                    {
                        return false;
                    }
                    // The service is started right after the feature is enabled, without calling
                    // ServiceExists again.
                    if (StartService(serviceName, 60000))
                    {
                        return true;
                    }
                    else
                    {
                        Tracking.TrackingUtil.TrackTrace(new TraceTelemetry
                        {
                            Message = string.Format("Se ejecutó correctamente el metodo {0} de la clase {1} Y se habilito la caracteristica...Sin embargo, no se pudo iniciar el servicio MSMQ", MethodBase.GetCurrentMethod().Name, GetType().Name),
                            Timestamp = DateTime.Now,
                            SeverityLevel = SeverityLevel.Warning
                        });
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
               Tracking.TrackingUtil.TrackException(new ExceptionTelemetry
               {
                   Message = string.Format("Se generó la excepción {0} en el método {1} de la clase {2}, sin enbargo no se detuvo la ejecución del método", e.Message, MethodBase.GetCurrentMethod().Name, GetType().Name),
                   Timestamp = DateTime.Now,
                   SeverityLevel = SeverityLevel.Error
               }
               );
            }
            // Only reached after an exception, so the result is always false here.
            return result;
        }
        #endregion

        /// <summary>
        /// Quita las comillas de un valor que se incluye entre comillas en los argumentos de sc.exe.
        /// </summary>
        /// <param name="value">Valor a incluir en los argumentos.</param>
        /// <returns>Valor sin comillas.</returns>
        private static string EscapeArgument(string value)
        {
            // Quotes are removed because every caller puts the value inside double quotes; a"b
            // becomes ab. Null stays null and formats as an empty string.
            return value == null ? null : value.Replace("\"", string.Empty);
        }
    }
}
