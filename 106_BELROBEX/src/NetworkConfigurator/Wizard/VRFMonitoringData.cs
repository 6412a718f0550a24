/*
 * Monitoring data for one VRF, carrying its routing rules and its address, serialized as a data
 * contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.VRF;
namespace BELROBEX.NetworkConfigurator.Wizard
{
    [DataContract(Namespace = "BELROBEX")]
    public class VRFMonitoringData : MonitoringData
    {
        public VRFMonitoringData()
            : base()
        {
            // Objects made with new start with an empty rule list; the data contract serializer
            // does not run this constructor.
            Rules = new List<RoutingRule>();
        }
        [DataMember]
        public List<RoutingRule> Rules { get; set; }

        [DataMember]
        public Address VRFAddress { get; set; }

    }
}
