using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    /// <summary>
    /// Common base of every persisted entity. Because it is marked both Serializable and
    /// DataContract, members serialized through data contracts must carry DataMember or they are
    /// dropped.
    /// </summary>
    [Serializable]
    [DataContract]
    public class BaseEntity : ICloneable
	{
		/// <summary>
		/// Campo del identificador unico del registro
		/// </summary>
		[DataMember]
		public System.Guid ID { get; set; }
		/// <summary>
		/// Campo que indica si el registro esta activo o no. Por defecto el valor siempre es true
		/// </summary>
		[DataMember]
		public bool Active { get; set; }
		/// <summary>
		/// Campo que almacena la fecha en que se genera el registro
		/// </summary>
		[DataMember]
		public DateTime Timestamp { get; set; }
		/// <summary>
		/// Campo que almacena los tags para la entidad (Generalmente objetos serializados)
		/// </summary>
		[DataMember]
		public string Tags { get; set; }
        /// <summary>
        /// MemberwiseClone is shallow: lists and nested objects stay shared with the original, so
        /// changing them in a clone also changes the source.
        /// </summary>
        public object Clone()
        {
            // Timestamp and ID are copied as they are, so a clone keeps the same identity and
            // needs a new ID before it is stored as a separate record.
            return this.MemberwiseClone();
        }
    }
}
