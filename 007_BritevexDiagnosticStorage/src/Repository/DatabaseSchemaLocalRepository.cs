/*
 * Keeps DatabaseSchema entities in the britevexDiagnosticContext inherited from
 * BaseRepositoryLocal and exposes them through IRepository<DatabaseSchema>. Adds and removals are
 * staged on the DatabaseSchema set and saved in the same call, while reads return either a single
 * match by ID or a freshly built list.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;


namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class DatabaseSchemaLocalRepository : BaseRepositoryLocal, IRepository<DatabaseSchema>
    {
        public void Create(DatabaseSchema t)
        {
            // Saves immediately after adding, so the new entry is committed before this method
            // returns.
            britevexDiagnosticContext.DatabaseSchema.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Create(List<DatabaseSchema> t)
        {
            britevexDiagnosticContext.DatabaseSchema.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            var t = Get(ID);
            britevexDiagnosticContext.DatabaseSchema.Remove(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(List<DatabaseSchema> t)
        {
            // Removes exactly the instances passed in, with a single SaveChanges for the whole
            // list.
            britevexDiagnosticContext.DatabaseSchema.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void DeleteAll()
        {
            var t = GetAll();
            britevexDiagnosticContext.DatabaseSchema.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public DatabaseSchema Get(Guid ID)
        {
            // Filters on ID and takes the first hit, yielding the default value for an unknown ID.
            return britevexDiagnosticContext.DatabaseSchema.Where(p => p.ID == ID).FirstOrDefault();
        }

        public List<DatabaseSchema> GetAll()
        {
            // Builds a new list of every stored DatabaseSchema; DeleteAll uses it to collect what
            // it removes.
            return britevexDiagnosticContext.DatabaseSchema.ToList();
        }

        public List<DatabaseSchema> Where(System.Linq.Expressions.Expression<Func<DatabaseSchema, bool>> query)
        {
            return britevexDiagnosticContext.DatabaseSchema.Where(query).ToList();
        }
    }
}
