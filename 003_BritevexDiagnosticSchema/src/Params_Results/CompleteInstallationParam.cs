/*
 * Carries the settings for finishing an installation. It holds the target instance and path, the
 * system and version, and flags for update, SQL update and server configuration. It also holds the
 * SQL instance, the SQL password and the server IP.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    [Serializable]
    [DataContract]
    public class CompleteInstallationParam
    {
        [DataMember] public bool HasSingleComponentsInstaller { get; set; }
        [DataMember] public bool IsSQLUpdate { get; set; }
        [DataMember] public string InstanceName { get; set; }
        [DataMember] public string InstallationPath { get; set; }
        [DataMember] public string System { get; set; }
        [DataMember] public bool ConfigureServer { get; set; }
        [DataMember] public string SQLInstance { get; set; }
        [DataMember] public string SQLPassword { get; set; }
        [DataMember] public string ServerIp { get; set; }
        [DataMember] public string Version { get; set; }
        [DataMember] public bool IsUpdate { get; set; }
    }
}
