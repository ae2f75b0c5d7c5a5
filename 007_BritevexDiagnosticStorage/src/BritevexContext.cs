/*
 * EF Core context for SQL Server queries against a company database, exposing keyed shapes for
 * schema rows, a row count and SQL error text. Each time it is configured it first reads the
 * company list through BriteVexGeneralesContext, using a query chosen from the connection string,
 * and then points itself at SQL Server.
 */
using Britevex.Diagnostic.Schema.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using static Britevex.Diagnostic.Storage.BriteVexGeneralesContext;

namespace Britevex.Diagnostic.Storage
{
    public class BriteVexContext : DbContext
    {
        public class Result
        {
            public int NumReg { get; set; }
        }
        public class DatabaseErrors
        {
            public string ErrorSql { get; set; }
        }

        private string connectionString;
        private string queryDataTable;
        /// <summary>
        /// Contexto para controlar las conexiones con la Base de Datos de BriteVex Contabilidad
        /// </summary>
        public BriteVexContext(string _connectionString)
        {
            connectionString = _connectionString;
            // A connection string containing nomGenerales selects the NOM10000 table and renames
            // its columns to ID and AliasBDD. Any other connection string reads ListaEmpresas,
            // which already has those names, so DataEmpresa maps either result.
            queryDataTable = (connectionString.Contains("nomGenerales")) ? "SELECT IDEmpresa ID, NombreEmpresa AliasBDD FROM NOM10000" : "SELECT Id, AliasBDD FROM ListaEmpresas";
        }
        public DbSet<DatabaseSchema> DatabaseSchema { get; set; }
        public DbSet<Result> ResultIsAvailable { get; set; }
        public DbSet<DatabaseErrors> DataBaseErrorResult { get; set; }

        protected override void OnModelCreating(ModelBuilder builder)
        {
            builder.Entity<DatabaseSchema>().HasKey(m => m.ID);
            // Result and DatabaseErrors need a key for EF Core to accept them as entity types, so
            // NumReg and ErrorSql serve as those keys.
            builder.Entity<Result>().HasKey(m => m.NumReg);
            builder.Entity<DatabaseErrors>().HasKey(m => m.ErrorSql);
            base.OnModelCreating(builder);
        }

        protected override void OnConfiguring(DbContextOptionsBuilder builder)
        {
            base.OnConfiguring(builder);
            var BriteVexGeneralesContext = new BriteVexGeneralesContext(connectionString);
            // The raw query runs only when the loop enumerates it, once per configuration of this
            // context. The loop stops after the first row.
            var DataEmpresas = BriteVexGeneralesContext.DataEmpresa.FromSqlRaw(queryDataTable);
            var aliasBDD = string.Empty;
            foreach (var data in DataEmpresas)
            {
                aliasBDD = data.AliasBDD;
                break;
            }
            builder.UseSqlServer(connectionString);
        }
    }
}
