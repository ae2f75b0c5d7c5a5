using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Common.FileSystem
{
    /// <summary>
    /// Properties of a local file or a blob. FileExtention has no leading dot.
    /// </summary>
    [DataContract]
    public class GetFilePropertiesResult
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public DateTime CreationTime { get; set; }
        [DataMember]
        public long Length { get; set; }
        [DataMember]
        public string FileExtention { get; set; }
    }
}
