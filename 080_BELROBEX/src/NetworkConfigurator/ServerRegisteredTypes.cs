using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using System;
using System.Collections.Generic;

namespace BELROBEX.Tdm
{
    /// <summary>
    /// The servers' half of RegisteredTypes (080): the TDM service wizard for the network configurator and the
    /// monitor's TDM service. RegisteredTypes also names the GUI half's types, so it is built with the GUI
    /// library; the servers register these through this class (the same names for the same types, so both
    /// may be loaded).
    /// </summary>
    public class ServerRegisteredTypes : RegisteredTypesBase
    {
        ///<inheritdoc/>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> result = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                result.Add(TdmServiceWizard.WizardType, typeof(TdmServiceWizard));
            }
            else if (destination == TypeDestination.NetworkMonitorService)
            {
                result.Add(typeof(NetworkConfigurator.Service.CircuitEmulation).Name, typeof(NetworkMonitor.TdmService));
            }
            return result;
        }
    }
}
