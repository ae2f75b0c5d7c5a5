/*
 * Keeps WindowsRegistryValue entities in the WindowsRegistryValue set of the inherited context,
 * serving as IRepository<WindowsRegistryValue>. Writes are staged with Add, AddRange, Remove or
 * RemoveRange and committed by SaveChanges before each write method returns. Reads return lists or
 * a single entity, and Where lets callers filter inside the database query.
 */
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract()]
    public class ValuesRegistryRepository : BaseRepositoryCloud, IRepository<WindowsRegistryValue>
    {
        public void Create(WindowsRegistryValue t)
        {
            britevexDiagnosticContextSql.WindowsRegistryValue.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// Adds the whole list and saves it with one SaveChanges.
        /// </summary>
        public void Create(List<WindowsRegistryValue> t)
        {
            britevexDiagnosticContextSql.WindowsRegistryValue.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// Get supplies the tracked entity, which Remove then marks for deletion.
        /// </summary>
        public void Delete(Guid ID)
        {
            WindowsRegistryValue protocol = Get(ID);
            britevexDiagnosticContextSql.WindowsRegistryValue.Remove(protocol);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<WindowsRegistryValue> t)
        {
            britevexDiagnosticContextSql.WindowsRegistryValue.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// GetAll loads every WindowsRegistryValue first, so all rows are removed in one save.
        /// </summary>
        public void DeleteAll()
        {
            var protocols = GetAll();
            britevexDiagnosticContextSql.WindowsRegistryValue.RemoveRange(protocols);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// FirstOrDefault gives null when no value has this ID.
        /// </summary>
        public WindowsRegistryValue Get(Guid ID)
        {
            return britevexDiagnosticContextSql.WindowsRegistryValue.FirstOrDefault(p => p.ID == ID);
        }

        public List<WindowsRegistryValue> GetAll()
        {
            return britevexDiagnosticContextSql.WindowsRegistryValue.ToList();
        }

        public List<WindowsRegistryValue> Where(Expression<Func<WindowsRegistryValue, bool>> query)
        {
            return britevexDiagnosticContextSql.WindowsRegistryValue.Where(query).ToList();
        }
    }
}
