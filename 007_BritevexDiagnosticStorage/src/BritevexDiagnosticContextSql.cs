/*
 * Defines the EF Core context for the diagnostic schema on SQL Server, with one DbSet per entity
 * and each entity keyed on its ID property. The connection string is looked up in ConfigUtilLite
 * under "ConnectionString" whenever a context instance is configured. Construction then asks the
 * relational database creator to create the tables, so that setting must be readable before any
 * instance is made. Two small data-contract types, GetDate and Results, are declared beside the
 * context and mapped by it.
 */
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage;
using BritevexDiagnosticDiagnoserVersion = Britevex.Diagnostic.Schema.Entities.DiagnoserVersion;
using Prerequisites = Britevex.Diagnostic.Schema.Entities.Prerequisites;

namespace Britevex.Diagnostic.Storage
{
    public class BritevexDiagnosticContextSql: DbContext
    {
        /// <summary>
        /// Reaching Database here resolves EF Core's internal services, which runs OnConfiguring
        /// and builds the model. So the ConfigUtilLite lookup and all the key setup below already
        /// happen during construction.
        /// </summary>
        public BritevexDiagnosticContextSql()
        {
            // Any exception from this step is discarded, for example when the tables already exist
            // or the server cannot be reached, so construction still succeeds.
            try
            {
                // CreateTables issues CREATE TABLE statements for every entity in the model
                // against an existing database; it does not create the database itself.
                var databaseCreator = (RelationalDatabaseCreator)Database.GetService<IDatabaseCreator>();
                databaseCreator.CreateTables();
            }
            catch
            {
            }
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
        /// The BaseSystem set is named System, so code reaches these rows as System rather than
        /// BaseSystem.
        /// </summary>
        public DbSet<BaseSystem> System { get; set; }

        public DbSet<SystemVersion> SystemVersion { get; set; }

        public DbSet<SystemComponent> SystemComponent { get; set; }

        public DbSet<SystemVersionUpdate> SystemVersionUpdate { get; set; }

        public DbSet<ExpirationDate> ExpirationDate { get; set; }

        public DbSet<DownloadLog> DownloadLog { get; set; }

        public DbSet<Tag> Tag { get; set; }

        public DbSet<GetDate> Date { get; set; }

        public DbSet<VirusReport> VirusReport { get; set; }

        public DbSet<WebService> WebService { get; set; }

        public DbSet<Port> Port { get; set; }

        public DbSet<DataBase> DataBase { get; set; }

        public DbSet<DatabaseSchema> DatabaseSchema { get; set; }

        public DbSet<Prerequisites> Prerequisites { get; set; }

        public DbSet<Information> Information { get; set; }

        public DbSet<OperatingSystem> OperatingSystem { get; set; }

        public DbSet<SqlVersion> SqlVersion { get; set; }

        public DbSet<NetFwVersion> NetFwVersion { get; set; }

        public DbSet<Protocol> Protocol { get; set; }

        public DbSet<InstallerProduct> InstallerProduct { get; set; }

        public DbSet<Login> Login { get; set; }

        /// <summary>
        /// Results rows are exposed under the name dateResult, and GetDate rows under Date above.
        /// </summary>
        public DbSet<Results> dateResult { get; set; }

        public DbSet<BritevexDiagnosticDiagnoserVersion> DiagnoserVersion { get; set; }

        /// <summary>
        /// Only primary keys are set here, each on the ID property. Relationships, indexes and
        /// column types are left to EF Core conventions and to any annotations on the entity
        /// classes.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder builder)
        {
            builder.Entity<BaseLine>()
                .HasKey(m => m.ID);

            builder.Entity<COM>()
                .HasKey(m => m.ID);

            builder.Entity<DerivedApplication>()
                .HasKey(m => m.ID);

            builder.Entity<FileSystem>()
                .HasKey(m => m.ID);

            builder.Entity<WindowsRegistryValue>()
                .HasKey(m => m.ID);

            builder.Entity<WindowsRegistry>()
                .HasKey(m => m.ID);

            builder.Entity<WindowsService>()
                .HasKey(m => m.ID);

            builder.Entity<PCProcess>()
                .HasKey(m => m.ID);

            builder.Entity<Component>()
                .HasKey(m => m.ID);

            builder.Entity<ComponentVersion>()
                .HasKey(m => m.ID);

            builder.Entity<BaseSystem>()
                .HasKey(m => m.ID);

            builder.Entity<SystemVersion>()
                .HasKey(m => m.ID);

            builder.Entity<SystemVersionUpdate>()
                .HasKey(m => m.ID);

            builder.Entity<ExpirationDate>()
                .HasKey(m => m.ID);

            builder.Entity<GetDate>()
                .HasKey(m => m.ID);

            builder.Entity<DownloadLog>()
                .HasKey(m => m.ID);

            builder.Entity<Tag>()
                .HasKey(m => m.ID);
            
            builder.Entity<VirusReport>()
                .HasKey(m => m.ID);

            builder.Entity<WebService>()
                .HasKey(m => m.ID);

            builder.Entity<Port>()
                .HasKey(m => m.ID);

            builder.Entity<DataBase>()
                .HasKey(m => m.ID);

            builder.Entity<DatabaseSchema>()
                .HasKey(m => m.ID);

            builder.Entity<Prerequisites>()
                .HasKey(m => m.ID);

            builder.Entity<Information>()
                .HasKey(m => m.ID);

            builder.Entity<OperatingSystem>()
               .HasKey(m => m.ID);

            builder.Entity<SqlVersion>()
            .HasKey(m => m.ID);

            builder.Entity<NetFwVersion>()
                .HasKey(m => m.ID);

            builder.Entity<SqlVersion>()
            .HasKey(m => m.ID);

            builder.Entity<NetFwVersion>()
                .HasKey(m => m.ID);

            builder.Entity<Protocol>()
                .HasKey(m => m.ID);

            builder.Entity<InstallerProduct>()
                .HasKey(m => m.ID);

            builder.Entity<Login>()
                .HasKey(m => m.ID);

            builder.Entity<Results>()
                .HasKey(m => m.ID);

            builder.Entity<BritevexDiagnosticDiagnoserVersion>()
                .HasKey(m => m.ID);

            base.OnModelCreating(builder);
        }

        protected override void OnConfiguring(DbContextOptionsBuilder builder)
        {
            base.OnConfiguring(builder);
            // The lookup runs once per context instance, so a changed setting is only picked up by
            // contexts created afterwards.
            var connectionString = ConfigUtilLite.Get("ConnectionString");

            builder.UseSqlServer(connectionString);
        }
    }

    /// <summary>
    /// GetDate pairs a Guid key with a DateTimeOffset. DataMember marks both properties for
    /// data-contract serialization, and the context maps the type through the set named Date.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    [System.Serializable]
    public class GetDate
    {
        [System.Runtime.Serialization.DataMember]
        public System.Guid ID { get; set; }

        [System.Runtime.Serialization.DataMember]
        public System.DateTimeOffset Date { get; set; }
    }

    /// <summary>
    /// Results pairs a Guid key with a DateTime named modify_date, which EF Core maps by convention
    /// to a column of that name.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    [System.Serializable]
    public class Results
    {
        [System.Runtime.Serialization.DataMember]
        public System.Guid ID { get; set; }

        [System.Runtime.Serialization.DataMember]
        public System.DateTime modify_date { get; set; }
    }
}
