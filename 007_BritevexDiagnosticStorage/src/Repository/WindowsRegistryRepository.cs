/*
 * Keeps WindowsRegistry rows in the britevexDiagnosticContextSql context inherited from
 * BaseRepositoryCloud. Writes stage a change on the WindowsRegistry set and save immediately;
 * reads return entities the context tracks, so changing one and then calling any write method here
 * also persists that change.
 */
using Britevex.Diagnostic.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using static Britevex.Diagnostic.Storage.BaseRepositoryCloud;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class WindowsRegistryRepository : BaseRepositoryCloud, IRepository<WindowsRegistry>
    {
        public void Create(WindowsRegistry t)
        {
            britevexDiagnosticContextSql.WindowsRegistry.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Create(List<WindowsRegistry> t)
        {
            // One SaveChanges for the whole list, not one per entry.
            britevexDiagnosticContextSql.WindowsRegistry.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // Loads the row by ID first; when none matches, Get yields null and that goes to
            // Remove.
            var item = Get(ID);
            britevexDiagnosticContextSql.WindowsRegistry.Remove(item);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<WindowsRegistry> t)
        {
            britevexDiagnosticContextSql.WindowsRegistry.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void DeleteAll()
        {
            // The entire table is read into memory, each row is marked deleted, and a single save
            // removes them.
            var items = GetAll();
            britevexDiagnosticContextSql.WindowsRegistry.RemoveRange(items);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public WindowsRegistry Get(Guid ID)
        {
            return britevexDiagnosticContextSql.WindowsRegistry.FirstOrDefault(p => p.ID == ID);
        }

        public List<WindowsRegistry> GetAll()
        {
            return britevexDiagnosticContextSql.WindowsRegistry.ToList();
        }

        public List<WindowsRegistry> Where(System.Linq.Expressions.Expression<Func<WindowsRegistry, bool>> query)
        {
            // Filtering happens in the database after the provider translates the expression; the
            // result list is built immediately by ToList.
            return britevexDiagnosticContextSql.WindowsRegistry.Where(query).ToList();
        }
    }
}
