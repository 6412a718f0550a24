/*
 * Returns the types this voice protocol app module supplies for a requested destination, keyed by
 * name: the configurator wizard, the GUI wizard, the GUI protocol and its type, and the network
 * monitor protocol.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard;
using System.Collections.Generic;

namespace BELROBEX.VoiceProtocolApp
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, System.Type> GetTypes(TypeDestination destination)
        {
            // A new dictionary is built on each call, and any destination not listed below gets it
            // back empty.
            var types = new Dictionary<string, System.Type>();
            switch (destination)
            {
                case TypeDestination.NetworkConfiguratorWizard:
                    types.Add(typeof(NetworkConfigurator.VoiceProtocolAppWizard.VoiceProtocolAppWizard).Name, typeof(NetworkConfigurator.VoiceProtocolAppWizard.VoiceProtocolAppWizard));
                    break;
                case TypeDestination.GuiWizard:
                    types.Add(typeof(Gui.VoiceProtocolAppWizard.GuiVoiceProtocolAppWizard).Name, typeof(Gui.VoiceProtocolAppWizard.GuiVoiceProtocolAppWizard));
                    break;
                case TypeDestination.GUIProtocol:
                    types.Add(typeof(Gui.VoiceProtocolApp.VoiceProtocolApp).Name, typeof(Gui.VoiceProtocolApp.VoiceProtocolApp));
                    break;
                case TypeDestination.GUIProtocolType:
                    types.Add(typeof(Gui.VoiceProtocolApp.VoiceProtocolAppType).Name, typeof(Gui.VoiceProtocolApp.VoiceProtocolAppType));
                    break;
                case TypeDestination.NetworkMonitorProtocol:
                    // Unlike the other cases, this key is the configurator's ProtocolTypeName
                    // rather than the class name, so the monitor class is registered under the
                    // protocol's type name.
                    types.Add(NetworkConfigurator.VoiceProtocolApp.VoiceProtocolApp.ProtocolTypeName, typeof(NetworkMonitor.VoiceProtocolApp));
                    break;
            }
            return types;
        }
    }
}
