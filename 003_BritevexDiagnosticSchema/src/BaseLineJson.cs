/*
 * Flat JSON form of one baseline entry. It holds the application and sub-application with their
 * versions, a detail text, a type and subtype, and a status.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    [Serializable]
    [DataContract]
    public class BaseLineJson : BaseEntity
    {
        [DataMember]
        public string ApplicationName { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public string SubApplicationName { get; set; }
        [DataMember]
        public string SubVersion { get; set; }
        [DataMember]
        public string Detail { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string SubType { get; set; }
        [DataMember]
        public StatusType Status { get; set; }
        /// <summary>
        /// Position in the installation sequence. It is a plain int with no range or uniqueness
        /// check.
        /// </summary>
        [DataMember]
        public int InstallationOrder { get; set; }
        [DataMember]
        public bool IsDeletedFolders { get; set; }
    }
}
