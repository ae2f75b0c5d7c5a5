using Britevex.Diagnostic.Core.DiagnoserFactory.Interface;

namespace Britevex.Diagnostic.Core.DiagnoserFactory
{
    public class DiagnoserFactory
    {
        public IDiagnoser GetDiagnoser(string system)
        {
            return new ProductDiagnoser(system);
        }
    }
}
