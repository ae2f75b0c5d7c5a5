/*
 * Stores and queries BaseLine entities through the BaseLine set of the context inherited from
 * BaseRepositoryLocal, as IRepository<BaseLine> requires. Each create or delete method calls
 * SaveChanges right away, so every call is committed on its own. Get, GetAll and Where only read.
 */
using Britevex.Diagnostic.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract()]
    public class BaseLineLocalRepository : BaseRepositoryLocal, IRepository<BaseLine>
    {
        public void Create(BaseLine t)
        {
            britevexDiagnosticContext.BaseLine.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Create(List<BaseLine> t)
        {
            britevexDiagnosticContext.BaseLine.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        /// <summary>
        /// Get returns null when no row has this ID, and that null is passed on to Remove
        /// unchanged.
        /// </summary>
        public void Delete(Guid ID)
        {
            var BaseLine = Get(ID);
            britevexDiagnosticContext.BaseLine.Remove(BaseLine);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(List<BaseLine> t)
        {
            britevexDiagnosticContext.BaseLine.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        /// <summary>
        /// Every row is first loaded into memory and then marked deleted, so both the time and the
        /// memory used grow with the size of the table.
        /// </summary>
        public void DeleteAll()
        {
            List<BaseLine> BaseLineList = GetAll();
            britevexDiagnosticContext.BaseLine.RemoveRange(BaseLineList);
            britevexDiagnosticContext.SaveChanges();
        }

        public BaseLine Get(Guid ID)
        {
            BaseLine BaseLine = britevexDiagnosticContext.BaseLine.FirstOrDefault(p => p.ID == ID);
            return BaseLine;
        }

        public List<BaseLine> GetAll()
        {
            List<BaseLine> expirationdateList = britevexDiagnosticContext.BaseLine.ToList<BaseLine>();
            return expirationdateList;
        }

        public List<BaseLine> Where(Expression<Func<BaseLine, bool>> query)
        {
            return britevexDiagnosticContext.BaseLine.Where(query).ToList();
        }
    }
}
