/*
 * Describes an installed application by name and version, with a sub-application name and version,
 * a detail text and a type.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    /// <summary>
    /// Its six own fields match the first six of BaseLineJson by name and type, and all are plain
    /// strings.
    /// </summary>
    [Serializable]
    [DataContract]
    public class InstalledApplication : BaseEntity
    {
        /// <summary>
        /// Nombre de la aplicacion
        /// </summary>
        [DataMember]
        public string ApplicationName { get; set; }

        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Nombre de la subaplicacion
        /// </summary>
        [DataMember]
        public string SubApplicationName { get; set; }

        [DataMember]
        public string SubVersion { get; set; }

        [DataMember]
        public string Detail { get; set; }

        [DataMember]
        public string Type { get; set; }
    }
}
