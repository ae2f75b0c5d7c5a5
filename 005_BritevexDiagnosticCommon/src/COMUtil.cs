/*
 * Registers, unregisters and checks COM DLLs by running regsvr32 elevated and silently, and by
 * reading a value under HKEY_LOCAL_MACHINE. Register and unregister build the same command line
 * and differ only in the switch and in how a nonzero exit code is reported: RegisterCOM returns
 * false, UnregisterCOM throws.
 */
using System;
using Microsoft.Win32;

namespace Britevex.Diagnostic.Common
{
    public class COMUtil
    {
        #region Constants

        private const string FILENAME_COMMAND = "regsvr32.exe";
        /// <summary>
        /// Starts regsvr32 with elevation; the verb only takes effect because UseShellExecute is
        /// true.
        /// </summary>
        private const string VERB = "runas";//Necesary
        #endregion
        /// <summary>
        /// Register a Com Component in the system
        /// </summary>
        /// <param name="path">Path of the dll</param>
        /// <param name="name">Name of the dll</param>
        /// <returns></returns>
        public bool RegisterCOM(string path, string name)
        {
            bool toReturn = false;
            using (System.Diagnostics.Process process = new System.Diagnostics.Process())
            {
                try
                {
                    // path and name are joined as they are, so path must end with a separator.
                    // Quote characters are removed before a leading quote is added, and /s keeps
                    // regsvr32 from showing message boxes.
                    string command = "/s /i " + "\"" + (path + name).Replace("\"", string.Empty) ?? "";
                    process.StartInfo.FileName = FILENAME_COMMAND;
                    process.StartInfo.Arguments = command;
                    process.StartInfo.UseShellExecute = true;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.Verb = VERB;
                    process.Start();
                    // Blocks until regsvr32 exits; an exit code of 0 means success.
                    process.WaitForExit();

                    if (process.ExitCode != 0)
                        return false;

                    toReturn = true;
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    throw;
                }
            }

            return toReturn;
        }


        /// <summary>
        /// Unregister a Com Component in the system
        /// </summary>
        /// <param name="path">Path of the dll</param>
        /// <param name="name">Name of the ddl</param>
        /// <returns></returns>
        public bool UnregisterCOM(string path, string name)
        {
            bool toReturn = false;
            System.Diagnostics.Process process = null;
            try
            {
                // Same command as RegisterCOM, but with /u so regsvr32 unregisters the DLL.
                string command = "/s /u " + "\"" + (path + name).Replace("\"", string.Empty) ?? "";
                process = new System.Diagnostics.Process();
                process.StartInfo.FileName = FILENAME_COMMAND;
                process.StartInfo.Arguments = command;
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.Verb = VERB;
                process.StartInfo.CreateNoWindow = true;
                process.Start();
                process.WaitForExit();

                // A nonzero exit code is turned into an exception here, where RegisterCOM returns
                // false instead.
                if (process.ExitCode != 0)
                    throw new Exception("The DLL COM could not be Unregistered");

                toReturn = true;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                process.Close();
            }

            return toReturn;
        }


        /// <summary>
        /// Check if the com is registered
        /// </summary>
        /// <param name="subKey"></param>
        /// <param name="keyName"></param>
        /// <returns></returns>
        public bool COMExists(string subKey, string keyName)
        {
            bool toReturn = false;
            try
            {
                RegistryKey rootKey = Registry.LocalMachine;
                Britevex.Diagnostic.Common.WindowsRegistry.RegistryUtil Reg = new Britevex.Diagnostic.Common.WindowsRegistry.RegistryUtil();
                // True when RegistryUtil.Read returns a non-null value for keyName under subKey of
                // HKEY_LOCAL_MACHINE.
                toReturn = Reg.Read(rootKey, subKey, keyName) != null ? true : false;
            }
            catch (Exception e)
            {
                throw (e);
            }
            return toReturn;
        }
    }
}
