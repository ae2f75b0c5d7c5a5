/*
 * Request shape that carries one baseline and a list of detail groups. The constructor sets a new
 * BaseLine and an empty list, so both are non-null until reassigned.
 */
using System;
using System.Collections.Generic;
using Britevex.Diagnostic.Schema.Entities;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    [Serializable]
    [DataContract]
    public class GetBaseLineParams
    {
        public GetBaseLineParams()
        {
            this.BaseLineDetails = new List<BaseLineDetails>();
            this.BaseLine = new BaseLine();
        }

        [DataMember]
        public BaseLine BaseLine { get; set; }
        [DataMember]
        public List<BaseLineDetails> BaseLineDetails { get; set; }
    }
}
