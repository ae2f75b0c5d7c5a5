using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    /// <summary>
    /// Productos que el actualizador descarga o instala juntos.
    /// </summary>
    [Serializable]
    [DataContract]
    public class UpdateResultList
    {
        [DataMember]
        public List<UpdateResult> UpdateResult { get; set; }

        public UpdateResultList()
        {
            this.UpdateResult = new List<UpdateResult>();
        }
    }
}
