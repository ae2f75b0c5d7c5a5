/*
 * Keeps InstallerProduct entities in the SQL store reached through BaseRepositoryCloud. The
 * single-item and list overloads both stage a change on the InstallerProduct set and then call
 * SaveChanges, so the data is written by the time each method returns.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class InstallerProductRepository : BaseRepositoryCloud, IRepository<InstallerProduct>
    {
        public void Create(InstallerProduct t)
        {
            britevexDiagnosticContextSql.InstallerProduct.Add(t);
            // Without this call the Add above would stay pending in the context.
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Create(List<InstallerProduct> t)
        {
            britevexDiagnosticContextSql.InstallerProduct.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            var t = Get(ID);
            // Remove only gets the entity that Get found, so this path depends on Get returning a
            // row.
            britevexDiagnosticContextSql.InstallerProduct.Remove(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<InstallerProduct> t)
        {
            britevexDiagnosticContextSql.InstallerProduct.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void DeleteAll()
        {
            var t = GetAll();
            // All rows fetched by GetAll go into one RemoveRange and one save.
            britevexDiagnosticContextSql.InstallerProduct.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public InstallerProduct Get(Guid ID)
        {
            return britevexDiagnosticContextSql.InstallerProduct.FirstOrDefault(p => p.ID == ID);
        }

        public List<InstallerProduct> GetAll()
        {
            return britevexDiagnosticContextSql.InstallerProduct.ToList();
        }

        public List<InstallerProduct> Where(System.Linq.Expressions.Expression<Func<InstallerProduct, bool>> query)
        {
            // Filtering happens in the query sent to the database, and ToList executes it
            // immediately.
            return britevexDiagnosticContextSql.InstallerProduct.Where(query).ToList();
        }
    }
}
