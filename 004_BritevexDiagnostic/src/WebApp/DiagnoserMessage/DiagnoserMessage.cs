/*
 * Data contract for a diagnostic message, with its id, text, image-type enum value and active
 * flag. The flag and both dates are kept as strings rather than typed values.
 */
using Britevex.Diagnostic.Schema.EnumLists;
using Britevex.Diagnostic.Schema.Params_Results;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.WebApp.DiagnoserMessage
{
    [DataContract()]
    public class DiagnoserMessage
    {        
        [DataMember()]
        public int MessageID { get; set;}

        [DataMember()]
        public string Message { get; set; }

        [DataMember()]
        public string IsActive { get; set; }

        [DataMember()]
        public DiagnoserImageTypeEnum MessageType { get; set; }

        [DataMember()]
        public string CreateDate { get; set; }

        [DataMember()]
        public string ModifyDate { get; set; }
    }
}
