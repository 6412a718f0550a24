/*
 * Validates the LSP labels stored in the wizard before the cut link is replaced. It resolves the
 * cut link, the node whose LSP labels change and the port mapping on that node. It then checks
 * three things: each LSP on the cut link has exactly one stored label entry, each new forward and
 * reverse label passes CheckLabel on the link the mapping would create, and no new label repeats a
 * label in use or another new label. Any failure adds an error code to result and ends the step.
 */
using System.Linq;
using BELROBEX.Common;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.CutLinkInsertNode.WizardStepHandlers
{
    public class CheckLspLabelsWizardStep : AbstractCutLinkInsertNodeWizardStep
    {
        public CheckLspLabelsWizardStep(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(ICutLinkInsertNodeWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            var cutLink = wizardDataHandler.GetCutLink(NetworkConfigurator, ref result);
            // Called only for the error it adds to result when the modify node is missing or
            // unknown; the returned node is not used.
            wizardDataHandler.GetModifyLspNode(NetworkConfigurator, ref result);

            var portMapping = wizardDataHandler.PortTerminationList.SingleOrDefault((m) =>
                m.PortOnExistingNode.NodeAddress.Equals(wizardDataHandler.ModifyLspLabelNodeAddress));
            // There is no return here, so errors from the cut link, the modify node and the
            // mapping are all collected before the Success check below stops the step.
            if (portMapping == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.CutLinkInsertNodeNewLinkNotValid));
            }

            if (!result.Success)
            {
                return;
            }

            var existingLsps = cutLink.LSPs.ToList();
            // Each LSP needs its own entry: three LSPs on the cut link with two stored entries
            // fail here.
            if (existingLsps.Count != wizardDataHandler.LspLabels.Count)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.CutLinkInsertNodeNoLspLabelForAllConnection));
                return;
            }

            var newLink = portMapping.CreateWanLink(NetworkConfigurator);

            foreach (var lsp in existingLsps)
            {
                var link = new LSPLink(lsp, newLink);
                var lspConnections = lsp.Connections.ToAddressList();
                var lspLabels = wizardDataHandler.LspLabels.SingleOrDefault((l) =>
                    l.LspAddress.Id.Equals(lsp.Address.Id) && l.ConnectionAddressList.IsEqualCollection(lspConnections));
                if (lspLabels == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.CutLinkInsertNodeNoLspLabelForConnection, lsp.ConnectionsString));
                    return;
                }
                // Both directions are checked before Success is tested, so errors for both labels
                // can be recorded.
                link.CheckLabel(lspLabels.NewForwardLabel, true, ref result);
                link.CheckLabel(lspLabels.NewReverseLabel, false, ref result);

                if (!result.Success)
                {
                    return;
                }
            }

            //check that we don't have duplicate labels
            var currentLabels = NetworkConfigurator.UsedMplsLabels;
            foreach (var label in wizardDataHandler.LspLabels)
            {
                if (currentLabels.Contains(label.NewForwardLabel))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.CutLinkInsertNodeLspLabelsNotValid, label.NewForwardLabel));
                    return;
                }
                // Each label is added as soon as it passes, so repeats among the new labels are
                // caught too: forward 100 and reverse 100 in one entry fail on the reverse label.
                currentLabels.Add(label.NewForwardLabel);

                if (currentLabels.Contains(label.NewReverseLabel))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.CutLinkInsertNodeLspLabelsNotValid, label.NewReverseLabel));
                    return;
                }
                currentLabels.Add(label.NewReverseLabel);
            }
        }
    }
}
