/*
 * Checks whether an Avira folder exists under either Program Files directory of the main drive.
 * The instance constructor sets the static paths that the static AviraExists reads, so an
 * AntivirusUtil must be constructed before calling it.
 */
using System;
using System.IO;
using System.Resources;
using Britevex.Diagnostic.Common.FileSystem;
using Britevex.Diagnostic.Common.Firewall;

namespace Britevex.Diagnostic.Common.Antivirus
{
    public class AntivirusUtil
    {
        /// <summary>
        /// Both paths stay null until the constructor runs, and each new instance sets them again.
        /// </summary>
        private static string aviraPath32;
        private static string aviraPath64;

        public AntivirusUtil()
        {
            aviraPath32 = Path.Combine(FileSystemUtil.GetMainDrive(), @"Program Files\Avira");
            aviraPath64 = Path.Combine(FileSystemUtil.GetMainDrive(), @"Program Files (x86)\Avira");
        }

        #region "Avira"

        /// <summary>
        /// Check if Avira folder exists
        /// </summary>
        public static bool AviraExists()
        {
            bool result = false;

            try
            {
                // Directory.Exists returns false for a null path, so the result is false until an
                // instance has been constructed.
                if ((Directory.Exists(aviraPath32)) || Directory.Exists(aviraPath64))
                {
                    result = true;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return result;
        }

        #endregion "Avira"
    }
}
