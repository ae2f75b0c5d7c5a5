// Stand-in for IWCSQLStorage.SQLQM.DatabaseType (maker's library, not served).
namespace IWCSQLStorage.SQLQM
{
    public enum DatabaseType
    {
        REPORTE,
        MASTER,
        ALL
    }
}
