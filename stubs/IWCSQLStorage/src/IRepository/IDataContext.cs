// Stand-in for IWCSQLStorage's data context contract (maker's library, not served).
using System.Collections.Generic;
using System.Data;

namespace IWCSQLStorage.IRepository
{
    public interface IDataContext
    {
        DataTable ExecuteStoredProcWithResults(string spName, List<IDataParameter> parameters, string dbName);

        DataTable GetDataQuery(string jsonQuery, string dbName);
    }
}
