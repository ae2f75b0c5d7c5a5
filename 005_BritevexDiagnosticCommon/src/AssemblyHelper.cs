using Britevex.Diagnostic.Storage;

namespace Britevex.Diagnostic.Common
{
    /// <summary>
    /// Folder that holds the assemblies, where appsettings.json is shipped. The lookup is the one of
    /// Storage's AssemblyHelperLite; both assemblies are deployed side by side.
    /// </summary>
    public static class AssemblyHelper
    {
        public static string Directory
        {
            get { return AssemblyHelperLite.Directory; }
        }
    }
}
