using Britevex.Diagnostic.Common.Utils;
using Britevex.Diagnostic.Tracking;
using Microsoft.ApplicationInsights.DataContracts;
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Threading;

namespace Britevex.Diagnostic.Common.WindowsService
{
    /// <summary>
    /// Clase para controlar servicios de windows
    /// </summary>
    public class WindowsServiceManager
    {
        //WindowsService de windows
        static IWindowsService obj;

        /// <summary>
        /// Constructor de manager.
        /// </summary>
        static WindowsServiceManager()
        {
            // One shared WindowsServiceUtil serves every manager instance.
            obj = new WindowsServiceUtil();
        }

        /// <summary>
        /// Obtiene el estatus de un servicio dado.
        /// </summary>
        /// <param name="name">Nombre de servicio</param>
        /// <returns>Estatus de servicio</returns>
        public ServiceControllerStatus GetStatus(string name)
        {
            try
            {
                // Exceptions from an unknown service name are passed on to the caller.
                return obj.GetStatus(name);
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// Reinicia el servicio con tiempo de espera personalizado.
        /// </summary>
        /// <param name="name">Nombre del servicio</param>
        /// <param name="miliseconds">Tiempo de espera para verificar que el servicio se reinició correctamente.</param>
        public void RestartService(string name, int miliseconds)
        {
            try
            {
                // Failures are passed on to the caller.
                obj.RestartService(name, miliseconds);
            }
            catch (Exception)
            {
                throw;
              
            }
        }

        /// <summary>
        /// Obtiene la lista de nombres de servicios que estan ejecutandose
        /// </summary>
        public List<string> RunningService()
        {
            return obj.RunningService();
        }

        /// <summary>
        /// Inicia o reanuda un servicio con tiempo de espera personalizado.
        /// </summary>
        /// <param name="name">Nombre del servicio</param>
        /// <param name="miliseconds">Tiempo de espera para verificar que el servicio se inició correctamente.</param>
        public void StartService(string name, int miliseconds)
        {
             try
            {
                WindowsServiceUtil windowsService = new WindowsServiceUtil();
                if (windowsService.ServiceExists(name))
                {
                    // Only a Stopped service is started. Paused or pending services are left as
                    // they are, and an unknown name does nothing.
                    if (GetStatus(name) == ServiceControllerStatus.Stopped)
                    {
                        // A start that fails or times out is reported to the caller.
                        if (!obj.StartService(name, miliseconds))
                        {
                            throw new InvalidOperationException(string.Format("No se pudo iniciar el servicio {0}", name));
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
               
            }
        }

        /// <summary>
        /// Detiene el servicio con tiempo de espera personalizado.
        /// </summary>
        /// <param name="name">Nombre del servicio</param>
        /// <param name="miliseconds">Tiempo de espera para verificar que el servicio se detuvo correctamente.</param>
        public void StopService(string name, int miliseconds)
        {
            try
            {
                // Exceptions from StopService, including timeouts, and a false result are
                // passed on to the caller.
                if (!obj.StopService(name, miliseconds))
                {
                    throw new InvalidOperationException(string.Format("No se pudo detener el servicio {0}", name));
                }
            }
            catch (Exception)
            {
                throw;
               
            }
        }

        /// <summary>
        /// Detiene el servicio y el proceso correspondiente con tiempo de espera personalizado.
        /// </summary>
        /// <param name="serviceName">Nombre del servicio</param>
        /// <param name="processName">Nombre del proceso</param>
        public void StopServiceAndWait(string serviceName, string processName)
        {
            try
            {
                WindowsServiceUtil windowsServiceUtil = new WindowsServiceUtil();
                // The service gets up to 30 seconds to stop before StopService throws.
                int miliseconds = 30 * (1000);
                // With a limit of 1, the process is checked once. If it is still there, the code
                // waits 10 seconds and then kills it without checking again. The worst case is
                // about 40 seconds.
                int maxWaitCount = 1; 
                Tracking.TrackingUtil.TrackTrace(new TraceTelemetry
                {
                    Message = string.Format("Deteniendo y esperando al servicio {0}", serviceName),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Information
                });

                if (windowsServiceUtil.ServiceExists(serviceName))
                {
                    // Only a Running service is asked to stop. Any other state, such as
                    // StopPending or Paused, goes straight to killing the process.
                    if (windowsServiceUtil.GetStatus(serviceName) == ServiceControllerStatus.Running)
                    {
                        int stopCount = 0;
                        windowsServiceUtil.StopService(serviceName, miliseconds);
                        do
                        {
                            if (!ProcessUtil.ProcessExist(processName))
                            {
                                Tracking.TrackingUtil.TrackTrace(new TraceTelemetry
                                {
                                    Message = string.Format("El proceso {0} se detuvo exitosamente", processName),
                                    Timestamp = DateTime.Now,
                                    SeverityLevel = SeverityLevel.Information
                                });
                                break;
                            }
                            Thread.Sleep(10 * (1000));
                            stopCount++;
                        } while (stopCount < maxWaitCount);

                        // A break leaves stopCount below the limit, so the kill is skipped after
                        // the process has exited.
                        if (stopCount == maxWaitCount)
                        {
                            Tracking.TrackingUtil.TrackTrace(new TraceTelemetry
                            {
                                Message = string.Format("Se terminó el tiempo de espera de detención del proceso {0}", processName),
                                Timestamp = DateTime.Now,
                                SeverityLevel = SeverityLevel.Information
                            });
                            ProcessUtil.KillProcess(processName);
                        }
                    }
                    else
                    {
                        Tracking.TrackingUtil.TrackTrace(new TraceTelemetry
                        {
                            Message = string.Format("El servicio {0} no se encuentra en ejecución", serviceName),
                            Timestamp = DateTime.Now,
                            SeverityLevel = SeverityLevel.Information
                        });
                        Tracking.TrackingUtil.TrackTrace(new TraceTelemetry
                        {
                            Message = string.Format("Terminando con el proceso {0}", processName),
                            Timestamp = DateTime.Now,
                            SeverityLevel = SeverityLevel.Information
                        });
                        ProcessUtil.KillProcess(processName);
                    }
                }
                else
                {
                    // When the service does not exist, the process is not touched.
                    Tracking.TrackingUtil.TrackTrace(new TraceTelemetry
                    {
                        Message = string.Format("El servicio {0} no existe", serviceName),
                        Timestamp = DateTime.Now,
                        SeverityLevel = SeverityLevel.Information
                    });
                }
            }
            catch (Exception ex)
            {
                // Exceptions from StopService or the process helpers reach the caller.
                throw ex;
            }
        }
    }
}
