// Stand-in for WebHostService of Microsoft.AspNetCore.Hosting.WindowsServices, which NuGet does not
// serve for this framework. A ServiceBase that starts the IWebHost when the Windows service manager
// starts the service and stops it when the service stops, with the hooks CustomWebHostService
// overrides. ServiceBase itself comes from System.ServiceProcess.ServiceController.
using System.ServiceProcess;

namespace Microsoft.AspNetCore.Hosting.WindowsServices
{
    public class WebHostService : ServiceBase
    {
        private readonly IWebHost _host;

        public WebHostService(IWebHost host)
        {
            _host = host;
        }

        protected sealed override void OnStart(string[] args)
        {
            OnStarting(args);
            _host.Start();
            OnStarted();
        }

        protected sealed override void OnStop()
        {
            OnStopping();
            _host.StopAsync().GetAwaiter().GetResult();
            _host.Dispose();
        }

        protected virtual void OnStarting(string[] args) { }

        protected virtual void OnStarted() { }

        protected virtual void OnStopping() { }
    }
}
