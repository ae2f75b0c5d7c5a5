/*
 * Handles persistence of WindowsRegistryValue entities for IRepository<WindowsRegistryValue>,
 * using the WindowsRegistryValue set of the britevexDiagnosticContext provided by
 * BaseRepositoryLocal. Create and Delete stage their change and then call SaveChanges at once, so
 * each call stands alone. Get, GetAll and Where run their queries before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Britevex.Diagnostic.Schema;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class ValuesRegistryLocalRepository:BaseRepositoryLocal,IRepository<WindowsRegistryValue>
    {

        public void Create(WindowsRegistryValue t)
        {
            britevexDiagnosticContext.WindowsRegistryValue.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }
        /// <summary>
        /// All values in the list are staged with AddRange and written by one SaveChanges.
        /// </summary>
        public void Create(List<WindowsRegistryValue> t)
        {
            britevexDiagnosticContext.WindowsRegistryValue.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Delete(Guid ID)
        {
            WindowsRegistryValue t=Get(ID);
            britevexDiagnosticContext.WindowsRegistryValue.Remove(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Delete(List<WindowsRegistryValue> t)
        {
            britevexDiagnosticContext.WindowsRegistryValue.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        /// <summary>
        /// Clears the set by loading every row through GetAll, removing the full list, and then
        /// saving.
        /// </summary>
        public void DeleteAll()
        {
            List<WindowsRegistryValue> t = GetAll();
            britevexDiagnosticContext.WindowsRegistryValue.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        /// <summary>
        /// Matches on ID and returns the first hit, or null when there is none.
        /// </summary>
        public WindowsRegistryValue Get(Guid ID)
        {
            return britevexDiagnosticContext.WindowsRegistryValue.FirstOrDefault(p=> p.ID==ID);
        }
        public List<WindowsRegistryValue> GetAll()
        {
            return britevexDiagnosticContext.WindowsRegistryValue.ToList();
        }
        public List<WindowsRegistryValue> Where(Expression<Func<WindowsRegistryValue, bool>> query)
        {
            return britevexDiagnosticContext.WindowsRegistryValue.Where(query).ToList();
        }

    }
}
