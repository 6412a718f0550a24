/*
 * Replaces two glued WAN links with one new link in the network model and moves every
 * label-switched path that ran over them onto that link. Execute runs the steps in a fixed order
 * against one shared MethodResult, and each step returns at once if the result has already failed:
 * delete the glued links, create the new link, mark the affected connections dirty, put the new
 * link into each path, copy labels and interface IDs, and notify listeners. The steps pass state
 * to each other through fields. Log events are written, and the wizard and tracker marked
 * successful, only when every step succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.GlueLinkWizard.WizardStepHandlers
{
    public class ModelModifier
    {
        private readonly NetworkConfigurator nc;
        private readonly Cookie cookie;
        private IGlueLinkWizardDataHandler wizardDataHandler;
        private ModelLinkCreateDeleteTracker modelLinkCreateDeleteTracker;
        /// <summary>
        /// The LSPs shared by all glued links, taken from the first link in DeleteExistingLinks;
        /// every later step iterates this list.
        /// </summary>
        private List<ILSP> lsps;
        private Address unchangedNodeAddress;
        private INode commonNode;

        private List<IWanLink> oldLinks;

        private IWanLink newLink;

        private Dictionary<ILSP, LSPLink> lsp2NewLspLink;
        /// <summary>
        /// For each LSP, its original LSP links for the deleted links, saved before removal in
        /// oldLinks order, so SetLspLinkProperties can copy their labels and interface IDs.
        /// </summary>
        private Dictionary<ILSP, List<LSPLink>> lsp2OriginalLspLinkData;

        public ModelModifier(NetworkConfigurator nc, Cookie cookie)
        {
            this.nc = nc;
            this.cookie = cookie;
        }

        public void Execute(IGlueLinkWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            this.wizardDataHandler = wizardDataHandler;
            // The tracker is disposed when this block ends, whatever the outcome; its Success flag
            // is set only on the success path below.
            using (modelLinkCreateDeleteTracker = new ModelLinkCreateDeleteTracker(nc, cookie, result))
            {
                DeleteExistingLinks(ref result);
                CreateNewLink(ref result);
                SetInvolvedConnectionsDirty(ref result);

                ReplaceOldLsplinksWithNewLink(ref result);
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
        /// Resolves each glued link and records it with the tracker before deleting it. Every link
        /// must carry an LSP collection equal to the first link's, or GlueLinkConfigurationNotValid
        /// is added and the loop stops. The LSPs are detached from each link before it is deleted.
        /// </summary>
        private void DeleteExistingLinks(ref MethodResult result)
        {
            if (!result.Success) return;
            oldLinks = new List<IWanLink>();
            foreach (var linkAddress in wizardDataHandler.GlueLinkList)
            {
                var link = linkAddress.GetLink(nc, ref result);
                if (!result.Success) continue;
                modelLinkCreateDeleteTracker.AddRemovedLink(link);
                if (lsps == null)
                    lsps = link.LSPs.ToList();
                else if (!lsps.IsEqualCollection(link.LSPs))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.GlueLinkConfigurationNotValid));
                    return;
                }
                lsps.ForEach(link.RemoveLSP);
                // DoDeleteLink assigns result through out, so from here result reflects this
                // deletion; on failure the link is not added to oldLinks.
                nc.DoDeleteLink(linkAddress, cookie, out result);
                if (!result.Success) return;
                oldLinks.Add(link);
            }
        }

        /// <summary>
        /// The new address is recorded with the tracker before DoCreateLink runs; DoCreateLink
        /// assigns result through out, and the as cast leaves newLink null if the created link is
        /// not an IWanLink.
        /// </summary>
        private void CreateNewLink(ref MethodResult result)
        {
            if (!result.Success) return;
            var newLinkAddress = wizardDataHandler.GetNewLinkAddress(nc, ref result);
            if (!result.Success) return;
            modelLinkCreateDeleteTracker.AddCreatedLink(newLinkAddress);
            newLink = nc.DoCreateLink(newLinkAddress, "", cookie, out result) as IWanLink;
        }

        /// <summary>
        /// The deleted links are still in each LSP's Links here, because they are only taken out in
        /// ReplaceOldLsplinksWithNewLink, so their LSP links are marked dirty too.
        /// </summary>
        private void SetInvolvedConnectionsDirty(ref MethodResult result)
        {
            if (!result.Success) return;
            foreach (var involdedLsp in lsps)
            {
                foreach (var xtranConnection in involdedLsp.Connections)
                {
                    xtranConnection.Dirty = true;
                }
                foreach (var link in involdedLsp.Links)
                {
                    involdedLsp.FindLspLink(link).Dirty = true;
                }
            }
        }

        /// <summary>
        /// For each LSP, saves the LSP link of every deleted link, removes the link, and inserts
        /// the new link at the smallest removed position, so it takes the place of the earliest
        /// glued link; removals at positions 4 and 3 put it at 3. FindLspLink must run before
        /// RemoveLink while the link is still present. The new link list must pass the
        /// ILinkListValidator from the IoC container, and a position of -1 ends the step.
        /// </summary>
        private void ReplaceOldLsplinksWithNewLink(ref MethodResult result)
        {
            if (!result.Success) return;
            lsp2NewLspLink = new Dictionary<ILSP, LSPLink>();
            lsp2OriginalLspLinkData = new Dictionary<ILSP, List<LSPLink>>();
            var linkListValidator = IoContainer.Container.GetInstanceOf<ILinkListValidator>();
            foreach (var involdedLsp in lsps)
            {
                var removedLinkPositions = new List<int>();
                var originalLsplinks = new List<LSPLink>();
                foreach (var oldLink in oldLinks)
                {
                    originalLsplinks.Add(involdedLsp.FindLspLink(oldLink));
                    int pos = involdedLsp.RemoveLink(oldLink, ref result);
                    if (pos == -1) return;
                    removedLinkPositions.Add(pos);
                }
                lsp2OriginalLspLinkData.Add(involdedLsp, originalLsplinks);
                var newLspLink = involdedLsp.AddLink(newLink, removedLinkPositions.Min(), ref result);
                linkListValidator.IsValidLinkList(involdedLsp.Links, ref result);
                if (!result.Success) return;
                lsp2NewLspLink.Add(involdedLsp, newLspLink);
            }
        }

        /// <summary>
        /// The side of the new LSP link that faces the unchanged node takes its interface IDs from
        /// the unchanged LSP link, and the other side takes them from the moving one. The whole
        /// step is skipped without an error when there is no common node or no unchanged node
        /// address.
        /// </summary>
        private void SetLspLinkProperties(ref MethodResult result)
        {
            if (!result.Success) return;
            commonNode = wizardDataHandler.GetCommonNode(nc, ref result);
            unchangedNodeAddress = wizardDataHandler.UnchangedNodeAddress;

            if (!result.Success || commonNode == null || unchangedNodeAddress == null) return;

            // Single throws unless exactly one glued link has the unchanged node among its nodes.
            LinkAddress unchangedLinkAddr = wizardDataHandler.GlueLinkList.Single(g => g.Nodes().Contains(unchangedNodeAddress));
            foreach (var involdedLsp in lsps)
            {
                // SingleOrDefault throws if more than one LSP link matches; an LSP that lacks
                // either match is not modified here.
                var unchangedLspLink = lsp2OriginalLspLinkData[involdedLsp].SingleOrDefault(l => l.Link.Address.Equals(unchangedLinkAddr));
                var movingLspLink = lsp2OriginalLspLinkData[involdedLsp].SingleOrDefault(l => !l.Link.Address.Equals(unchangedLinkAddr));
                var newLspLink = lsp2NewLspLink[involdedLsp];
                if (unchangedLspLink != null && movingLspLink != null)
                {
                    newLspLink.ForwardLabel = unchangedLspLink.ForwardLabel;
                    newLspLink.ReverseLabel = unchangedLspLink.ReverseLabel;
                    involdedLsp.Enable(newLspLink, new List<int>());
                    involdedLsp.ReEnable();

                    // True when the glue list's first endpoint for the unchanged link differs from
                    // the link's own first endpoint, meaning the two point in opposite directions.
                    // It must then equal the link's second endpoint; otherwise error 0 is added
                    // and the remaining LSPs are not processed.
                    var fromUnchangedLink = !unchangedLinkAddr.FirstEndPoint.Equals(unchangedLspLink.Link.LinkAddress.FirstEndPoint);
                    if (fromUnchangedLink && !unchangedLinkAddr.FirstEndPoint.Equals(unchangedLspLink.Link.LinkAddress.SecondEndPoint))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.GlueLinkInternalError,
                            new[] { String.Format("0. Connection={0}: PORT Original={1} != (From1={2} OR From2={3})\r\nLink1={4}\\nLink2={5}\r\nNew Link={6}",
                            involdedLsp.Connection.ToString(),
                            unchangedLinkAddr.FirstEndPoint,
                            unchangedLspLink.Link.LinkAddress.FirstEndPoint,
                            unchangedLspLink.Link.LinkAddress.SecondEndPoint,
                            unchangedLspLink.Link,
                            movingLspLink.Link,
                            newLspLink.Link) }));
                        return;
                    }

                    // The new link starts at the unchanged node. Its source IDs come from the
                    // unchanged LSP link, taken from its destination side when the direction is
                    // reversed. Its destination IDs come from whichever end of the moving LSP link
                    // is at the new ToNode; if neither end is, error 1 is added.
                    if (newLspLink.Link.FromNode.Address.Equals(unchangedNodeAddress))
                    {
                        if (fromUnchangedLink)
                        {
                            newLspLink.CopySourceInteraceIdsFromOtherDestination(unchangedLspLink);
                        }
                        else
                        {
                            newLspLink.CopySourceInteraceIdsFromOtherSource(unchangedLspLink);
                        }
                        if (movingLspLink.Link.ToNode.Address.Equals(newLspLink.Link.ToNode.Address))
                        {
                            newLspLink.CopyDestinationInteraceIdsFromOtherDestination(movingLspLink);
                        }
                        else if (movingLspLink.Link.FromNode.Address.Equals(newLspLink.Link.ToNode.Address))
                        {
                            newLspLink.CopyDestinationInteraceIdsFromOtherSource(movingLspLink);
                        }
                        else
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.GlueLinkInternalError,
                            new[] { String.Format("1. for Connection={0}: PORT Original={1} != (From1={2} OR From2={3})\r\nLink1={4}\\nLink2={5}\r\nNew Link={6}",
                            involdedLsp.Connection.ToString(),
                            newLspLink.Link.ToNode,
                            movingLspLink.Link.ToNode,
                            movingLspLink.Link.FromNode,
                            unchangedLspLink.Link,
                            movingLspLink.Link,
                            newLspLink.Link) }));
                            return;
                        }
                    }
                    else
                    {
                        // Here the unchanged LSP link supplies the destination IDs, using the same
                        // direction rule. The source IDs come from the end of the moving LSP link
                        // at the new FromNode; if neither end is there, error 2 is added.
                        if (fromUnchangedLink)
                        {
                            newLspLink.CopyDestinationInteraceIdsFromOtherSource(unchangedLspLink);
                        }
                        else
                        {
                            newLspLink.CopyDestinationInteraceIdsFromOtherDestination(unchangedLspLink);
                        }
                        if (movingLspLink.Link.FromNode.Address.Equals(newLspLink.Link.FromNode.Address))
                        {
                            newLspLink.CopySourceInteraceIdsFromOtherSource(movingLspLink);
                        }
                        else if (movingLspLink.Link.ToNode.Address.Equals(newLspLink.Link.FromNode.Address))
                        {
                            newLspLink.CopySourceInteraceIdsFromOtherDestination(movingLspLink);
                        }
                        else
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.GlueLinkInternalError,
                            new[] { String.Format("2. for Connection={0}: PORT Original={1} != (From1={2} OR From2={3})\r\nLink1={4}\\nLink2={5}\r\nNew Link={6}",
                            involdedLsp.Connection.ToString(),
                            newLspLink.Link.FromNode,
                            movingLspLink.Link.FromNode,
                            movingLspLink.Link.ToNode,
                            unchangedLspLink.Link,
                            movingLspLink.Link,
                            newLspLink.Link) }));
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends notifications in this order: LinkDeleted for each deleted link, then LinkAdded
        /// through the first deleted link's handler, which throws if oldLinks is empty. Next come
        /// ConnectionUpdated for each connection and ServiceUpdated for each service, then one
        /// CommitCallbacks. ModifyConnection runs for each distinct connection only after that.
        /// </summary>
        private void SendNotifications(ref MethodResult result)
        {
            if (!result.Success) return;
            foreach (var oldLink in oldLinks)
            {
                oldLink.NotificationHandlerComposition.LinkDeleted(oldLink.LinkAddress);
            }
            oldLinks.First().NotificationHandlerComposition.LinkAdded(newLink.ToLinkData());
            foreach (var involdedLsp in lsps)
            {
                var conn = involdedLsp.Connection.NotificationHandlerProperties;
                foreach (var xtranConnection in involdedLsp.Connections)
                {
                    conn.ConnectionUpdated(xtranConnection.Address);
                }
            }

            // Services are not de-duplicated, so a service reached through several connections
            // gets one ServiceUpdated for each.
            foreach (var service in lsps.SelectMany(lsp => lsp.Connections).SelectMany(c => c.ConnectedServices))
            {
                service.NotificationHandlerProperties.ServiceUpdated(service.Address);
            }
            NotificationHandler<IWCFNetworkConfiguratorCallback>.CommitCallbacks();

            foreach (var xtranConnection in lsps.SelectMany(lsp => lsp.Connections).Distinct())
            {
                nc.ModifyConnection(xtranConnection);
            }
        }

        /// <summary>
        /// Logs each deleted link, the created link, the removed common node, each distinct
        /// connection, each distinct service other than IServiceRaps, and the node whose LSP labels
        /// changed.
        /// </summary>
        private void SendLogEvents()
        {
            foreach (var oldLink in oldLinks)
            {
                LogHelper.AddLogEvent(cookie, LogEventCode.NCGlueLinkRemoveNode_LinkDeleted, oldLink.Address);
            }
            LogHelper.AddLogEvent(cookie, LogEventCode.NCGlueLinkRemoveNode_LinkCreated, wizardDataHandler.NewLinkAddress);
            LogHelper.AddLogEvent(cookie, LogEventCode.NCGlueLinkRemoveNode_NodeRemoved, wizardDataHandler.CommonNodeAddress);
            foreach (var xtranConnection in lsps.SelectMany(lsp => lsp.Connections).Distinct())
            {
                LogHelper.AddLogEvent(cookie, LogEventCode.NCGlueLinkRemoveNode_TunnelImpacted, xtranConnection.Address);
            }
            foreach (var service in lsps.SelectMany(lsp => lsp.Connections).SelectMany(c => c.ConnectedServices).Where(s => !(s is IServiceRaps)).Distinct())
            {
                LogHelper.AddLogEvent(cookie, LogEventCode.NCGlueLinkRemoveNode_ServiceImpacted, service.Address);
            }
            LogHelper.AddLogEvent(cookie, LogEventCode.NCGlueLinkRemoveNode_NodeLabelsChanged, wizardDataHandler.ModifyLspLabelNodeAddress);
        }
    }
}
