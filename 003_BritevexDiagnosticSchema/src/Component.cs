using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    /// <summary>
    /// Installable component; its versions live in ComponentVersion.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Component : BaseEntity
    {
        /// <summary>
        /// Descripción del sistema o aplicación que corresponde el ComponentId.
        /// </summary>
        [DataMember]
        public string Description { get; set; }
        /// <summary>
        /// Installer and registry names used to find or install the component.
        /// </summary>
        [DataMember]
        public string InstallerName { get; set; }
        [DataMember]
        public string RegistryName { get; set; }
        /// <summary>
        /// Lower values come first.
        /// </summary>
        [DataMember]
        public int InstallationOrder { get; set; }
    }
}
