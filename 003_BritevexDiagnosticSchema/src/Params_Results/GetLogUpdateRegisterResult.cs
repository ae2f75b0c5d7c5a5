using System;
using System.Collections.Generic;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    /// <summary>
    /// Update log entry as the update processes write it; details starts empty so callers can add
    /// messages to it.
    /// </summary>
    public class GetLogUpdateRegisterResult
    {
        public GetLogUpdateRegisterResult()
        {
            details = new List<string>();
        }

        public DateTime horaInicial { get; set; }

        public DateTime horaFinal { get; set; }

        public string text { get; set; }

        public string resultado { get; set; }

        public List<string> details { get; set; }
    }

    /// <summary>
    /// Update log entry as it is read back for the log grid.
    /// </summary>
    public class GetLogUpdateRegisterResultNw
    {
        public DateTime horaInicial { get; set; }

        public DateTime horaFinal { get; set; }

        public string text { get; set; }

        public string resultado { get; set; }

        public List<string> details { get; set; }
    }
}
