/*
 * Defines the CpuQos monitoring data contract and its handler; neither adds members beyond its
 * base type, so CpuQos monitoring carries only what the base types provide.
 */
using System.Runtime.Serialization;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;


namespace BELROBEX.NetworkConfigurator.CpuQos
{
    [DataContract(Namespace = "BELROBEX")]
    public class CpuQosMonitoringData : MonitoringData
    {
        public CpuQosMonitoringData()
        {
        }
    }

    public class CpuQosMonitoringDataHandler : MonitoringDataHandler<CpuQosMonitoringData>
    {
        public CpuQosMonitoringDataHandler(CpuQosMonitoringData data)
            : base(data)
        {
        }
    }
}
