using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Serialization;
using System;
using System.IO;

namespace Britevex.Diagnostic.WebApp
{
    public class Program
    {
        /// <summary>
        /// Under the Windows service manager the process is not interactive and runs as the custom
        /// service; otherwise it runs as a console application.
        /// </summary>
        public static void Main(string[] args)
        {
            IWebHost host = CreateWebHostBuilder(args).Build();

            if (Environment.UserInteractive)
            {
                host.Run();
            }
            else
            {
                host.RunAsCustomService();
            }
        }

        /// <summary>
        /// Port 5000 on every interface, since terminals call the server on that port; a --urls
        /// argument replaces it. The web root is the wwwroot beside the dll, whatever the working
        /// folder (the service manager starts services in the system folder).
        /// </summary>
        public static IWebHostBuilder CreateWebHostBuilder(string[] args) =>
            WebHost.CreateDefaultBuilder(args)
                .UseUrls("http://*:5000")
                .UseWebRoot(Path.Combine(AppContext.BaseDirectory, "wwwroot"))
                .UseConfiguration(new ConfigurationBuilder().AddCommandLine(args).Build())
                .ConfigureServices(services =>
                {
                    // The pages read the properties with their C# names.
                    services.AddControllersWithViews(options => options.Filters.Add(new CustomAuthorizationAttributeFilter()))
                        .AddNewtonsoftJson(options => options.SerializerSettings.ContractResolver = new DefaultContractResolver());
                    services.AddDistributedMemoryCache();
                    services.AddSession();
                    // Downloads and installs the scheduled updates while the app serves requests.
                    services.AddHostedService<UpdateServices>();
                })
                .Configure(app =>
                {
                    app.UseMiddleware<VerbsMiddleware>();
                    app.UseExceptionHandler("/Home/Error");
                    app.UseStaticFiles();
                    app.UseSession();
                    app.UseRouting();
                    // The conventional route sits beside the attribute routes of the API controllers.
                    app.UseEndpoints(endpoints => endpoints.MapControllerRoute("default", "{controller}/{action}"));
                });
    }
}
