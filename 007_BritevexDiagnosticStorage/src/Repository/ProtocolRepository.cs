/*
 * Wraps the Protocol set of the inherited database context with create, read and delete operations
 * for IRepository<Protocol>. Reads go through Get, GetAll and Where; the delete methods stage
 * Remove or RemoveRange and, like the create methods, finish with SaveChanges before returning.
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
    public class ProtocolRepository : BaseRepositoryCloud, IRepository<Protocol>
    {
        public void Create(Protocol t)
        {
            britevexDiagnosticContextSql.Protocol.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Create(List<Protocol> t)
        {
            britevexDiagnosticContextSql.Protocol.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            Protocol protocol = Get(ID);
            britevexDiagnosticContextSql.Protocol.Remove(protocol);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// Unlike Delete(Guid), no lookup happens here: the caller supplies the instances, and one
        /// SaveChanges commits all the removals.
        /// </summary>
        public void Delete(List<Protocol> t)
        {
            britevexDiagnosticContextSql.Protocol.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void DeleteAll()
        {
            var protocols = GetAll();
            britevexDiagnosticContextSql.Protocol.RemoveRange(protocols);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// Returns the first Protocol whose ID matches, or null if none does.
        /// </summary>
        public Protocol Get(Guid ID)
        {
            return britevexDiagnosticContextSql.Protocol.FirstOrDefault(p => p.ID == ID);
        }

        public List<Protocol> GetAll()
        {
            // ToList executes the query at once and returns every Protocol row as a new list.
            return britevexDiagnosticContextSql.Protocol.ToList();
        }

        public List<Protocol> Where(Expression<Func<Protocol, bool>> query)
        {
            return britevexDiagnosticContextSql.Protocol.Where(query).ToList();
        }
    }
}
