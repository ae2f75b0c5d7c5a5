/*
 * Wraps any payload object together with an exception Guid and a message.
 */
using System;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    public class GetDataMessageResult
    {
        public object Data { get; set; }
        public Guid ExceptionId { get; set; }
        public string Message { get; set; }
    }
}
