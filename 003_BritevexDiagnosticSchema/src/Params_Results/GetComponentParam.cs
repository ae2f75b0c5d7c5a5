/*
 * Describes one component by its name, installer name and registry name, whether it is installed,
 * and its installation order.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    [Serializable]
    [DataContract]
    public class GetComponentParam
    {
        [DataMember]
        public string ComponentName { get; set; }
        [DataMember]
        public string InstallerName { get; set; }
        [DataMember]
        public string RegistryName { get; set; }
        [DataMember]
        public bool Installed { get; set; }
        [DataMember]
        public int InstallationOrder { get; set; }
    }
}
