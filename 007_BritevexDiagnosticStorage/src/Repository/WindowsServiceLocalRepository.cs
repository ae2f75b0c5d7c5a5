/*
 * Persists WindowsService entities in the local context behind IRepository. Methods act on the
 * WindowsService set directly, and writes commit by calling SaveChanges straight after staging.
 * Queries are executed before they return, so callers get plain lists.
 */
using Britevex.Diagnostic.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
	[DataContract]
	public class WindowsServiceLocalRepository : BaseRepositoryLocal, IRepository<WindowsService>
	{
		public void Create(WindowsService t)
		{
			britevexDiagnosticContext.WindowsService.Add(t);
			britevexDiagnosticContext.SaveChanges();
		}

		public void Create(List<WindowsService> t)
		{
			britevexDiagnosticContext.WindowsService.AddRange(t);
			britevexDiagnosticContext.SaveChanges();
		}

		public void Delete(Guid ID)
		{
			// The delete needs the stored entity, so it is fetched by ID before being removed.
			var obj = Get(ID);
			britevexDiagnosticContext.WindowsService.Remove(obj);
			britevexDiagnosticContext.SaveChanges();

		}

		public void Delete(List<WindowsService> t)
		{
			britevexDiagnosticContext.WindowsService.RemoveRange(t);
			britevexDiagnosticContext.SaveChanges();
		}

		public void DeleteAll()
		{
			// Removes every row by first listing them all; on an empty table nothing is removed
			// and the save has no work.
			var objs = GetAll();
			britevexDiagnosticContext.WindowsService.RemoveRange(objs);
			britevexDiagnosticContext.SaveChanges();
		}

		public WindowsService Get(Guid ID)
		{
			return britevexDiagnosticContext.WindowsService.FirstOrDefault(p => p.ID == ID);
		}

		public List<WindowsService> GetAll()
		{
			return britevexDiagnosticContext.WindowsService.ToList();
		}

		public List<WindowsService> Where(System.Linq.Expressions.Expression<Func<WindowsService, bool>> query)
		{
			return britevexDiagnosticContext.WindowsService.Where(query).ToList();
		}
	}
}
