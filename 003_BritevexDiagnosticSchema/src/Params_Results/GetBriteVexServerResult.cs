/*
 * Reports whether the server is installed and whether it is installed as a service. Both flags
 * start false.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    [Serializable]
    [DataContract]
    public class GetBriteVexServerResult
    {
        [DataMember]
        public bool IsInstalled { get; set; } = false;
        [DataMember]
        public bool InstalledAsService { get; set; } = false;
    }
}
