using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Britevex.Diagnostic.Schema;

/// <summary>
/// Operating system entry of a baseline, linked to its baseline through BaseLineId. Compatible SQL
/// versions are nested here, so one payload carries the whole OS to SQL to .NET chain.
/// </summary>
[Serializable]
[DataContract]
public class OperatingSystem : BaseEntity
{
    /// <summary>
    /// Nombre del sistema operativo.
    /// </summary>
    [DataMember]
    public string Name { get; set; }
    /// <summary>
    /// Lista de versiones de sql server.
    /// </summary>
    [DataMember]
    public List<SqlVersion> CompatibleSqlVersionList { get; set; }
    /// <summary>
    /// Version recomendada de sql server.
    /// </summary>
    [DataMember]
    public string RecommendedSqlVersion { get; set; }

    /// <summary>
    /// Version recomendada de NetFw.
    /// </summary>
    [DataMember]
    public string RecommendedNetFw { get; set; }
    /// <summary>
    /// Id de linea base a la que pertenece este SO.
    /// </summary>
    [DataMember]
    public System.Guid BaseLineId { get; set; }
}
