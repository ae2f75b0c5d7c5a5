/*
 * Carries one system's weekly schedule, identified by the System GUID, as a time string and an
 * active flag for each suffix Lun through Dom. Nothing here checks the time format.
 */
using System;

namespace Britevex.Diagnostic.Portal.Models
{
    public class SchedulerListModel
    {
        public Guid System { get; set; }
        public string ITimeLun { get; set; }
        public string ITimeMar { get; set; }
        public string ITimeMie { get; set; }
        public string ITimeJue { get; set; }
        public string ITimeVie { get; set; }
        public string ITimeSab { get; set; }
        public string ITimeDom { get; set; }
        public bool IActiveLun { get; set; }
        public bool IActiveMar { get; set; }
        public bool IActiveMie { get; set; }
        public bool IActiveJue { get; set; }
        public bool IActiveVie { get; set; }
        public bool IActiveSab { get; set; }
        public bool IActiveDom { get; set; }
    }
}
