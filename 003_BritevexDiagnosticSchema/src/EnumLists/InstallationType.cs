/*
 * Enum of installation kinds; each value carries EnumMember, so data contract serialization writes
 * it by name.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.EnumLists
{
    [Serializable()]
    [DataContract()]
    public enum InstallationType
    {
        [EnumMember] Local, [EnumMember] Servidor, [EnumMember] Terminal, [EnumMember] NoInstalled
    }
}
