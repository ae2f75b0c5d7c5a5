/*
 * Persists and reads PCProcess entities through the britevexDiagnosticContext inherited from
 * BaseRepositoryLocal, to satisfy IRepository<PCProcess>. Each write method stages its change on
 * the context's PCProcess set and then calls SaveChanges, so every call is persisted before it
 * returns. Reads end in ToList or FirstOrDefault, so queries run before the method returns rather
 * than handing back a live query.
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
    public class PCProcessLocalRepository:BaseRepositoryLocal,IRepository<PCProcess>
    {

        public void Create(PCProcess t)
        {
            britevexDiagnosticContext.PCProcess.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Create(List<PCProcess> t)
        {
            britevexDiagnosticContext.PCProcess.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        /// <summary>
        /// Looks the entity up through Get first, so Remove receives the instance the context
        /// returned and not a copy built by the caller.
        /// </summary>
        public void Delete(Guid ID)
        {
            PCProcess t=Get(ID);
            britevexDiagnosticContext.PCProcess.Remove(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Delete(List<PCProcess> t)
        {
            britevexDiagnosticContext.PCProcess.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void DeleteAll()
        {
            List<PCProcess> t = GetAll();
            britevexDiagnosticContext.PCProcess.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public PCProcess Get(Guid ID)
        {
            // FirstOrDefault yields the default value, null for an entity class, when no row has
            // the given ID.
            return britevexDiagnosticContext.PCProcess.FirstOrDefault(p=> p.ID==ID);
        }
        public List<PCProcess> GetAll()
        {
            return britevexDiagnosticContext.PCProcess.ToList();
        }
        public List<PCProcess> Where(Expression<Func<PCProcess, bool>> query)
        {
            return britevexDiagnosticContext.PCProcess.Where(query).ToList();
        }

    }
}
