/*
 * Common base for the cut-link/insert-node step handlers, binding the generic handler to the
 * cut-link data handler interface and ElementNc and reporting false for ShouldSendNotifications
 * unless a step overrides it.
 */
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.CutLinkInsertNode.WizardStepHandlers
{
    public abstract class AbstractCutLinkInsertNodeWizardStep : Wizard.WizardStepHandler<ICutLinkInsertNodeWizardDataHandler, ElementNc>
    {
        protected AbstractCutLinkInsertNodeWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override bool ShouldSendNotifications
        {
            get { return false; }
        }

    }
}
