/*
 * Groups every kind of check item a baseline can hold into one data-contract object, with one list
 * per kind. The constructor sets each of the fourteen lists to a new empty list, so a freshly
 * built instance can be appended to or iterated without null checks. The data-contract serializer
 * does not run constructors, so a list missing from an incoming payload can still come back null
 * after deserialization.
 */
using System;
using System.Collections.Generic;
using Britevex.Diagnostic.Schema.Entities;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    /// <summary>
    /// Marked only with [DataContract], not [Serializable] like most types here, so only the
    /// [DataMember] properties below take part in serialization.
    /// </summary>
    [DataContract]
    public class BaseLineDetails
    {
        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        public BaseLineDetails()
        {
            this.PCProcess = new List<PCProcess>();
            this.Com = new List<COM>();
            this.DerivedApplication = new List<DerivedApplication>();
            this.FileSystem = new List<FileSystem>();
            this.WindowsRegistry = new List<WindowsRegistry>();
            this.WindowsService = new List<WindowsService>();
            this.WebService = new List<WebService>();
            this.Port = new List<Entities.Port>();
            this.DataBase = new List<DataBase>();
            this.Prerequisites = new List<Prerequisites>();
            this.Information = new List<Information>();
            this.OperatingSystem = new List<OperatingSystem>();
            this.Protocol = new List<Protocol>();
            this.InstallerProduct = new List<InstallerProduct>();
        }

        [DataMember]
        public List<PCProcess> PCProcess { get; set; }
        [DataMember]
        public List<COM> Com { get; set; }
        [DataMember]
        public List<DerivedApplication> DerivedApplication { get; set; }
        [DataMember]
        public List<FileSystem> FileSystem { get; set; }
        [DataMember]
        public List<WindowsRegistry> WindowsRegistry { get; set; }
        [DataMember]
        public List<WindowsService> WindowsService { get; set; }
        [DataMember]
        public List<WebService> WebService { get; set; }
        [DataMember]
        public List<Port> Port { get; set; }
        [DataMember]
        public List<DataBase> DataBase { get; set; }
        [DataMember]
        public List<Prerequisites> Prerequisites { get; set; }
        [DataMember]
        public List<Information> Information { get; set; }
        /// <summary>
        /// OperatingSystem binds to the global-namespace class, not System.OperatingSystem. Lookup
        /// finds a member of the global namespace before it checks the using directives.
        /// </summary>
        [DataMember]
        public List<OperatingSystem> OperatingSystem { get; set; }
        [DataMember]
        public List<Protocol> Protocol { get; set; }
        [DataMember]
        public List<InstallerProduct> InstallerProduct { get; set; }
    }
}
