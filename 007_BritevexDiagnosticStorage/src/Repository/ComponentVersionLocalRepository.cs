/*
 * Stores, looks up and removes ComponentVersion entities through the britevexDiagnosticContext
 * inherited from BaseRepositoryLocal, as IRepository<ComponentVersion> requires. Each write method
 * stages its change on the ComponentVersion set and calls SaveChanges before returning, so every
 * call commits on its own and callers have no separate save step.
 */
using Britevex.Diagnostic.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class ComponentVersionLocalRepository : BaseRepositoryLocal, IRepository<ComponentVersion>
    {
        public void Create(ComponentVersion t)
        {
            britevexDiagnosticContext.ComponentVersion.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }

        /// <summary>
        /// All items are added first and saved once, so a list of three entities costs one
        /// SaveChanges rather than three.
        /// </summary>
        public void Create(List<ComponentVersion> t)
        {
            britevexDiagnosticContext.ComponentVersion.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // Remove takes the entity instance rather than its key, so the row is fetched by ID
            // first; the ID is expected to match a stored row.
            var t = Get(ID);
            britevexDiagnosticContext.ComponentVersion.Remove(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(List<ComponentVersion> t)
        {
            britevexDiagnosticContext.ComponentVersion.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void DeleteAll()
        {
            var t = GetAll();
            britevexDiagnosticContext.ComponentVersion.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public ComponentVersion Get(Guid ID)
        {
            // Gives the first row whose ID equals the argument, or the type's default value when
            // none does.
            return britevexDiagnosticContext.ComponentVersion.Where(p => p.ID == ID).FirstOrDefault();
        }

        public List<ComponentVersion> GetAll()
        {
            return britevexDiagnosticContext.ComponentVersion.ToList();
        }

        public List<ComponentVersion> Where(System.Linq.Expressions.Expression<Func<ComponentVersion, bool>> query)
        {
            return britevexDiagnosticContext.ComponentVersion.Where(query).ToList();
        }
    }
}
