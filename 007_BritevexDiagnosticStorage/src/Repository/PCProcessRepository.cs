/*
 * Holds PCProcess entities in the SQL store reached through BaseRepositoryCloud. Writes stage a
 * change on the PCProcess set and save it before returning, and reads execute their queries
 * immediately.
 */
using Britevex.Diagnostic.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class PCProcessRepository : BaseRepositoryCloud, IRepository<PCProcess>
    {
        public void Create(PCProcess t)
        {
            britevexDiagnosticContextSql.PCProcess.Add(t);
            // The Add only stages the row; this call writes it.
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Create(List<PCProcess> t)
        {
            britevexDiagnosticContextSql.PCProcess.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            var t = Get(ID);
            // Expects t from Get to be a found row, since Get yields null for unknown IDs.
            britevexDiagnosticContextSql.PCProcess.Remove(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<PCProcess> t)
        {
            britevexDiagnosticContextSql.PCProcess.RemoveRange(t);
            // Removes the whole list in one save.
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void DeleteAll()
        {
            var t = GetAll();
            britevexDiagnosticContextSql.PCProcess.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public PCProcess Get(Guid ID)
        {
            // Returns null, not an exception, when no ID matches.
            return britevexDiagnosticContextSql.PCProcess.FirstOrDefault(p => p.ID == ID);
        }

        public List<PCProcess> GetAll()
        {
            return britevexDiagnosticContextSql.PCProcess.ToList();
        }

        public List<PCProcess> Where(System.Linq.Expressions.Expression<Func<PCProcess, bool>> query)
        {
            // ToList runs the translated filter now and returns its rows.
            return britevexDiagnosticContextSql.PCProcess.Where(query).ToList();
        }
    }
}
