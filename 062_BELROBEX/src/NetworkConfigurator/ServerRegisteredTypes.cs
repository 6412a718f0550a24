using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using System;
using System.Collections.Generic;

namespace OpticalLowSpeedSerialService.NetworkConfigurator
{
    /// <summary>
    /// The servers' half of BELROBEX.Eth.RegisteredTypes (062): the optical low speed serial service wizard for
    /// the network configurator and the monitor's service. RegisteredTypes also names the GUI half's types, so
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
                result.Add(typeof(ServiceWizardOpticalLowSpeedSerial).Name, typeof(ServiceWizardOpticalLowSpeedSerial));
            }
            else if (destination == TypeDestination.NetworkMonitorService)
            {
                result.Add(typeof(BELROBEX.NetworkConfigurator.Service.OpticalLowSpeedSerial).Name, typeof(BELROBEX.NetworkMonitor.OpticalLowSpeedSerialService));
            }
            return result;
        }
    }
}
