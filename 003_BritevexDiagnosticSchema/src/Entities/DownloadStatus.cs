using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
    /// <summary>
    /// Estado de una descarga programada.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DownloadStatus : BaseEntity
    {
    }
}
