/*
 * Reads and writes InstallerProduct entities through the britevexDiagnosticContext inherited from
 * BaseRepositoryLocal, as IRepository<InstallerProduct> defines. Additions and removals are staged
 * on the InstallerProduct set and immediately committed with SaveChanges, while lookups query the
 * same set by ID, by predicate or in full.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class InstallerProductLocalRepository : BaseRepositoryLocal, IRepository<InstallerProduct>
    {
        public void Create(InstallerProduct t)
        {
            // Commits the new product at once; callers need no extra save.
            britevexDiagnosticContext.InstallerProduct.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Create(List<InstallerProduct> t)
        {
            britevexDiagnosticContext.InstallerProduct.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            var t = Get(ID);
            britevexDiagnosticContext.InstallerProduct.Remove(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(List<InstallerProduct> t)
        {
            // Removes only the given instances, all under one SaveChanges.
            britevexDiagnosticContext.InstallerProduct.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void DeleteAll()
        {
            // Collects every stored product through GetAll so the whole set can be removed in one
            // range and one save.
            var t = GetAll();
            britevexDiagnosticContext.InstallerProduct.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public InstallerProduct Get(Guid ID)
        {
            return britevexDiagnosticContext.InstallerProduct.Where(p => p.ID == ID).FirstOrDefault();
        }

        public List<InstallerProduct> GetAll()
        {
            return britevexDiagnosticContext.InstallerProduct.ToList();
        }

        public List<InstallerProduct> Where(System.Linq.Expressions.Expression<Func<InstallerProduct, bool>> query)
        {
            // An expression tree rather than a delegate, so the predicate is applied by the set's
            // query provider before the list is built.
            return britevexDiagnosticContext.InstallerProduct.Where(query).ToList();
        }
    }
}
