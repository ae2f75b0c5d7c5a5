/*
 * Wraps the context's set named System, which holds BaseSystem entities, in the
 * IRepository<BaseSystem> operations, using the context inherited from BaseRepositoryLocal. Writes
 * go through Add, AddRange, Remove or RemoveRange and are followed at once by SaveChanges. Reads
 * run a query and return its results.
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
    public class BaseSystemLocalRepository : BaseRepositoryLocal, IRepository<BaseSystem>
    {
        public void Create(BaseSystem t)
        {
            britevexDiagnosticContext.System.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Create(List<BaseSystem> t)
        {
            britevexDiagnosticContext.System.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            var BaseSystem = Get(ID);
            britevexDiagnosticContext.System.Remove(BaseSystem);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(List<BaseSystem> t)
        {
            britevexDiagnosticContext.System.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void DeleteAll()
        {
            List<BaseSystem> BaseSystemList = GetAll();
            britevexDiagnosticContext.System.RemoveRange(BaseSystemList);
            britevexDiagnosticContext.SaveChanges();
        }

        /// <summary>
        /// FirstOrDefault yields the row whose ID matches, or null when none does. ID is the key
        /// configured in the context, so at most one row can match.
        /// </summary>
        public BaseSystem Get(Guid ID)
        {
            BaseSystem BaseSystem = britevexDiagnosticContext.System.FirstOrDefault(p => p.ID == ID);
            return BaseSystem;
        }

        public List<BaseSystem> GetAll()
        {
            List<BaseSystem> expirationdateList = britevexDiagnosticContext.System.ToList<BaseSystem>();
            return expirationdateList;
        }

        /// <summary>
        /// The expression goes to EF Core as a query, so it can be translated to SQL, and ToList
        /// runs it against the database immediately.
        /// </summary>
        public List<BaseSystem> Where(Expression<Func<BaseSystem, bool>> query)
        {
            return britevexDiagnosticContext.System.Where(query).ToList();
        }
    }
}
