namespace BELROBEX.IpAclXtran
{
    using BELROBEX.Common;

    using System;
    using System.Collections.Generic;

    using BELROBEX.NetworkConfigurator.Wizard;

    /// <summary>
    /// The network configurator's half of RegisteredTypes: the wizard for the server. RegisteredTypes
    /// also names the GUI half's types, so it is built with the GUI library.
    /// </summary>
    public class ServerRegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> types = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                types.Add(typeof(IpAclWizard).Name, typeof(IpAclWizard));
            }

            return types;
        }
    }
}
