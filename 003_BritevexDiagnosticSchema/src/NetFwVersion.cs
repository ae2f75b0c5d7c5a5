using System;
using System.Runtime.Serialization;
using Britevex.Diagnostic.Schema;

/// <summary>
/// Version de .NET Framework compatible con un build de SQL Server, ligada por SqlVersionId.
/// </summary>
[Serializable]
[DataContract]
public class NetFwVersion : BaseEntity
{
    [DataMember]
    public System.Guid SqlVersionId { get; set; }
    /// <summary>
    /// Versión de .NET Framework, como la da SQLUtil.GetNetVersion ("461").
    /// </summary>
    [DataMember]
    public string Name { get; set; }
}
