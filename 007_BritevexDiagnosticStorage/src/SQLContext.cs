/*
 * Maps an entity with a single integer NumReg, which is also its key, through the
 * ResultIsAvailable set onto SQL Server, using a connection string given to the constructor.
 */
using Microsoft.EntityFrameworkCore;


namespace Britevex.Diagnostic.Storage
{
    public class SQLContext : DbContext
    {
        public DbSet<Result> ResultIsAvailable { get; set; }

        public class Result
        {
            public int NumReg { get; set; }
        }

        private string connectionString;

        public SQLContext(string _connectionString)
        {
            connectionString = _connectionString;
        }

        protected override void OnModelCreating(ModelBuilder builder)
        {
            builder.Entity<Result>()
                .HasKey(m => m.NumReg);

            base.OnModelCreating(builder);
        }

        /// <summary>
        /// The base method is not called here; only the stored connection string configures the
        /// provider.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder builder)
        {
            builder.UseSqlServer(this.connectionString);
        }
    }
}
