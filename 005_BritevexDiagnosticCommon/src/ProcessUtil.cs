using System.Diagnostics;

namespace Britevex.Diagnostic.Common
{
    public static class ProcessUtil
    {
        /// <summary>
        /// processName is the name without extension, as Process.ProcessName gives it.
        /// </summary>
        public static bool ProcessExist(string processName)
        {
            return Process.GetProcessesByName(processName).Length > 0;
        }

        /// <summary>
        /// Ends every process with that name and waits for each to exit.
        /// </summary>
        public static void KillProcess(string processName)
        {
            foreach (Process process in Process.GetProcessesByName(processName))
            {
                using (process)
                {
                    process.Kill();
                    process.WaitForExit();
                }
            }
        }
    }
}
