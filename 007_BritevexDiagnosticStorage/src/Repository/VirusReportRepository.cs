/*
 * Stores and reads VirusReport rows through the context inherited from BaseRepositoryCloud. Each
 * create or delete is saved at once by its own SaveChanges call, and lookups return materialized
 * lists or single rows. The entity type is written as Schema.Entities.VirusReport throughout.
 */
using Britevex.Diagnostic.Schema.Entities;
using Britevex.Diagnostic.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class VirusReportRepository : BaseRepositoryCloud, IRepository<Schema.Entities.VirusReport>
    {
        public void Create(Schema.Entities.VirusReport t)
        {
            britevexDiagnosticContextSql.VirusReport.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// Adds all reports and commits them in one SaveChanges call.
        /// </summary>
        public void Create(List<Schema.Entities.VirusReport> t)
        {
            britevexDiagnosticContextSql.VirusReport.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// Looks the report up with Get and removes that instance. Get returns null when the ID is
        /// unknown.
        /// </summary>
        public void Delete(Guid ID)
        {
            Schema.Entities.VirusReport t = Get(ID);

            britevexDiagnosticContextSql.VirusReport.Remove(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<Schema.Entities.VirusReport> t)
        {
            britevexDiagnosticContextSql.VirusReport.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// Loads every report into memory, then removes them all in a single save.
        /// </summary>
        public void DeleteAll()
        {
            List<Schema.Entities.VirusReport> t = GetAll();

            britevexDiagnosticContextSql.VirusReport.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public Schema.Entities.VirusReport Get(Guid ID)
        {
            return britevexDiagnosticContextSql.VirusReport.FirstOrDefault(p => p.ID == ID);
        }

        public List<Schema.Entities.VirusReport> GetAll()
        {
            return britevexDiagnosticContextSql.VirusReport.ToList();
        }

        /// <summary>
        /// The query provider applies the filter expression before ToList loads the matching rows.
        /// </summary>
        public List<Schema.Entities.VirusReport> Where(System.Linq.Expressions.Expression<Func<Schema.Entities.VirusReport, bool>> query)
        {
            return britevexDiagnosticContextSql.VirusReport.Where(query).ToList();
        }
    }
}
