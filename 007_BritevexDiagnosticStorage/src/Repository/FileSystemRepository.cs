/*
 * Wraps the FileSystem set of the SQL context from BaseRepositoryCloud behind the IRepository
 * contract. Every create and delete saves before returning, so no change is left pending between
 * calls.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class FileSystemRepository : BaseRepositoryCloud, IRepository<FileSystem>
    {
        public void Create(FileSystem t)
        {
            // Stages the new entity; nothing reaches the database until the SaveChanges below.
            britevexDiagnosticContextSql.FileSystem.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Create(List<FileSystem> t)
        {
            britevexDiagnosticContextSql.FileSystem.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // An ID with no matching row leaves t null, so the caller should pass an ID known to
            // exist.
            var t = Get(ID);
            britevexDiagnosticContextSql.FileSystem.Remove(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<FileSystem> t)
        {
            britevexDiagnosticContextSql.FileSystem.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void DeleteAll()
        {
            // DeleteAll reuses GetAll, so the full table is read before removal; with an empty
            // table the save has nothing to do.
            var t = GetAll();
            britevexDiagnosticContextSql.FileSystem.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public FileSystem Get(Guid ID)
        {
            return britevexDiagnosticContextSql.FileSystem.FirstOrDefault(p => p.ID == ID);
        }

        public List<FileSystem> GetAll()
        {
            return britevexDiagnosticContextSql.FileSystem.ToList();
        }

        public List<FileSystem> Where(System.Linq.Expressions.Expression<Func<FileSystem, bool>> query)
        {
            return britevexDiagnosticContextSql.FileSystem.Where(query).ToList();
        }
    }
}
