/*
 * Defines a configuration payload: a version string and a list of product entries, each holding
 * string fields only.
 */
using System.Collections.Generic;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    public class GetConfigurationObjectProduct
    {
        public string productDescription { get; set; }

        public string day { get; set; }

        public string hour { get; set; }

        public string userId { get; set; }
    }

    public class GetConfigurationObjectProductList
    {
        public List<GetConfigurationObjectProduct> products { get; set; }
    }
    public class GetConfigurationObjectResult
    {
        /// <summary>
        /// Backing field created in the constructor, so products starts as an empty list.
        /// GetConfigurationObjectProductList leaves its products null until set.
        /// </summary>
        private List<GetConfigurationObjectProduct> _products;
        
        public GetConfigurationObjectResult()
        {
            _products = new List<GetConfigurationObjectProduct>();
        }

        public string version { get; set; }

        public List<GetConfigurationObjectProduct> products
        {
            get
            {
                return _products;
            }
            set
            {
                // Any value is accepted, including null, so products can become null after
                // construction.
                _products = value;
            }
        }
    }
}
