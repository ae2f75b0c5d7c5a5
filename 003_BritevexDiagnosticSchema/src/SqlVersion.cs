using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Britevex.Diagnostic.Schema;

/// <summary>
/// SQL Server build allowed on one operating system, linked back through OperatingSystemId. It
/// nests its own compatible .NET list, so compatibility is scoped to this OS and build pair.
/// </summary>
[Serializable]
[DataContract]
public class SqlVersion : BaseEntity
{
    /// <summary>
    /// Nombre del build de sql server.
    /// </summary>
    [DataMember]
    public string Name { get; set; }

    /// <summary>
    /// Lista de version de NetFramework.
    /// </summary>
    [DataMember]
    public List<NetFwVersion> CompatibleNetFwList { get; set; } 

    /// <summary>
    /// Version recomendada de NetFw.
    /// </summary>
    [DataMember]
    public string RecommendedNetFw { get; set; }

    /// <summary>
    /// Installer to run for this SQL build.
    /// </summary>
    [DataMember]
    public string InstallerName { get; set; }

    /// <summary>
    /// Id del Sistema operativo al que pertenece.
    /// </summary>
    [DataMember]
    public System.Guid OperatingSystemId { get; set; }
}
