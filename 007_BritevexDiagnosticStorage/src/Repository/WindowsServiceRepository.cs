/*
 * Keeps WindowsService rows in the britevexDiagnosticContextSql context inherited from
 * BaseRepositoryCloud. Every write method finishes with SaveChanges, which also commits any other
 * pending change in the context. Get, GetAll and Where return tracked entities loaded from the
 * database.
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
    public class WindowsServiceRepository : BaseRepositoryCloud, IRepository<WindowsService>
    {
        public void Create(WindowsService t)
        {
            britevexDiagnosticContextSql.WindowsService.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Create(List<WindowsService> t)
        {
            // AddRange with a single SaveChanges writes the list as one batch.
            britevexDiagnosticContextSql.WindowsService.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // If no row has this ID, Get returns null and that is what Remove receives.
            var item = Get(ID);
            britevexDiagnosticContextSql.WindowsService.Remove(item);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<WindowsService> t)
        {
            britevexDiagnosticContextSql.WindowsService.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void DeleteAll()
        {
            // All rows are pulled into memory before being marked deleted, so one save clears the
            // table.
            var items = GetAll();
            britevexDiagnosticContextSql.WindowsService.RemoveRange(items);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public WindowsService Get(Guid ID)
        {
            return britevexDiagnosticContextSql.WindowsService.FirstOrDefault(p => p.ID == ID);
        }

        public List<WindowsService> GetAll()
        {
            return britevexDiagnosticContextSql.WindowsService.ToList();
        }

        public List<WindowsService> Where(System.Linq.Expressions.Expression<Func<WindowsService, bool>> query)
        {
            // The expression becomes SQL run on the database; ToList executes it right away and
            // returns the matching rows.
            return britevexDiagnosticContextSql.WindowsService.Where(query).ToList();
        }
    }
}
