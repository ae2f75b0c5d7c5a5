using System;

namespace Britevex.Diagnostic.Common
{
    /// <summary>
    /// Request for ServiceHelper.CallRestService: each parameter is sent serialized as JSON.
    /// </summary>
    public class CallServiceParams
    {
        public string AuthorizationHeader { get; set; }
        public Format Format { get; set; }
        public object[] Parameters { get; set; }
        public Uri RequestUri { get; set; }
        public RestMethod RestMethod { get; set; }
        public Guid TransactionKey { get; set; }
    }
}
