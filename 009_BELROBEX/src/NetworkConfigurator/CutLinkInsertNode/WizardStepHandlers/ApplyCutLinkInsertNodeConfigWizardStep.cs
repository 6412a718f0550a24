/*
 * Applies a cut-link-insert-node wizard configuration. VerifyConfiguration checks the data handler
 * first. ModelModifier changes the model only if that check succeeds and the configurator is the
 * concrete NetworkConfigurator. After a successful change, the inserted node and the LSP-label
 * node each raise a configuration mismatch.
 */
using BELROBEX.Common;
using BELROBEX.CutLinkInsertNode;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.CutLinkInsertNode.WizardStepHandlers
{
    public class ApplyCutLinkInsertNodeConfigWizardStep : AbstractCutLinkInsertNodeWizardStep
    {
        private readonly ICutLinkInsertNodeWizardDataHandler inputWizardDataHandler;
        public ApplyCutLinkInsertNodeConfigWizardStep(INetworkConfigurator nc, ICutLinkInsertNodeWizardDataHandler inputWizardDataHandler) : base(nc)
        {
            this.inputWizardDataHandler = inputWizardDataHandler;
        }

        public override bool ShouldSendNotifications
        {
            // Reads the handler given to the constructor, not the one passed to HandleThisStep;
            // ModelModifier.Execute sets its ApplySuccess to true only when every apply step
            // succeeded.
            get { return inputWizardDataHandler.ApplySuccess; }
        }

        public override void HandleThisStep(ICutLinkInsertNodeWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            var verify = new VerifyConfiguration(NetworkConfigurator, cookie);
            verify.VerifyDatahandler(wizardDataHandler, ref result);

            var myNetworkConfigurator = NetworkConfigurator as NetworkConfigurator;
            // When the configurator is another type, the step returns without changing anything
            // and without adding an error, so result can still report success.
            if (!result.Success || myNetworkConfigurator == null)
            {
                return;
            }

            // Verification OK so apply changes
            var modifier = new ModelModifier(myNetworkConfigurator, cookie);
            modifier.Execute(wizardDataHandler, ref result);

            if (result.Success)
            {
                // To trigger an event
                wizardDataHandler.GetInsertNode(myNetworkConfigurator, ref result).RaiseConfigurationMismatch();
                wizardDataHandler.GetModifyLspNode(myNetworkConfigurator, ref result).RaiseConfigurationMismatch();
            }
        }
    }
}
