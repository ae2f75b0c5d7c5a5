using System;
using System.Runtime.InteropServices;

namespace nomSbcModule
{
    /// <summary>
    /// Interface de las funciones Principales
    /// </summary>
    [Guid("679C8F71-3A2D-4AA2-86BE-3615D731B900")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IMains
    {
        /// <summary>
        /// Late-bound COM callers depend on the DispIds; changing a number breaks existing callers.
        /// </summary>
        [DispId(2)]
        void ModuleSBC();

        /// <summary>
        /// Metodo principal para procesar la informacion de los empleados dentro del modulo SBC
        /// </summary>
        /// <returns><string>Retorna Un lote de Empleados procesados en su cambio de SBC</string></returns>
        /// <param name="inputB64">
        ///     <string>Datos asociados a la solicitud de calculo</string>
        /// </param>
        [DispId(3)]
        String ProcessSBCemployees(String inputB64);

        /// <summary>
        /// Takes the employee data and the general data as two separate strings and returns a
        /// string.
        /// </summary>
        [DispId(4)]
        String ProcessSBCemployeess2(String aEmpleado,String aGeneral);
    }
}
