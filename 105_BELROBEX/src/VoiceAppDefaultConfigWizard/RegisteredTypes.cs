/*
 * Registers the voice application's default-configuration wizard. Only the
 * NetworkConfiguratorWizard destination gets an entry, keyed by the wizard's class name; every
 * other destination receives an empty dictionary.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.VoiceAppDefaultConfigWizard;

namespace BELROBEX.VoiceAppDefaultConfigWizard
{
    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> returnDict = new Dictionary<string, Type>();

            switch (destination)
            {
                case TypeDestination.NetworkConfiguratorWizard:
                    // Key and value come from the same class, so the key is that class's simple
                    // name.
                    returnDict.Add(typeof(BELROBEX.NetworkConfigurator.VoiceAppDefaultConfigWizard.VoiceAppDefaultConfigWizard).Name, typeof(BELROBEX.NetworkConfigurator.VoiceAppDefaultConfigWizard.VoiceAppDefaultConfigWizard));
                    break;
            }

            return returnDict;
        }
    }
}
