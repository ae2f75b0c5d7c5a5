using System;
using System.Collections.Generic;
using Britevex.Diagnostic.Schema.Entities;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    /// <summary>
    /// Inventory items of one installed type.
    /// </summary>
    [Serializable]
    [DataContract]
    public class InventoryResult
    {
        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        public InventoryResult()
        {
            // Only processes are held; the type field tells which inventory this is.
            this.PCProcess = new List<PCProcess>();
        }
        /// <summary>
        /// Identificador para saber de que tipo son los datos en la lista de inventario.
        /// </summary>
        [DataMember]
        public InventoryInstalledType InventoryInstalledType { get; set; }

        /// <summary>
        /// Lista de procesos
        /// </summary>
        [DataMember]
        public List<PCProcess> PCProcess { get; set; }
    }
}
