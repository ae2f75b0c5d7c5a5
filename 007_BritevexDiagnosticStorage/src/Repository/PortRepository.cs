/*
 * Persists and reads Port entities through the Port set of the database context inherited from
 * BaseRepositoryCloud, implementing IRepository<Port>. Every write method stages its change on
 * that set and then calls SaveChanges at once, so each call commits on its own.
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
    public class PortRepository : BaseRepositoryCloud, IRepository<Port>
    {
        public void Create(Port t)
        {
            britevexDiagnosticContextSql.Port.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Create(List<Port> t)
        {
            britevexDiagnosticContextSql.Port.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// Resolves the entity with Get first, because Remove takes an instance rather than a key.
        /// </summary>
        public void Delete(Guid ID)
        {
            Port port = Get(ID);
            britevexDiagnosticContextSql.Port.Remove(port);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<Port> t)
        {
            britevexDiagnosticContextSql.Port.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// Loads every Port row into memory via GetAll and removes them all in one SaveChanges
        /// call, so the cost grows with the table size.
        /// </summary>
        public void DeleteAll()
        {
            var portList = GetAll();
            britevexDiagnosticContextSql.Port.RemoveRange(portList);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// FirstOrDefault yields null when no Port has this ID.
        /// </summary>
        public Port Get(Guid ID)
        {
            return britevexDiagnosticContextSql.Port.FirstOrDefault(p => p.ID == ID);
        }

        public List<Port> GetAll()
        {
            return britevexDiagnosticContextSql.Port.ToList();
        }

        public List<Port> Where(Expression<Func<Port, bool>> query)
        {
            return britevexDiagnosticContextSql.Port.Where(query).ToList();
        }
    }
}
