/*
 * Offers the nodes at the ends of the selected cut link as choices for the node whose LSP labels
 * change, storing one address per port of the link. If the cut link is missing or unknown, the
 * GetCutLink error stays in result and the list is left unchanged.
 */
using System.Linq;
using BELROBEX.Common;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.CutLinkInsertNode.WizardStepHandlers
{
    public class RetrieveAvailableModifyLspLabelNodeWizardStep : AbstractCutLinkInsertNodeWizardStep
    {
        public RetrieveAvailableModifyLspLabelNodeWizardStep(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(ICutLinkInsertNodeWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            var wanLink = wizardDataHandler.GetCutLink(NetworkConfigurator, ref result);
            if (!result.Success)
                return;

            wizardDataHandler.AvailableModifyLspLabelNodes =
                wanLink.Ports.Select((p) => p.Node.Address).ToList();
        }
    }
}
