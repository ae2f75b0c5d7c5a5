/*
 * Stores, fetches and deletes SystemComponent entities on
 * britevexDiagnosticContext.SystemComponent, implementing IRepository<SystemComponent> over the
 * context from BaseRepositoryLocal. Each change method calls SaveChanges itself, so callers do not
 * need a separate save step. Queries are executed inside each read method.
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
    public class SystemComponentLocalRepository:BaseRepositoryLocal,IRepository<SystemComponent>
    {

        public void Create(SystemComponent t)
        {
            britevexDiagnosticContext.SystemComponent.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }
        /// <summary>
        /// AddRange stages all items and one SaveChanges persists them together.
        /// </summary>
        public void Create(List<SystemComponent> t)
        {
            britevexDiagnosticContext.SystemComponent.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Delete(Guid ID)
        {
            SystemComponent t=Get(ID);
            britevexDiagnosticContext.SystemComponent.Remove(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Delete(List<SystemComponent> t)
        {
            britevexDiagnosticContext.SystemComponent.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        /// <summary>
        /// GetAll is called first to load the rows to remove, so the cost grows with the size of
        /// the whole set.
        /// </summary>
        public void DeleteAll()
        {
            List<SystemComponent> t = GetAll();
            britevexDiagnosticContext.SystemComponent.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        /// <summary>
        /// Returns the first entity whose ID equals the argument, or null when no row matches.
        /// </summary>
        public SystemComponent Get(Guid ID)
        {
            return britevexDiagnosticContext.SystemComponent.FirstOrDefault(p=> p.ID==ID);
        }
        public List<SystemComponent> GetAll()
        {
            return britevexDiagnosticContext.SystemComponent.ToList();
        }
        public List<SystemComponent> Where(Expression<Func<SystemComponent, bool>> query)
        {
            return britevexDiagnosticContext.SystemComponent.Where(query).ToList();
        }

    }
}
