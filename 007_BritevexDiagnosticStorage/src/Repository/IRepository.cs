/*
 * Contract for entity stores: read all or by Guid, add one or many, delete by Guid, list or
 * everything.
 */
using Britevex.Diagnostic.Schema;
using System;
using System.Collections.Generic;

namespace Britevex.Diagnostic.Storage.Repository
{
    public interface IRepository<T> where T : BaseEntity
    {
        List<T> GetAll();

        T Get(Guid ID);

        void Create(T t);

        void Create(List<T> t);

        void Delete(Guid ID);

        void Delete(List<T> t);

        void DeleteAll();
    }
}
