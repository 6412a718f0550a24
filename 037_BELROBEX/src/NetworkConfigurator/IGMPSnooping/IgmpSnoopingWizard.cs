/*
 * Defines the IGMP snooping wizard. Creating it registers the IGMP snooping protocol class and its
 * IGMPSnoopingType handler with the owner's protocol factory. Each wizard call is dispatched on
 * the step stored in the data handler, and a new handler object is returned for that step.
 * Incoming WCF data is wrapped in an IgmpSnoopingWizardDataHandler.
 */
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    public class IgmpSnoopingWizard : NCWizard<IIgmpSnoopingWizardDataHandler, IIgmpSnoopingProtocol>
    {
        /// <summary>
        /// The class name, which also serves as WizardName and as the name IgmpSnoopingWizardData
        /// passes to its base.
        /// </summary>
        public static string WizardType { get { return typeof(IgmpSnoopingWizard).Name; } }

        public IgmpSnoopingWizard(INetworkConfigurator owner)
            : base(owner)
        {
            owner.ProtocolFactory.RegisterProtocolType(BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnooping.ProtocolTypeName, typeof(BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnooping), new IGMPSnoopingType(owner));
        }

        public override WizardStepHandler<IIgmpSnoopingWizardDataHandler, IIgmpSnoopingProtocol> FindHandler(IIgmpSnoopingWizardDataHandler wizardDataHandler)
        {
            // Reset on every lookup so that true, set by an earlier create step, does not carry
            // over to the other steps.
            CommitChanges = false;

            switch (wizardDataHandler.IgmpSnoopingWizardStep)
            {
                case IgmpSnoopingWizardStep.GetAvailableVLANsStep:
                    return new GetIgmpSnoopingVlanListHandler(Owner);
                case IgmpSnoopingWizardStep.GetCardsAndPortsForSnoopingModeStep:
                    return new GetIgmpSnoopingEnabledElementsAndPortsHandler(Owner);
                case IgmpSnoopingWizardStep.GetIGMPVlanwideProperties:
                    return new GetIgmpSnoopingVlanWidePropertiesHandler(Owner);
                case IgmpSnoopingWizardStep.CreateIGMPSnooping:
                    CommitChanges = true;
                    return new CreateIGMPSnoopingHandler(Owner);
                case IgmpSnoopingWizardStep.RetreiveIGMPSnooping:
                    return new RetreiveIGMPSnoopingHandler(Owner);
                // An unrecognised step yields null rather than a handler, and callers must handle
                // that.
                default:
                    return null;
            }
        }

        public override IIgmpSnoopingWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            // The cast throws InvalidCastException if the incoming data is some other
            // WCFWizardData type.
            return new IgmpSnoopingWizardDataHandler((IgmpSnoopingWizardData)wizardData);
        }

        public override string WizardName { get { return WizardType; } }
    }
}
