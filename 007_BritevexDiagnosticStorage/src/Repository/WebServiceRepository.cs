/*
 * Keeps WebService rows in the britevexDiagnosticContextSql context inherited from
 * BaseRepositoryCloud. Each Create and Delete ends with SaveChanges, while Get, GetAll and Where
 * return tracked entities, so edits made to them are written by the next save this context
 * performs.
 */
using Britevex.Diagnostic.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using static Britevex.Diagnostic.Storage.BaseRepositoryCloud;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class WebServiceRepository : BaseRepositoryCloud, IRepository<WebService>
    {
        public void Create(WebService t)
        {
            britevexDiagnosticContextSql.WebService.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Create(List<WebService> t)
        {
            // All items are staged with AddRange and written by one SaveChanges call.
            britevexDiagnosticContextSql.WebService.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // Get returns null for an unknown ID, and that null is what Remove receives.
            var item = Get(ID);
            britevexDiagnosticContextSql.WebService.Remove(item);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<WebService> t)
        {
            britevexDiagnosticContextSql.WebService.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void DeleteAll()
        {
            // Every row is materialized first, then all are marked deleted and removed in one
            // save.
            var items = GetAll();
            britevexDiagnosticContextSql.WebService.RemoveRange(items);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public WebService Get(Guid ID)
        {
            return britevexDiagnosticContextSql.WebService.FirstOrDefault(p => p.ID == ID);
        }

        public List<WebService> GetAll()
        {
            return britevexDiagnosticContextSql.WebService.ToList();
        }

        public List<WebService> Where(System.Linq.Expressions.Expression<Func<WebService, bool>> query)
        {
            // The predicate must be translatable to SQL because it runs on the database; ToList
            // fetches the matches at once.
            return britevexDiagnosticContextSql.WebService.Where(query).ToList();
        }
    }
}
