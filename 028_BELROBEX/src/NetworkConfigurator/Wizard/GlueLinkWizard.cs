/*
 * Picks the step handler from the data handler's WizardStep, with a new handler object on each
 * call. It also wraps incoming service wizard data in a GlueLinkWizardDataHandler. CommitChanges
 * is set to true only for the apply step.
 */
namespace BELROBEX.NetworkConfigurator.Wizard
{
    using System;

    using BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard;
    using BELROBEX.NetworkConfigurator.GlueLinkWizard.WizardStepHandlers;
    using BELROBEX.NetworkConfigurator.Interface;

    public class GlueLinkWizard : NCWizard<IGlueLinkWizardDataHandler, ElementNc>
    {
        public GlueLinkWizard(INetworkConfigurator owner)
            : base(owner)
        {
        }
        public static string WizardType => typeof(GlueLinkWizard).Name;

        public override WizardStepHandler<IGlueLinkWizardDataHandler, ElementNc> FindHandler(
            IGlueLinkWizardDataHandler wizardDataHandler)
        {
            // Reset on every call so that a true value left by an earlier apply step does not
            // carry over to a lookup step.
            CommitChanges = false;
            AbstractGlueLinkWizardStep retval;
            switch (wizardDataHandler.WizardStep)
            {
                case GlueLinkWizardStep.RetrieveAllAvailableLinks:
                    retval = new RetrieveAllAvailableLinksWizardStep(Owner);
                    break;
                    
                case GlueLinkWizardStep.RetrieveSecondAvailableLinks:
                    retval = new RetrieveSecondAvailableLinksWizardStep(Owner);
                    break;
                    
                case GlueLinkWizardStep.RetrieveAvaiableModifyLspLabelNodes:
                    retval = new RetrieveAvailableModifyLspLabelNodeWizardStep(Owner);
                    break;
                    
                case GlueLinkWizardStep.RetrieveLspLabels:
                    retval = new RetrieveLspLabelsWizardStep(Owner);
                    break;
                    
                case GlueLinkWizardStep.ApplyGlueLinkWizardConfig:
                    CommitChanges = true;
                    // Unlike the other steps, the apply handler also takes the data handler in its
                    // constructor.
                    retval = new ApplyGlueLinkWizardConfigWizardStep(Owner, wizardDataHandler);
                    break;
                    
                default:
                    // Any WizardStep value outside the five enum members, such as an unchecked
                    // integer cast, throws here.
                    throw new ArgumentOutOfRangeException();
            }

            return retval;
        }

        /// <summary>
        /// Each call wraps the supplied wizard data in a new handler object.
        /// </summary>
        public override IGlueLinkWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            return new GlueLinkWizardDataHandler(wizardData);
        }
    }
}
