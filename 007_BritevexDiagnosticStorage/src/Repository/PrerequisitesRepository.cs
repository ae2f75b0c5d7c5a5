/*
 * Stores, looks up and removes Prerequisites rows through the Prerequisites set of the inherited
 * context, following the IRepository<Prerequisites> contract. Additions and removals are staged on
 * the set and committed by an immediate SaveChanges, so callers never need a separate save step.
 */
using Britevex.Diagnostic.Schema.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract()]
    public class PrerequisitesRepository : BaseRepositoryCloud, IRepository<Prerequisites>
    {
        public void Create(Prerequisites t)
        {
            britevexDiagnosticContextSql.Prerequisites.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// The whole list is added and then written with a single SaveChanges, instead of one save
        /// per item.
        /// </summary>
        public void Create(List<Prerequisites> t)
        {
            britevexDiagnosticContextSql.Prerequisites.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // The row is fetched by Get so that the tracked instance is the one removed.
            Prerequisites process = Get(ID);
            britevexDiagnosticContextSql.Prerequisites.Remove(process);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<Prerequisites> t)
        {
            britevexDiagnosticContextSql.Prerequisites.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void DeleteAll()
        {
            var processes = GetAll();
            britevexDiagnosticContextSql.Prerequisites.RemoveRange(processes);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public Prerequisites Get(Guid ID)
        {
            return britevexDiagnosticContextSql.Prerequisites.FirstOrDefault(p => p.ID == ID);
        }

        public List<Prerequisites> GetAll()
        {
            return britevexDiagnosticContextSql.Prerequisites.ToList();
        }

        /// <summary>
        /// The predicate is an expression tree, so the query provider can turn it into the database
        /// query; ToList runs that query and returns the matches, which may be an empty list.
        /// </summary>
        public List<Prerequisites> Where(Expression<Func<Prerequisites, bool>> query)
        {
            return britevexDiagnosticContextSql.Prerequisites.Where(query).ToList();
        }
    }
}
