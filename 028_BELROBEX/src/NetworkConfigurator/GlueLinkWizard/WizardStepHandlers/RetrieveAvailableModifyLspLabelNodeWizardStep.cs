/*
 * Builds the list of nodes whose LSP labels may be modified: every involved node except the node
 * that the glued links share.
 */
namespace BELROBEX.NetworkConfigurator.GlueLinkWizard.WizardStepHandlers
{
    using System.Linq;

    using BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard;
    using BELROBEX.NetworkConfigurator.Interface;

    public class RetrieveAvailableModifyLspLabelNodeWizardStep : AbstractGlueLinkWizardStep
    {
        public RetrieveAvailableModifyLspLabelNodeWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(
            IGlueLinkWizardDataHandler wizardDataHandler,
            Common.Cookie cookie,
            ref Common.MethodResult result)
        {
            // GetCommonNode reports failure through result, and the step then returns early,
            // leaving AvailableModifyLspLabelNodes unchanged.
            var commonNode = wizardDataHandler.GetCommonNode(NetworkConfigurator, ref result);
            if (!result.Success)
            {
                return;
            }

            // Except also removes duplicates, so a node listed twice in InvolvedNodes appears
            // once.
            wizardDataHandler.AvailableModifyLspLabelNodes =
                wizardDataHandler.InvolvedNodes.Except(new[] { commonNode.Address }).ToList();
        }
    }
}
