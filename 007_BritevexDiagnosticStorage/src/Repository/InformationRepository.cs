/*
 * Creates, deletes and queries Information rows via the context inherited from
 * BaseRepositoryCloud. Each mutating method finishes with SaveChanges, making every call a
 * complete unit of work, and the read methods run their queries at once with ToList or
 * FirstOrDefault.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class InformationRepository : BaseRepositoryCloud, IRepository<Information>
    {
        public void Create(Information t)
        {
            britevexDiagnosticContextSql.Information.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Create(List<Information> t)
        {
            // AddRange stages the full list and one SaveChanges commits it.
            britevexDiagnosticContextSql.Information.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            var t = Get(ID);
            britevexDiagnosticContextSql.Information.Remove(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<Information> t)
        {
            // Removes the given entities in one save rather than one save per entity.
            britevexDiagnosticContextSql.Information.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void DeleteAll()
        {
            var t = GetAll();
            britevexDiagnosticContextSql.Information.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public Information Get(Guid ID)
        {
            // Yields null rather than throwing when the ID is absent.
            return britevexDiagnosticContextSql.Information.FirstOrDefault(p => p.ID == ID);
        }

        public List<Information> GetAll()
        {
            // Reads the entire set into a new list.
            return britevexDiagnosticContextSql.Information.ToList();
        }

        public List<Information> Where(System.Linq.Expressions.Expression<Func<Information, bool>> query)
        {
            return britevexDiagnosticContextSql.Information.Where(query).ToList();
        }
    }
}
