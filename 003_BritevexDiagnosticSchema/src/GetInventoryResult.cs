using System;
using System.Collections.Generic;
using Britevex.Diagnostic.Schema.Entities;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
	/// <summary>
	/// Inventory response that groups the results by installed type.
	/// </summary>
	[Serializable]
	[DataContract]
	public class GetInventoryResult
	{
        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        public GetInventoryResult()
        {
            // Starts empty, so an empty inventory gives an empty list, not null.
            this.InventoryInstalledType = new List<InventoryResult>() { };
        }

        /// <summary>
        /// Atributo que permite almacenar el resultado del inventario
        /// </summary>
        [DataMember]
		public List<InventoryResult> InventoryInstalledType { get; set; }
	}
}
