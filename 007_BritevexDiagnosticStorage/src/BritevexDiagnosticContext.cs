/*
 * EF Core context over a local SQLite file that stores the diagnostic catalogue: baselines,
 * registry, services, processes, components, systems and versions, databases, ports, prerequisites
 * and installer data. Construction tries to create the schema. OnConfiguring picks the database
 * file from the OS bitness, or from the assembly's own folder when a debugger is attached.
 */
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Reflection;

namespace Britevex.Diagnostic.Storage
{
    public class BritevexDiagnosticContext : DbContext
    {
        public BritevexDiagnosticContext()
        {
            // Errors from creating the schema do not leave the constructor. BaseRepositoryLocal
            // calls EnsureCreated and Migrate again right after construction, and it does not
            // catch those errors.
            try
            {
                Database.EnsureCreated();
            }
            catch { }
        }
        public DbSet<BaseLine> BaseLine { get; set; }
        public DbSet<COM> COM { get; set; }
        public DbSet<DerivedApplication> DerivedApplication { get; set; }
        public DbSet<FileSystem> FileSystem { get; set; }
        public DbSet<WindowsRegistryValue> WindowsRegistryValue { get; set; }
        public DbSet<WindowsRegistry> WindowsRegistry { get; set; }
        public DbSet<WindowsService> WindowsService { get; set; }
        public DbSet<PCProcess> PCProcess { get; set; }
        public DbSet<Component> Component { get; set; }
        public DbSet<ComponentVersion> ComponentVersion { get; set; }
        /// <summary>
        /// Naming this set System hides the System namespace inside the class. That is why the code
        /// below writes global::System for IO, Diagnostics, Uri and UriBuilder.
        /// </summary>
        public DbSet<BaseSystem> System { get; set; }
        public DbSet<SystemVersion> SystemVersion { get; set; }
        public DbSet<SystemComponent> SystemComponent { get; set; }
        public DbSet<SystemVersionUpdate> SystemVersionUpdate { get; set; }
        public DbSet<Scheduler> Scheduler { get; set; }
        public DbSet<WebService> WebService { get; set; }
        public DbSet<Port> Port { get; set; }
        public DbSet<DownloadStatus> DownloadStatus { get; set; }
        public DbSet<DataBase> DataBase { get; set; }
        public DbSet<DatabaseSchema> DatabaseSchema { get; set; }
        public DbSet<Prerequisites> Prerequisites { get; set; }
        public DbSet<Information> Information { get; set; }
        public DbSet<OperatingSystem> OperatingSystem { get; set; }
        public DbSet<SqlVersion> SqlVersion { get; set; }
        public DbSet<NetFwVersion> NetFwVersion { get; set; }
        public DbSet<Protocol> Protocol { get; set; }
        public DbSet<InstallerProduct> InstallerProduct { get; set; }
        public DbSet<DiagnoserInternalVersion> DiagnoserInternalVersion { get; set; }

        /// <summary>
        /// Keys are declared on ID for the listed entity types. SystemComponent has no entry here,
        /// so it relies on EF Core key conventions.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder builder)
        {
            builder.Entity<BaseLine>().HasKey(x => x.ID);
            builder.Entity<COM>().HasKey(m => m.ID);
            builder.Entity<DerivedApplication>().HasKey(m => m.ID);
            builder.Entity<FileSystem>().HasKey(m => m.ID);
            builder.Entity<WindowsRegistryValue>().HasKey(m => m.ID);
            builder.Entity<WindowsRegistry>().HasKey(m => m.ID);
            builder.Entity<WindowsService>().HasKey(m => m.ID);
            builder.Entity<PCProcess>().HasKey(m => m.ID);
            builder.Entity<Component>().HasKey(m => m.ID);
            builder.Entity<ComponentVersion>().HasKey(m => m.ID);
            builder.Entity<BaseSystem>().HasKey(m => m.ID);
            builder.Entity<SystemVersion>().HasKey(m => m.ID);
            builder.Entity<SystemVersionUpdate>().HasKey(m => m.ID);
            builder.Entity<Scheduler>().HasKey(m => m.ID);
            builder.Entity<WebService>().HasKey(m => m.ID);
            builder.Entity<Port>().HasKey(m => m.ID);
            builder.Entity<DownloadStatus>().HasKey(m => m.ID);
            builder.Entity<DataBase>().HasKey(m => m.ID);
            builder.Entity<DatabaseSchema>().HasKey(m => m.ID);
            builder.Entity<Prerequisites>().HasKey(m => m.ID);
            builder.Entity<Information>().HasKey(m => m.ID);
            builder.Entity<OperatingSystem>().HasKey(m => m.ID);
            builder.Entity<SqlVersion>().HasKey(m => m.ID);
            builder.Entity<NetFwVersion>().HasKey(m => m.ID);
            builder.Entity<Protocol>().HasKey(m => m.ID);
            builder.Entity<InstallerProduct>().HasKey(m => m.ID);
            builder.Entity<DiagnoserInternalVersion>().HasKey(m => m.ID);
            base.OnModelCreating(builder);
        }

        protected override void OnConfiguring(DbContextOptionsBuilder builder)
        {
            base.OnConfiguring(builder);
            var programFilesPath = string.Empty;
            // A 32-bit Windows has a single Program Files folder. On 64-bit Windows the file goes
            // under the x86 folder, typically C:\Program Files (x86)\pelvefen\diagnostic.db.
            if (!Environment.Is64BitOperatingSystem){
               programFilesPath = global::System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"pelvefen", "diagnostic.db");
            }else{
               programFilesPath = global::System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"pelvefen", "diagnostic.db");
            }
            // With a debugger attached, the Program Files choice is overridden, so a debugging
            // session reads and writes a diagnostic.db beside the running assembly.
            if (global::System.Diagnostics.Debugger.IsAttached)
            {
                programFilesPath = global::System.IO.Path.Combine(AssemblyHelper.Directory, "diagnostic.db");
            }
            // The chosen path becomes the SQLite data source. Its folder must already exist,
            // because SQLite creates the file but not the directory.
            builder.UseSqlite($"Data Source={programFilesPath}");
        }
        /// <summary>
        /// This is the same folder lookup as AssemblyHelperLite: the CodeBase URI is unescaped, so
        /// %20 becomes a space, before the directory part is taken.
        /// </summary>
        private static class AssemblyHelper
        {
            public static string Directory
            {
                get
                {
                    var uri = new global::System.UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                    return global::System.IO.Path.GetDirectoryName(global::System.Uri.UnescapeDataString(uri.Path));
                }
            }
        }
    }
}
