/*
 * Puts a shortcut named Britevex.Diagnostic.Notification.lnk in the current user's Startup folder,
 * pointing to the notification executable in the Notifier folder under the base path from
 * BritevexUtil. The shortcut is built through the shell link COM object and written with
 * IPersistFile.Save. An existing shortcut is left untouched, even if its target differs.
 */
using Britevex.Diagnostic.Common.Utils;
using System;
using System.IO;

namespace Britevex.Diagnostic.Common
{
    public class ShortCut
    {
        public static void CreateShortCut()
        {
            try
            {
                var roaming = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
                string pathAccessDoc = Path.Combine(roaming, "Britevex.Diagnostic.Notification" + ".lnk");

                if (!File.Exists(pathAccessDoc))
                {
                    IShellLink link = (IShellLink)new ShellLink();
                    link.SetDescription("Britevex.Diagnostic.Notification");
                    var pelvefenPath = BritevexUtil.GetPelvefenBasePath();
                    link.SetPath(pelvefenPath + @"\" + @"Notifier"+@"\"+ "Britevex.Diagnostic.Notification.exe");

                    var file = (System.Runtime.InteropServices.ComTypes.IPersistFile)link;
                    file.Save(pathAccessDoc, false);
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
