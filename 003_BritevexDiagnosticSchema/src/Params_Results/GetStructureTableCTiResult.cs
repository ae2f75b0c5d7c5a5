/*
 * Returns a table's column layout as DatabaseSchema entries, one per column. The list starts
 * empty.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  [Serializable]
  [DataContract]
  public class GetStructureTableCTiResult
  {
    public GetStructureTableCTiResult()
    {
      this.StructureTableList = new List<DatabaseSchema>();
    }

    [DataMember]
    public List<DatabaseSchema> StructureTableList { get; set; }
  }
}
