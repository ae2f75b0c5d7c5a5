using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace Britevex.Diagnostic.Common
{
    /// <summary>
    /// Failure of a REST call made through ServiceHelper, with what the service reported about it.
    /// </summary>
    public class CallRestException : Exception
    {
        public CallRestException()
        {
        }

        public CallRestException(string message) : base(message)
        {
        }

        public ConcurrentDictionary<string, string> Arguments { get; set; }
        public string StackTraceFromService { get; set; }
        public ServiceException ServiceExceptionDetail { get; set; }
        public string TransactionID { get; set; }

        /// <summary>
        /// New CallRestException whose message names the method that made the call.
        /// </summary>
        public Exception getDefault(MethodBase method, string message)
        {
            return new CallRestException(string.Format("Error al llamar el servicio en {0}.{1}: {2}", method.DeclaringType?.Name, method.Name, message));
        }
    }

    /// <summary>
    /// Exception detail a service sends as JSON in ContentHelper.ServiceException.
    /// </summary>
    public class ServiceException
    {
        public string Message { get; set; }
        public string StackTrace { get; set; }
    }
}
