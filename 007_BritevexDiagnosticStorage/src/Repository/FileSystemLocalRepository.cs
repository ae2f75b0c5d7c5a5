/*
 * Manages FileSystem entities in the britevexDiagnosticContext inherited from BaseRepositoryLocal,
 * fulfilling IRepository<FileSystem>. Write methods stage a change on the FileSystem set and
 * commit it with SaveChanges straight away, and the read methods query that same set.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;


namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class FileSystemLocalRepository : BaseRepositoryLocal, IRepository<FileSystem>
    {
        public void Create(FileSystem t)
        {
            // The single entity is committed right away rather than left for a later save.
            britevexDiagnosticContext.FileSystem.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Create(List<FileSystem> t)
        {
            britevexDiagnosticContext.FileSystem.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // Get maps the key to the stored instance that Remove expects; the ID should name an
            // existing row.
            var t = Get(ID);
            britevexDiagnosticContext.FileSystem.Remove(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(List<FileSystem> t)
        {
            britevexDiagnosticContext.FileSystem.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void DeleteAll()
        {
            var t = GetAll();
            britevexDiagnosticContext.FileSystem.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public FileSystem Get(Guid ID)
        {
            // Returns the first FileSystem whose ID matches, or the default value when none is
            // found.
            return britevexDiagnosticContext.FileSystem.Where(p => p.ID == ID).FirstOrDefault();
        }

        public List<FileSystem> GetAll()
        {
            return britevexDiagnosticContext.FileSystem.ToList();
        }

        public List<FileSystem> Where(System.Linq.Expressions.Expression<Func<FileSystem, bool>> query)
        {
            // The expression is handed to the set's Where so the provider filters before ToList
            // copies the results.
            return britevexDiagnosticContext.FileSystem.Where(query).ToList();
        }
    }
}
