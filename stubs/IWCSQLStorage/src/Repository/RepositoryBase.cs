// Stand-in for IWCSQLStorage's RepositoryBase (maker's library, not served): a repository on one
// company's database, or on DB_Directory when the company is "".
using System.Collections.Generic;
using System.Data;
using IWCSQLStorage.IRepository;
using IWCSQLStorage.SQLQM;

namespace IWCSQLStorage.Repository
{
    public abstract class RepositoryBase
    {
        protected List<IDataParameter> spParams;
        protected IDataContext _dataContext;

        protected RepositoryBase(string guidCompany)
        {
            spParams = new List<IDataParameter>();
            _dataContext = new DataContext(string.IsNullOrEmpty(guidCompany) ? "DB_Directory" : guidCompany);
        }
    }
}
