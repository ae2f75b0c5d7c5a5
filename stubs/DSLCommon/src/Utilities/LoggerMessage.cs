// Stand-in for DSLCommon.Utilities.LoggerMessage (maker's library, not served): appends
// "date - Class: Event - method msg" lines to DSLCommonLog.txt beside the host program.
using System;
using System.IO;

namespace DSLCommon.Utilities
{
    public class LoggerMessage<T>
    {
        private static readonly object syncFile = new object();
        private static readonly string pathLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DSLCommonLog.txt");

        enum EventType
        {
            Critical,
            Error,
            Start,
            Stop
        }

        public static void loggerCritical(string method, string msg, T value)
        {
            writeToFile(method, EventType.Critical, msg);
        }

        public static void loggerError(string method, string msg, T value)
        {
            writeToFile(method, EventType.Error, msg);
        }

        public static void loggerStart(string method, string msg, T value)
        {
            writeToFile(method, EventType.Start, msg);
        }

        public static void loggerStop(string method, string msg, T value)
        {
            writeToFile(method, EventType.Stop, msg);
        }

        private static void writeToFile(string method, EventType eventType, string msg)
        {
            try
            {
                lock (syncFile)
                {
                    File.AppendAllText(pathLog, string.Format("{0} - {1}: {2} - {3} {4}{5}", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt"),
                        typeof(T).Name, eventType.ToString(), method, msg, Environment.NewLine));
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
