/*
 * Checks whether a company GUID is registered by running the stored procedure named in the
 * "ValidateDatabases" app setting against the "DB_Directory" source. The base is built with an
 * empty company. Any exception is logged and reported as false, so "not found" and "lookup failed"
 * look the same to callers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using System.Configuration;

using IWCSQLStorage.Repository;
using IWCSQLStorage.IRepository;
using IWCSQLStorage.SQLQM;
using DSLCommon.ErrorHandling;
using DSLCommon.Utilities;

using System.Data.SqlClient;


namespace IWCDelivery.Repository
{
    public class CompanyRepository : RepositoryBase
    {
        private string _spName;
        /// <summary>
        /// An empty company id is passed to the base because the query targets the shared
        /// directory, not a company's own data.
        /// </summary>
        public CompanyRepository() : base("")
        {
            _spName = string.Empty;
        }

        public bool existsCompany(string guidCompany)
        {
            try
            {
                
                spParams = new List<IDataParameter>();
                spParams.Add(new SqlParameter("@GuidCompany", guidCompany));
                _spName = ConfigurationManager.AppSettings["ValidateDatabases"];
                DataTable dt = _dataContext.ExecuteStoredProcWithResults(_spName, spParams, "DB_Directory");
                // One or more rows means the company exists; an empty result means it does not.
                return dt.Rows.Count > 0;
            }
            catch (Exception exception)
            {
                LoggerMessage<CompanyRepository>.loggerCritical(MethodBase.GetCurrentMethod().Name, exception.Message, this);
            }
            return false;
        }
    }
}
