/*
 * Stores NetFwVersion entities through the SQL context inherited from BaseRepositoryCloud. Each
 * create and delete stages the change and saves it within the same method, and each read loads its
 * result before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class NetFwVersionRepository : BaseRepositoryCloud, IRepository<NetFwVersion>
    {
        public void Create(NetFwVersion t)
        {
            britevexDiagnosticContextSql.NetFwVersion.Add(t);
            // Commits the staged insert.
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Create(List<NetFwVersion> t)
        {
            britevexDiagnosticContextSql.NetFwVersion.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // Get gives null when no row has this ID, so Remove receives only what the lookup
            // found.
            var t = Get(ID);
            britevexDiagnosticContextSql.NetFwVersion.Remove(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<NetFwVersion> t)
        {
            britevexDiagnosticContextSql.NetFwVersion.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void DeleteAll()
        {
            var t = GetAll();
            // Builds the removal set from GetAll, then saves once.
            britevexDiagnosticContextSql.NetFwVersion.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public NetFwVersion Get(Guid ID)
        {
            // Returns the first row with a matching ID, or null.
            return britevexDiagnosticContextSql.NetFwVersion.FirstOrDefault(p => p.ID == ID);
        }

        public List<NetFwVersion> GetAll()
        {
            return britevexDiagnosticContextSql.NetFwVersion.ToList();
        }

        public List<NetFwVersion> Where(System.Linq.Expressions.Expression<Func<NetFwVersion, bool>> query)
        {
            // The predicate is an expression tree, so it becomes part of the database query, and
            // the list is filled now.
            return britevexDiagnosticContextSql.NetFwVersion.Where(query).ToList();
        }
    }
}
