using Microsoft.EntityFrameworkCore;
using Britevex.Diagnostic.Schema;
using System;
using System.IO;

namespace Britevex.Diagnostic.Storage
{
    /// <summary>
    /// Local SQLite context holding the tracking log, kept separate from the SQL Server context.
    /// </summary>
    public class TrackingDiagnosticContext: DbContext
    {
        public TrackingDiagnosticContext()
        {
        }

        public DbSet<TrackingLog> TrackingLog { get; set; }

        protected override void OnModelCreating(ModelBuilder builder)
        {
            builder.Entity<TrackingLog>()
                .HasKey(m => m.ID);

            base.OnModelCreating(builder);
        }

        protected override void OnConfiguring(DbContextOptionsBuilder builder)
        {
            base.OnConfiguring(builder);
            // On a 64-bit OS the path resolves under the x86 Program Files folder, otherwise under
            // Program Files. In both cases it then goes into the "pelvefen" subfolder. The folder
            // is not created here, so it must already exist for SQLite to open the file.
            var folder = Path.Combine(Environment.GetFolderPath(Environment.Is64BitOperatingSystem ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles), "pelvefen");
            var path = Path.Combine(folder, @"tracking.db");

            // The database file is tracking.db inside that folder. Writing there may need rights
            // to Program Files.
            builder.UseSqlite($"Data Source={path}");
        }
    }
}
