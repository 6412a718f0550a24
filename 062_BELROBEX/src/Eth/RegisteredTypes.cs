/*
 * Supplies the optical low-speed serial types that each subsystem should register, as a
 * name-to-type map chosen by the requested destination. Each call builds a new dictionary with at
 * most one entry, keyed by the type's short class name. A destination not handled here yields an
 * empty map.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.WizardService;
using NetworkConfiguratorService = BELROBEX.NetworkConfigurator.Service;
using GuiService = BELROBEX.Gui.Service;

namespace BELROBEX.Eth
{
    public class OlsRegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> types = new Dictionary<string, Type>();
          
            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                types.Add(typeof(ServiceWizardOpticalLowSpeedSerial).Name, typeof(ServiceWizardOpticalLowSpeedSerial));
            }
            else if (destination == TypeDestination.GuiWizard)
            {
                types.Add(typeof(GuiOpticalLowSpeedSerialServiceWizard).Name, typeof(GuiOpticalLowSpeedSerialServiceWizard));
            }
            else if (destination == TypeDestination.GUIServiceType)
            {
                types.Add(typeof(GuiService.OpticalLowSpeedSerialType).Name, typeof(GuiService.OpticalLowSpeedSerialType));
            }
            else if (destination == TypeDestination.GUIService)
            {
                types.Add(typeof(GuiService.OpticalLowSpeedSerial).Name, typeof(GuiService.OpticalLowSpeedSerial));
            }
            else if (destination == TypeDestination.NetworkMonitorService)
            {
                // The key is the configurator service's class name, but the value is the network
                // monitor class, so a lookup by the configurator name gets the monitor
                // implementation.
                types.Add(typeof(NetworkConfiguratorService.OpticalLowSpeedSerial).Name, typeof(NetworkMonitor.OpticalLowSpeedSerialService));
            }
            return types;
        }
    }
}
