/*
 * Typed access to VRFMonitoringData. The Rules and VRFAddress properties read and write straight
 * through to the handler's Data object, so callers share its list and address rather than copies.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.Common;


namespace BELROBEX.NetworkConfigurator.Wizard
{

    public class VRFMonitoringDataHandler : MonitoringDataHandler<VRFMonitoringData>
    {
        public VRFMonitoringDataHandler(VRFMonitoringData data)
            : base(data)
        {
        }

        public List<RoutingRule> Rules
        {
            get { return Data.Rules; }
            set { Data.Rules = value; }
        }

        public Address VRFAddress
        {
            get { return Data.VRFAddress; }
            set { Data.VRFAddress = value; }
        }
    }
}
