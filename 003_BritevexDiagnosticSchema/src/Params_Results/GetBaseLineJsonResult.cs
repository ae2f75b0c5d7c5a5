/*
 * Response shape that pairs the flat baseline entries with their grouped details, installation
 * parameters and install-product parameters. The constructor makes all four non-null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    [Serializable]
    [DataContract]
    public class GetBaseLineJsonResult
    {
        public GetBaseLineJsonResult()
        {
            BaseLineAdapter = new List<BaseLineJson>();
            BaseLineDetails = new BaseLineDetails();
            GetInstallationParams = new List<GetInstallationParams>();
            InstallProductParam = new List<InstallProduct>();
        }
        [DataMember]
        public List<BaseLineJson> BaseLineAdapter { get; set; }
        [DataMember]
        public BaseLineDetails BaseLineDetails { get; set; }
        [DataMember]
        public List<GetInstallationParams> GetInstallationParams { get; set; }
        [DataMember]
        public List<InstallProduct> InstallProductParam { get; set; }
        /// <summary>
        /// Also present on each BaseLineJson. Nothing here keeps the two values in agreement.
        /// </summary>
        [DataMember]
        public bool IsDeletedFolders { get; set; }
    }
}
