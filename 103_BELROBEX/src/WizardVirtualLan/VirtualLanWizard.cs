/*
 * Drives the virtual LAN service wizard: building it registers VirtualLan with the owner's service
 * factory, and each request picks one step handler from the step selection in the data handler.
 * CommitChanges is set per request, true only for the create and modify steps and false for every
 * other step.
 */
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.WizardVirtualLan
{
    /// <summary>
    /// This class implements the VirtualLanWizard.
    /// </summary>
    public class VirtualLanWizard : NCWizard<IVirtualLanWizardDataHandler, IVirtualLan>
    {
        public static string WizardType
        {
            get { return typeof(VirtualLanWizard).Name; }
        }

        public VirtualLanWizard(INetworkConfigurator owner)
            : base(owner)
        {
            // Registers VirtualLan with ServiceTypeHandler as its type handler, so the factory
            // knows the service type this wizard creates.
            owner.ServiceFactory.AddServiceType(typeof(VirtualLan), typeof(ServiceTypeHandler));
        }

        /// <inheritdoc />
        public override WizardStepHandler<IVirtualLanWizardDataHandler, IVirtualLan> FindHandler(IVirtualLanWizardDataHandler wizardDataHandler)
        {
            // CommitChanges is reset first, so a value set by an earlier create or modify request
            // does not carry over; an unknown selection returns null with CommitChanges false.
            CommitChanges = false;
            WizardStepHandler<IVirtualLanWizardDataHandler, IVirtualLan> ret = null;
            
            if (wizardDataHandler.VirtualLanWizardStepSelection == VirtualLanWizardDataHandler.VirtualLanWizardStep.findFreePorts)
            {
                ret = new GetFreePortsWizardStep(Owner);
            }
            else if (wizardDataHandler.VirtualLanWizardStepSelection == VirtualLanWizardDataHandler.VirtualLanWizardStep.findConnectableExternalLans)
            {
                ret = new FindConnectableExternalLansWizardStep(Owner);
            }
            else if (wizardDataHandler.VirtualLanWizardStepSelection == VirtualLanWizardDataHandler.VirtualLanWizardStep.createVirtualLanStep)
            {
                CommitChanges = true;
                ret = new CreateVirtualLanWizardStep(Owner);
            }
            else if (wizardDataHandler.VirtualLanWizardStepSelection == VirtualLanWizardDataHandler.VirtualLanWizardStep.getVirtualLanConfiguration)
            {
                ret = new GetVirtualLanConfigurationWizardStep(Owner);
            }
            else if (wizardDataHandler.VirtualLanWizardStepSelection == VirtualLanWizardDataHandler.VirtualLanWizardStep.modifyVirtualLan)
            {
                CommitChanges = true;
                ret = new ModifyVirtualLanWizardStep(Owner);
            }
            else if (wizardDataHandler.VirtualLanWizardStepSelection == VirtualLanWizardDataHandler.VirtualLanWizardStep.findFreeVlanIds)
            {
                ret = new GetAvailableVLANIdsWizardStep(Owner);
            }
            else if (wizardDataHandler.VirtualLanWizardStepSelection == VirtualLanWizardDataHandler.VirtualLanWizardStep.checkLoops)
            {
                ret = new CheckLoopsWizardStep(Owner);
            }

            return ret;
        }

        /// <inheritdoc />
        public override IVirtualLanWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            // Each call wraps the received WCF wizard data in a new VirtualLanWizardDataHandler,
            // from which FindHandler reads the step selection.
            return new VirtualLanWizardDataHandler(wizardData);
        }

        /// <inheritdoc />
        public override string WizardName
        {
            // The name is the class name, the same key RegisteredTypes uses for this wizard.
            get { return WizardType; }
        }
    }
}
