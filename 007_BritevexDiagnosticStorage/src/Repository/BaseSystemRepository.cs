/*
 * Gives IRepository CRUD access to BaseSystem entities, which live in the SQL context's set named
 * System. Every add or remove is followed by its own SaveChanges, so each method call is one
 * committed unit of work.
 */
using Britevex.Diagnostic.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
	[DataContract]
	public class BaseSystemRepository : BaseRepositoryCloud, IRepository<BaseSystem>
	{

		public void Create(BaseSystem t)
		{
			britevexDiagnosticContextSql.System.Add(t);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void Create(List<BaseSystem> t)
		{
			// The whole list is staged and then written by a single SaveChanges call.
			britevexDiagnosticContextSql.System.AddRange(t);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void Delete(Guid ID)
		{
			var obj = Get(ID);
			britevexDiagnosticContextSql.System.Remove(obj);
			britevexDiagnosticContextSql.SaveChanges();

		}

		public void Delete(List<BaseSystem> t)
		{
			britevexDiagnosticContextSql.System.RemoveRange(t);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void DeleteAll()
		{
			// Every BaseSystem row is first read into memory by GetAll, then all of them are
			// removed in a single save.
			var objs = GetAll();
			britevexDiagnosticContextSql.System.RemoveRange(objs);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public BaseSystem Get(Guid ID)
		{
			return britevexDiagnosticContextSql.System.FirstOrDefault(p => p.ID == ID);
		}

		public List<BaseSystem> GetAll()
		{
			return britevexDiagnosticContextSql.System.ToList();
		}

		public List<BaseSystem> Where(System.Linq.Expressions.Expression<Func<BaseSystem, bool>> query)
		{
			return britevexDiagnosticContextSql.System.Where(query).ToList();
		}
	}
}
