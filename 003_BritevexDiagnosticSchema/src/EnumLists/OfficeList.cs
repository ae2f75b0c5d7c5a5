namespace Britevex.Diagnostic.Schema.EnumLists
{
    /// <summary>
    /// Enum de lista de productos office
    /// </summary>
    public enum OfficeList
    {
        /// <summary>
        /// Versions run in ascending order, so comparing member values follows release order.
        /// </summary>
        Office2000, Office2002, Office2003, Office2007,
        Office2010, Office2013, Office2016, Office2018, Office2019
    }
}
