/*
 * Builds the lookup of serial-over-Ethernet types for one TypeDestination. Each type is keyed by
 * its simple class name. A destination not named in the chain gets an empty dictionary.
 */
using BELROBEX.Common;
using BELROBEX.Gui.WizardService;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkMonitor;
using BELROBEX.WizardService;
using System;
using System.Collections.Generic;

namespace BELROBEX.Eth
{
    public class SerialRegisteredTypes : RegisteredTypesBase
    {
        /// <summary>
        /// Always returns a new dictionary with at most one entry, because each branch adds exactly
        /// one pair and the branches are exclusive.
        /// </summary>
        public override Dictionary<String, System.Type> GetTypes(TypeDestination destination)
        {
            Dictionary<String, System.Type> retCode = new Dictionary<String, System.Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                retCode.Add(typeof(ServiceWizardSerialEthernet).Name,
                  typeof(ServiceWizardSerialEthernet));
            }
            else if (destination == TypeDestination.GuiWizard)
            {
                retCode.Add(typeof(GuiSerialEthernetServiceWizard).Name,
                  typeof(GuiSerialEthernetServiceWizard));
            }
            else if (destination == TypeDestination.GUIServiceType)
            {
                retCode.Add(typeof(BELROBEX.Gui.Service.SerialEthernetType).Name,
                  typeof(BELROBEX.Gui.Service.SerialEthernetType));
            }
            else if (destination == TypeDestination.GUIService)
            {
                retCode.Add(typeof(BELROBEX.Gui.Service.SerialEthernet).Name,
                  typeof(BELROBEX.Gui.Service.SerialEthernet));
            }
            else if (destination == TypeDestination.NetworkMonitorService)
            {
                // The key is the name of the configurator's SerialEthernet class, but the stored
                // value is the network monitor's SerialEthernetService type. A lookup by that
                // service name therefore yields the monitor type.
                retCode.Add(typeof(NetworkConfigurator.Service.SerialEthernet).Name,

                  typeof(BELROBEX.NetworkMonitor.SerialEthernetService));
            }

            return retCode;
        }
    }
}
