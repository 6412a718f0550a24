using BELROBEX.Common;
using System;
using System.Collections.Generic;

namespace BELROBEX.WizardVirtualLan
{
    /// <summary>
    /// The network configurator's half of RegisteredTypes: the wizard for the server, and the network
    /// monitor's service for a virtual LAN. RegisteredTypes
    /// also names the GUI half's types, so it is built with the GUI library; the server registers the
    /// wizard through this class (the same name for the same type, so both may be loaded).
    /// </summary>
    public class ServerRegisteredTypes : RegisteredTypesBase
    {
        ///<inheritdoc/>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> result = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                result.Add(typeof(VirtualLanWizard).Name, typeof(VirtualLanWizard));
            }
            else if (destination == TypeDestination.NetworkMonitorService)
            {
                // A virtual LAN keeps its data as an Ethernet service does (DatahandlerServiceWizardEthernet):
                // the monitor follows it as one.
                result.Add(VirtualLan.VirtualLanServiceType, typeof(BELROBEX.NetworkMonitor.EthernetService));
            }
            return result;
        }
    }
}
