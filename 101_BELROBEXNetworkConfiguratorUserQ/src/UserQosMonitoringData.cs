/*
 * An empty data contract type that gives user QoS its own monitoring data class.
 */
using BELROBEX;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.UserQos
{
    [DataContract(Namespace = "BELROBEX")]
    public class UserQosMonitoringData : MonitoringData
    { }
}
