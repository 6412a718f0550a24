/*
 * Network monitor service for an Ethernet address that keeps the base class's local alarm
 * severity.
 */
using BELROBEX.Common;
using BELROBEX.IWCF;

namespace BELROBEX.NetworkMonitor
{
    public class EthernetService : Service
    {
        public EthernetService(Address address) : base(address)
        {
        }

        public override AlarmSeverity GetLocalAlarmSeverity()
        {
            return base.GetLocalAlarmSeverity();
        }
    }
}
