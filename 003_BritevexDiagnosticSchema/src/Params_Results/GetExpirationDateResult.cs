/*
 * Returns a list of expiration dates. The constructor creates it empty, so a result with no dates
 * holds an empty list rather than null.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    [Serializable]
    [DataContract]
    public class GetExpirationDateResult
    {
        public GetExpirationDateResult()
        {
            ExpirationDateList = new List<ExpirationDate>();
        }
        [DataMember]
        public List<ExpirationDate> ExpirationDateList { get; set; }
    }
}
