/*
 * Keeps DataBase entities in the SQL context and exposes them through IRepository. Create and
 * delete calls change the DataBase set and save in the same call, and the reads query that same
 * set.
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
	public class DataBaseRepository : BaseRepositoryCloud, IRepository<DataBase>
	{

		public void Create(DataBase t)
		{
			britevexDiagnosticContextSql.DataBase.Add(t);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void Create(List<DataBase> t)
		{
			britevexDiagnosticContextSql.DataBase.AddRange(t);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void Delete(Guid ID)
		{
			var obj = Get(ID);
			britevexDiagnosticContextSql.DataBase.Remove(obj);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void Delete(List<DataBase> t)
		{
			// Entities in the list are removed as given, with no lookup by ID first.
			britevexDiagnosticContextSql.DataBase.RemoveRange(t);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public void DeleteAll()
		{
			// GetAll reads the whole table so that each row can be handed to RemoveRange; an empty
			// table saves nothing.
			var objs = GetAll();
			britevexDiagnosticContextSql.DataBase.RemoveRange(objs);
			britevexDiagnosticContextSql.SaveChanges();
		}

		public DataBase Get(Guid ID)
		{
			return britevexDiagnosticContextSql.DataBase.FirstOrDefault(p => p.ID == ID);
		}

		public List<DataBase> GetAll()
		{
			return britevexDiagnosticContextSql.DataBase.ToList();
		}

		public List<DataBase> Where(System.Linq.Expressions.Expression<Func<DataBase, bool>> query)
		{
			return britevexDiagnosticContextSql.DataBase.Where(query).ToList();
		}
	}
}
