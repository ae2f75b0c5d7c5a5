using Microsoft.EntityFrameworkCore;
using System;
namespace Britevex.Diagnostic.Storage
{
    /// <summary>
    /// Base for repositories over BritevexDiagnosticContextSql. Each instance owns one context
    /// until Dispose is called.
    /// </summary>
    public abstract class BaseRepositoryCloud : IDisposable
    {
        internal BritevexDiagnosticContextSql britevexDiagnosticContextSql;
        public BaseRepositoryCloud()
        {
            // The context is built and its schema prepared in the constructor, so every derived
            // repository starts with the database ready.
            britevexDiagnosticContextSql = new BritevexDiagnosticContextSql();
            britevexDiagnosticContextSql.Database.EnsureCreated();
            britevexDiagnosticContextSql.Database.Migrate();
        }
        public void Dispose()
        {
            britevexDiagnosticContextSql.Dispose();
        }
    }
}
