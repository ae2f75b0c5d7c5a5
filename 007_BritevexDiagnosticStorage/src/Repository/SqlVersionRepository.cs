/*
 * Gives IRepository<SqlVersion> access to the SqlVersion set of the inherited context. Create and
 * delete calls change the set and call SaveChanges straight away, while Get, GetAll and Where
 * query it and return materialized results.
 */
using Britevex.Diagnostic.Schema.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract()]
    public class SqlVersionRepository : BaseRepositoryCloud, IRepository<SqlVersion>
    {
        /// <summary>
        /// Add stages the entity as new, and SaveChanges writes it before the method returns.
        /// </summary>
        public void Create(SqlVersion t)
        {
            britevexDiagnosticContextSql.SqlVersion.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Create(List<SqlVersion> t)
        {
            britevexDiagnosticContextSql.SqlVersion.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// The lookup through Get supplies the instance that Remove needs.
        /// </summary>
        public void Delete(Guid ID)
        {
            SqlVersion protocol = Get(ID);
            britevexDiagnosticContextSql.SqlVersion.Remove(protocol);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<SqlVersion> t)
        {
            britevexDiagnosticContextSql.SqlVersion.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// Pulls the whole SqlVersion table through GetAll, then deletes it with a single
        /// SaveChanges.
        /// </summary>
        public void DeleteAll()
        {
            var protocols = GetAll();
            britevexDiagnosticContextSql.SqlVersion.RemoveRange(protocols);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public SqlVersion Get(Guid ID)
        {
            return britevexDiagnosticContextSql.SqlVersion.FirstOrDefault(p => p.ID == ID);
        }

        public List<SqlVersion> GetAll()
        {
            return britevexDiagnosticContextSql.SqlVersion.ToList();
        }

        /// <summary>
        /// Filtering happens in the query itself, because the predicate stays an expression tree
        /// until ToList runs it.
        /// </summary>
        public List<SqlVersion> Where(Expression<Func<SqlVersion, bool>> query)
        {
            return britevexDiagnosticContextSql.SqlVersion.Where(query).ToList();
        }
    }
}
