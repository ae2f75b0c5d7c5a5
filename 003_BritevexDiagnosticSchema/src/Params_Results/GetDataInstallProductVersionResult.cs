/*
 * Carries the install data for one product: versions, install type, ProgramFilesPath and
 * EmpresasPath, SQL instance, database engine, service and sync switches, IP, user and
 * organization. Every value is a string.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    [Serializable]
    [DataContract]
    public class GetDataInstallProductVersionResult
    {
        [DataMember]
        public string Product { get; set; }

        [DataMember]
        public string Version { get; set; }


        /// <summary>
        /// Its lowercase-initial name is the serialized name too, since the DataMember gives no
        /// Name.
        /// </summary>
        [DataMember]
        public string versionActualizable { get; set; }
        [DataMember]
        public string InstallType { get; set; }

        [DataMember]
        public string ProgramFilesPath { get; set; }

        [DataMember]
        public string EmpresasPath { get; set; }

        [DataMember]
        public string SQLInstance { get; set; }
        /// <summary>
        /// "sql" or "access" (Comercial Start / Pro).
        /// </summary>
        [DataMember]
        public string DbEngine { get; set; }
        [DataMember]
        public string spString { get; set; }
        /// <summary>
        /// "on" or "off".
        /// </summary>
        [DataMember]
        public string InstallServiceSupportProcess { get; set; }
        /// <summary>
        /// Kept as a free string like the other switches. No allowed value set is enforced here.
        /// </summary>
        [DataMember]
        public string SynkWithWOpen { get; set; }
        [DataMember]
        public string IP { get; set; }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string OrganizationName { get; set; }
    }
}
