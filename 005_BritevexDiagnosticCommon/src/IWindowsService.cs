using System.Collections.Generic;

namespace Britevex.Diagnostic.Common
{
    /// <summary>
    /// Service start type.
    /// </summary>
    public enum ServiceStartType
    {
        /// <summary>
        /// Auto is zero, so an unset start type reads as Auto.
        /// </summary>
        Auto,
        Disabled,
        /// <summary>
        /// The trailing comma is allowed by C# and adds no member.
        /// </summary>
        Manual,
    }
}

namespace Britevex.Diagnostic.Common.WindowsService
{
    /// <summary>
    /// Base interface for Windows Service
    /// </summary>
    public interface IWindowsService
    {

        /// <summary>
        /// Starts the service.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="miliseconds">The miliseconds.  Time out to start the Service </param>
        bool StartService(string name, int miliseconds);

        /// <summary>
        /// Restarts the service.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="miliseconds">The miliseconds.</param>
        void RestartService(string name, int miliseconds);

        /// <summary>
        /// Stops the service.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="miliseconds">The miliseconds.  Time out to stop the Service </param>
        bool StopService(string name, int miliseconds);

        /// <summary>
        /// Get services running list
        /// </summary>
        List<string> RunningService();

        /// <summary>
        /// Get service status by name
        /// </summary>
        /// <param name="name"></param>
        System.ServiceProcess.ServiceControllerStatus GetStatus(string name);


    }
}
