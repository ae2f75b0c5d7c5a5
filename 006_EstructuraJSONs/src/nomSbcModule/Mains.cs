/*
 * Exposes SBC processing to COM through a class with a fixed GUID and ProgId and no generated
 * class interface, so callers reach it only through IMains.
 */
using System.Runtime.InteropServices;

namespace nomSbcModule
{
    [Guid("9BF6A91E-F439-474A-BE63-CEE90AC8E2C3")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Mains")]
    public class Mains : IMains
    {
        public Mains() { }

        void IMains.ModuleSBC()
        {
            
        }

        /// <summary>
        /// Each call builds a fresh SBCModification, so no state carries over between calls.
        /// </summary>
        string IMains.ProcessSBCemployees(string inputB64)
        {
            var sbcModificacion = new SBCModification();
            return sbcModificacion.Process(inputB64);
        }

        string IMains.ProcessSBCemployeess2(string aEmpleado, string aGeneral)
        {            
            var sbcModificacion = new SBCModification();
            return sbcModificacion.Process2(aEmpleado, aGeneral);
        }
    }
}
