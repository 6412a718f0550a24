using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using System;
using System.Collections.Generic;

namespace SerialEthernetService.NetworkConfigurator
{
    /// <summary>
    /// The servers' half of BELROBEX.Eth.RegisteredTypes (072): the serial Ethernet service wizard for the
    /// network configurator and the monitor's service. RegisteredTypes also names the GUI half's types, so
    /// it is built with the GUI library; the servers register these through this class (the same names for
    /// the same types, so both may be loaded).
    /// </summary>
    public class ServerRegisteredTypes : RegisteredTypesBase
    {
        ///<inheritdoc/>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> result = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                result.Add(typeof(ServiceWizardSerialEthernet).Name, typeof(ServiceWizardSerialEthernet));
            }
            else if (destination == TypeDestination.NetworkMonitorService)
            {
                result.Add(typeof(BELROBEX.NetworkConfigurator.Service.SerialEthernet).Name, typeof(BELROBEX.NetworkMonitor.SerialEthernetService));
            }
            return result;
        }
    }
}
