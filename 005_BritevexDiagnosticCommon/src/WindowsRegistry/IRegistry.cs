using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.AccessControl;

namespace Britevex.Diagnostic.Common.WindowsRegistry
{
    /// <summary>
    /// Base interface para Registry
    /// </summary>
    public interface IRegistry
    {
        /// <summary>
        /// Reads a registry value from location (SAFE --> will not send exception)
        /// </summary>
        /// <param name="rk">registry key location</param>
        /// <param name="subKey">key name</param>
        /// <param name="KeyName">registry value name</param>
        /// <returns>string</returns>
        string Read(RegistryKey rk, string subKey, string KeyName);

        /// <summary>
        /// Reads the sub keys from location (SAFE --> will not send exception)
        /// </summary>
        /// <param name="rk">Key Registry</param>
        /// <param name="subKey">Sub Key</param>
        /// <param name="KeyName">Key Name</param>
        /// <returns>list of strings</returns>
        List<string> ReadSubKeys(RegistryKey rk, string subKey, string KeyName);

        /// <summary>
        /// Writes a registry key (SAFE --> will not send exception)
        /// </summary>
        /// <param name="rk">registry key location</param>
        /// <param name="subKey">key name</param>
        /// <param name="KeyName">registry value name</param>
        /// <param name="Value">value content</param>
        bool Write(RegistryKey rk, string subKey, string KeyName, object Value);

        /// <summary>
        /// Writes a registry key in the selected rights (SAFE --> will not send exception)
        /// </summary>
        /// <param name="rk">Registry key</param>
        /// <param name="subKey">sub key</param>
        /// <param name="KeyName">Key Name</param>
        /// <param name="Value">Object type value</param>
        /// <param name="rs">Registry security rights</param>
        /// <param name="valueKind">Registry value kind</param>
        bool Write(RegistryKey rk, string subKey, string KeyName, object Value, RegistrySecurity rs, RegistryValueKind valueKind);

        /// <summary>
        /// Deletes a registry key
        /// </summary>
        /// <param name="rk">registry key location</param>
        /// <param name="subKey">key name</param>
        /// <param name="KeyName">registry value name</param>
        bool DeleteKey(RegistryKey rk, string subKey, string KeyName);

        /// <summary>
        /// Deletes a sub key path
        /// </summary>
        /// <param name="rk">registry key location</param>
        /// <param name="subKey">key path</param>
        bool DeleteSubKeyTree(RegistryKey rk, string subKey);

        /// <summary>
        /// Checks if a registry value exists (SAFE --> will not send exception)
        /// </summary>
        /// <param name="rk">registry key location</param>
        /// <param name="sk">key name</param>
        /// <param name="value">registry value name</param>
        /// <returns>boolean</returns>
        bool RegistryValueExists(RegistryKey rk, string sk, string value);
    }
}
