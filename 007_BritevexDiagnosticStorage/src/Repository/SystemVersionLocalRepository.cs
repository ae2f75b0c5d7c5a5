/*
 * Covers the IRepository<SystemVersion> operations on the SystemVersion set of the inherited
 * britevexDiagnosticContext. Additions and removals are saved within the same call that stages
 * them. Lookups by ID, full listing and predicate queries all return materialized results.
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
    public class SystemVersionLocalRepository:BaseRepositoryLocal,IRepository<SystemVersion>
    {

        /// <summary>
        /// Add only stages the entity on the set. The SaveChanges call right after it is what
        /// writes the entity, and without it the insert would stay pending on the context.
        /// </summary>
        public void Create(SystemVersion t)
        {
            britevexDiagnosticContext.SystemVersion.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Create(List<SystemVersion> t)
        {
            britevexDiagnosticContext.SystemVersion.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Delete(Guid ID)
        {
            SystemVersion t=Get(ID);
            britevexDiagnosticContext.SystemVersion.Remove(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Delete(List<SystemVersion> t)
        {
            britevexDiagnosticContext.SystemVersion.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void DeleteAll()
        {
            List<SystemVersion> t = GetAll();
            britevexDiagnosticContext.SystemVersion.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public SystemVersion Get(Guid ID)
        {
            return britevexDiagnosticContext.SystemVersion.FirstOrDefault(p=> p.ID==ID);
        }
        public List<SystemVersion> GetAll()
        {
            return britevexDiagnosticContext.SystemVersion.ToList();
        }
        /// <summary>
        /// The predicate is an expression tree handed to the set's Where. ToList executes it now
        /// and returns the matching entities as a list.
        /// </summary>
        public List<SystemVersion> Where(Expression<Func<SystemVersion, bool>> query)
        {
            return britevexDiagnosticContext.SystemVersion.Where(query).ToList();
        }

    }
}
