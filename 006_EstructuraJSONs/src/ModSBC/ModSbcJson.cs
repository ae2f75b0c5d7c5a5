/*
 * Holds the deserialized general parameters and employee list together, so the SBC calculation
 * receives both from one object.
 */
using EstructuraJSONs;
using System.Xml.Serialization;

namespace ModSBC
{
    namespace Entidades
    {
        public class ModSbcJson
        {
            public JsonGeneralesModSbc GeneralesModSbc { get; set; }
            public JsonEmpleadosMsbc EmpleadosSbc { get; set; }
        }
    }
}
