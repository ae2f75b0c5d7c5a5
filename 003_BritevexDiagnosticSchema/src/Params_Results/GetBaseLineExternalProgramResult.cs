namespace Britevex.Diagnostic.Schema.Params_Results
{
    /// <summary>
    /// Operating system name with its code.
    /// </summary>
    public class GetBaseLineExternalProgramResult
    {
        /// <summary>
        /// Nombre del Sistema Operativo.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Code for the operating system.
        /// </summary>
        public string Code { get; set; }

    }
}
