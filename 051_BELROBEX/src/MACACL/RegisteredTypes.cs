/*
 * Supplies the MAC ACL types that are registered for each destination, keyed by type name. These
 * cover the network configurator wizard, the GUI wizard, the GUI protocol element and its protocol
 * type. Any other destination gets an empty dictionary.
 */
namespace BELROBEX.MACACL
{
    using Common;
    using Gui.MACACL;
    using GUIModel;
    using NetworkConfigurator.Wizard;
    using BELROBEX.WizardAcl;
    using System;
    using System.Collections.Generic;

    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> types = new Dictionary<string, Type>();
            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                types.Add(typeof(MACACLWizard).Name, typeof(MACACLWizard));
            }
            else if (destination == TypeDestination.GuiWizard)
            {
                types.Add(typeof(GuiAclWizard).Name, typeof(GuiAclWizard));
            }
            else if (destination == TypeDestination.GUIProtocol)
            {
                // Full qualification is needed because inside namespace BELROBEX.MACACL the bare
                // name MACACL resolves to that namespace, not to the class.
                types.Add(typeof(Gui.MACACL.MACACL).Name, typeof(Gui.MACACL.MACACL));
            }
            else if (destination == TypeDestination.GUIProtocolType)
            {
                types.Add(typeof(Gui.MACACL.MACACLType).Name, typeof(Gui.MACACL.MACACLType));
            }
            return types;
        }
    }
}
