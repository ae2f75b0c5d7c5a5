/*
 * Stores and reads DerivedApplication rows through the SQL context inherited from
 * BaseRepositoryCloud. Every write method stages its change and then calls SaveChanges itself, so
 * each call commits on its own and callers need no separate save step.
 */
using Britevex.Diagnostic.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class DerivedApplicationRepository : BaseRepositoryCloud, IRepository<DerivedApplication>
    {
        public void Create(DerivedApplication t)
        {
            britevexDiagnosticContextSql.DerivedApplication.Add(t);
            // The Add above only stages the entity; this call writes it.
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Create(List<DerivedApplication> t)
        {
            britevexDiagnosticContextSql.DerivedApplication.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // FirstOrDefault yields null for an unknown ID, so the ID must exist for Remove to get
            // an entity.
            var t = Get(ID);
            britevexDiagnosticContextSql.DerivedApplication.Remove(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<DerivedApplication> t)
        {
            britevexDiagnosticContextSql.DerivedApplication.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void DeleteAll()
        {
            // Loads every row into memory first, then removes them all with a single save.
            var t = GetAll();
            britevexDiagnosticContextSql.DerivedApplication.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public DerivedApplication Get(Guid ID)
        {
            return britevexDiagnosticContextSql.DerivedApplication.FirstOrDefault(p => p.ID == ID);
        }

        public List<DerivedApplication> GetAll()
        {
            return britevexDiagnosticContextSql.DerivedApplication.ToList();
        }

        public List<DerivedApplication> Where(System.Linq.Expressions.Expression<Func<DerivedApplication, bool>> query)
        {
            // The expression lets the filter run in the database, and ToList runs it now, so the
            // caller gets results rather than a deferred query.
            return britevexDiagnosticContextSql.DerivedApplication.Where(query).ToList();
        }
    }
}
