/*
 * Exercises the static tracking helpers end to end: each Track or Trace call writes a row and
 * returns its id, which GetByID reads back and DeleteByID removes. The tests share one tracking
 * store, so they find rows by the id they got back. The DeleteAll test empties that store through
 * a TrackingRepository of its own.
 */
using Britevex.Diagnostic.Common.Computer;
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Storage.Repository;
using Britevex.Diagnostic.Tracking;
using Microsoft.ApplicationInsights.DataContracts;
using System;
using System.IO;
using Xunit;

namespace Britevex.Diagnostic.Storage.Tests
{
    public class TrackingTests
    {
        public TrackingTests()
        {
            // tracking.db lives in <ProgramFilesX86>\pelvefen, a folder the installer creates.
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "pelvefen"));
        }

        [Fact]
        public void TraceEvent_WritesEnrichedRow_ThatGetByIdReadsAndDeleteByIdRemoves()
        {
            var eventTelemetry = new EventTelemetry("InicioPrueba");
            // All three include flags are set. The row's Detail must then hold the computer id,
            // and the telemetry's own Metrics gain a processCount entry, which shows that the call
            // adds to the object it is passed.
            Guid id = TrackingUtil.TraceEvent(eventTelemetry, includeSystemProperties: true, includeRealTimeStatisticsInfo: true, includeProcessesInfo: true);

            Assert.NotEqual(Guid.Empty, id);
            TrackingLog row = TrackingUtil.GetByID(id);
            Assert.Equal("EVENT", row.Severity);
            Assert.Equal("InicioPrueba", row.Title);
            Assert.Equal(ComputerUtil.GetComputerID(), row.ComputerID);
            Assert.Contains("\"computerId\"", row.Detail);
            Assert.Contains("processCount", eventTelemetry.Metrics.Keys);
            Assert.Contains(TrackingUtil.GetAll(), x => x.ID == id);

            TrackingUtil.DeleteByID(id);
            Assert.Null(TrackingUtil.GetByID(id));
        }

        [Fact]
        public void TrackExceptionAndTrackTrace_WriteTheirRows()
        {
            Guid exceptionId = TrackingUtil.TrackException(new ExceptionTelemetry(new InvalidOperationException("falla")));
            Guid traceId = TrackingUtil.TrackTrace(new TraceTelemetry("Inicia conector"));

            TrackingLog exceptionRow = TrackingUtil.GetByID(exceptionId);
            // For exceptions and traces the Title holds the kind, not the message. A trace's
            // Detail is its message as a JSON string, with the quotes included.
            Assert.Equal("EXCEPTION", exceptionRow.Title);
            TrackingLog traceRow = TrackingUtil.GetByID(traceId);
            Assert.Equal("TRACE", traceRow.Title);
            Assert.Equal("\"Inicia conector\"", traceRow.Detail);
        }

        [Fact]
        public void TrackTrace_WithASystemPropertyAlreadySet_LogsNothing()
        {
            var traceTelemetry = new TraceTelemetry("duplicada");
            // A property the tracking would add itself is already present, so TrackTrace writes no
            // row and returns Guid.Empty.
            traceTelemetry.Properties.Add("os", "x");

            Assert.Equal(Guid.Empty, TrackingUtil.TrackTrace(traceTelemetry));
        }

        [Fact]
        public void TrackingRepository_DeleteAll_EmptiesTheSqliteLog()
        {
            using (var repository = new TrackingRepository())
            {
                repository.Create(new TrackingLog { ID = Guid.NewGuid(), Active = true, Timestamp = DateTime.Now, Severity = "TRACE" });
                // DeleteAll clears every row, including rows that other tests wrote; those tests
                // only look up their own ids.
                repository.DeleteAll();
                Assert.Empty(repository.GetAll());
            }
        }
    }
}
