/*
 * Bundles one baseline with its component, component version, system-component link and detail
 * lists. The constructor creates an empty instance of each, so none starts null.
 */
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    /// <summary>
    /// Carries no [DataContract] attribute, unlike the types it holds.
    /// </summary>
    public class BaseLineResult
    {
        public BaseLineResult()
        {
            this.BaseLineDetails = new BaseLineDetails();
            this.BaseLine = new BaseLine();
            this.SystemComponent = new SystemComponent();
            this.Component = new Component();
            this.ComponentVersion = new ComponentVersion();
        }
        [DataMember]
        public Component Component { get; set; }
        [DataMember]
        public ComponentVersion ComponentVersion { get; set; }
        [DataMember]
        public BaseLine BaseLine { get; set; }
        [DataMember]
        public SystemComponent SystemComponent { get; set; }
        [DataMember]
        public BaseLineDetails BaseLineDetails { get; set; }
    }
}
