/*
 * Performs create, read and delete operations on COM entities from Schema.Entities, through the
 * COM set of the inherited context, as IRepository<COM> requires. Each write ends with its own
 * SaveChanges, so a list passed to Create or Delete is saved together in that one call.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract()]
    public class COMLocalRepository : BaseRepositoryLocal, IRepository<COM>
    {
        public void Create(COM t)
        {
            britevexDiagnosticContext.COM.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }

        /// <summary>
        /// With an empty list AddRange adds nothing, so the following SaveChanges writes no rows.
        /// </summary>
        public void Create(List<COM> t)
        {
            britevexDiagnosticContext.COM.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            var com = Get(ID);

            britevexDiagnosticContext.COM.Remove(com);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(List<COM> t)
        {
            britevexDiagnosticContext.COM.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void DeleteAll()
        {
            List<COM> comList = GetAll();
            britevexDiagnosticContext.COM.RemoveRange(comList);
            britevexDiagnosticContext.SaveChanges();
        }

        public COM Get(Guid ID)
        {
            COM com = britevexDiagnosticContext.COM.FirstOrDefault(p => p.ID == ID);
            return com;
        }

        /// <summary>
        /// ToList loads the whole table into a new list. Adding items to that list or removing them
        /// from it does not change the database.
        /// </summary>
        public List<COM> GetAll()
        {
            List<COM> portList = britevexDiagnosticContext.COM.ToList<COM>();
            return portList;
        }

        public List<COM> Where(Expression<Func<COM, bool>> query)
        {
            return britevexDiagnosticContext.COM.Where(query).ToList();
        }
    }
}
