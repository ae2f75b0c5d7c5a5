/*
 * Offers create, read and delete operations on Information entities through the
 * britevexDiagnosticContext from BaseRepositoryLocal, implementing IRepository<Information>. Each
 * change is made on the Information set and saved in the same method, so no call leaves work
 * pending for another.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class InformationLocalRepository : BaseRepositoryLocal, IRepository<Information>
    {
        public void Create(Information t)
        {
            britevexDiagnosticContext.Information.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Create(List<Information> t)
        {
            // Adds the full list before one SaveChanges, so the items are committed together.
            britevexDiagnosticContext.Information.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // Remove needs an instance, so the entity is looked up by its ID first; that ID should
            // be present.
            var t = Get(ID);
            britevexDiagnosticContext.Information.Remove(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(List<Information> t)
        {
            britevexDiagnosticContext.Information.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void DeleteAll()
        {
            // GetAll pulls every Information row into memory before they are all removed and saved
            // once.
            var t = GetAll();
            britevexDiagnosticContext.Information.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public Information Get(Guid ID)
        {
            // Matches on ID and keeps the first result, or the default value if nothing matches.
            return britevexDiagnosticContext.Information.Where(p => p.ID == ID).FirstOrDefault();
        }

        public List<Information> GetAll()
        {
            return britevexDiagnosticContext.Information.ToList();
        }

        public List<Information> Where(System.Linq.Expressions.Expression<Func<Information, bool>> query)
        {
            return britevexDiagnosticContext.Information.Where(query).ToList();
        }
    }
}
