/*
 * Diagnoses a product version that is not installed yet. DownloadBaseline resolves the version id
 * and calls Store, which fetches the baseline from the REST service only when the version is not
 * in the local store yet, and writes every part through the local repositories. GetLocal then
 * rebuilds the same baseline from those repositories. GetJsonAdapter joins the OS, SQL Server and
 * .NET rows from GetRequirementsSQLAdapter with per-component prerequisite, port, web service,
 * protocol and information rows, all produced through DiagnosticManager.Check. It also collects
 * every failed item as a pending installation. GetProductToInstall follows the same
 * download-then-read path to list component installers that share one unattended argument string.
 */
using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Common.SQL;
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.Entities;
using Britevex.Diagnostic.Schema.EnumLists;
using Britevex.Diagnostic.Schema.Params_Results;
using Britevex.Diagnostic.Storage;
using Britevex.Diagnostic.Storage.Repository;
using Britevex.Diagnostic.Tracking;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Britevex.Diagnostic.Core.Diagnostic
{
    /// <summary>
    /// Diagnóstico de un producto que no está instalado: la línea base de la versión viene del
    /// servicio y se guarda en el almacén local; se revisan los requisitos del equipo, los
    /// prerrequisitos, los puertos y los servicios web que pide.
    /// </summary>
    public class DiagnosticNoProductManager
    {
        /// <summary>
        /// Read once, when the class is first used. Store appends the version Guid straight onto
        /// this value with no separator, so the configured URL has to end exactly where the id
        /// belongs.
        /// </summary>
        private static string GetBaseLineUrl = ConfigUtil.Get("GetBaseLine");

        /// <summary>
        /// Builds the rows in a fixed order: the requirement rows come first, then, for each
        /// component, its prerequisites, ports, web services, protocols and information entries.
        /// The pending installations are the requirement ones followed by the failed prerequisites.
        /// </summary>
        public GetBaseLineJsonResult GetJsonAdapter(string system, string version, string installationType)
        {
            GetBaseLineJsonResult result = new GetBaseLineJsonResult();
            DiagnosticManager checker = new DiagnosticManager();
            // Stores the baseline if it is missing and then reads it back from the local store.
            // Every row below therefore comes from local data, not from the service response.
            GetBaseLineResult baseLine = GetLocal(DownloadBaseline(system, version, installationType).Item2.SystemVersionId);

            // The requirements are read from the OperatingSystem set of a fresh EF context rather
            // than from the baseline lists loaded just above.
            var requirements = GetRequirementsSQLAdapter(baseLine, new BritevexDiagnosticContext(), installationType, system, version);
            result.BaseLineAdapter.AddRange(requirements.Item1);
            result.GetInstallationParams.AddRange(requirements.Item2);

            foreach (BaseLineResult component in baseLine.BaseLineList)
            {
                BaseLineDetails details = component.BaseLineDetails;

                foreach (Prerequisites prerequisite in details.Prerequisites)
                {
                    // The lambda is the actual probe; Check runs it and turns its (status, text)
                    // pair into a row tagged with the system, version, component and item id.
                    BaseLineJson row = checker.Check(system, version, component, DerivedType.Prerequisites, prerequisite.ID, prerequisite.Name, () => checker.CheckInstalledApplication(prerequisite.Name));
                    result.BaseLineAdapter.Add(row);

                    // Any status other than Ok adds the prerequisite to the install list. The list
                    // carries the prerequisite's own installer name and order.
                    if (row.Status != StatusType.Ok)
                    {
                        result.GetInstallationParams.Add(new GetInstallationParams { AppName = prerequisite.Name, InstallerName = prerequisite.InstallerName, InstallationOrder = prerequisite.InstallationOrder });
                    }
                }

                details.Port.ForEach(x => result.BaseLineAdapter.Add(checker.Check(system, version, component, DerivedType.Port, x.ID, x.Description, () => checker.CheckPort(x))));
                details.WebService.ForEach(x => result.BaseLineAdapter.Add(checker.Check(system, version, component, DerivedType.WebService, x.ID, x.Url, () => checker.CheckWebService(x))));
                details.Protocol.ForEach(x => result.BaseLineAdapter.Add(checker.Check(system, version, component, DerivedType.Protocol, x.ID, x.Name, () => checker.CheckProtocol(x))));
                // Information entries are not probed: they always report Info with the stored
                // value as their text.
                details.Information.ForEach(x => result.BaseLineAdapter.Add(checker.Check(system, version, component, DerivedType.Information, x.ID, x.Name, () => (StatusType.Info, x.Value))));
            }

            return result;
        }

        /// <summary>
        /// Guarda en el almacén local la línea base de la versión del producto por instalar, si no
        /// estaba. Item1 dice si se descargó en esta llamada.
        /// </summary>
        public Tuple<bool, DownloadBaselineResult> DownloadBaseline(string system, string version, string installationType)
        {
            // The id is resolved with DiagnosticType.NoProducto, which selects the baseline for a
            // product that is not installed.
            Guid systemVersionId = new BaseLineLocalManager().GetSystemVersionId(system, version, DiagnosticType.NoProducto);
            // Store returns false when the version was already stored, so Item1 is true only for
            // the call that actually downloaded it.
            bool downloaded = Store(systemVersionId);

            return Tuple.Create(downloaded, new DownloadBaselineResult { System = system, Version = version, SystemVersionId = systemVersionId });
        }

        /// <summary>
        /// Descarga del servicio la línea base de la versión y la guarda con los repositorios
        /// locales. La versión se guarda al final, así que solo queda registrada completa.
        /// </summary>
        internal bool Store(Guid systemVersionId)
        {
            // The presence of the SystemVersion record marks a complete download, because Store
            // writes that record last.
            using (SystemVersionLocalRepository systemVersionRepository = new SystemVersionLocalRepository())
            {
                if (systemVersionRepository.Get(systemVersionId) != null)
                {
                    // Already stored: nothing is fetched or written.
                    return false;
                }

                // A failed call or unreadable JSON throws here, before anything has been written
                // for this version.
                GetBaseLineResult baseLine = JsonConvert.DeserializeObject<GetBaseLineResult>(ServiceHelper.CallRestService(GetBaseLineUrl + systemVersionId, RestMethod.GET));

                // The system, component and component version can be shared with versions stored
                // earlier, so they are inserted only when their ID is not found.
                CreateIfMissing(new BaseSystemLocalRepository(), baseLine.System);

                Save(new SystemVersionUpdateLocalRepository(), baseLine.SystemVersionUpdate);
                // Uno por uno, para que se lean en el orden de la línea base.
                using (InstallerProductLocalRepository installerProductRepository = new InstallerProductLocalRepository())
                {
                    baseLine.InstallerProduct.ForEach(installerProductRepository.Create);
                }

                foreach (BaseLineResult item in baseLine.BaseLineList)
                {
                    CreateIfMissing(new ComponentLocalRepository(), item.Component);
                    CreateIfMissing(new ComponentVersionLocalRepository(), item.ComponentVersion);

                    BaseLineDetails details = item.BaseLineDetails;
                    // Each component has a single SystemComponent and BaseLine, which are wrapped
                    // in one-element lists so that the list-based Save can be used.
                    Save(new SystemComponentLocalRepository(), new List<SystemComponent> { item.SystemComponent });
                    Save(new BaseLineLocalRepository(), new List<BaseLine> { item.BaseLine });
                    Save(new FileSystemLocalRepository(), details.FileSystem);
                    Save(new COMLocalRepository(), details.Com);
                    Save(new PCProcessLocalRepository(), details.PCProcess);
                    Save(new DerivedApplicationLocalRepository(), details.DerivedApplication);
                    // Los valores del registro, los esquemas de las tablas y las versiones de SQL y
                    // .NET de cada sistema operativo se guardan con su elemento.
                    Save(new WindowsRegistryLocalRepository(), details.WindowsRegistry);
                    Save(new WindowsServiceLocalRepository(), details.WindowsService);
                    Save(new WebServiceLocalRepository(), details.WebService);
                    Save(new PortLocalRepository(), details.Port);
                    Save(new DataBaseLocalRepository(), details.DataBase);
                    Save(new PrerequisitesLocalRepository(), details.Prerequisites);
                    Save(new InformationLocalRepository(), details.Information);
                    Save(new OperatingSystemLocalRepository(), details.OperatingSystem);
                    Save(new ProtocolLocalRepository(), details.Protocol);
                }

                // Written only after every other part succeeded. A failure earlier in this method
                // leaves no version record, so the next call downloads the baseline again.
                systemVersionRepository.Create(baseLine.SystemVersion);
                return true;
            }
        }

        /// <summary>
        /// Each call gets its own repository and disposes it at the end. The cast requires every
        /// repository passed in to implement IDisposable; otherwise an InvalidCastException is
        /// thrown.
        /// </summary>
        private static void Save<T>(IRepository<T> repository, List<T> items) where T : BaseEntity
        {
            using ((IDisposable)repository)
            {
                repository.Create(items);
            }
        }

        /// <summary>
        /// Single-item insert guarded by an ID lookup, used for records that can already exist from
        /// another version.
        /// </summary>
        private static void CreateIfMissing<T>(IRepository<T> repository, T item) where T : BaseEntity
        {
            using ((IDisposable)repository)
            {
                if (repository.Get(item.ID) == null)
                {
                    repository.Create(item);
                }
            }
        }

        /// <summary>
        /// Línea base de la versión leída del almacén local; vacía si no está guardada.
        /// </summary>
        public GetBaseLineResult GetLocal(Guid systemVersionId)
        {
            // When the version is not stored, the result comes back with only a null SystemVersion
            // and its default lists.
            GetBaseLineResult result = new GetBaseLineResult();

            using (SystemVersionLocalRepository systemVersionRepository = new SystemVersionLocalRepository())
            {
                result.SystemVersion = systemVersionRepository.Get(systemVersionId);

                if (result.SystemVersion == null)
                {
                    return result;
                }

                result.System = new BaseSystemLocalRepository().Get(result.SystemVersion.SystemId);
                result.SystemVersionUpdate = new SystemVersionUpdateLocalRepository().Where(x => x.SystemVersionId == systemVersionId);
                // Each update points to a previous version id; ids that are not stored locally are
                // dropped instead of being added as nulls.
                result.PreviousSystemVersion = result.SystemVersionUpdate.Select(x => systemVersionRepository.Get(x.PreviousSystemVersionId)).Where(x => x != null).ToList();
            }

            result.InstallerProduct = new InstallerProductLocalRepository().Where(x => x.SystemVersionId == systemVersionId);

            foreach (SystemComponent systemComponent in new SystemComponentLocalRepository().Where(x => x.SystemVersionId == systemVersionId))
            {
                // Only the first baseline of each system component is used.
                BaseLine baseLine = new BaseLineLocalRepository().Where(x => x.SystemComponentId == systemComponent.ID).FirstOrDefault();

                if (baseLine == null)
                {
                    // System components with no stored baseline are left out of BaseLineList
                    // entirely.
                    continue;
                }

                BaseLineResult item = new BaseLineResult { BaseLine = baseLine, SystemComponent = systemComponent };
                BaseLineDetails details = item.BaseLineDetails;

                details.FileSystem.AddRange(new FileSystemLocalRepository().Where(x => x.BaseLineId == baseLine.ID));
                details.Com.AddRange(new COMLocalRepository().Where(x => x.BaseLineId == baseLine.ID));
                details.PCProcess.AddRange(new PCProcessLocalRepository().Where(x => x.BaseLineId == baseLine.ID));
                details.DerivedApplication.AddRange(new DerivedApplicationLocalRepository().Where(x => x.BaseLineId == baseLine.ID));
                details.WindowsRegistry.AddRange(new WindowsRegistryLocalRepository().Where(x => x.BaseLineId == baseLine.ID));
                // Registry values, database schemas and the OS to SQL to .NET lists are loaded
                // through child ids, mirroring how Store saved them together with their parent
                // element.
                details.WindowsRegistry.ForEach(x => x.Values = new ValuesRegistryLocalRepository().Where(v => v.WindowsRegistryId == x.ID));
                details.WindowsService.AddRange(new WindowsServiceLocalRepository().Where(x => x.BaseLineId == baseLine.ID));
                details.WebService.AddRange(new WebServiceLocalRepository().Where(x => x.BaseLineId == baseLine.ID));
                details.Port.AddRange(new PortLocalRepository().Where(x => x.BaseLineId == baseLine.ID));
                details.DataBase.AddRange(new DataBaseLocalRepository().Where(x => x.BaseLineId == baseLine.ID));
                details.DataBase.ForEach(x => x.DatabaseSchema = new DatabaseSchemaLocalRepository().Where(s => s.DatabaseId == x.ID));
                details.Prerequisites.AddRange(new PrerequisitesLocalRepository().Where(x => x.BaseLineId == baseLine.ID));
                details.Information.AddRange(new InformationLocalRepository().Where(x => x.BaseLineId == baseLine.ID));
                details.Protocol.AddRange(new ProtocolLocalRepository().Where(x => x.BaseLineId == baseLine.ID));
                details.OperatingSystem.AddRange(new OperatingSystemLocalRepository().Where(x => x.BaseLineId == baseLine.ID));
                details.OperatingSystem.ForEach(x =>
                {
                    x.CompatibleSqlVersionList = new SqlVersionLocalRepository().Where(s => s.OperatingSystemId == x.ID);
                    x.CompatibleSqlVersionList.ForEach(s => s.CompatibleNetFwList = new NetFwVersionLocalRepository().Where(n => n.SqlVersionId == s.ID));
                });

                // A missing component version or component is replaced by an empty object. Code
                // that reads item.Component, such as the sort in GetProductToInstall, then never
                // meets a null.
                item.ComponentVersion = new ComponentVersionLocalRepository().Get(systemComponent.ComponentVersionId) ?? new ComponentVersion();
                item.Component = new ComponentLocalRepository().Get(item.ComponentVersion.ComponentId) ?? new Component();
                result.BaseLineList.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Requisitos del equipo que pide la línea base: sistema operativo compatible, una
        /// instancia de SQL Server compatible (salvo en una terminal, que usa la del servidor) y
        /// la versión recomendada de .NET Framework. Lo que falta se devuelve también como
        /// instalación pendiente ("SQL SERVER", "NET FRAMEWORK").
        /// </summary>
        public Tuple<List<BaseLineJson>, List<GetInstallationParams>> GetRequirementsSQLAdapter(GetBaseLineResult baseLine, BritevexDiagnosticContext context, string installationType, string system, string version)
        {
            List<BaseLineJson> rows = new List<BaseLineJson>();
            List<GetInstallationParams> installationParams = new List<GetInstallationParams>();
            DiagnosticManager checker = new DiagnosticManager();
            List<Guid> baseLineIds = baseLine.BaseLineList.Select(x => x.BaseLine.ID).ToList();
            // Loads the OS records of every baseline in this version, together with their
            // compatible SQL versions and those versions' .NET lists.
            List<OperatingSystem> operatingSystems = context.OperatingSystem.Include(x => x.CompatibleSqlVersionList).ThenInclude(x => x.CompatibleNetFwList).Where(x => baseLineIds.Contains(x.BaseLineId)).ToList();

            if (operatingSystems.Count == 0)
            {
                // With no OS records, no requirement row or installation is produced, including
                // none for SQL or .NET.
                return Tuple.Create(rows, installationParams);
            }

            // All requirement rows are attributed to the component that owns the first OS record.
            BaseLineResult component = baseLine.BaseLineList.First(x => x.BaseLine.ID == operatingSystems[0].BaseLineId);
            string windowsVersion = InstallUtilLite.GetWindowsVersion();
            // Matched by substring: a record named "Windows 10" matches any version string that
            // contains that text. The first matching record wins.
            OperatingSystem operatingSystem = operatingSystems.FirstOrDefault(x => windowsVersion.Contains(x.Name));

            rows.Add(checker.Check(system, version, component, DerivedType.Requirements, operatingSystems[0].ID, "Sistema operativo", () => operatingSystem != null
                ? (StatusType.Ok, windowsVersion)
                : (StatusType.Error, $"El sistema operativo {windowsVersion} no es compatible; se requiere {string.Join(", ", operatingSystems.Select(x => x.Name))}")));

            // When the running OS matched, only its SQL versions are accepted. Otherwise the SQL
            // versions of every OS record count.
            List<SqlVersion> sqlVersions = (operatingSystem == null ? operatingSystems : new List<OperatingSystem> { operatingSystem }).SelectMany(x => x.CompatibleSqlVersionList).ToList();
            // The recommended SQL and .NET values come from the matched OS, or from the first
            // record when nothing matched.
            OperatingSystem recommended = operatingSystem ?? operatingSystems[0];

            // Compared with the enum name as a string, so the installationType text must match
            // InstallationType.Terminal exactly for the SQL check to be skipped.
            if (installationType != InstallationType.Terminal.ToString())
            {
                BaseLineJson sqlRow = checker.Check(system, version, component, DerivedType.Requirements, recommended.ID, "SQL Server", () =>
                {
                    // Installed instances are turned into readable version names and compared with
                    // the SqlVersion names by exact string equality.
                    List<string> installed = SQLUtil.GetSqlInstanceList().Select(SQLUtil.GetSQLReadableVersion).ToList();
                    return installed.Any(x => sqlVersions.Any(s => s.Name == x))
                        ? (StatusType.Ok, string.Join(", ", installed))
                        : (StatusType.Error, $"No hay una instancia de {string.Join(", ", sqlVersions.Select(x => x.Name).Distinct())}; se recomienda {recommended.RecommendedSqlVersion}");
                });
                rows.Add(sqlRow);

                if (sqlRow.Status != StatusType.Ok)
                {
                    // Prefers the installer of the recommended SQL version and falls back to the
                    // first compatible one. With no compatible versions, InstallerName is null.
                    SqlVersion sqlVersion = sqlVersions.FirstOrDefault(x => x.Name == recommended.RecommendedSqlVersion) ?? sqlVersions.FirstOrDefault();
                    // Order 1 here and 0 for .NET, so .NET Framework is installed before SQL
                    // Server.
                    installationParams.Add(new GetInstallationParams { AppName = "SQL SERVER", InstallerName = sqlVersion?.InstallerName, InstallationOrder = 1 });
                }
            }

            BaseLineJson netRow = checker.Check(system, version, component, DerivedType.Requirements, recommended.ID, ".NET Framework", () =>
            {
                string netVersion = SQLUtil.GetNetVersion();
                // Both values must be plain digit strings for int.Parse. For example, an installed
                // "461" against a recommended "472" gives 461 < 472, so the result is Error, and
                // the message shows "4.7.2" by putting a dot between each digit.
                return int.Parse(netVersion) >= int.Parse(recommended.RecommendedNetFw)
                    ? (StatusType.Ok, netVersion)
                    : (StatusType.Error, $"Se requiere .NET Framework {string.Join(".", recommended.RecommendedNetFw.ToCharArray())}; está instalada la versión {netVersion}");
            });
            rows.Add(netRow);

            if (netRow.Status != StatusType.Ok)
            {
                // For a recommended "472" the installer name becomes "NET FRAMEWORK 4.7.2.EXE".
                installationParams.Add(new GetInstallationParams { AppName = "NET FRAMEWORK", InstallerName = "NET FRAMEWORK " + string.Join(".", recommended.RecommendedNetFw.ToCharArray()) + ".EXE", InstallationOrder = 0 });
            }

            return Tuple.Create(rows, installationParams);
        }

        /// <summary>
        /// Instaladores de los componentes de la versión, en su orden, con los parámetros de la
        /// instalación desatendida tomados de la configuración elegida. Un error llega a quien llama.
        /// </summary>
        public GetInstallProductParam GetProductToInstall(GetInstallProductConfiguration configuration)
        {
            GetBaseLineResult baseLine = GetLocal(DownloadBaseline(configuration.System, configuration.Version, configuration.TypeToInstall).Item2.SystemVersionId);
            // One argument string is built for the whole version and given unchanged to every
            // component. The escaped quotes keep the paths intact inside the quoted /v value. The
            // SQL password is not part of it and travels only on the result.
            string arguments = $"/s /v\"/qn INSTALLDIR=\\\"{configuration.ProgramsPath}\\\" EMPRESASDIR=\\\"{configuration.EmpresasPath}\\\" TIPOINSTALACION={configuration.TypeToInstall} SERVIDOR={configuration.IpServer} INSTANCIA={configuration.SqlInstance} USUARIOSQL={configuration.SqlUser} COMOSERVICIO={configuration.AsService}\"";

            GetInstallProductParam result = new GetInstallProductParam
            {
                System = configuration.System,
                Version = configuration.Version,
                SQLInstance = configuration.SqlInstance,
                SQLPassword = configuration.SqlPassword
            };
            // OrderBy is stable, so components with the same InstallationOrder keep their baseline
            // order. A component that was missing locally appears as an empty Component with
            // default values.
            result.InstallProduct.AddRange(baseLine.BaseLineList.Select(x => x.Component).OrderBy(x => x.InstallationOrder).Select(x => new InstallProduct
            {
                ComponentName = x.Description,
                InstallerName = x.InstallerName,
                InstallationOrder = x.InstallationOrder,
                Params = arguments
            }));

            return result;
        }
    }
}
