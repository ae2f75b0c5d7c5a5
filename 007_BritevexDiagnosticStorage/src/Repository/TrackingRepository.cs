/*
 * Keeps TrackingLog rows in the trackingDiagnosticContext context inherited from
 * BaseRepositoryTracking. Create, Delete and the reads go through the change tracker with
 * SaveChanges, while DeleteAll sends one SQL statement straight to the database.
 */
using Britevex.Diagnostic.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Britevex.Diagnostic.Schema.Entities;
using Microsoft.EntityFrameworkCore;
using static Britevex.Diagnostic.Storage.BaseRepositoryTracking;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class TrackingRepository : BaseRepositoryTracking, IRepository<TrackingLog>
    {
        public void Create(TrackingLog t)
        {
            trackingDiagnosticContext.TrackingLog.Add(t);
            trackingDiagnosticContext.SaveChanges();
        }

        public void Create(List<TrackingLog> t)
        {
            trackingDiagnosticContext.TrackingLog.AddRange(t);
            trackingDiagnosticContext.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // Get gives null for an ID with no row, and that value is passed to Remove.
            var item = Get(ID);
            trackingDiagnosticContext.TrackingLog.Remove(item);
            trackingDiagnosticContext.SaveChanges();
        }

        public void Delete(List<TrackingLog> t)
        {
            trackingDiagnosticContext.TrackingLog.RemoveRange(t);
            trackingDiagnosticContext.SaveChanges();
        }

        /// <summary>
        /// ExecuteSqlRaw runs at once without SaveChanges and bypasses the change tracker, so
        /// TrackingLog entities this context already loaded stay tracked in memory after their rows
        /// are gone.
        /// </summary>
        public void DeleteAll()
        {
            // SQLite has no TRUNCATE TABLE; DELETE without WHERE empties the table.
            trackingDiagnosticContext.Database.ExecuteSqlRaw("DELETE FROM [TrackingLog]");
        }

        public TrackingLog Get(Guid ID)
        {
            // Returns null when no row matches.
            return trackingDiagnosticContext.TrackingLog.FirstOrDefault(p => p.ID == ID);
        }

        public List<TrackingLog> GetAll()
        {
            return trackingDiagnosticContext.TrackingLog.ToList();
        }
    }
}
