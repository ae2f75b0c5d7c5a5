/*
 * Maps rows with an integer Id and an AliasBDD string, through the DataEmpresa set, to a SQL
 * Server database. The connection string is passed to the constructor and held in a private field
 * until EF Core calls OnConfiguring.
 */
using Microsoft.EntityFrameworkCore;

namespace Britevex.Diagnostic.Storage
{
    public class BriteVexGeneralesContext : DbContext
    {
        public DbSet<DataEmpresas> DataEmpresa { get; set; }

        public class DataEmpresas
        {
            public int Id { get; set; }
            public string AliasBDD { get; set; }
        }

        private string connectionString;

        public BriteVexGeneralesContext(string _connectionString)
        {
            connectionString = _connectionString;
        }

        protected override void OnModelCreating(ModelBuilder builder)
        {
            builder.Entity<DataEmpresas>()
                .HasKey(m => m.Id);

            base.OnModelCreating(builder);
        }

        protected override void OnConfiguring(DbContextOptionsBuilder builder)
        {
            builder.UseSqlServer(this.connectionString);
        }
    }
}
