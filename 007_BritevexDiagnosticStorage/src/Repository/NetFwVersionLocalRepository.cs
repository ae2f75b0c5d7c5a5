/*
 * Stores and retrieves NetFwVersion entities on the NetFwVersion set of the
 * britevexDiagnosticContext from BaseRepositoryLocal, satisfying IRepository<NetFwVersion>. Every
 * write calls SaveChanges itself, and deletes by ID or of everything first read the instances to
 * remove through Get or GetAll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class NetFwVersionLocalRepository : BaseRepositoryLocal, IRepository<NetFwVersion>
    {
        public void Create(NetFwVersion t)
        {
            britevexDiagnosticContext.NetFwVersion.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Create(List<NetFwVersion> t)
        {
            // Queues every item and then saves once, so the list is committed in a single
            // SaveChanges.
            britevexDiagnosticContext.NetFwVersion.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // Looks the row up by key first because Remove works on the entity, not its ID.
            var t = Get(ID);
            britevexDiagnosticContext.NetFwVersion.Remove(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(List<NetFwVersion> t)
        {
            britevexDiagnosticContext.NetFwVersion.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void DeleteAll()
        {
            var t = GetAll();
            britevexDiagnosticContext.NetFwVersion.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public NetFwVersion Get(Guid ID)
        {
            // Takes the first NetFwVersion with the given ID, or the default value when there is
            // none.
            return britevexDiagnosticContext.NetFwVersion.Where(p => p.ID == ID).FirstOrDefault();
        }

        public List<NetFwVersion> GetAll()
        {
            // Copies the full set into a new list, which DeleteAll relies on to gather its
            // targets.
            return britevexDiagnosticContext.NetFwVersion.ToList();
        }

        public List<NetFwVersion> Where(System.Linq.Expressions.Expression<Func<NetFwVersion, bool>> query)
        {
            return britevexDiagnosticContext.NetFwVersion.Where(query).ToList();
        }
    }
}
