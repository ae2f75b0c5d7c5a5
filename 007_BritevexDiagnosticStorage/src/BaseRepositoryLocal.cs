using Microsoft.EntityFrameworkCore;
using System;

namespace Britevex.Diagnostic.Storage
{
    /// <summary>
    /// Base for repositories over the local SQLite BritevexDiagnosticContext. Each instance owns
    /// one context until Dispose is called.
    /// </summary>
    public abstract class BaseRepositoryLocal : IDisposable
    {
        internal BritevexDiagnosticContext britevexDiagnosticContext;
        public BaseRepositoryLocal()
        {
            britevexDiagnosticContext = new BritevexDiagnosticContext();
            // The schema is prepared here as well as in the context's own constructor, and this
            // call is not wrapped in a try block, so a failure here reaches the caller.
            britevexDiagnosticContext.Database.EnsureCreated();
            britevexDiagnosticContext.Database.Migrate();
        }
        public void Dispose()
        {
            britevexDiagnosticContext.Dispose();
        }
    }
}
