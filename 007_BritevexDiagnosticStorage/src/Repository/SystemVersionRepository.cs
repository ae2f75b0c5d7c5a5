/*
 * Persists and reads SystemVersion rows through the context inherited from BaseRepositoryCloud,
 * and builds the full baseline picture for one version. Each create or delete method makes its
 * change and calls SaveChanges at once, so every call is its own save. GetBaseLineResult starts
 * from a version and loads its system, expiration date, update records, previous versions and
 * installer products. It then loads, for each component, a baseline whose detail lists come from
 * separate queries keyed on the baseline ID. Child collections such as registry values or
 * compatible SQL versions are filled by hand before the parent is added to the result.
 */
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.Entities;
using Britevex.Diagnostic.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Storage.Repository
{
    [DataContract]
    public class SystemVersionRepository : BaseRepositoryCloud, IRepository<SystemVersion>
    {
        public void Create(SystemVersion t)
        {
            britevexDiagnosticContextSql.SystemVersion.Add(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// Adds the whole list and saves once, so all rows are written in a single SaveChanges
        /// call.
        /// </summary>
        public void Create(List<SystemVersion> t)
        {
            britevexDiagnosticContextSql.SystemVersion.AddRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// Finds the row through Get, so the instance removed is the one the context returned for
        /// this ID, not an object supplied by the caller.
        /// </summary>
        public void Delete(Guid ID)
        {
            SystemVersion t = Get(ID);

            britevexDiagnosticContextSql.SystemVersion.Remove(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        public void Delete(List<SystemVersion> t)
        {
            britevexDiagnosticContextSql.SystemVersion.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// Loads every row into memory through GetAll, then removes them all in one save, so the
        /// cost grows with the size of the table.
        /// </summary>
        public void DeleteAll()
        {
            List<SystemVersion> t = GetAll();

            britevexDiagnosticContextSql.SystemVersion.RemoveRange(t);
            britevexDiagnosticContextSql.SaveChanges();
        }

        /// <summary>
        /// Returns null when no row has this ID.
        /// </summary>
        public SystemVersion Get(Guid ID)
        {
            return britevexDiagnosticContextSql.SystemVersion.FirstOrDefault(p => p.ID == ID);
        }

        public List<SystemVersion> GetAll()
        {
            return britevexDiagnosticContextSql.SystemVersion.ToList();
        }

        /// <summary>
        /// The expression goes to the query provider and ToList runs it, so rows are filtered
        /// before they are loaded.
        /// </summary>
        public List<SystemVersion> Where(System.Linq.Expressions.Expression<Func<SystemVersion, bool>> query)
        {
            return britevexDiagnosticContextSql.SystemVersion.Where(query).ToList();
        }

        /// <summary>
        /// Builds the aggregate for one version ID. For an unknown ID it returns a new
        /// GetBaseLineResult with nothing filled in.
        /// </summary>
        public GetBaseLineResult GetBaseLineResult(Guid ID)
        {
            GetBaseLineResult getted = new GetBaseLineResult();
            try
            {
                // Components are fetched before the version is checked, so this query runs even
                // for an unknown ID. The list drives the per-component loop below.
                var systemComponentList = britevexDiagnosticContextSql.SystemComponent.Where(x => x.SystemVersionId == ID).ToList();

                var systemVersion = britevexDiagnosticContextSql.SystemVersion.FirstOrDefault(x => x.ID == ID);

                if(systemVersion != null)
                {
                    getted.SystemVersion = systemVersion;

                    // The expiration date is linked to the version by ParentId, and only the first
                    // match is kept.
                    var ExpirationDate = britevexDiagnosticContextSql.ExpirationDate.FirstOrDefault(x => x.ParentId == systemVersion.ID);

                    if(ExpirationDate != null)
                    {
                        getted.ExpirationDate = ExpirationDate;
                    }
                }

                // When no version was found there is nothing more to load, so the empty result is
                // returned.
                if (systemVersion == null)
                {
                    return getted;
                }

                var getedSystem = britevexDiagnosticContextSql.System.FirstOrDefault(x => x.ID == systemVersion.SystemId);

                if (getedSystem != null)
                {
                    getted.System = getedSystem;
                }
                // Update records point to the versions this one came from. Each record's
                // PreviousSystemVersionId is resolved in the ForEach below.
                var systemVersionList = britevexDiagnosticContextSql.SystemVersionUpdate.Where(x => x.SystemVersionId == ID).ToList();

                if (systemVersionList != null)
                {
                    getted.SystemVersionUpdate.AddRange(systemVersionList);
                }

                // Uses systemVersion.ID rather than ID; the two match whenever this line is
                // reached, since a null version has already returned above.
                var InstallerProductList = britevexDiagnosticContextSql.InstallerProduct.Where(x => x.SystemVersionId == systemVersion.ID).ToList();

                if (InstallerProductList.Count != 0)
                {
                    getted.InstallerProduct.AddRange(InstallerProductList);
                }

                systemVersionList.ForEach(x =>
                {
                    // FirstOrDefault adds a null entry when the referenced version does not exist,
                    // so PreviousSystemVersion holds one entry per update record.
                    getted.PreviousSystemVersion.Add(britevexDiagnosticContextSql.SystemVersion.FirstOrDefault(s => s.ID == x.PreviousSystemVersionId));
                });

                // Each component yields one BaseLineResult, so a version with three components
                // gives three entries in BaseLineList.
                foreach (var item in systemComponentList)
                {
                    BaseLine baseLine = new BaseLine();
                    SystemComponent systemComponent = new SystemComponent();

                    BaseLineDetails baseBaseLineDetails = new BaseLineDetails();

                    BaseLineResult baseLineResult = new BaseLineResult();

                    systemComponent = britevexDiagnosticContextSql.SystemComponent.Where(x => x.ID == item.ID).First();
                    // First throws InvalidOperationException when a component has no baseline,
                    // which ends the whole call. Only the first baseline of each component is
                    // used.
                    baseLine = britevexDiagnosticContextSql.BaseLine.Where(x => x.SystemComponentId == item.ID).First();

                    baseBaseLineDetails.FileSystem.AddRange(britevexDiagnosticContextSql.FileSystem.Where(x => x.BaseLineId == baseLine.ID).ToList());
                    baseBaseLineDetails.Prerequisites.AddRange(britevexDiagnosticContextSql.Prerequisites.Where(x => x.BaseLineId == baseLine.ID).ToList());
                    baseBaseLineDetails.Information.AddRange(britevexDiagnosticContextSql.Information.Where(x => x.BaseLineId == baseLine.ID).ToList());
                    baseBaseLineDetails.Com.AddRange(britevexDiagnosticContextSql.COM.Where(x => x.BaseLineId == baseLine.ID).ToList());
                    baseBaseLineDetails.PCProcess.AddRange(britevexDiagnosticContextSql.PCProcess.Where(x => x.BaseLineId == baseLine.ID).ToList());

                    // Each registry key gets its Values list before it is added, so callers
                    // receive keys with their values already loaded.
                    foreach (var WindowsRegistryItem in britevexDiagnosticContextSql.WindowsRegistry.Where(x => x.BaseLineId == baseLine.ID).ToList())
                    {
                        WindowsRegistryItem.Values = britevexDiagnosticContextSql.WindowsRegistryValue.Where(x => x.WindowsRegistryId == WindowsRegistryItem.ID).ToList();

                        baseBaseLineDetails.WindowsRegistry.Add(WindowsRegistryItem);
                    }

                    // Three levels are filled here: each operating system gets its compatible SQL
                    // versions, and each SQL version gets its NetFwVersion rows.
                    foreach (var OperatingSystemItem in britevexDiagnosticContextSql.OperatingSystem.Where(x => x.BaseLineId == baseLine.ID).ToList())
                    {
                        OperatingSystemItem.CompatibleSqlVersionList = britevexDiagnosticContextSql.SqlVersion.Where(x => x.OperatingSystemId == OperatingSystemItem.ID).ToList();

                        foreach (var SqlVersionItem in OperatingSystemItem.CompatibleSqlVersionList)
                        {
                            SqlVersionItem.CompatibleNetFwList = britevexDiagnosticContextSql.NetFwVersion.Where(x => x.SqlVersionId == SqlVersionItem.ID).ToList();
                        }

                        baseBaseLineDetails.OperatingSystem.Add(OperatingSystemItem);
                    }

                    baseBaseLineDetails.WindowsService.AddRange(britevexDiagnosticContextSql.WindowsService.Where(x => x.BaseLineId == baseLine.ID).ToList());
                    baseBaseLineDetails.WebService.AddRange(britevexDiagnosticContextSql.WebService.Where(x => x.BaseLineId == baseLine.ID).ToList());
                    baseBaseLineDetails.Port.AddRange(britevexDiagnosticContextSql.Port.Where(x => x.BaseLineId == baseLine.ID).ToList());
                    baseBaseLineDetails.Protocol.AddRange(britevexDiagnosticContextSql.Protocol.Where(x => x.BaseLineId == baseLine.ID).ToList());
                    baseBaseLineDetails.DerivedApplication.AddRange(britevexDiagnosticContextSql.DerivedApplication.Where(x => x.BaseLineId == baseLine.ID).ToList());

                    foreach (var DatabaseItem in britevexDiagnosticContextSql.DataBase.Where(x => x.BaseLineId == baseLine.ID).ToList())
                    {
                        DatabaseItem.DatabaseSchema = britevexDiagnosticContextSql.DatabaseSchema.Where(x => x.DatabaseId == DatabaseItem.ID).ToList();

                        baseBaseLineDetails.DataBase.Add(DatabaseItem);
                    }

                    baseLineResult.BaseLine = baseLine;

                    // When no component version is found, Component stays unset. When a version is
                    // found but has no matching Component row, First throws.
                    baseLineResult.ComponentVersion = britevexDiagnosticContextSql.ComponentVersion.FirstOrDefault(x => x.ID == systemComponent.ComponentVersionId);

                    if (baseLineResult.ComponentVersion != null)
                    {
                        baseLineResult.Component = britevexDiagnosticContextSql.Component.Where(x => x.ID == baseLineResult.ComponentVersion.ComponentId).First();

                    }

                    baseLineResult.SystemComponent = systemComponent;
                    baseLineResult.BaseLineDetails = baseBaseLineDetails;

                    getted.BaseLineList.Add(baseLineResult);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the queries is rethrown, so the caller never receives a
                // partly built result.
                throw ex;
            }

            return getted;
        }
    }
}
