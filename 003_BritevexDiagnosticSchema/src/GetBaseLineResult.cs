/*
 * Response shape for a baseline query. It holds the system, its current and earlier versions, the
 * update links, the installer products, an expiration date and one BaseLineResult per baseline.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    [Serializable]
    [DataContract]
    public class GetBaseLineResult
    {
        /// <summary>
        /// Only the four lists are created here. ExpirationDate, System and SystemVersion stay null
        /// until a caller sets them.
        /// </summary>
        public GetBaseLineResult()
        {
            BaseLineList = new List<BaseLineResult>();
            PreviousSystemVersion = new List<SystemVersion>();
            SystemVersionUpdate = new List<SystemVersionUpdate>();
            InstallerProduct = new List<InstallerProduct>();
        }
        [DataMember]
        public ExpirationDate ExpirationDate { get; set; }
        [DataMember]
        public BaseSystem System { get; set; }
        [DataMember]
        public SystemVersion SystemVersion { get; set; }
        [DataMember]
        public List<SystemVersion> PreviousSystemVersion { get; set; }
        [DataMember]
        public List<SystemVersionUpdate> SystemVersionUpdate { get; set; }
        [DataMember]
        public List<BaseLineResult> BaseLineList { get; set; }
        [DataMember]
        public List<InstallerProduct> InstallerProduct { get; set; }
    }
}
