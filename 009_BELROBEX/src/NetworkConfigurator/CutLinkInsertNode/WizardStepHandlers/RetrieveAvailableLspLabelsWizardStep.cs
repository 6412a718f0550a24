/*
 * Proposes new LSP labels for every LSP on the cut link. It resolves the cut link, the modify node
 * and the insert node, and stops if any is missing. It orients the link that will remain on the
 * modify node and gathers every label already in use: those on all Xtran connections' LSPs plus
 * those in stored wizard entries. For each LSP, it asks the MPLS label reservation manager for two
 * labels, passing that list as the exclusions. A new entry is added, while an equal stored entry
 * only has its link endpoints updated.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.CutLinkInsertNode.WizardStepHandlers
{
    public class RetrieveAvailableLspLabelsWizardStep : AbstractCutLinkInsertNodeWizardStep
    {
        public RetrieveAvailableLspLabelsWizardStep(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(ICutLinkInsertNodeWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            //find the CUT LINK
            var cutLink = wizardDataHandler.GetCutLink(NetworkConfigurator, ref result);
            var modifyLspNode = wizardDataHandler.GetModifyLspNode(NetworkConfigurator, ref result);
            var insertNode = wizardDataHandler.GetInsertNode(NetworkConfigurator, ref result);

            if (!result.Success)
            {
                return;
            }

            //foreach lsp on the cut link, create a label for it
            var existingLinkSourceNodeAddress = modifyLspNode.Address;
            var existingLinkDestinationNodeAddress = insertNode.Address;
            // The default orientation runs from the modify node to the insert node. When the cut
            // link ends at the modify node, the pair is swapped: for a cut link A→M with modify
            // node M, the entry records insert node to M.
            if (cutLink.ToNode.Equals(modifyLspNode))
            {
                existingLinkSourceNodeAddress = insertNode.Address;
                existingLinkDestinationNodeAddress = modifyLspNode.Address;
            }

            // Gathered once and grown inside the loop, so labels handed to one LSP are excluded
            // for the LSPs after it.
            var currentLabels = new List<int>();
            var lsps = NetworkConfigurator.ConnectionList.OfType<IXtranConnection>()
                .SelectMany((c) => c.LSPs).ToList();
            currentLabels.AddRange(lsps.SelectMany((lsp) => lsp.ForwardLabels.Select((label) => label.Value)));
            currentLabels.AddRange(lsps.SelectMany((lsp) => lsp.ReverseLabels.Select((label) => label.Value)));
            // Labels already chosen in stored entries are kept, so they count as in use too.
            foreach (var storedLabel in wizardDataHandler.LspLabels)
            {
                currentLabels.Add(storedLabel.NewForwardLabel);
                currentLabels.Add(storedLabel.NewReverseLabel);
            }

            foreach (var lsp in cutLink.LSPs)
            {
                // The request is for two labels between the LSP's own end nodes; index 0 becomes
                // the forward label and index 1 the reverse label.
                var availableLabels = NetworkConfigurator.GetReservationManager(Interface.ReservationManagerTypes.MplsLabelManager)
                    .FindAvailableLabels(lsp.SourceNode, lsp.DestinationNode, 2, currentLabels);

                // The original labels are the ones the LSP uses on the cut link, read by indexing
                // its label collections with that link.
                var newLabel = new LspLabel()
                {
                    LspAddress = lsp.Address,
                    ConnectionAddressList = lsp.Connections.ToAddressList(),
                    OriginalForwardLabel = lsp.ForwardLabels[cutLink],
                    OriginalReverseLabel = lsp.ReverseLabels[cutLink],
                    NewForwardLabel = availableLabels[0],
                    NewReverseLabel = availableLabels[1],
                    SourceNodeAddress = lsp.SourceNode.Address,
                    DestinationNodeAddress = lsp.DestinationNode.Address,
                    LinkSourceNodeAddress = existingLinkSourceNodeAddress,
                    LinkDestinationNodeAddress = existingLinkDestinationNodeAddress,
                    IsProtectionPath = lsp.IsProtectionLsp
                };
                // Matching uses LspLabel.Equals; SingleOrDefault throws if more than one stored
                // entry equals the new one.
                var existingLabel = wizardDataHandler.LspLabels.SingleOrDefault((l) => l.Equals(newLabel));
                if (existingLabel == null)
                {
                    // Only labels actually assigned join the in-use list; for an existing entry,
                    // the freshly found pair is dropped.
                    currentLabels.AddRange(availableLabels);
                    wizardDataHandler.LspLabels.Add(newLabel);
                }
                else
                {
                    //don't override labels previously selected by the user.  Doing so would cause
                    //the user's earlier selections to get overriden.  This would be confusing for the user.
                    existingLabel.LinkSourceNodeAddress = existingLinkSourceNodeAddress;
                    existingLabel.LinkDestinationNodeAddress = existingLinkDestinationNodeAddress;
                }
            }
        }
    }
}
