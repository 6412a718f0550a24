using BELROBEX.Common;
using System.Collections.Generic;

namespace BELROBEX.VoiceProtocolApp
{
    /// <summary>
    /// The servers' half of RegisteredTypes (105): the voice protocol app wizard for the network configurator and
    /// the monitor's voice protocol app. RegisteredTypes also names the GUI half's types, so it is built with the
    /// GUI library; the servers register these through this class (the same names for the same types).
    /// </summary>
    public class ServerRegisteredTypes : RegisteredTypesBase
    {
        ///<inheritdoc/>
        public override Dictionary<string, System.Type> GetTypes(TypeDestination destination)
        {
            var types = new Dictionary<string, System.Type>();
            switch (destination)
            {
                case TypeDestination.NetworkConfiguratorWizard:
                    types.Add(typeof(NetworkConfigurator.VoiceProtocolAppWizard.VoiceProtocolAppWizard).Name, typeof(NetworkConfigurator.VoiceProtocolAppWizard.VoiceProtocolAppWizard));
                    break;
                case TypeDestination.NetworkMonitorProtocol:
                    types.Add(NetworkConfigurator.VoiceProtocolApp.VoiceProtocolApp.ProtocolTypeName, typeof(NetworkMonitor.VoiceProtocolApp));
                    break;
            }
            return types;
        }
    }
}
