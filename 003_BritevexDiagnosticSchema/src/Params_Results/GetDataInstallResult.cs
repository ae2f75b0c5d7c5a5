/*
 * Minimal install summary holding the version and the install type, both as strings.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    [Serializable]
    [DataContract]
    public class GetDataInstallResult
    {
        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string InstallType { get; set; }
    }
}
