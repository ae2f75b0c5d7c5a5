/*
 * Reads and writes Protocol entities in the britevexDiagnosticContext.Protocol set for
 * IRepository<Protocol>. Each write stages an add or remove and then calls SaveChanges in the same
 * method. Each read materializes its result, either as one entity or as a list.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class ProtocolLocalRepository : BaseRepositoryLocal, IRepository<Protocol>
    {

        public void Create(Protocol t)
        {
            britevexDiagnosticContext.Protocol.Add(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Create(List<Protocol> t)
        {
            britevexDiagnosticContext.Protocol.AddRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void Delete(Guid ID)
        {
            Protocol t = Get(ID);
            britevexDiagnosticContext.Protocol.Remove(t);
            britevexDiagnosticContext.SaveChanges();
        }
        /// <summary>
        /// Removes the given instances directly, without the ID lookup that Delete(Guid) performs,
        /// and then saves once for the whole list.
        /// </summary>
        public void Delete(List<Protocol> t)
        {
            britevexDiagnosticContext.Protocol.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public void DeleteAll()
        {
            List<Protocol> t = GetAll();
            britevexDiagnosticContext.Protocol.RemoveRange(t);
            britevexDiagnosticContext.SaveChanges();
        }
        public Protocol Get(Guid ID)
        {
            return britevexDiagnosticContext.Protocol.FirstOrDefault(p => p.ID == ID);
        }
        /// <summary>
        /// ToList copies the full set into a new list. Adding to or removing from that list does
        /// not change the context's set.
        /// </summary>
        public List<Protocol> GetAll()
        {
            return britevexDiagnosticContext.Protocol.ToList();
        }
        public List<Protocol> Where(Expression<Func<Protocol, bool>> query)
        {
            return britevexDiagnosticContext.Protocol.Where(query).ToList();
        }

    }
}
