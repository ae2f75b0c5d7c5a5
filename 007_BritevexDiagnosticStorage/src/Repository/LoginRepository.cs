/*
 * Reads and writes Login rows on the context from BaseRepositoryCloud, saving after each create or
 * delete so no change waits for a later call.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class LoginRepository : BaseRepositoryCloud, IRepository<Login>
    {
        public void Create(Login t)
        {
            britevexDiagnosticContextSql.Login.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Create(List<Login> t)
        {
            britevexDiagnosticContextSql.Login.AddRange(t);
            // One save covers the whole list.
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // Look the row up first; null comes back for an unknown ID.
            var t = Get(ID);
            britevexDiagnosticContextSql.Login.Remove(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<Login> t)
        {
            britevexDiagnosticContextSql.Login.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void DeleteAll()
        {
            var t = GetAll();
            // Every row is loaded into memory before removal, so this costs one read of the full
            // table.
            britevexDiagnosticContextSql.Login.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public Login Get(Guid ID)
        {
            return britevexDiagnosticContextSql.Login.FirstOrDefault(p => p.ID == ID);
        }

        public List<Login> GetAll()
        {
            return britevexDiagnosticContextSql.Login.ToList();
        }

        public List<Login> Where(System.Linq.Expressions.Expression<Func<Login, bool>> query)
        {
            // The expression form keeps the filter inside the database query, and ToList returns
            // the matching rows at once.
            return britevexDiagnosticContextSql.Login.Where(query).ToList();
        }
    }
}
