/*
 * Reads and writes Windows registry values, passing each root key through GetRegistryVersion first
 * so a 32-bit process sees the 64-bit registry view. Read and Write uppercase the value name, and
 * the read helpers return null for an absent subkey. Other errors are rethrown, except in
 * RegistryValueExists, which answers false.
 */
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Britevex.Diagnostic.Tracking
{
    public class RegistryUtilLite
    {
        /// <summary>
        /// Returns null when subKey is absent; if the subkey exists but lacks the value, GetValue
        /// yields null and ToString throws.
        /// </summary>
        public string Read(RegistryKey rk, string subKey, string KeyName)
        {
            try
            {
                rk = GetRegistryVersion(rk);
                using (RegistryKey sk1 = rk.OpenSubKey(subKey))
                {
                    // If the RegistryKey exists I get its value
                    // or null is returned.
                    if (sk1 == null)
                        return null;

                    // Registry names are case-insensitive, so the uppercased name still matches a
                    // value stored in any case.
                    return sk1.GetValue(KeyName.ToUpper()).ToString();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Expects a multi-string value: other kinds fail the string[] cast, and a missing value
        /// makes ToList throw; the name is used as given, not uppercased.
        /// </summary>
        public List<string> ReadValues(RegistryKey rk, string subKey, string KeyName)
        {
            try
            {
                rk = GetRegistryVersion(rk);
                using (RegistryKey sk1 = rk.OpenSubKey(subKey))
                {
                    // If the RegistryKey exists I get its value
                    // or null is returned.
                    if (sk1 == null)
                        return null;

                    return ((string[])(sk1.GetValue(KeyName))).ToList();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Children holding "2" and "1" give ["1", "2"]; children lacking the value are skipped,
        /// and a missing subKey throws at GetSubKeyNames.
        /// </summary>
        public List<string> ReadSubKeys(RegistryKey rk, string subKey, string KeyName)
        {
            // The bag accepts adds from the parallel loop's threads in no fixed order, hence the
            // final sort.
            ConcurrentBag<string> lstInstalled = new ConcurrentBag<string>();

            try
            {
                rk = GetRegistryVersion(rk);
                using (RegistryKey rkTemp = rk.OpenSubKey(subKey))
                {
                    Parallel.ForEach(rkTemp.GetSubKeyNames(), skName =>
                    {
                        using (RegistryKey tempKey = rkTemp.OpenSubKey(skName))
                        {
                            // Swallows the failure for one child, such as a missing value or a key
                            // that will not open, so the other children still count.
                            try
                            {
                                lstInstalled.Add(tempKey.GetValue(KeyName).ToString());
                            }
                            catch
                            {
                            }
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return lstInstalled.OrderBy(p => p).ToList();
        }

        /// <summary>
        /// A missing key, a missing value or any exception all give false.
        /// </summary>
        public bool RegistryValueExists(RegistryKey rk, string sk, string value)
        {
            bool regValueExists = false;

            try
            {
                rk = GetRegistryVersion(rk);
                using (RegistryKey skTemp = rk.OpenSubKey(sk))
                {
                    if (skTemp != null)
                    {
                        if (skTemp.GetValue(value, null) != null)
                            regValueExists = true;
                    }
                } // end using

                return regValueExists;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// In a 32-bit process, replaces one of the five hive roots with the same hive in the
        /// 64-bit view. In a 64-bit process, or when Name is not exactly a hive root, as for an
        /// opened subkey, the key comes back unchanged.
        /// </summary>
        public RegistryKey GetRegistryVersion(RegistryKey reg)
        {
            try
            {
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
            catch (Exception ex)
            {
                throw ex;
            }

            return reg;
        }

        /// <summary>
        /// CreateSubKey opens subKey for writing and creates missing parts of the path; false comes
        /// back only if it returns null.
        /// </summary>
        public bool Write(RegistryKey rk, string subKey, string KeyName, object Value)
        {
            try
            {
                rk = GetRegistryVersion(rk);
                using (RegistryKey sk1 = rk.CreateSubKey(subKey))
                {
                    if (sk1 == null)
                    {
                        return false;
                    }
                    else
                    {
                        // Save the value
                        sk1.SetValue(KeyName.ToUpper(), Value);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
