/*
 * Maps each requested TypeDestination to the Ethernet service class that plays that role, so
 * shared wizard, GUI and monitor code can look up the Ethernet types. GetTypes builds a new
 * dictionary on every call and fills at most one entry. A destination that matches no branch
 * returns an empty dictionary.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Core;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.WizardService;
using ConfiguratorEthernet = BELROBEX.NetworkConfigurator.Service.Ethernet;

namespace BELROBEX.Eth
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<String, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> types = new Dictionary<string, Type>();
            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                types.Add(typeof(ServiceWizardEthernet).Name, typeof(ServiceWizardEthernet));
            }
            else if (destination == TypeDestination.GuiWizard)
            {
                types.Add(typeof(GuiEthernetServiceWizard).Name, typeof(GuiEthernetServiceWizard));
            }

            else if (destination == TypeDestination.GUIServiceType)
            {
                types.Add(typeof(Gui.Service.EthernetType).Name, typeof(Gui.Service.EthernetType));
            }
            else if (destination == TypeDestination.GUIService)
            {
                types.Add(typeof(Gui.Service.Ethernet).Name, typeof(Gui.Service.Ethernet));
            }
            else if (destination == TypeDestination.NetworkMonitorService)
            {
                // Unlike the other branches, the key is the configurator's Ethernet type name
                // while the value is the monitor type, so lookups by configurator type resolve to
                // the monitor class.
                types.Add(typeof(ConfiguratorEthernet).Name, typeof(NetworkMonitor.EthernetService));
            }
            return types;
        }
    }
}
