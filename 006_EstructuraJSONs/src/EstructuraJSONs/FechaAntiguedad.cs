/*
 * Pairs a decimal Antiguedad value with its hire or rehire date string.
 */
namespace EstructuraJSONs
{
    public class FechaAntiguedad
    {
        public decimal Antiguedad { get; set; }

        public string FechaAltaReingreso { get; set; }
    }
}
