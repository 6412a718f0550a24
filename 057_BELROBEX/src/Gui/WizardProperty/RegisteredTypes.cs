/*
 * Tells the host which NTP wizard class goes with a destination, keyed by class name: NtpWizard
 * for the network configurator, GuiNtpWizard for the GUI. Any other destination gets an empty
 * dictionary.
 */
namespace BELROBEX.Gui.WizardProperty
{
    using System;
    using System.Collections.Generic;
    using NetworkConfigurator.Ntp;
    using Common;

    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> types = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                types.Add(typeof(NtpWizard).Name, typeof(NtpWizard));

            }
            else if (destination == TypeDestination.GuiWizard)
            {
                types.Add(typeof(GuiNtpWizard).Name, typeof(GuiNtpWizard));
            }

            return types;
        }
    }
}
