/*
 * Tells the host which voice-service types to load for each destination. The configurator wizard,
 * GUI wizard, GUI service type, GUI service and network monitor service each get one entry keyed
 * by a type name. Any other destination gets an empty dictionary.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Gui.VoiceService;
using BELROBEX.Gui.VoiceServiceWizard;
using BELROBEX.NetworkMonitor;

namespace BELROBEX.VoiceService
{

    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> returnDict = new Dictionary<string, Type>();

            switch (destination)
            {
                case TypeDestination.NetworkConfiguratorWizard:
                    returnDict.Add(typeof(BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizard).Name, typeof(BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizard));

                    break;

                case TypeDestination.GuiWizard:
                    returnDict.Add(typeof(BELROBEX.Gui.VoiceServiceWizard.GuiVoiceServiceWizard).Name, typeof(BELROBEX.Gui.VoiceServiceWizard.GuiVoiceServiceWizard));

                    break;

                case TypeDestination.GUIServiceType:
                    returnDict.Add(typeof(BELROBEX.Gui.VoiceService.VoiceServiceType).Name, typeof(BELROBEX.Gui.VoiceService.VoiceServiceType));

                    break;

                case TypeDestination.GUIService:
                    returnDict.Add(typeof(BELROBEX.Gui.VoiceService.VoiceService).Name, typeof(BELROBEX.Gui.VoiceService.VoiceService));

                    break;

                case TypeDestination.NetworkMonitorService:
                    // The key is the configurator's service type name, but the value is the
                    // monitor-side class. A lookup by the configured service's name therefore
                    // returns the class that monitors it.
                    returnDict.Add(typeof(BELROBEX.NetworkConfigurator.VoiceService.VoiceService).Name, typeof(BELROBEX.VoiceService.NetworkMonitor.VoiceService));
                    
                    break;
            }

            return returnDict;
        }
    }
}
