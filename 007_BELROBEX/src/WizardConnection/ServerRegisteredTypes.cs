using BELROBEX.Common;
using System;
using System.Collections.Generic;

namespace BELROBEX.WizardConnection
{
    /// <summary>
    /// The network configurator's half of RegisteredTypes: the wizard for the server. RegisteredTypes
    /// also names the GUI half's wizard, so it is built with the GUI library.
    /// </summary>
    public class ServerRegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> toReturn = new Dictionary<string, Type>();
            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                toReturn.Add(typeof(ConnectionWizard).Name, typeof(ConnectionWizard));
            }
            return toReturn;
        }
    }
}
