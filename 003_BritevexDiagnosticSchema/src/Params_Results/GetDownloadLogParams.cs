/*
 * Request wrapper for one download-log entry. The constructor creates that entry, so it is
 * non-null until reassigned.
 */
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    [DataContract]
    public class GetDownloadLogParams
    {
        public GetDownloadLogParams()
        {
            this.DownloadLog = new Entities.DownloadLog();
        }

        [DataMember]
        public Entities.DownloadLog DownloadLog { get; set; }
    }
}
