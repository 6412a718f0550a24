/*
 * Binds the generic monitoring data handler to user QoS monitoring data without adding any
 * behavior.
 */
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.Common.Util;

namespace BELROBEX.NetworkConfigurator.UserQos
{
    public class UserQosMonitoringDataHandler : MonitoringDataHandler<UserQosMonitoringData>
    {
        public UserQosMonitoringDataHandler(UserQosMonitoringData data) : base(data)
        {
        }
    }
}
