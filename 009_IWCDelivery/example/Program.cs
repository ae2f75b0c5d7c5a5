using System;
using System.Configuration;
using System.IO;
using System.ServiceModel.Web;
using System.Threading;
using DSLCommon;

namespace IWCDelivery.Example
{
    /// <summary>
    /// Hosts the Delivery service the way the application server does: a WebServiceHost on
    /// 127.0.0.1, port from the first argument or appSettings["DeliveryPort"], reading App.config.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["DeliveryPort"];
            Directory.CreateDirectory(ConfigUtil.Instance.getAppSettingValue("Saci", "temporally"));

            var host = new WebServiceHost(typeof(Delivery), new Uri("http://127.0.0.1:" + port + "/"));
            host.Open();
            Console.WriteLine("Delivery escuchando en " + host.BaseAddresses[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
