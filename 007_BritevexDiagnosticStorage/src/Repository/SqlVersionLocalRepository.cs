/*
 * Manages SqlVersion entities for IRepository<SqlVersion> through the SqlVersion set of the
 * inherited britevexDiagnosticContext. Create and Delete write through to storage by calling
 * SaveChanges right after staging the change. The read methods run their query immediately and
 * return an entity or a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Britevex.Diagnostic.Schema;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class SqlVersionLocalRepository:BaseRepositoryLocal,IRepository<SqlVersion>
    {

        public void Create(SqlVersion t)
        {
            britevexDiagnosticContext.SqlVersion.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Create(List<SqlVersion> t)
        {
            britevexDiagnosticContext.SqlVersion.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        /// <summary>
        /// When the ID matches a stored row, Get returns that entity, Remove marks it for deletion,
        /// and SaveChanges deletes it.
        /// </summary>
        public void Delete(Guid ID)
        {
            SqlVersion t=Get(ID);
            britevexDiagnosticContext.SqlVersion.Remove(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Delete(List<SqlVersion> t)
        {
            britevexDiagnosticContext.SqlVersion.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void DeleteAll()
        {
            List<SqlVersion> t = GetAll();
            britevexDiagnosticContext.SqlVersion.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public SqlVersion Get(Guid ID)
        {
            return britevexDiagnosticContext.SqlVersion.FirstOrDefault(p=> p.ID==ID);
        }
        public List<SqlVersion> GetAll()
        {
            return britevexDiagnosticContext.SqlVersion.ToList();
        }
        /// <summary>
        /// For example, a predicate such as s =&gt; s.ID == id returns a list holding the matching
        /// rows, or an empty list when nothing matches.
        /// </summary>
        public List<SqlVersion> Where(Expression<Func<SqlVersion, bool>> query)
        {
            return britevexDiagnosticContext.SqlVersion.Where(query).ToList();
        }

    }
}
