/*
 * Sends events, exceptions and traces to Application Insights through one shared TelemetryClient,
 * and for some calls also stores a TrackingLog record through TrackingRepository. The static
 * constructor builds the client with one session ID and snapshots machine details once; the
 * tracking methods copy these into telemetry properties. Every public method swallows its
 * exceptions and returns Guid.Empty, null or nothing instead, so a failed static constructor
 * leaves null fields that make later calls fail quietly. GetTrackingLogEntity builds the record
 * that ties a stored log to the telemetry session.
 */
using Britevex.Diagnostic.Storage.Repository;
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.Params_Results;
using Britevex.Diagnostic.Common.Computer;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Britevex.Diagnostic.Tracking
{
    public static class TrackingUtil
    {
        private const string INSTRUMENTATION_KEY = "00000000-0000-0000-0000-000000000000";

        /// <summary>
        /// Created once by the static constructor; its session ID is reused as
        /// TrackingLog.SessionId.
        /// </summary>
        private static TelemetryClient telemetryClient;
        private static TrackingRepository trackingRepository;

        /// <summary>
        /// Machine details are captured once at type initialization and attached as properties by
        /// the tracking methods; they are not refreshed afterward.
        /// </summary>
        private static string _computerId;
        private static string _os;
        private static string _ram;
        private static string _product;
        private static string _antivirus;
        private static string _pelvefenRuntime;
        /// <summary>
        /// Processor details that TraceEvent merges key by key into event properties.
        /// </summary>
        private static Dictionary<string, string> _cpuInfo;

        /// <summary>
        /// Any exception here is swallowed, so fields assigned after the failing step stay null.
        /// For example, a failing GetWindowsVersion leaves every field from _os onward unset, while
        /// telemetryClient and _computerId are already set.
        /// </summary>
        static TrackingUtil()
        {
            try
            {
                TelemetryConfiguration telemetryconfiguration = TelemetryConfiguration.CreateDefault();
                telemetryconfiguration.InstrumentationKey = INSTRUMENTATION_KEY;

                telemetryClient = new TelemetryClient(telemetryconfiguration);
                telemetryClient.Context.User.Id = Environment.UserName;
                // One GUID for the lifetime of this type, so all telemetry and logs from it share
                // a session.
                telemetryClient.Context.Session.Id = Guid.NewGuid().ToString();

                _computerId = ComputerUtil.GetComputerID();
                _os = InstallUtilLite.GetWindowsVersion();
                _ram = InstallUtilLite.GetInstalledMemory().ToString();
                _product = DiagnosticToolVersion.GetVersion();
                _pelvefenRuntime = DiagnosticToolVersion.GetPelvefenRuntime().ToString();

                _cpuInfo = InstallUtilLite.GetProcesorInfo();

                List<string> lstInstalledAntivirus = InstallUtilLite.GetInstalledAntivirus();
                // Joins the names with commas and no spaces: ["A", "B"] gives "A,B", and an empty
                // list gives an empty string.
                string installedAntivirusJoined = string.Empty;
                foreach (string antivirus in lstInstalledAntivirus)
                {
                    if (installedAntivirusJoined != string.Empty)
                        installedAntivirusJoined += ",";

                    installedAntivirusJoined += antivirus;
                }
                _antivirus = installedAntivirusJoined;

                trackingRepository = new TrackingRepository();
            }
            catch { }
        }

        /// <summary>
        /// Fills the fields shared by all log records; callers set Title and Detail. ComputerID is
        /// fetched again here rather than taken from _computerId, and Timestamp is local time.
        /// </summary>
        private static TrackingLog GetTrackingLogEntity(string severity)
        {
            TrackingLog trackingLog = new TrackingLog();
            trackingLog.Active = true;
            trackingLog.ComputerID = ComputerUtil.GetComputerID();
            trackingLog.ID = Guid.NewGuid();
            trackingLog.InstrumentationKey = INSTRUMENTATION_KEY;
            trackingLog.SessionId = telemetryClient.Context.Session.Id;
            trackingLog.Severity = severity;
            trackingLog.Timestamp = DateTime.Now;
            trackingLog.UserId = Environment.UserName;

            return trackingLog;
        }

        /// <summary>
        /// Enriches the event, sends and flushes it, then stores a TrackingLog whose Detail is the
        /// JSON of the final properties. Returns the log ID, or Guid.Empty if any step fails,
        /// including a store that fails after the send succeeded.
        /// </summary>
        public static Guid TraceEvent(EventTelemetry eventTelemetry, bool includeSystemProperties = false, bool includeRealTimeStatisticsInfo = false, bool includeProcessesInfo = false)
        {
            try
            {
                TrackingLog trackingLog = GetTrackingLogEntity("EVENT");

                // Each key is added only if absent, so values the caller already set win over the
                // snapshot values.
                if (includeSystemProperties)
                {
                    if (!eventTelemetry.Properties.ContainsKey("computerId"))
                        eventTelemetry.Properties.Add("computerId", _computerId);
                    if (!eventTelemetry.Properties.ContainsKey("os"))
                        eventTelemetry.Properties.Add("os", _os);
                    if (!eventTelemetry.Properties.ContainsKey("ram"))
                        eventTelemetry.Properties.Add("ram", _ram);
                    if (!eventTelemetry.Properties.ContainsKey("product"))
                        eventTelemetry.Properties.Add("product", _product);
                    if (!eventTelemetry.Properties.ContainsKey("antivirus"))
                        eventTelemetry.Properties.Add("antivirus", _antivirus);
                    if (!eventTelemetry.Properties.ContainsKey("environment"))
                        eventTelemetry.Properties.Add("environment", _pelvefenRuntime);

                    // CPU entries follow the same rule, so they also never overwrite the six keys
                    // above.
                    foreach (KeyValuePair<string, string> item in _cpuInfo)
                    {
                        if (!eventTelemetry.Properties.ContainsKey(item.Key))
                            eventTelemetry.Properties.Add(item.Key, item.Value);
                    }
                }


                // Fetched at most once even when both flags are set, so metrics and process
                // properties come from the same sample.
                RealtimeStatisticsInfoResponse realtimeStatisticsInfoResponse = null;
                if (includeRealTimeStatisticsInfo)
                {
                    realtimeStatisticsInfoResponse = InstallUtilLite.getRealtimeStatisticsInfo();

                    foreach (KeyValuePair<string, float> metric in realtimeStatisticsInfoResponse.metrics)
                    {
                        if (!eventTelemetry.Metrics.ContainsKey(metric.Key))
                            eventTelemetry.Metrics.Add(metric.Key, metric.Value);
                    }
                }
                // Process details go into Properties and so appear in the stored Detail JSON,
                // whereas the metrics above go to Metrics only.
                if (includeProcessesInfo)
                {
                    if (realtimeStatisticsInfoResponse == null)
                        realtimeStatisticsInfoResponse = InstallUtilLite.getRealtimeStatisticsInfo();

                    foreach (KeyValuePair<string, string> properties in realtimeStatisticsInfoResponse.properties)
                    {
                        if (!eventTelemetry.Properties.ContainsKey(properties.Key))
                            eventTelemetry.Properties.Add(properties.Key, properties.Value);
                    }
                }

                // Flush asks the client to send buffered telemetry now rather than on its own
                // schedule.
                telemetryClient.TrackEvent(eventTelemetry);
                telemetryClient.Flush();

                trackingLog.Title = eventTelemetry.Name;
                trackingLog.Detail = JsonConvert.SerializeObject(eventTelemetry.Properties);
                trackingRepository.Create(trackingLog);

                return trackingLog.ID;
            }
            catch
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Unlike TraceEvent, this method calls Add without checking for the key, so a caller who
        /// already set one of these six keys gets an ArgumentException, which is caught here, and
        /// Guid.Empty back. The stored Detail is the message serialized as a quoted JSON string.
        /// </summary>
        public static Guid TrackException(ExceptionTelemetry exceptionTelemetry)
        {
            Guid id = Guid.Empty;

            try
            {
                TrackingLog trackingLog = GetTrackingLogEntity("EXCEPTION");

                exceptionTelemetry.Properties.Add("computerId", _computerId);
                exceptionTelemetry.Properties.Add("os", _os);
                exceptionTelemetry.Properties.Add("ram", _ram);
                exceptionTelemetry.Properties.Add("product", _product);
                exceptionTelemetry.Properties.Add("antivirus", _antivirus);
                exceptionTelemetry.Properties.Add("environment", _pelvefenRuntime);

                telemetryClient.TrackException(exceptionTelemetry);
                telemetryClient.Flush();

                // Title repeats the severity, so every record stored here is titled EXCEPTION.
                trackingLog.Title = trackingLog.Severity;
                trackingLog.Detail = JsonConvert.SerializeObject(exceptionTelemetry.Message);
                trackingRepository.Create(trackingLog);

                id = trackingLog.ID;
            }
            catch { }

            return id;
        }

        /// <summary>
        /// Sets SeverityLevel to Error and runs the send and flush on the thread pool; faults from
        /// that work are caught by the awaiting try, and no ID or log record results.
        /// </summary>
        public async static Task TrackExceptionAsync(ExceptionTelemetry exceptionTelemetry)
        {
            try
            {
                GetTrackingLogEntity("EXCEPTION");

                exceptionTelemetry.Properties.Add("computerId", _computerId);
                exceptionTelemetry.Properties.Add("os", _os);
                exceptionTelemetry.Properties.Add("ram", _ram);
                exceptionTelemetry.Properties.Add("product", _product);
                exceptionTelemetry.Properties.Add("antivirus", _antivirus);
                exceptionTelemetry.Properties.Add("environment", _pelvefenRuntime);
                exceptionTelemetry.SeverityLevel = SeverityLevel.Error;

                await Task.Run(() =>
                {
                    telemetryClient.TrackException(exceptionTelemetry);
                    telemetryClient.Flush();
                });
            }
            catch { }
        }

        /// <summary>
        /// Same enrichment and send as TrackException but without a repository write; the returned
        /// ID belongs to the TrackingLog built here.
        /// </summary>
        public static Guid TrackExceptionAzure(ExceptionTelemetry exceptionTelemetry)
        {
            Guid id = Guid.Empty;

            try
            {
                TrackingLog trackingLog = GetTrackingLogEntity("EXCEPTION");

                exceptionTelemetry.Properties.Add("computerId", _computerId);
                exceptionTelemetry.Properties.Add("os", _os);
                exceptionTelemetry.Properties.Add("ram", _ram);
                exceptionTelemetry.Properties.Add("product", _product);
                exceptionTelemetry.Properties.Add("antivirus", _antivirus);
                exceptionTelemetry.Properties.Add("environment", _pelvefenRuntime);

                telemetryClient.TrackException(exceptionTelemetry);
                telemetryClient.Flush();

                id = trackingLog.ID;
            }
            catch { }

            return id;
        }

        /// <summary>
        /// Mirrors TrackException for traces: duplicate property keys make Add throw and return
        /// Guid.Empty, and the stored record has Title TRACE and the JSON-quoted message as Detail.
        /// </summary>
        public static Guid TrackTrace(TraceTelemetry traceTelemetry)
        {
            Guid id = Guid.Empty;

            try
            {
                TrackingLog trackingLog = GetTrackingLogEntity("TRACE");

                traceTelemetry.Properties.Add("computerId", _computerId);
                traceTelemetry.Properties.Add("os", _os);
                traceTelemetry.Properties.Add("ram", _ram);
                traceTelemetry.Properties.Add("product", _product);
                traceTelemetry.Properties.Add("antivirus", _antivirus);
                traceTelemetry.Properties.Add("environment", _pelvefenRuntime);

                telemetryClient.TrackTrace(traceTelemetry);
                telemetryClient.Flush();

                trackingLog.Title = trackingLog.Severity;
                trackingLog.Detail = JsonConvert.SerializeObject(traceTelemetry.Message);
                trackingRepository.Create(trackingLog);

                id = trackingLog.ID;
            }
            catch { }

            return id;
        }

        /// <summary>
        /// All work, including the property adds, runs on the thread pool and returns the
        /// TrackingLog ID without storing it. SeverityLevel is forced to Information, and any
        /// failure, which surfaces at the await, gives Guid.Empty.
        /// </summary>
        public async static Task<Guid> TrackTraceAsync(TraceTelemetry traceTelemetry)
        {
            try
            {
                return await Task.Run<Guid>(() =>
                {
                    TrackingLog trackingLog = GetTrackingLogEntity("TRACE");

                    traceTelemetry.Properties.Add("computerId", _computerId);
                    traceTelemetry.Properties.Add("os", _os);
                    traceTelemetry.Properties.Add("ram", _ram);
                    traceTelemetry.Properties.Add("product", _product);
                    traceTelemetry.Properties.Add("antivirus", _antivirus);
                    traceTelemetry.Properties.Add("environment", _pelvefenRuntime);
                    traceTelemetry.SeverityLevel = SeverityLevel.Information;

                    telemetryClient.TrackTrace(traceTelemetry);
                    telemetryClient.Flush();

                    return trackingLog.ID;
                });
            }
            catch
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Returns the repository's result, or null if the call throws, including when
        /// trackingRepository was never created.
        /// </summary>
        public static TrackingLog GetByID(Guid ID)
        {
            try
            {
                return trackingRepository.Get(ID);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A failed read returns null, not an empty list.
        /// </summary>
        public static List<TrackingLog> GetAll()
        {
            try
            {
                return trackingRepository.GetAll();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Failures, including a null trackingRepository, are swallowed, so the caller cannot tell
        /// whether the delete happened.
        /// </summary>
        public static void DeleteByID(Guid ID)
        {
            try
            {
                trackingRepository.Delete(ID);
            }
            catch
            { }
        }

    }

}
