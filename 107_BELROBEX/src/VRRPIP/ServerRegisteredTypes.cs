using System;
using System.Collections.Generic;

namespace BELROBEX.VRRPIP
{
    /// <summary>
    /// The network configurator's half of RegisteredTypes: the wizard for the server. RegisteredTypes
    /// also names the GUI half's types, so it is built with the GUI library; the server registers the
    /// wizard through this class (the same name for the same type, so both may be loaded).
    /// </summary>
    public class ServerRegisteredTypes : Common.RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(Common.TypeDestination destination)
        {
            Dictionary<string, Type> dictReturn = new Dictionary<string, Type>();

            if (destination == Common.TypeDestination.NetworkConfiguratorWizard)
            {
                dictReturn.Add(typeof(NetworkConfigurator.Wizard.VRRPWizard).Name, typeof(NetworkConfigurator.Wizard.VRRPWizard));
            }
            return dictReturn;
        }
    }
}
