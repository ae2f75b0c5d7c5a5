/*
 * Holds registry keys and paths for components as plain strings, without data-contract attributes.
 */
namespace Britevex.Diagnostic.Schema.Params_Results
{
    public class GetComponentsPathResult 
    {
        public string RegistryInstallationPath { get; set; }
        public string ADDRegistryKey { get; set; }
        public string SDKRegistryKey { get; set; }
        public string SDKPath { get; set; }
        public string ComponentPath { get; set; }
    }
}
