/*
 * Keeps DownloadLog rows in the britevexDiagnosticContextSql context inherited from
 * BaseRepositoryCloud. Each write stages its change on the DownloadLog set and calls SaveChanges
 * before returning, so callers never need a separate save step.
 */
using Britevex.Diagnostic.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Britevex.Diagnostic.Schema.Entities;
using static Britevex.Diagnostic.Storage.BaseRepositoryCloud;

namespace Britevex.Diagnostic.Storage.Repository.Log
{
    [DataContract]
    public class DownloadLogRepository : BaseRepositoryCloud, IRepository<DownloadLog>
    {
        public void Create(DownloadLog t)
        {
            britevexDiagnosticContextSql.DownloadLog.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// AddRange followed by one SaveChanges writes the whole list in a single save instead of
        /// one save per item.
        /// </summary>
        public void Create(List<DownloadLog> t)
        {
            britevexDiagnosticContextSql.DownloadLog.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // Get yields null when no row has this ID, and that value is what goes to Remove.
            var item = Get(ID);
            britevexDiagnosticContextSql.DownloadLog.Remove(item);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<DownloadLog> t)
        {
            britevexDiagnosticContextSql.DownloadLog.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void DeleteAll()
        {
            // All rows are read into memory and marked deleted, then removed in one SaveChanges,
            // so the cost grows with the table.
            var items = GetAll();
            britevexDiagnosticContextSql.DownloadLog.RemoveRange(items);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public DownloadLog Get(Guid ID)
        {
            return britevexDiagnosticContextSql.DownloadLog.FirstOrDefault(p => p.ID == ID);
        }

        public List<DownloadLog> GetAll()
        {
            return britevexDiagnosticContextSql.DownloadLog.ToList();
        }
    }
}
