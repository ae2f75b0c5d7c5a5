/*
 * Stores and retrieves WindowsRegistry entities through the local context, following the
 * IRepository contract. Each create or delete changes the WindowsRegistry set and saves in the
 * same call. Reads return lists or a single entity built from that set.
 */
using Britevex.Diagnostic.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
	[DataContract]
	public class WindowsRegistryLocalRepository : BaseRepositoryLocal, IRepository<WindowsRegistry>
	{
		public void Create(WindowsRegistry t)
		{
			britevexDiagnosticContext.WindowsRegistry.Add(t);
			britevexDiagnosticContext.SaveChanges();
		}

		public void Create(List<WindowsRegistry> t)
		{
			// One SaveChanges covers the whole list, so a list of 50 entries is written by a
			// single save rather than 50.
			britevexDiagnosticContext.WindowsRegistry.AddRange(t);
			britevexDiagnosticContext.SaveChanges();
		}

		public void Delete(Guid ID)
		{
			var obj = Get(ID);
			britevexDiagnosticContext.WindowsRegistry.Remove(obj);
			britevexDiagnosticContext.SaveChanges();

		}

		public void Delete(List<WindowsRegistry> t)
		{
			britevexDiagnosticContext.WindowsRegistry.RemoveRange(t);
			britevexDiagnosticContext.SaveChanges();
		}

		public void DeleteAll()
		{
			var objs = GetAll();
			britevexDiagnosticContext.WindowsRegistry.RemoveRange(objs);
			britevexDiagnosticContext.SaveChanges();
		}

		public WindowsRegistry Get(Guid ID)
		{
			// FirstOrDefault returns the first matching row or null.
			return britevexDiagnosticContext.WindowsRegistry.FirstOrDefault(p => p.ID == ID);
		}

		public List<WindowsRegistry> GetAll()
		{
			return britevexDiagnosticContext.WindowsRegistry.ToList();
		}

		public List<WindowsRegistry> Where(System.Linq.Expressions.Expression<Func<WindowsRegistry, bool>> query)
		{
			return britevexDiagnosticContext.WindowsRegistry.Where(query).ToList();
		}
	}
}
