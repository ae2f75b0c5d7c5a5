/*
 * Manages OperatingSystem entities in the SQL context from BaseRepositoryCloud. Every method that
 * changes data ends in SaveChanges, so each call is committed when it returns, and the getters
 * return a single entity or a fully loaded list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class OperatingSystemRepository : BaseRepositoryCloud, IRepository<OperatingSystem>
    {
        public void Create(OperatingSystem t)
        {
            britevexDiagnosticContextSql.OperatingSystem.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Create(List<OperatingSystem> t)
        {
            // The list is staged in full and committed by the one save below.
            britevexDiagnosticContextSql.OperatingSystem.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // For an ID that no row has, Get returns null.
            var t = Get(ID);
            britevexDiagnosticContextSql.OperatingSystem.Remove(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<OperatingSystem> t)
        {
            britevexDiagnosticContextSql.OperatingSystem.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();

        }

        public void DeleteAll()
        {
            var t = GetAll();
            // Reads the whole table through GetAll, then removes it in a single save.
            britevexDiagnosticContextSql.OperatingSystem.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public OperatingSystem Get(Guid ID)
        {
            return britevexDiagnosticContextSql.OperatingSystem.FirstOrDefault(p => p.ID == ID);
        }

        public List<OperatingSystem> GetAll()
        {
            // Returns a new list of every row.
            return britevexDiagnosticContextSql.OperatingSystem.ToList();
        }

        public List<OperatingSystem> Where(System.Linq.Expressions.Expression<Func<OperatingSystem, bool>> query)
        {
            // Filtering runs in the database, not on rows already loaded.
            return britevexDiagnosticContextSql.OperatingSystem.Where(query).ToList();
        }

    }
}
