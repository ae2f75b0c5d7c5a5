/*
 * Maps the IRepository contract for Component onto the SQL context's Component set. Writes commit
 * right away through SaveChanges, while reads materialize their results into lists, so no query
 * stays open after a call returns.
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
	public class ComponentRepository : BaseRepositoryCloud, IRepository<Component>
	{

		public void Create(Component t)
		{
			britevexDiagnosticContextSql.Component.Add(t);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void Create(List<Component> t)
		{
			// An empty list stages nothing, and SaveChanges then has no change to write.
			britevexDiagnosticContextSql.Component.AddRange(t);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void Delete(Guid ID)
		{
			var obj = Get(ID);
			britevexDiagnosticContextSql.Component.Remove(obj);
			britevexDiagnosticContextSql.SaveChanges();

		}

		public void Delete(List<Component> t)
		{
			britevexDiagnosticContextSql.Component.RemoveRange(t);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void DeleteAll()
		{
			var objs = GetAll();
			britevexDiagnosticContextSql.Component.RemoveRange(objs);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public Component Get(Guid ID)
		{
			// Matching is on ID only; with no match the result is null.
			return britevexDiagnosticContextSql.Component.FirstOrDefault(p => p.ID == ID);
		}

		public List<Component> GetAll()
		{
			// Loads the full table in one query with no paging.
			return britevexDiagnosticContextSql.Component.ToList();
		}

		public List<Component> Where(System.Linq.Expressions.Expression<Func<Component, bool>> query)
		{
			return britevexDiagnosticContextSql.Component.Where(query).ToList();
		}
	}
}
