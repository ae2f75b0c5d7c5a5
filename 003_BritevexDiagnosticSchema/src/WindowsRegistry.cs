using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    /// <summary>
    /// Registry key that a baseline expects, with the values and access rights to check or apply.
    /// </summary>
    [Serializable]
    [DataContract]
    public class WindowsRegistry : BaseEntity
    {
        /// <summary>
        /// Root or base key; SubKey is searched beneath it.
        /// </summary>
        [DataMember]
        public string Key { get; set; }
        /// <summary>
        /// Can be null after deserialization, since no constructor sets it.
        /// </summary>
        [DataMember]
        public List<WindowsRegistryValue> Values { get; set; }
        /// <summary>
        /// Sub directorio a buscar.
        /// </summary>
        [DataMember]
        public string SubKey { get; set; }

        /// <summary>
        /// BaselineId
        /// </summary>
        [DataMember]
        public System.Guid BaseLineId { get; set; }

        /// <summary>
        /// Indica a que llave del Registro de Windows se tendra acceso del tipo WriteKey.
        /// </summary>
        [DataMember]
        public string WriteKey { get; set; }

        /// <summary>
        /// Indica a que llave del Registro de Windows se tendra acceso del tipo ReadKey.
        /// </summary>
        [DataMember]
        public string ReadKey { get; set; }


        /// <summary>
        /// Permission settings are held as strings, so the consumer must parse them into registry
        /// rights and flags.
        /// </summary>
        [DataMember]
        public string Delete { get; set; }

        [DataMember]
        public string ChangePermissions { get; set; }

        [DataMember]
         public string FullControl { get; set; }

        /// <summary>
        /// Inheritance and propagation flags decide how rights set on this key reach its subkeys.
        /// </summary>
        [DataMember]
        public string InheritanceFlags { get; set; }

        [DataMember]
        public string PropagationFlags { get; set; }
    }
}
