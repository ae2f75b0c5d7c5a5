namespace Britevex.Diagnostic.Schema.Params_Results
{
    /// <summary>
    /// Request to compare a file hash against the one stored for a system version.
    /// </summary>
    public class GetCompareHashParam
    {
        /// <summary>
        /// Hash del archivo.
        /// </summary>
        public string Hash { get; set; }

        /// <summary>
        /// Session Id del registro del archivo.
        /// </summary>
        public string SystemVersionId { get; set; }

        /// <summary>
        /// Nombre del archivo a Buscar.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Carpeta del blob donde se encuentra el archivo.
        /// </summary>
        public string BlobStorage { get; set; }
    }
}
