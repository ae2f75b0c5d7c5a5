/*
 * Stores and reads BaseLine rows through the inherited SQL context, behind the IRepository CRUD
 * set. Each write stages its change on the BaseLine set and then calls SaveChanges at once. Every
 * call therefore commits on its own, and callers need no separate save step.
 */
using Britevex.Diagnostic.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
	/// <summary>
	/// Repository for BaseLine rows in the central SQL store, reached through
	/// britevexDiagnosticContextSql rather than the local context.
	/// </summary>
	[DataContract]
	public class BaseLineRepository : BaseRepositoryCloud, IRepository<BaseLine>
	{

		public void Create(BaseLine t)
		{
			britevexDiagnosticContextSql.BaseLine.Add(t);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void Create(List<BaseLine> t)
		{
			britevexDiagnosticContextSql.BaseLine.AddRange(t);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void Delete(Guid ID)
		{
			// Get yields null when no row has this ID, and that null is passed straight on to
			// Remove.
			var obj = Get(ID);
			britevexDiagnosticContextSql.BaseLine.Remove(obj);
			britevexDiagnosticContextSql.SaveChanges();

		}

		public void Delete(List<BaseLine> t)
		{
			britevexDiagnosticContextSql.BaseLine.RemoveRange(t);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void DeleteAll()
		{
			var objs = GetAll();
			britevexDiagnosticContextSql.BaseLine.RemoveRange(objs);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public BaseLine Get(Guid ID)
		{
			// Returns null rather than throwing when no row matches.
			return britevexDiagnosticContextSql.BaseLine.FirstOrDefault(p => p.ID == ID);
		}

		public List<BaseLine> GetAll()
		{
			return britevexDiagnosticContextSql.BaseLine.ToList();
		}

		public List<BaseLine> Where(System.Linq.Expressions.Expression<Func<BaseLine, bool>> query)
		{
			return britevexDiagnosticContextSql.BaseLine.Where(query).ToList();
		}
	}
}
