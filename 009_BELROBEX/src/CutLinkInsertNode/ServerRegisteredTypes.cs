using BELROBEX.Common;
using System;
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.CutLinkInsertNode
{
    /// <summary>
    /// The network configurator's half of RegisteredTypes: the wizard for the server. RegisteredTypes
    /// also names the GUI half's wizard, so it is built with the GUI library.
    /// </summary>
    public class ServerRegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            var types = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                types.Add(CutLinkInsertNodeWizard.WizardType, typeof(CutLinkInsertNodeWizard));
            }

            return types;
        }
    }
}
