/*
 * Persists and queries COM entities in the SQL context through the generic IRepository contract.
 * Reads return materialized lists or single entities, and each write method saves immediately
 * after staging its change.
 */
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
	[DataContract]
	public class COMRepository : BaseRepositoryCloud, IRepository<COM>
	{

		public void Create(COM t)
		{
			britevexDiagnosticContextSql.COM.Add(t);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void Create(List<COM> t)
		{
			britevexDiagnosticContextSql.COM.AddRange(t);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void Delete(Guid ID)
		{
			// The entity is looked up first so that Remove gets the tracked instance; an unknown
			// ID hands Remove null.
			var obj = Get(ID);
			britevexDiagnosticContextSql.COM.Remove(obj);
			britevexDiagnosticContextSql.SaveChanges();

		}

		public void Delete(List<COM> t)
		{
			britevexDiagnosticContextSql.COM.RemoveRange(t);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void DeleteAll()
		{
			var objs = GetAll();
			britevexDiagnosticContextSql.COM.RemoveRange(objs);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public COM Get(Guid ID)
		{
			return britevexDiagnosticContextSql.COM.FirstOrDefault(p => p.ID == ID);
		}

		public List<COM> GetAll()
		{
			return britevexDiagnosticContextSql.COM.ToList();
		}

		public List<COM> Where(System.Linq.Expressions.Expression<Func<COM, bool>> query)
		{
			// The expression stays an expression tree, so the filter is translated into the
			// database query; ToList then runs that query at once.
			return britevexDiagnosticContextSql.COM.Where(query).ToList();
		}
	}
}
