/*
 * Enum with two states, Finished and Queued; Finished comes first, so it is the default value,
 * zero.
 */
namespace Britevex.Diagnostic.Schema.Entities
{
    public enum VirusReportStatus
    {
        Finished, Queued
    }
}
