using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.CutLinkInsertNode.WizardStepHandlers
{
    public partial class ModelModifier
    {
        /// <summary>
        /// Partial class: cutLink and lsps are assigned outside this file (by DeleteExistingLink)
        /// and must be set before the steps below use them.
        /// </summary>
        private readonly NetworkConfigurator nc;
        private readonly Cookie cookie;
        private ICutLinkInsertNodeWizardDataHandler wizardDataHandler;
        private List<ILSP> lsps;
        private IWanLink cutLink;
        private Address unchangedNodeAddress;
        private List<IWanLink> newLinks;
        private Dictionary<ILSP, List<LSPLink>> lsp2Links;
        private Dictionary<ILSP, LSPLink> lsp2OriginalLspLinkData;
        private ModelLinkCreateDeleteTracker modelLinkCreateDeleteTracker;

        public ModelModifier(NetworkConfigurator nc, Cookie cookie)
        {
            this.nc = nc;
            this.cookie = cookie;
        }

        /// <summary>
        /// Runs the steps in a fixed order; each step returns at once when result already failed,
        /// so the first failure skips all later steps and the log events.
        /// </summary>
        public void Execute(ICutLinkInsertNodeWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            this.wizardDataHandler = wizardDataHandler;
            // The tracker is disposed at the end of the using block; it is only told Success when
            // every step succeeded, so it can tell a completed change from a failed one.
            using (modelLinkCreateDeleteTracker = new ModelLinkCreateDeleteTracker(nc, cookie, result))
            {
                // Steps to be taken
                // #A DeleteExistingWanLink
                // #B CreateNewWanLinks
                // #C Fix order in newLinks so it's the same as cutLink
                // #D SetInvolvedConnectionsDirty
                // #E Replace old LSP link with new links in all involved LSPs
                // #F Set LSP-link properties
                // #G SendNotifications
                //  G1 For each link deleted notify clients
                //  G2 For each link created notify clients

                DeleteExistingLink(ref result);
                // Must run after the old link is deleted and before FixLinkOrder, which reads
                // newLinks[0] and cutLink.
                CreateNewLinks(ref result);
                FixLinkOrder(ref result);
                SetInvolvedConnectionsDirty(ref result);
                ReplaceOldLsplinkWithNewLinks(ref result);
                SetLspLinkProperties(ref result);
                SendNotifications(ref result);
                if (result.Success)
                {
                    SendLogEvents();
                    wizardDataHandler.ApplySuccess = true;
                    modelLinkCreateDeleteTracker.Success = true;
                }
            }
        }

        /// <summary>
        /// Creates one new link per port termination mapping; the verifier requires exactly two
        /// mappings, so newLinks normally holds two links.
        /// </summary>
        private void CreateNewLinks(ref MethodResult result)
        {
            if (!result.Success)
            {
                return;
            }
            newLinks = new List<IWanLink>();
            foreach (var mapping in wizardDataHandler.PortTerminationList)
            {
                var linkAddress = wizardDataHandler.GetLinkAddress(mapping, cutLink);
                // The address is registered with the tracker before creation, so a link whose
                // creation fails is still recorded.
                modelLinkCreateDeleteTracker.AddCreatedLink(linkAddress);
                // On failure the loop stops and newLinks keeps only the links made so far; result
                // carries the failure onward.
                var link = nc.DoCreateLink(linkAddress, "", cookie, out result) as IWanLink;
                if (!result.Success || link == null)
                {
                    return;
                }
                newLinks.Add(link);
            }
        }

        /// <summary>
        /// Assumes newLinks is not empty; with the earlier success check it holds every link that
        /// was created.
        /// </summary>
        private void FixLinkOrder(ref MethodResult result)
        {
            if (!result.Success)
            {
                return;
            }
            // Make sure external ports are similarly sorted relative to
            // internal ports from existing link to new link termination.
            if (!newLinks[0].FromPort.Address.Equals(cutLink.FromPort.Address))
            {
                // If named ports are different and sorted reversed.
                newLinks.Reverse();
            }
        }

        /// <summary>
        /// Marks every connection and every LSP link of each affected LSP as dirty so that later
        /// saving includes them.
        /// </summary>
        private void SetInvolvedConnectionsDirty(ref MethodResult result)
        {
            if (!result.Success)
            {
                return;
            }

            // All affected LSPs
            foreach (var lsp in lsps)
            {
                // a) Set affected PROPs (LSP) to dirty
                foreach (var conn in lsp.Connections)
                {
                    conn.Dirty = true;
                }

                // a2) Set LSP-link properties to dirty
                foreach (var lspLink in lsp.Links)
                {
                    lsp.FindLspLink(lspLink).Dirty = true;
                }
            }
        }

        /// <summary>
        /// For each LSP, swaps cutLink for the new links at the same position, then checks the
        /// resulting link list.
        /// </summary>
        private void ReplaceOldLsplinkWithNewLinks(ref MethodResult result)
        {
            if (!result.Success)
            {
                return;
            }
            // Always clear old values
            lsp2Links = new Dictionary<ILSP, List<LSPLink>>();
            lsp2OriginalLspLinkData = new Dictionary<ILSP, LSPLink>();
            var linkListValidator = IoContainer.Container.GetInstanceOf<ILinkListValidator>();
            foreach (var lsp in lsps)
            {
                // The cut link's LSP data is captured before RemoveLink, because
                // SetLspLinkProperties later copies labels and interface ids from it.
                lsp2OriginalLspLinkData.Add(lsp, lsp.FindLspLink(cutLink));

                var orderedNewLinks = FixNewLinksOrderForLsp(lsp);
                // Reset per LSP so the check below reflects only this LSP's removal; an earlier
                // failure has already caused a return.
                result = MethodResult.OK;
                var removalIndex = lsp.RemoveLink(cutLink, ref result);
                // -1 means cutLink was not found in this LSP; the loop stops here with the error
                // left by RemoveLink.
                if (removalIndex == -1)
                {
                    return;
                }
                // insert the list of new LinkAdresses at the index that the cutLink 
                // has as index in the LSP.
                var newLspLinks = AddLinks(lsp, orderedNewLinks, removalIndex, ref result);
                if (!result.Success)
                {
                    return;
                }
                linkListValidator.IsValidLinkList(lsp.Links, ref result);
                if (!result.Success)
                {
                    return;
                }
                lsp2Links.Add(lsp, newLspLinks);
            }
        }

        /// <summary>
        /// Inserts the links at consecutive positions from startIndex, so with startIndex 3 and two
        /// links they land at 3 and 4, in list order.
        /// </summary>
        private List<LSPLink> AddLinks(ILSP lsp, List<IWanLink> links, int startIndex, ref MethodResult result)
        {
            var listOfNewLspLinks = new List<LSPLink>();
            foreach (var link in links)
            {
                var newLspLink = lsp.AddLink(link, startIndex++, ref result);
                listOfNewLspLinks.Add(newLspLink);
            }
            // Nulls returned by AddLink are dropped, so the result can be shorter than links.
            return listOfNewLspLinks.NonNulls().ToList();
        }

        /// <summary>
        /// Works on a copy so the shared newLinks order is not changed for other LSPs.
        /// </summary>
        private List<IWanLink> FixNewLinksOrderForLsp(ILSP lsp)
        {
            var localOrder = new List<IWanLink>(newLinks);
            var lspOrder = lsp.Route;
            // If the LSP route passes cutLink's ToNode before its FromNode, the LSP runs the link
            // backwards and the new links are inserted reversed.
            if (lspOrder.IndexOf(cutLink.FromNode) > lspOrder.IndexOf(cutLink.ToNode))
            {
                localOrder.Reverse();
            }
            return localOrder;
        }

        private void SetLspLinkProperties(ref MethodResult result)
        {
            if (!result.Success)
            {
                return;
            }
            // SingleOrDefault throws if both nodes differ from the modify-label node; the null
            // check below only covers a node with no address.
            unchangedNodeAddress = cutLink.Nodes.SingleOrDefault(n => !n.Address.Equals(wizardDataHandler.ModifyLspLabelNodeAddress)).Address;
            if (unchangedNodeAddress == null)
            {
                return;
            }
            // Create a unchanged list of LSP indexes for ALL LSPs i.e. some links will be unmodified.
            var listOfLspIndexes = new List<int>();
            foreach (var sThisLspOldLink in lsp2OriginalLspLinkData)
            {
                // NOTE! Some LSP indexes will several hits! (Link can be legs/sides of other links!)
                // But this does NOT harm since the PROP for the link gets same value on several indexes that are the same.
                // The PROP for the LSP also gets same value on same index several times i.e. NO indication of marking....
                listOfLspIndexes.Add(sThisLspOldLink.Value.SourcePortLspIndex);
                listOfLspIndexes.Add(sThisLspOldLink.Value.DestinationPortLspIndex);
            }

            // Iterate over all LSPs
            foreach (var sLspLinks in lsp2Links)
            {
                var lsp = sLspLinks.Key;
                var oldLink = lsp2OriginalLspLinkData[lsp];
                // Exactly one label entry per LSP is required; zero or several go to the error
                // branch below.
                var labels = wizardDataHandler.LspLabels.Where(l => l.LspAddress.Id == lsp.Address.Id).ToList();
                // Have labels
                //     copy old label values
                var unchangedLink = sLspLinks.Value.GetUnchangedLink(wizardDataHandler.ModifyLspLabelNodeAddress);
                var changedLink = sLspLinks.Value.GetChangedLink(wizardDataHandler.ModifyLspLabelNodeAddress);
                // Failing any condition stops at the first such LSP, leaving later LSPs without
                // updated properties.
                if (labels.Count == 1 && unchangedLink != null && changedLink != null)
                {
                    // FIXED labels
                    var label = labels.Single();
                    // The side away from the modify-label node keeps its old labels; only the
                    // changed side gets the new labels.
                    unchangedLink.ForwardLabel = oldLink.ForwardLabel;
                    unchangedLink.ReverseLabel = oldLink.ReverseLabel;
                    lsp.Enable(unchangedLink, listOfLspIndexes);

                    // Enabling indexes for the modified link.
                    changedLink.ForwardLabel = label.NewForwardLabel;
                    changedLink.ReverseLabel = label.NewReverseLabel;
                    lsp.Enable(changedLink, listOfLspIndexes);

                    // Then re-enable!
                    lsp.ReEnable();

                    // The old link's source interface ids go to whichever new link starts at the
                    // old FromNode, and its destination ids to the other.
                    if (oldLink.Link.FromNode.Address.Equals(unchangedLink.Link.FromNode.Address))
                    {
                        unchangedLink.CopySourceInteraceIdsFromOtherSource(oldLink);
                        changedLink.CopyDestinationInteraceIdsFromOtherDestination(oldLink);
                    }
                    else if (oldLink.Link.FromNode.Address.Equals(changedLink.Link.FromNode.Address))
                    {
                        changedLink.CopySourceInteraceIdsFromOtherSource(oldLink);
                        unchangedLink.CopyDestinationInteraceIdsFromOtherDestination(oldLink);
                    }
                    else
                    {
                        // Should never hit this else the code is wrong in GetUnchangedLink or GetChangedLink
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.CutLinkInsertNodeInternalError, string.Format(
                            "Connection={0}: PORT Original={1} != (From1={2} OR From2={3})\r\nOriginal Link={4}\r\nUnchanged Link={5}\r\nChanged Link={6}",
                            sLspLinks.Key.Connection, oldLink.Link.FromNode.Address, unchangedLink.Link.FromNode.Address, changedLink.Link.FromNode.Address,
                            oldLink.Link, unchangedLink.Link, changedLink.Link)));
                        return;
                    }
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.CutLinkInsertNodeInternalError,
                        lsp.ConnectionsString));
                    return;
                }
            }
        }

        /// <summary>
        /// Deletion is announced before the additions so clients remove the cut link before seeing
        /// the links that replace it.
        /// </summary>
        private void SendNotifications(ref MethodResult result)
        {
            if (!result.Success)
            {
                return;
            }
            // DELETEs in the beggining
            cutLink.NotificationHandlerComposition.LinkDeleted(cutLink.LinkAddress);

            // THEN ADDED
            foreach (var link in newLinks)
            {
                // Links are announced through the cut link's notification handler, which is still
                // used after the link was deleted.
                cutLink.NotificationHandlerComposition.LinkAdded(link.ToLinkData());
            }

            foreach (var lsp in lsps)
            {
                var notify = lsp.Connection.NotificationHandlerProperties; // Connection NEVER null here
                foreach (var xcon in lsp.Connections)
                {
                    notify.ConnectionUpdated(xcon.Address);
                }
            }

            foreach (var service in lsps.SelectMany(lsp => lsp.Connections.SelectMany(c => c.ConnectedServices)))
            {
                service.NotificationHandlerProperties.ServiceUpdated(service.Address);
            }

            // All to all updates are cached until these calls are made.
            NotificationHandler<IWCFNetworkConfiguratorCallback>.CommitCallbacks();


            // Distinct because one connection may belong to several LSPs and should be modified
            // only once.
            foreach (var distinctConnection in lsps.SelectMany(lsp => lsp.Connections).Distinct())
            {
                nc.ModifyConnection(distinctConnection);
            }
        }

        /// <summary>
        /// Only called after every step succeeded, so cutLink, newLinks and lsps are all set.
        /// </summary>
        private void SendLogEvents()
        {
            // Deleted objects
            LogHelper.AddLogEvent(cookie, LogEventCode.NCCutLinkInsertNode_LinkDeleted, wizardDataHandler.CutLinkAddress);

            // Created links
            foreach (var read in newLinks)
            {
                LogHelper.AddLogEvent(cookie, LogEventCode.NCCutLinkInsertNode_LinkCreated, read.Address);
            }

            LogHelper.AddLogEvent(cookie, LogEventCode.NCCutLinkInsertNode_NodeInserted, wizardDataHandler.InsertNodeAddress);

            // Connections and services
            foreach (var connection in lsps.SelectMany(lsp => lsp.Connections).Distinct())
            {
                LogHelper.AddLogEvent(cookie, LogEventCode.NCCutLinkInsertNode_TunnelImpacted, connection.Address);
            }
            // IServiceRaps services still get update notifications but are not logged.
            foreach (var service in lsps.SelectMany(lsp => lsp.Connections.SelectMany(c => c.ConnectedServices)).Distinct()
                .Where(s => !(s is IServiceRaps)))
            {
                LogHelper.AddLogEvent(cookie, LogEventCode.NCCutLinkInsertNode_ServiceImpacted, service.Address);
            }

            // Node with changed LSP-label.
            LogHelper.AddLogEvent(cookie, LogEventCode.NCCutLinkInsertNode_NodeLabelsChanged, wizardDataHandler.ModifyLspLabelNodeAddress);
        }
    }
}
