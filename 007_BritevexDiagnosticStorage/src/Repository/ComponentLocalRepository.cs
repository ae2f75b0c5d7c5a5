/*
 * Gives IRepository<Component> access to the Component set of the context supplied by
 * BaseRepositoryLocal. Additions and removals are committed inside each method by SaveChanges, so
 * callers do not save them themselves. Reads return a single entity or null, or a fully loaded
 * list.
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
    public class ComponentLocalRepository : BaseRepositoryLocal, IRepository<Component>
    {
        public void Create(Component t)
        {
            britevexDiagnosticContext.Component.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Create(List<Component> t)
        {
            britevexDiagnosticContext.Component.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        /// <summary>
        /// Deleting by ID takes two database trips. Get first queries for the row, then SaveChanges
        /// issues the delete for the entity it returned.
        /// </summary>
        public void Delete(Guid ID)
        {
            var Component = Get(ID);
            britevexDiagnosticContext.Component.Remove(Component);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(List<Component> t)
        {
            britevexDiagnosticContext.Component.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void DeleteAll()
        {
            List<Component> ComponentList = GetAll();
            britevexDiagnosticContext.Component.RemoveRange(ComponentList);
            britevexDiagnosticContext.SaveChanges();
        }

        public Component Get(Guid ID)
        {
            Component Component = britevexDiagnosticContext.Component.FirstOrDefault(p => p.ID == ID);
            return Component;
        }

        public List<Component> GetAll()
        {
            List<Component> expirationdateList = britevexDiagnosticContext.Component.ToList<Component>();
            return expirationdateList;
        }

        /// <summary>
        /// Only rows the predicate accepts are returned. For example, a predicate that tests ID
        /// returns a list with zero or one entity.
        /// </summary>
        public List<Component> Where(Expression<Func<Component, bool>> query)
        {
            return britevexDiagnosticContext.Component.Where(query).ToList();
        }
    }
}
