/*
 * Model-side VLAN routing wizard: registers the VLAN routing protocol type with the owner's
 * protocol factory on construction, wraps incoming wizard data in a VLANRoutingDataHandler, and
 * picks a step handler from the step stored in that data.
 */
namespace BELROBEX.NetworkConfigurator.Wizard
{
    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.Protocol;
    using BELROBEX.NetworkConfigurator.VLANRouting;

    public class VLANRoutingWizard : NCWizard<IVLANRoutingDataHandler, VlanRouting>
    {
        public VLANRoutingWizard(INetworkConfigurator owner) : base(owner)
        {
            owner.ProtocolFactory.RegisterProtocolType(VlanRouting.ProtocolTypeName, typeof(VlanRouting), new VlanRoutingType(owner));
        }

        public static string WizardType
        {
            get
            {
                // The class name is both the wizard type and the wizard name; GuiVlanRoutingWizard
                // passes the same name.
                return typeof(VLANRoutingWizard).Name;
            }
        }

        public override WizardStepHandler<IVLANRoutingDataHandler, VlanRouting> FindHandler(IVLANRoutingDataHandler wizardDataHandler)
        {
            // CommitChanges is reset on every call and set again only for changeConfiguration, so
            // retrieving the configuration commits nothing.
            CommitChanges = false;

            WizardStepHandler<IVLANRoutingDataHandler, VlanRouting> handler = null;


            if (wizardDataHandler.WizardStep == VLANRoutingDataHandler.VLANRoutingWizardStep.retrieveCurrentConfiguration)
            {
                handler = new RetrieveConfigurationStepHandler(Owner);
            }
            else if (wizardDataHandler.WizardStep == VLANRoutingDataHandler.VLANRoutingWizardStep.changeConfiguration)
            {
                CommitChanges = true; // save changes

                handler = new ChangeConfigurationWizardStep(Owner);
            }


            // Any other step value returns null.
            return handler;
        }

        public override IVLANRoutingDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            return new VLANRoutingDataHandler(wizardData);
        }

        public override string WizardName
        {
            get
            {
                return WizardType;
            }
        }
    }
}
