/*
 * Handles storage of Prerequisites entities for IRepository<Prerequisites>, working on the
 * Prerequisites set of the britevexDiagnosticContext supplied by BaseRepositoryLocal. Create and
 * Delete stage their change and then call SaveChanges immediately. Get, GetAll and Where read the
 * set and materialize their results.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class PrerequisitesLocalRepository : BaseRepositoryLocal, IRepository<Prerequisites>
    {

        public void Create(Prerequisites t)
        {
            britevexDiagnosticContext.Prerequisites.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }
        /// <summary>
        /// The whole list is added before a single SaveChanges, so a batch of, say, 20 items is
        /// written in one save rather than 20.
        /// </summary>
        public void Create(List<Prerequisites> t)
        {
            britevexDiagnosticContext.Prerequisites.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Delete(Guid ID)
        {
            Prerequisites t = Get(ID);
            britevexDiagnosticContext.Prerequisites.Remove(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Delete(List<Prerequisites> t)
        {
            britevexDiagnosticContext.Prerequisites.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void DeleteAll()
        {
            List<Prerequisites> t = GetAll();
            britevexDiagnosticContext.Prerequisites.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public Prerequisites Get(Guid ID)
        {
            return britevexDiagnosticContext.Prerequisites.FirstOrDefault(p => p.ID == ID);
        }
        public List<Prerequisites> GetAll()
        {
            return britevexDiagnosticContext.Prerequisites.ToList();
        }
        /// <summary>
        /// Taking an Expression rather than a delegate lets the set's Where pass the predicate on
        /// to the query provider. ToList runs it at once, so the caller gets a fixed list.
        /// </summary>
        public List<Prerequisites> Where(Expression<Func<Prerequisites, bool>> query)
        {
            return britevexDiagnosticContext.Prerequisites.Where(query).ToList();
        }

    }
}
