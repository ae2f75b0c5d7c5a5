/*
 * Handles persistence of ComponentVersion entities in the SQL context under the IRepository
 * interface. Each method works directly on the ComponentVersion set. Writes pair a staging call
 * with an immediate SaveChanges, so a failing save surfaces as an exception from that same method.
 */
using Britevex.Diagnostic.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
	[DataContract]
	public class ComponentVersionRepository : BaseRepositoryCloud, IRepository<ComponentVersion>
	{

		public void Create(ComponentVersion t)
		{
			britevexDiagnosticContextSql.ComponentVersion.Add(t);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void Create(List<ComponentVersion> t)
		{
			britevexDiagnosticContextSql.ComponentVersion.AddRange(t);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void Delete(Guid ID)
		{
			// Delete by ID costs one query to find the row and one save to remove it.
			var obj = Get(ID);
			britevexDiagnosticContextSql.ComponentVersion.Remove(obj);
			britevexDiagnosticContextSql.SaveChanges();

		}

		public void Delete(List<ComponentVersion> t)
		{
			britevexDiagnosticContextSql.ComponentVersion.RemoveRange(t);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void DeleteAll()
		{
			var objs = GetAll();
			britevexDiagnosticContextSql.ComponentVersion.RemoveRange(objs);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public ComponentVersion Get(Guid ID)
		{
			return britevexDiagnosticContextSql.ComponentVersion.FirstOrDefault(p => p.ID == ID);
		}

		public List<ComponentVersion> GetAll()
		{
			// The returned list is a snapshot; later changes to the table do not appear in it.
			return britevexDiagnosticContextSql.ComponentVersion.ToList();
		}

		public List<ComponentVersion> Where(System.Linq.Expressions.Expression<Func<ComponentVersion, bool>> query)
		{
			return britevexDiagnosticContextSql.ComponentVersion.Where(query).ToList();
		}
	}
}
