/*
 * Place data for one postal code: one state and one municipality, with its neighborhood names as a
 * list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    /// <summary>
    /// Estado, municipio y colonias de un código postal.
    /// </summary>
    [Serializable]
    [DataContract]
    public class LocationResult
    {
        [DataMember]
        public string CP { get; set; }
        [DataMember]
        public string Estado { get; set; }
        [DataMember]
        public string Municipio { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until set.
        /// </summary>
        [DataMember]
        public List<string> Colonias { get; set; }
    }
}
