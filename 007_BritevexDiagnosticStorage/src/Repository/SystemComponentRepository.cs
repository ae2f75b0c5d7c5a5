/*
 * Handles persistence of SystemComponent entities on the SystemComponent set of the context from
 * BaseRepositoryCloud, as IRepository<SystemComponent> requires. Each write is committed by its
 * own SaveChanges call; Delete(Guid) and DeleteAll first read entities through Get or GetAll and
 * then remove what they loaded.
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
    public class SystemComponentRepository : BaseRepositoryCloud, IRepository<SystemComponent>
    {
        public void Create(SystemComponent t)
        {
            britevexDiagnosticContextSql.SystemComponent.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// One SaveChanges covers the whole list, so all the items are written in the same save.
        /// </summary>
        public void Create(List<SystemComponent> t)
        {
            britevexDiagnosticContextSql.SystemComponent.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            SystemComponent protocol = Get(ID);
            britevexDiagnosticContextSql.SystemComponent.Remove(protocol);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<SystemComponent> t)
        {
            britevexDiagnosticContextSql.SystemComponent.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// Every row is materialized before removal, so memory use scales with the table size.
        /// </summary>
        public void DeleteAll()
        {
            var protocols = GetAll();
            britevexDiagnosticContextSql.SystemComponent.RemoveRange(protocols);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public SystemComponent Get(Guid ID)
        {
            return britevexDiagnosticContextSql.SystemComponent.FirstOrDefault(p => p.ID == ID);
        }

        public List<SystemComponent> GetAll()
        {
            return britevexDiagnosticContextSql.SystemComponent.ToList();
        }

        /// <summary>
        /// An empty list is returned when no SystemComponent matches the predicate.
        /// </summary>
        public List<SystemComponent> Where(Expression<Func<SystemComponent, bool>> query)
        {
            return britevexDiagnosticContextSql.SystemComponent.Where(query).ToList();
        }
    }
}
