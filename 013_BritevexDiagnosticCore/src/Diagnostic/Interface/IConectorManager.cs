using Britevex.Diagnostic.Schema.EnumLists;
using Britevex.Diagnostic.Schema.Params_Results;
using System;

namespace Britevex.Diagnostic.Core.Diagnostic.Interface
{
    /// <summary>
    /// Acciones del conector, con los mismos avisos para el usuario que UpdaterManager.
    /// </summary>
    public interface IConectorManager
    {
        event Action<string, DiagnoserImageTypeEnum, int> OnDiagnoserSetMessage;
        event Action<int> OnDiagnoserUpdateMessage;

        /// <summary>
        /// Ejecuta la acción de los parámetros y regresa su resultado: JSON, o el HTML de la carta
        /// técnica para DataHelp.
        /// </summary>
        string ExecuteAction(ConectorParams conectorParams);
    }
}
