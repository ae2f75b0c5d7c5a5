/*
 * Keeps DownloadStatus rows in the britevexDiagnosticContext context inherited from
 * BaseRepositoryLocal. Create and Delete persist at once. Get, GetAll and Where hand back entities
 * the context keeps tracking, so a caller can change their properties and then call Update to
 * write those edits.
 */
using Britevex.Diagnostic.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Britevex.Diagnostic.Schema.Entities;
using static Britevex.Diagnostic.Storage.BaseRepositoryLocal;

namespace Britevex.Diagnostic.Storage.Repository.Scheduler
{
    [DataContract]
    public class DownloadStatusRepository : BaseRepositoryLocal, IRepository<DownloadStatus>
    {
        public void Create(DownloadStatus t)
        {
            britevexDiagnosticContext.DownloadStatus.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Create(List<DownloadStatus> t)
        {
            britevexDiagnosticContext.DownloadStatus.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // The row is looked up first; Get yields null for an unknown ID, and that value
            // reaches Remove.
            var item = Get(ID);
            britevexDiagnosticContext.DownloadStatus.Remove(item);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(List<DownloadStatus> t)
        {
            britevexDiagnosticContext.DownloadStatus.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void DeleteAll()
        {
            var items = GetAll();
            // Every row is loaded before removal, so one SaveChanges deletes the whole table's
            // contents.
            britevexDiagnosticContext.DownloadStatus.RemoveRange(items);
            britevexDiagnosticContext.SaveChanges();
        }

        public DownloadStatus Get(Guid ID)
        {
            return britevexDiagnosticContext.DownloadStatus.FirstOrDefault(p => p.ID == ID);
        }

        public List<DownloadStatus> GetAll()
        {
            return britevexDiagnosticContext.DownloadStatus.ToList();
        }

        public void Update()
        {
            // Takes no entity: it saves every pending change the context tracks, such as edits to
            // objects returned by Get, GetAll or Where.
            britevexDiagnosticContext.SaveChanges();
        }

        public List<DownloadStatus> Where(System.Linq.Expressions.Expression<Func<DownloadStatus, bool>> query)
        {
            // The provider translates the expression into SQL and runs it on the database; ToList
            // executes it immediately and returns a materialized list.
            return britevexDiagnosticContext.DownloadStatus.Where(query).ToList();
        }
    }
}
