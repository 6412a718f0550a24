/*
 * Maps a wizard destination to the IP ACL type registered for it. The result is a dictionary keyed
 * by the type's unqualified class name.
 */
namespace BELROBEX.IpAclXtran
{
    using BELROBEX.Common;
    using BELROBEX.Gui.IpAclXtran;

    using System;
    using System.Collections.Generic;

    using BELROBEX.NetworkConfigurator.Wizard;
    using BELROBEX.WizardIpAcl;

    public class RegisteredTypes : RegisteredTypesBase
    {
        public override Dictionary<string, Type> GetTypes(
            TypeDestination destination)
        {
            Dictionary<string, Type> types = new Dictionary<string, Type>();

            // Each destination adds at most one entry. Any destination not listed falls to
            // default, and the caller gets an empty dictionary rather than null.
            switch (destination)
            {
                case TypeDestination.NetworkConfiguratorWizard:
                    // The key is the short name, for example "IpAclWizard", not the
                    // namespace-qualified name.
                    types.Add(typeof(IpAclWizard).Name, typeof(IpAclWizard));
                    break;
                case TypeDestination.GuiWizard:
                    types.Add(typeof(GuiIpAclWizard).Name, typeof(GuiIpAclWizard));
                    break;
                case TypeDestination.GUIProtocol:
                    types.Add(typeof(IPACL).Name, typeof(IPACL));
                    break;   
                case TypeDestination.GUIProtocolType:
                    types.Add(typeof(IPACLType).Name, typeof(IPACLType));
                    break;
                default:
                    break;
            }

            return types;
        }
    }
}
