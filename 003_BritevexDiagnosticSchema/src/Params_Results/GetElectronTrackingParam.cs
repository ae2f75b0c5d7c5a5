/*
 * Carries one tracking message and a flag that marks whether it reports an exception.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    [Serializable]
    [DataContract]
    public class GetElectronTrackingParam
    {
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public bool IsException { get; set; }
    }
}
