using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.VoiceService
{
    /// <summary>
    /// The servers' half of RegisteredTypes (105): the voice service wizard for the network configurator and the
    /// monitor's voice service. RegisteredTypes also names the GUI half's types, so it is built with the GUI
    /// library; the servers register these through this class (the same names for the same types, so both
    /// may be loaded).
    /// </summary>
    public class ServerRegisteredTypes : RegisteredTypesBase
    {
        ///<inheritdoc/>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> returnDict = new Dictionary<string, Type>();

            switch (destination)
            {
                case TypeDestination.NetworkConfiguratorWizard:
                    returnDict.Add(typeof(BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizard).Name, typeof(BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizard));
                    break;

                case TypeDestination.NetworkMonitorService:
                    returnDict.Add(typeof(BELROBEX.NetworkConfigurator.VoiceService.VoiceService).Name, typeof(BELROBEX.VoiceService.NetworkMonitor.VoiceService));
                    break;
            }

            return returnDict;
        }
    }
}
