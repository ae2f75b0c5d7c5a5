/*
 * Keeps Scheduler entities in the britevexDiagnosticContext context inherited from
 * BaseRepositoryLocal, saving after every write. The entity type is written as
 * Schema.Entities.Scheduler because inside the enclosing namespace, which ends in Scheduler, the
 * bare name would resolve to that namespace rather than to the entity class.
 */
using Britevex.Diagnostic.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Britevex.Diagnostic.Schema.Entities;
using static Britevex.Diagnostic.Storage.BaseRepositoryLocal;

namespace Britevex.Diagnostic.Storage.Repository.Scheduler
{
    [DataContract]
    public class SchedulerRepository : BaseRepositoryLocal, IRepository<Schema.Entities.Scheduler>
    {
        public void Create(Schema.Entities.Scheduler t)
        {
            britevexDiagnosticContext.Scheduler.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Create(List<Schema.Entities.Scheduler> t)
        {
            // One SaveChanges covers the whole list, so the batch is written in a single save.
            britevexDiagnosticContext.Scheduler.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // Get returns null when no entity has this ID; that result is passed on to Remove
            // unchanged.
            var item = Get(ID);
            britevexDiagnosticContext.Scheduler.Remove(item);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(List<Schema.Entities.Scheduler> t)
        {
            britevexDiagnosticContext.Scheduler.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void DeleteAll()
        {
            // GetAll loads every row so RemoveRange can mark each one deleted before the single
            // save.
            var items = GetAll();
            britevexDiagnosticContext.Scheduler.RemoveRange(items);
            britevexDiagnosticContext.SaveChanges();
        }

        public Schema.Entities.Scheduler Get(Guid ID)
        {
            return britevexDiagnosticContext.Scheduler.FirstOrDefault(p => p.ID == ID);
        }

        public List<Schema.Entities.Scheduler> GetAll()
        {
            return britevexDiagnosticContext.Scheduler.ToList();
        }

        public List<Schema.Entities.Scheduler> Where(System.Linq.Expressions.Expression<Func<Schema.Entities.Scheduler, bool>> query)
        {
            // Runs the translated predicate on the database. Returned entities stay tracked, so
            // edits to them are written by the next SaveChanges any write method here makes.
            return britevexDiagnosticContext.Scheduler.Where(query).ToList();
        }
    }
}
