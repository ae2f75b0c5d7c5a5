/*
 * Creates, reads and deletes SystemVersionUpdate records through the matching set of the context
 * inherited from BaseRepositoryCloud, implementing IRepository<SystemVersionUpdate>. Two write
 * methods depend on read methods: Delete(Guid) fetches through Get, and DeleteAll through GetAll,
 * before anything is removed. Every change is saved by a SaveChanges call inside the same method.
 */
using Britevex.Diagnostic.Schema;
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
    public class SystemVersionUpdateRepository : BaseRepositoryCloud, IRepository<SystemVersionUpdate>
    {
        /// <summary>
        /// The new record is staged with Add and stored by the SaveChanges that follows.
        /// </summary>
        public void Create(SystemVersionUpdate t)
        {
            britevexDiagnosticContextSql.SystemVersionUpdate.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Create(List<SystemVersionUpdate> t)
        {
            britevexDiagnosticContextSql.SystemVersionUpdate.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            SystemVersionUpdate protocol = Get(ID);
            britevexDiagnosticContextSql.SystemVersionUpdate.Remove(protocol);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// No lookup is done here: the caller passes the instances, and RemoveRange plus one
        /// SaveChanges deletes them together.
        /// </summary>
        public void Delete(List<SystemVersionUpdate> t)
        {
            britevexDiagnosticContextSql.SystemVersionUpdate.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void DeleteAll()
        {
            var protocols = GetAll();
            britevexDiagnosticContextSql.SystemVersionUpdate.RemoveRange(protocols);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// Null comes back when no SystemVersionUpdate carries this ID.
        /// </summary>
        public SystemVersionUpdate Get(Guid ID)
        {
            return britevexDiagnosticContextSql.SystemVersionUpdate.FirstOrDefault(p => p.ID == ID);
        }

        /// <summary>
        /// ToList makes the query run now and returns all rows in a new list.
        /// </summary>
        public List<SystemVersionUpdate> GetAll()
        {
            return britevexDiagnosticContextSql.SystemVersionUpdate.ToList();
        }

        public List<SystemVersionUpdate> Where(Expression<Func<SystemVersionUpdate, bool>> query)
        {
            return britevexDiagnosticContextSql.SystemVersionUpdate.Where(query).ToList();
        }
    }
}
