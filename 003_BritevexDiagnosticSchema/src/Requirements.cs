/*
 * States a baseline's required Windows and SQL versions as strings, plus .NET Framework values.
 * NetFrameworks has no initializer and stays null until assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    [Serializable]
    [DataContract]
    public class Requirements : BaseEntity
    {
        [DataMember]
        public string WindowsVersion { get; set; }

        [DataMember]
        public string SQLVersion { get; set; }

        [DataMember]
        public System.Guid BaseLineId { get; set; }

        [DataMember]
        public List<RequirementsValue> NetFrameworks { get; set; }
    }
    
}
