/*
 * Runs the ASP.NET Core web host as a Windows service that the service manager can neither stop
 * nor shut down. Each lifecycle step is logged before it is handed to WebHostService.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.WindowsServices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.ServiceProcess;

namespace Britevex.Diagnostic.WebApp
{
    public static class WebHostServiceExtensions
    {
        public static void RunAsCustomService(this IWebHost host)
        {
            var webHostService = new CustomWebHostService(host);

            // With both flags false, the service control manager refuses stop and shutdown
            // requests for this service.
            webHostService.CanStop = false;
            webHostService.CanShutdown = false;

            // Blocks until the service process ends.
            ServiceBase.Run(webHostService);
        }
    }

    internal class CustomWebHostService : WebHostService
    {
        private ILogger _logger;

        public CustomWebHostService(IWebHost host) : base(host)
        {
            // Resolved from the host's container in the constructor, so logging is ready before
            // OnStarting runs.
            _logger = host.Services.GetRequiredService<ILogger<CustomWebHostService>>();
        }

        protected override void OnStarting(string[] args)
        {
            _logger.LogInformation("OnStarting method called.");
            base.OnStarting(args);
        }

        protected override void OnStarted()
        {
            _logger.LogInformation("OnStarted method called.");
            base.OnStarted();
        }

        protected override void OnStopping()
        {
            _logger.LogInformation("OnStopping method called.");
            base.OnStopping();
        }
    }
}
