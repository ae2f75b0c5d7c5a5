/*
 * Keeps SystemVersionUpdate entities for IRepository<SystemVersionUpdate>, acting on
 * britevexDiagnosticContext.SystemVersionUpdate from BaseRepositoryLocal. Every write path stages
 * its change and then calls SaveChanges before returning. Read paths materialize the query before
 * handing back the result.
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
    public class SystemVersionUpdateLocalRepository:BaseRepositoryLocal,IRepository<SystemVersionUpdate>
    {

        public void Create(SystemVersionUpdate t)
        {
            britevexDiagnosticContext.SystemVersionUpdate.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Create(List<SystemVersionUpdate> t)
        {
            britevexDiagnosticContext.SystemVersionUpdate.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        /// <summary>
        /// Delete(Guid) depends on Get to turn the ID into an entity instance, because Remove works
        /// on instances rather than keys.
        /// </summary>
        public void Delete(Guid ID)
        {
            SystemVersionUpdate t=Get(ID);
            britevexDiagnosticContext.SystemVersionUpdate.Remove(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Delete(List<SystemVersionUpdate> t)
        {
            britevexDiagnosticContext.SystemVersionUpdate.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        /// <summary>
        /// Removes every stored SystemVersionUpdate by loading the full list through GetAll,
        /// passing it to RemoveRange, and saving once.
        /// </summary>
        public void DeleteAll()
        {
            List<SystemVersionUpdate> t = GetAll();
            britevexDiagnosticContext.SystemVersionUpdate.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public SystemVersionUpdate Get(Guid ID)
        {
            return britevexDiagnosticContext.SystemVersionUpdate.FirstOrDefault(p=> p.ID==ID);
        }
        /// <summary>
        /// Returns a new list holding every row in the set at the time of the call.
        /// </summary>
        public List<SystemVersionUpdate> GetAll()
        {
            return britevexDiagnosticContext.SystemVersionUpdate.ToList();
        }
        public List<SystemVersionUpdate> Where(Expression<Func<SystemVersionUpdate, bool>> query)
        {
            return britevexDiagnosticContext.SystemVersionUpdate.Where(query).ToList();
        }

    }
}
