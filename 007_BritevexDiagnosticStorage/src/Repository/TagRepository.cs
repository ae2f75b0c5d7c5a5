/*
 * Keeps Tag rows in the britevexDiagnosticContextSql context inherited from BaseRepositoryCloud.
 * Every write method calls SaveChanges itself, so each Create or Delete is persisted on return and
 * also commits any other change already pending in that context.
 */
using Britevex.Diagnostic.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Britevex.Diagnostic.Schema.Entities;
using static Britevex.Diagnostic.Storage.BaseRepositoryCloud;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class TagRepository : BaseRepositoryCloud, IRepository<Tag>
    {
        public void Create(Tag t)
        {
            britevexDiagnosticContextSql.Tag.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Create(List<Tag> t)
        {
            // The list is added as a batch and saved once.
            britevexDiagnosticContextSql.Tag.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // With no matching ID, Get returns null and null is handed to Remove.
            var item = Get(ID);
            britevexDiagnosticContextSql.Tag.Remove(item);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<Tag> t)
        {
            britevexDiagnosticContextSql.Tag.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void DeleteAll()
        {
            // Reads the full table into memory, marks each row deleted and saves once.
            var items = GetAll();
            britevexDiagnosticContextSql.Tag.RemoveRange(items);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public Tag Get(Guid ID)
        {
            return britevexDiagnosticContextSql.Tag.FirstOrDefault(p => p.ID == ID);
        }

        public List<Tag> GetAll()
        {
            return britevexDiagnosticContextSql.Tag.ToList();
        }
    }
}
