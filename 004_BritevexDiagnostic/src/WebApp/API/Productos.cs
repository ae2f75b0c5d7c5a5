/*
 * Plain data holder with three public string properties, all null by default.
 */
namespace Britevex.Diagnostic.WebApp.API
{
    public class Productos
    {
        public string nombre { get; set; }
        public string version { get; set; }

        public string versionActualizar { get; set; }
    }
}
