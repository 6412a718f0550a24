/*
 * Runs the cut-link/insert-node wizard by mapping the data handler's current WizardStep to a new
 * step handler. It also wraps raw WCF wizard data in a CutLinkInsertNodeWizardDataHandler.
 * FindHandler resets CommitChanges to false on each call and sets it to true only for the apply
 * step.
 */
using System;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.CutLinkInsertNode.WizardStepHandlers;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    public class CutLinkInsertNodeWizard : NCWizard<ICutLinkInsertNodeWizardDataHandler, ElementNc>
    {
        /// <summary>
        /// Evaluates to the class name, "CutLinkInsertNodeWizard".
        /// </summary>
        public static string WizardType => typeof(CutLinkInsertNodeWizard).Name;

        public CutLinkInsertNodeWizard(INetworkConfigurator owner) : base(owner)
        {
        }

        public override WizardStepHandler<ICutLinkInsertNodeWizardDataHandler, ElementNc> FindHandler(
            ICutLinkInsertNodeWizardDataHandler wizardDataHandler)
        {
            // The flag is reset on every call so that a flag set for an earlier apply step does
            // not carry over to a retrieve or check step.
            CommitChanges = false;

            switch (wizardDataHandler.WizardStep)
            {
                case CutLinkInsertNodeWizardStep.RetrieveAvailableLinks:
                    return new RetrieveAvailableLinksWizardStep(Owner);
                case CutLinkInsertNodeWizardStep.RetrieveAvaiableNodes:
                    return new RetrieveAvailableNodesWizardStep(Owner);
                case CutLinkInsertNodeWizardStep.RetrieveAvailableConnectionPorts:
                    return new RetrieveAvailablePortsWizardStep(Owner);
                case CutLinkInsertNodeWizardStep.RetrieveAvaiableModifyLspLabelNodes:
                    return new RetrieveAvailableModifyLspLabelNodeWizardStep(Owner);
                case CutLinkInsertNodeWizardStep.RetrieveAvaiableLspLabels:
                    return new RetrieveAvailableLspLabelsWizardStep(Owner);
                case CutLinkInsertNodeWizardStep.CheckLspLabels:
                    return new CheckLspLabelsWizardStep(Owner);
                case CutLinkInsertNodeWizardStep.ApplyCutLinkInsertNodeConfig:
                    CommitChanges = true;
                    // Unlike the other handlers here, this one is also given the data handler when
                    // it is constructed.
                    return new ApplyCutLinkInsertNodeConfigWizardStep(Owner, wizardDataHandler);
                default:
                    // Any step value outside the enum, such as a cast integer, ends up here.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override ICutLinkInsertNodeWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            return new CutLinkInsertNodeWizardDataHandler(wizardData);
        }
    }
}
