/*
 * Gives create, read and delete access to DataBase entities kept in the britevexDiagnosticContext
 * from BaseRepositoryLocal, under the IRepository<DataBase> contract. Writes go to the DataBase
 * set and are committed by a SaveChanges call inside the same method.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class DataBaseLocalRepository : BaseRepositoryLocal, IRepository<DataBase>
    {
        public void Create(DataBase t)
        {
            britevexDiagnosticContext.DataBase.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Create(List<DataBase> t)
        {
            britevexDiagnosticContext.DataBase.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(Guid ID)
        {
            // Turns the key into the stored entity through Get, because Remove works on instances
            // rather than IDs.
            var t = Get(ID);
            britevexDiagnosticContext.DataBase.Remove(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void Delete(List<DataBase> t)
        {
            britevexDiagnosticContext.DataBase.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public void DeleteAll()
        {
            // Loads the whole table through GetAll before removing it, so memory use grows with
            // the row count; one SaveChanges covers every removal.
            var t = GetAll();
            britevexDiagnosticContext.DataBase.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }

        public DataBase Get(Guid ID)
        {
            return britevexDiagnosticContext.DataBase.Where(p => p.ID == ID).FirstOrDefault();
        }

        public List<DataBase> GetAll()
        {
            return britevexDiagnosticContext.DataBase.ToList();
        }

        public List<DataBase> Where(System.Linq.Expressions.Expression<Func<DataBase, bool>> query)
        {
            // The filter is an expression tree, so the set's query provider applies it and only
            // matching rows reach the returned list.
            return britevexDiagnosticContext.DataBase.Where(query).ToList();
        }
    }
}
