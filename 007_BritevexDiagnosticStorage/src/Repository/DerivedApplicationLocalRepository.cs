/*
 * Handles DerivedApplication entities for IRepository<DerivedApplication>, working on the
 * DerivedApplication set of the britevexDiagnosticContext supplied by BaseRepositoryLocal. Every
 * create or delete ends with its own SaveChanges, and the delete-by-ID and delete-all paths first
 * read entities through Get or GetAll so that Remove and RemoveRange receive instances.
 */
using Britevex.Diagnostic.Schema;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class DerivedApplicationLocalRepository : BaseRepositoryLocal, IRepository<DerivedApplication>
    {
        public void Create(DerivedApplication t)
        {
            britevexDiagnosticContext.DerivedApplication.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Create(List<DerivedApplication> t)
        {
            // One SaveChanges follows the whole AddRange, so the batch is written in a single
            // save.
            britevexDiagnosticContext.DerivedApplication.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // The ID must belong to a stored row, since the instance found here is what Remove is
            // given.
            var t = Get(ID);
            britevexDiagnosticContext.DerivedApplication.Remove(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(List<DerivedApplication> t)
        {
            britevexDiagnosticContext.DerivedApplication.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void DeleteAll()
        {
            // Every row is read into memory first, then removed as one range and saved once.
            var t = GetAll();
            britevexDiagnosticContext.DerivedApplication.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public DerivedApplication Get(Guid ID)
        {
            return britevexDiagnosticContext.DerivedApplication.Where(p => p.ID == ID).FirstOrDefault();
        }

        public List<DerivedApplication> GetAll()
        {
            return britevexDiagnosticContext.DerivedApplication.ToList();
        }

        public List<DerivedApplication> Where(System.Linq.Expressions.Expression<Func<DerivedApplication, bool>> query)
        {
            // ToList builds a new list on each call, so adding or removing its items does not
            // change what the set holds.
            return britevexDiagnosticContext.DerivedApplication.Where(query).ToList();
        }
    }
}
