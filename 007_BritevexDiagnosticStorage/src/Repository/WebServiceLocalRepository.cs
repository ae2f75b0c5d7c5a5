/*
 * Handles WebService entities in the local context rather than the SQL one, behind the same
 * IRepository contract as the other repositories. Every write stages its change on the WebService
 * set and saves at once, so no caller-side save is needed.
 */
using Britevex.Diagnostic.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
	[DataContract]
	public class WebServiceLocalRepository : BaseRepositoryLocal, IRepository<WebService>
	{
		public void Create(WebService t)
		{
			britevexDiagnosticContext.WebService.Add(t);
			britevexDiagnosticContext.SaveChanges();
		}

		public void Create(List<WebService> t)
		{
			britevexDiagnosticContext.WebService.AddRange(t);
			britevexDiagnosticContext.SaveChanges();
		}

		public void Delete(Guid ID)
		{
			// An ID with no stored row makes Get return null, which is then passed on to Remove.
			var obj = Get(ID);
			britevexDiagnosticContext.WebService.Remove(obj);
			britevexDiagnosticContext.SaveChanges();

		}

		public void Delete(List<WebService> t)
		{
			britevexDiagnosticContext.WebService.RemoveRange(t);
			britevexDiagnosticContext.SaveChanges();
		}

		public void DeleteAll()
		{
			var objs = GetAll();
			britevexDiagnosticContext.WebService.RemoveRange(objs);
			britevexDiagnosticContext.SaveChanges();
		}

		public WebService Get(Guid ID)
		{
			return britevexDiagnosticContext.WebService.FirstOrDefault(p => p.ID == ID);
		}

		public List<WebService> GetAll()
		{
			return britevexDiagnosticContext.WebService.ToList();
		}

		public List<WebService> Where(System.Linq.Expressions.Expression<Func<WebService, bool>> query)
		{
			// The filter becomes part of the query, and ToList runs it before returning.
			return britevexDiagnosticContext.WebService.Where(query).ToList();
		}
	}
}
