/*
 * Persists ExpirationDate entities through the inherited SQL context. Writes stage a change on the
 * ExpirationDate set and commit it with SaveChanges in the same call, while reads return a single
 * entity or a fully loaded list.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class ExpirationDateRepository : BaseRepositoryCloud, IRepository<ExpirationDate>
    {
        public void Create(ExpirationDate t)
        {
            britevexDiagnosticContextSql.ExpirationDate.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Create(List<ExpirationDate> t)
        {
            britevexDiagnosticContextSql.ExpirationDate.AddRange(t);
            // The whole list goes out in one SaveChanges, so a batch is saved together rather than
            // row by row.
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // Get returns null when no row has this ID, so Delete relies on the ID being present.
            var t = Get(ID);
            britevexDiagnosticContextSql.ExpirationDate.Remove(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<ExpirationDate> t)
        {
            britevexDiagnosticContextSql.ExpirationDate.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void DeleteAll()
        {
            var t = GetAll();
            britevexDiagnosticContextSql.ExpirationDate.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public ExpirationDate Get(Guid ID)
        {
            // Returns the first match or null, so callers must check for null.
            return britevexDiagnosticContextSql.ExpirationDate.FirstOrDefault(p => p.ID == ID);
        }

        public List<ExpirationDate> GetAll()
        {
            return britevexDiagnosticContextSql.ExpirationDate.ToList();
        }

        /// <summary>
        /// The method takes an expression tree rather than a delegate, so the condition becomes
        /// part of the database query instead of being applied in memory.
        /// </summary>
        public List<ExpirationDate> Where(System.Linq.Expressions.Expression<Func<ExpirationDate, bool>> query)
        {
            return britevexDiagnosticContextSql.ExpirationDate.Where(query).ToList();
        }
    }
}
