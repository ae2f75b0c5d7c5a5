/*
 * Gives the folder holding this assembly by taking its CodeBase URI, unescaping it so %20 becomes
 * a space, and dropping the file name.
 */
using System.IO;

namespace Britevex.Diagnostic.Storage
{
    public static class AssemblyHelperLite
    {
        public static string Directory
        {
            get
            {
                var uri = new System.UriBuilder(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
                return Path.GetDirectoryName(System.Uri.UnescapeDataString(uri.Path));
            }
        }
    }
}
