/*
 * Each instance creates its own TrackingDiagnosticContext, makes sure the database exists, applies
 * pending migrations, keeps the context for subclasses in this assembly, and releases it on
 * Dispose.
 */
using Microsoft.EntityFrameworkCore;
using System;
namespace Britevex.Diagnostic.Storage
{
    public abstract class BaseRepositoryTracking : IDisposable
    {
        internal TrackingDiagnosticContext trackingDiagnosticContext;
        public BaseRepositoryTracking()
        {
            trackingDiagnosticContext = new TrackingDiagnosticContext();
            trackingDiagnosticContext.Database.EnsureCreated();
            trackingDiagnosticContext.Database.Migrate();
        }

        public void Dispose()
        {
            trackingDiagnosticContext.Dispose();
        }
    }
}
