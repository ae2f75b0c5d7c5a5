/*
 * Describes one table column: the database it belongs to (DatabaseId), the table and column names,
 * the data type, and Longitud.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
  [Serializable]
  [DataContract]
  public class DatabaseSchema : BaseEntity
  {
    [DataMember]
    public Guid DatabaseId { get; set; }
    [DataMember]
    public string TableName { get; set; }
    [DataMember]
    public string ColumnName { get; set; }
    [DataMember]
    public string DataType { get; set; }
    [DataMember]
    public int Longitud { get; set; }
    /// <summary>
    /// NumericPrecision is a byte, so it can only hold 0 to 255.
    /// </summary>
    [DataMember]
    public byte NumericPrecision { get; set; }
  }
}
