using System;
using System.Net;
using System.Net.NetworkInformation;
using Britevex.Diagnostic.Tracking;
using Microsoft.ApplicationInsights.DataContracts;


namespace Britevex.Diagnostic.Common.Utils
{
    public static class NetworkUtil
    {
        /// <summary>
        /// IPAddress.Parse throws on an invalid address and Send can throw; neither is caught here,
        /// so callers should validate first with ValidaIP.
        /// </summary>
        public static bool Ping(String ip)
        {
            Ping p1 = new Ping();
            PingReply PingStatus = p1.Send(IPAddress.Parse(ip));
            if (PingStatus.Status == IPStatus.Success)
            {
                return true;
            }

            return false;
        }

        //Validación para identificar si la IP es una IP valida
        //En caso de retornar false validar la IP
        public static bool ValidaIP(String IP)
        {
            try
            {
                var IPaux = IPAddress.Parse(IP);
            }
            catch
            {
                return false;
            }

            return true;
        }

    }
}
