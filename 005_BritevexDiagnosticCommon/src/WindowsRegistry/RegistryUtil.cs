using Britevex.Diagnostic.Schema.Params_Results;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.AccessControl;
using System.Threading.Tasks;
using Britevex.Diagnostic.Common.Utils;

namespace Britevex.Diagnostic.Common.WindowsRegistry
{
    /// <summary>
    /// Registry helper that maps every root key to the 64-bit view before use. Writes and value
    /// checks against HKEY_CURRENT_USER go through an external tool run in the logged-on user's
    /// session.
    /// </summary>
    public class RegistryUtil : IRegistry
    {
        #region Methods

        /// <summary>
        /// Reads the specified SubKey and KeyName from a RegistryKey.
        /// </summary>
        /// <param name="rk">RegistryKey HKLM, HKCU, etc.</param>
        /// <param name="subKey">The Path subkey\subkey.</param>
        /// <param name="KeyName">The key subkey property.</param>
        /// <returns>The value of the KeyName.</returns>
        public string Read(RegistryKey rk, string subKey, string KeyName)
        {
            // Opening the registy key
            try
            {
                // A missing value makes GetValue return null, and the ToString call then throws.
                // The catch turns that, and any access error, into a null result, the same as a
                // missing subkey.
                rk = GetRegistryVersion(rk);
                // Open a subKey as read-only
                using (RegistryKey sk = rk.OpenSubKey(subKey))
                {
                    // If the subkey does not exist
                    if (sk == null)
                        return null;
                    else
                        return sk.GetValue(KeyName.ToUpper()).ToString();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the values of a KeyName from a SubKey in a RegistryKey.
        /// </summary>
        /// <param name="rk">RegistryKey HKLM, HKCU, etc.</param>
        /// <param name="subKey">The Path subkey\subkey.</param>
        /// <param name="KeyName">The key subkey property.</param>
        /// <returns>A list of the values from the specified key.</returns>
        public List<string> ReadValues(RegistryKey rk, string subKey, string KeyName)
        {
            // Opening the registy key
            try
            {
                // The cast requires a multi-string value. A value of another kind throws
                // InvalidCastException. A missing value throws from ToList. Both reach the caller.
                rk = GetRegistryVersion(rk);
                // Open a subKey as read-only
                using (RegistryKey sk = rk.OpenSubKey(subKey))
                {
                    // If the subkey does not exist
                    if (sk == null)
                        return null;
                    else
                        return ((string[])sk.GetValue(KeyName)).ToList();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Comprueba la versión de registro y devuelve la vista de 64 bits si el proceso es de 32bits.
        /// </summary>
        /// <param name="reg"></param>
        /// <returns>RegistryKey</returns>
        public RegistryKey GetRegistryVersion(RegistryKey reg)
        {
            // A 32-bit process would otherwise see the redirected 32-bit view of these hives. A
            // 64-bit process already sees the 64-bit view, so the key passes through unchanged.
            try
            {
                // The match is on the root name only. A subkey handle, or a key whose name is not
                // listed, is returned as is.
                switch (reg.Name)
                {
                    case "HKEY_CLASSES_ROOT":
                        if (!Environment.Is64BitProcess)
                            reg = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
                        break;
                    case "HKEY_CURRENT_USER":
                        if (!Environment.Is64BitProcess)
                            reg = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
                        break;
                    case "HKEY_LOCAL_MACHINE":
                        if (!Environment.Is64BitProcess)
                            reg = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                        break;
                    case "HKEY_USERS":
                        if (!Environment.Is64BitProcess)
                            reg = RegistryKey.OpenBaseKey(RegistryHive.Users, RegistryView.Registry64);
                        break;
                    case "HKEY_CURRENT_CONFIG":
                        if (!Environment.Is64BitProcess)
                            reg = RegistryKey.OpenBaseKey(RegistryHive.CurrentConfig, RegistryView.Registry64);
                        break;
                }

            }
            catch (Exception e)
            {

                throw e;
            }
            return reg;
        }


        /// <summary>
        /// Comprueba si la SubKey existe en el RegistryKey
        /// </summary>
        /// <param name="rk">RegistryKey HKEY_LOCAL_MACHINE, HKEY_CURRENT_USER, etc.</param>
        /// <param name="sk">SubKey string</param>
        /// <returns>true si existe, false en caso contrario</returns>
        public bool RegistrySubKeyExists(RegistryKey rk, string sk)
        {
            // The subkey is opened writable. A key that exists but cannot be written throws here
            // instead of returning false.
            bool result = false;
            try
            {
                rk = GetRegistryVersion(rk);
                RegistryKey regKey = rk.OpenSubKey(sk, true);

                if (regKey == null)
                    return false;
                else
                    result = true;
            }
            catch (Exception e)
            {
                throw e;
            }
            return result;
        }

        /// <summary>
        /// Manualmente establece una clave de registro
        /// </summary>
        /// <param name="rk">RegistryKey donde estará la ruta</param>
        /// <param name="subKey">SubKey de cadena</param>
        /// <param name="KeyName">Nombre del valor</param>
        /// <param name="Value">Valor a establecer</param>
        /// <returns>true Si todo es satisfactorio, false en caso contrario</returns>
        public bool Write(RegistryKey rk, string subKey, string KeyName, object Value)
        {
            try
            {
                RegistryUtil reg = new RegistryUtil();
                // This is a reference comparison with the shared HKEY_CURRENT_USER handle. That
                // hive belongs to the account running this process, which may not be the logged-on
                // user, so the write is handed to a helper started in the user's session.
                if (rk != Registry.CurrentUser)
                {
                    // CreateSubKey opens the key if it exists and creates the whole path if it
                    // does not.
                    rk = GetRegistryVersion(rk);
                    using (RegistryKey sk1 = rk.CreateSubKey(subKey))
                    {
                        if (sk1 == null)
                            return false;
                        // The value name is stored upper-cased. Registry names are
                        // case-insensitive, so Read still finds it, and Read also upper-cases the
                        // name it looks up.
                        sk1.SetValue(KeyName.ToUpper(), Value);
                    }
                    return true;
                }
                else
                {
                    return ExecCurrentUserExternalRegistryTool("Write", subKey, KeyName, Value);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Manually Sets a registry.
        /// </summary>
        /// <param name="rk">RegistryKey HKLM, HKCU, etc.</param>
        /// <param name="subKey">The Path subkey\subkey</param>
        /// <param name="KeyName">The key subkey property</param>
        /// <param name="Value">The value subkey of key subkey property.</param>
        /// <returns></returns>
        public bool Write(RegistryKey rk, string subKey, string KeyName, object Value, RegistrySecurity rs, RegistryValueKind valueKind)
        {
            try
            {
                rk = GetRegistryVersion(rk);
                // The security descriptor applies only when the key is newly created. An existing
                // key keeps its ACL. This overload writes the name as given, with no upper-casing,
                // and always uses the local hive, even for HKEY_CURRENT_USER.
                using (RegistryKey sk1 = rk.CreateSubKey(subKey, RegistryKeyPermissionCheck.Default, rs))
                {
                    if (sk1 == null)
                        return false;
                    sk1.SetValue(KeyName, Value, valueKind);
                }
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Deletes the Value from a key in the RegistryKey.
        /// </summary>
        /// <param name="rk">RegistryKey HKLM, HKCU, etc.</param>
        /// <param name="subKey">The Path subkey\subkey</param>
        /// <param name="KeyName">The key subkey property to delete</param>
        /// <returns></returns>
        public bool DeleteKey(RegistryKey rk, string subKey, string KeyName)
        {
            try
            {
                rk = GetRegistryVersion(rk);
                // The subkey is created if absent. DeleteValue then throws ArgumentException when
                // the value does not exist.
                using (RegistryKey sk1 = rk.CreateSubKey(subKey))
                {
                    if (sk1 == null)
                        return false;
                    sk1.DeleteValue(KeyName);
                }
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Deletes the Tree from a key in the RegistryKey.
        /// </summary>
        /// <param name="rk">RegistryKey HKLM, HKCU, etc.</param>
        /// <param name="subKey">The Path subkey\subkey</param>
        /// <returns></returns>
        public bool DeleteSubKeyTree(RegistryKey rk, string subKey)
        {
            try
            {
                // The call returns true whether or not the subkey existed, so removing it twice is
                // not an error.
                rk = GetRegistryVersion(rk);
                // Open a subKey as read-only
                using (RegistryKey sk = rk.OpenSubKey(subKey))
                {
                    // If the RegistryKey exists I delete it
                    if (sk != null)
                        rk.DeleteSubKeyTree(subKey);
                }

                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Reads the KeyName value of every subkey under the SubKey, sorted
        /// </summary>
        /// <param name="subKey"></param>
        /// <param name="KeyName"></param>
        /// <returns></returns>
        public List<string> ReadSubKeys(RegistryKey rk, string subKey, string KeyName)
        {
            // The bag is used because the subkeys are read in parallel and a List is not safe for
            // concurrent Add calls.
            ConcurrentBag<string> lstInstalled = new ConcurrentBag<string>();
            try
            {
                rk = GetRegistryVersion(rk);
                // Open a subKey as read-only
                using (RegistryKey rkTemp = rk.OpenSubKey(subKey))
                {
                    // A missing parent subkey leaves the key null, and this call then throws
                    // NullReferenceException to the caller.
                    Parallel.ForEach(rkTemp.GetSubKeyNames(), skName =>
                    {
                        using (RegistryKey skTemp = rkTemp.OpenSubKey(skName))
                        {
                            try
                            {
                                // Subkeys without the value are skipped silently. Duplicate values
                                // are all kept.
                                lstInstalled.Add(skTemp.GetValue(KeyName).ToString());
                            }
                            catch
                            {
                            }
                        }
                    });

                }

            }
            catch (Exception e)
            {

                throw e;
            }
            // The bag gives no fixed order, so the result is sorted to be stable. The sort uses
            // the default culture-aware string comparison.
            return lstInstalled.OrderBy(p => p).ToList();
        }


        /// <summary>
        /// Obtiene el valor de un KeyName dentro de una SubKey del Registro
        /// </summary>
        /// <param name="rk">RegistryKey HKEY_LOCAL_MACHINE, HKEY_CURRENT_USER, etc.</param>
        /// <param name="subkey">Sub llave o ruta</param>
        /// <param name="KeyName">Nombre de la llave de valor </param>
        /// <param name="KeyCompare">llave a comparar para cual se desea el valor</param>
        /// <param name="pattern">Patrón a comparar para encontrar el registro</param>
        /// <returns></returns>
        public string GetValueFromSubKey(RegistryKey rk, string subkey, string KeyName, string KeyCompare, string pattern)
        {
            // The result stays null when no subkey matches.
            string val = null;
            try
            {
                rk = GetRegistryVersion(rk);
                // Open a subKey as read-only
                using (var subkeys = rk.OpenSubKey(subkey))
                {
                    // Subkeys are scanned in registry enumeration order, and the first match wins.
                    foreach (string s in subkeys.GetSubKeyNames())
                    {
                        using (var targetKey = subkeys.OpenSubKey(s))
                        {
                            try
                            {
                                // Contains is ordinal and case-sensitive. Subkeys missing either
                                // value throw inside the try and are skipped.
                                if (targetKey.GetValue(KeyCompare).ToString().Contains(pattern))
                                {
                                    val = targetKey.GetValue(KeyName).ToString();
                                    break;
                                }

                            }
                            catch { }
                        }
                    }
                }

            }
            catch (Exception e)
            {

                throw e;
            }
            return val;
        }

        /// <summary>
        /// Ruta de la primera subllave de subkey cuyo valor KeyName contiene pattern, por ejemplo
        /// la llave de desinstalación de un producto por su DisplayName; null si ninguna coincide o
        /// no se puede leer el registro.
        /// </summary>
        public string GetRouteSubkeyFromSubKey(RegistryKey rk, string subkey, string KeyName, string pattern)
        {
            try
            {
                rk = GetRegistryVersion(rk);
                using (var subkeys = rk.OpenSubKey(subkey))
                {
                    foreach (string s in subkeys.GetSubKeyNames())
                    {
                        using (var targetKey = subkeys.OpenSubKey(s))
                        {
                            if (targetKey?.GetValue(KeyName)?.ToString().Contains(pattern) == true)
                            {
                                return subkey + "\\" + s;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Ejecutar el servicio para configurar permiso de modificar registro del usuario actual.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="subKey"></param>
        /// <param name="KeyName"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        private bool ExecCurrentUserExternalRegistryTool(string type, string subKey, string KeyName, Object Value)
        {
            using (var process = new Process())
            {
                try
                {
                    GetInstallationResult result = new GetInstallationResult();
                    // Only the first session id is used. With several interactive sessions, the
                    // helper acts on that session's user.
                    List<int> lstConsoleSessionId = BritevexUtil.obtenerSesionesProcesos();
                    //validate if process is working as administrator or Windows service and if exists at least one process explorer to set current user
                    if (lstConsoleSessionId.Count == 0)
                        throw new Exception();
                    else
                    {
                        // PsExec -i runs the tool on this session's desktop, and -h uses the
                        // elevated token when one is available.
                        int currentUserSessionId = lstConsoleSessionId[0];
                        //path of external tool paths
                        string psexecPath = System.IO.Path.Combine(BritevexUtil.GetPelvefenBasePath(), "PSTools", "PsExec.exe");
                        string currentUserRegistyToolsPath = System.IO.Path.Combine(BritevexUtil.GetPelvefenBasePath(), "PSTools", "CurrentUserRegistyTools", "CurrentUserRegistyTools.exe");

                        //arguments for making the current user access to doing registry read or write dynamically setting the current user
                        string Arguments = string.Format(@" -i {0} -h -accepteula {1} {2} {3} {4} {5}", currentUserSessionId, QuoteArgument(currentUserRegistyToolsPath), QuoteArgument(type), QuoteArgument(subKey), QuoteArgument(KeyName), QuoteArgument(Value));
                        process.StartInfo.FileName = psexecPath;
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        process.StartInfo.Arguments = Arguments;
                        process.StartInfo.UseShellExecute = false;
                        process.StartInfo.Verb = "runas";
                        process.StartInfo.RedirectStandardOutput = true;
                        // Standard output is read to the end before WaitForExit. Waiting first
                        // could block forever once the output pipe fills.
                        process.Start();
                        result.Message = process.StandardOutput.ReadToEnd();
                        process.WaitForExit();
                        result.ExitCode = process.ExitCode;
                        // Only exit code 0 counts as success. The captured message is not
                        // returned.
                        return result.ExitCode == 0 ? true : false;
                    }

                }
                catch (Exception e)
                {
                    // Any failure, including no interactive session, reports false rather than
                    // throwing.
                    return false;
                }
            }

        }

        /// <summary>
        /// Quotes a value as a single command line argument, escaping quotes and backslashes.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string QuoteArgument(object value)
        {
            // A null value becomes an empty string, which is emitted as an empty quoted argument.
            string text = Convert.ToString(value) ?? string.Empty;
            StringBuilder builder = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in text)
            {
                // Backslashes are counted rather than copied, because how many are needed depends
                // on the character that follows them.
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Backslashes before a quote are doubled, plus one to escape the quote itself.
                // Backslashes before any other character stay literal. For example, a\"b becomes
                // "a\\\"b".
                builder.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                builder.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so the closing quote is not escaped. For example,
            // C:\dir\ becomes "C:\dir\\".
            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return builder.ToString();
        }


        /// <summary>
        /// Validate value name in registry
        /// </summary>
        /// <param name="rk"></param>
        /// <param name="sk"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool RegistryValueExists(RegistryKey rk, string sk, string value)
        {
            bool result = false;
            RegistryUtil reg = new RegistryUtil();

            if (rk != Registry.CurrentUser)
            {
                try
                {
                    rk = GetRegistryVersion(rk);
                    using (RegistryKey key = rk.OpenSubKey(sk))
                    {
                        if (key != null)
                        {
                            // A value that exists counts even when its data is empty. Only a
                            // missing value makes GetValue return null.
                            if (key.GetValue(value, null) != null)
                                result = true;
                        }
                    }

                    return result;
                }
                catch (Exception e)
                {

                    return false;
                }
            }
            else
            {
                // The value name is sent in the Value position with an empty KeyName. The helper's
                // exit code carries the yes or no answer.
                return ExecCurrentUserExternalRegistryTool("RegistryValueExists", sk, "", value);
            }
        }

        /// <summary>
        /// Agrega Control total al user
        /// </summary>
        /// <param name="rk"></param>
        /// <returns></returns>
        public bool AddRegistrySecurity(RegistryKey rk, string subKey, string user)
        {
            bool result = false;
            try
            {
                rk = GetRegistryVersion(rk);

                // A missing subkey makes the key null, and GetAccessControl then throws, which is
                // rethrown.
                using (RegistryKey sk = rk.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.ReadPermissions | RegistryRights.ChangePermissions))
                {
                    var rs = sk.GetAccessControl();
                    // InheritOnly with ContainerInherit applies full control to child keys only,
                    // not to the key the rule is added to.
                    rs.AddAccessRule(new RegistryAccessRule(user, RegistryRights.FullControl, InheritanceFlags.ContainerInherit, PropagationFlags.InheritOnly, AccessControlType.Allow));
                    sk.SetAccessControl(rs);
                    result = true;
                }


            }
            catch (Exception e)
            {

                throw e;
            }
            return result;
        }


        /// <summary>
        /// Obtiene value names de la ruta en LocalMachine
        /// </summary>
        /// <returns>List</returns>
        public List<string> GetValueNames(string subkey)
        {
            try
            {
                // Always reads HKEY_LOCAL_MACHINE. A missing subkey throws on the null key and
                // yields an empty list.
                RegistryKey rk = GetRegistryVersion(Registry.LocalMachine);
                string[] valuesName = rk.OpenSubKey(subkey).GetValueNames();
                List<string> lst = new List<string>();
                lst.AddRange(valuesName);
                return lst;
            }
            catch (Exception)
            {

                return new List<string>();
            }

        }

        #endregion Methods

    }
}
