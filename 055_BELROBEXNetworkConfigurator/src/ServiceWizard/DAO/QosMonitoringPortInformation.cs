/*
 * Describes one policer row on a port for QoS monitoring, together with a priority value and a
 * display text.
 */
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.ServiceWizard.DAO
{
    [DataContract]
    public class QosMonitoringPortInformation
    {
        [DataMember]
        public Address PortAddress { get; set; }

        [DataMember]
        public string PolicerRowIndex { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int HQosApplicationPriority { get; set; }

        public override string ToString()
        {
            // A row index "3" and description "uplink" give "3: uplink"; a null part contributes
            // empty text.
            return PolicerRowIndex + ": " + Description;
        }
    }
}
