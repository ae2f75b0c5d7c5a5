/*
 * Persists and queries OperatingSystem entities through the britevexDiagnosticContext inherited
 * from BaseRepositoryLocal, meeting the IRepository<OperatingSystem> contract. Each create or
 * delete stages its change on the OperatingSystem set and saves it before returning, and the query
 * methods read from that same set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class OperatingSystemLocalRepository : BaseRepositoryLocal, IRepository<OperatingSystem>
    {

        public void Create(OperatingSystem t)
        {
            // The entity is saved as soon as it is added, so it is committed when this call ends.
            britevexDiagnosticContext.OperatingSystem.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Create(List<OperatingSystem> t)
        {
            britevexDiagnosticContext.OperatingSystem.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // Resolves the ID to the stored instance via Get, since Remove needs the entity
            // itself; the ID should exist.
            var t = Get(ID);
            britevexDiagnosticContext.OperatingSystem.Remove(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(List<OperatingSystem> t)
        {
            britevexDiagnosticContext.OperatingSystem.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void DeleteAll()
        {
            // Reads all rows into memory first, then removes them as one range with a single save.
            var t = GetAll();
            britevexDiagnosticContext.OperatingSystem.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public OperatingSystem Get(Guid ID)
        {
            return britevexDiagnosticContext.OperatingSystem.Where(p => p.ID == ID).FirstOrDefault();
        }

        public List<OperatingSystem> GetAll()
        {
            return britevexDiagnosticContext.OperatingSystem.ToList();
        }

        public List<OperatingSystem> Where(System.Linq.Expressions.Expression<Func<OperatingSystem, bool>> query)
        {
            // Filtering runs in the set's query provider because the predicate arrives as an
            // expression, and only matches are copied into the list.
            return britevexDiagnosticContext.OperatingSystem.Where(query).ToList();
        }
    }
}
