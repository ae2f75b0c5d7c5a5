using System;

namespace Britevex.Diagnostic.Core.Diagnostic
{
    public partial class DiagnosticManager
    {
        /// <summary>
        /// Los productos piden Windows 7 (6.1) o posterior.
        /// </summary>
        public bool ValidWindowsVersion()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(6, 1);
        }
    }
}
