/*
 * Gives create, read and delete access to Port entities through the context set
 * britevexDiagnosticContext.Port, as IRepository<Port> requires. Every mutating call ends with
 * SaveChanges, so the change is written before the method returns. Every read ends in ToList or
 * FirstOrDefault, so the query has already executed when the caller gets the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Britevex.Diagnostic.Schema.Entities;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class PortLocalRepository:BaseRepositoryLocal,IRepository<Port>
    {

        public void Create(Port t)
        {
            britevexDiagnosticContext.Port.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Create(List<Port> t)
        {
            britevexDiagnosticContext.Port.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Delete(Guid ID)
        {
            Port t=Get(ID);
            britevexDiagnosticContext.Port.Remove(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Delete(List<Port> t)
        {
            britevexDiagnosticContext.Port.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        /// <summary>
        /// Loads every Port row into memory through GetAll, then removes the whole list with one
        /// RemoveRange and saves once. On an empty set the list is empty and nothing is removed.
        /// </summary>
        public void DeleteAll()
        {
            List<Port> t = GetAll();
            britevexDiagnosticContext.Port.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public Port Get(Guid ID)
        {
            return britevexDiagnosticContext.Port.FirstOrDefault(p=> p.ID==ID);
        }
        public List<Port> GetAll()
        {
            return britevexDiagnosticContext.Port.ToList();
        }
        public List<Port> Where(Expression<Func<Port, bool>> query)
        {
            return britevexDiagnosticContext.Port.Where(query).ToList();
        }

    }
}
