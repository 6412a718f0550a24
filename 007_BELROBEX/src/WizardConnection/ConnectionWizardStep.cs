/*
 * Builds an Xtran connection from the connection wizard's data, and backs out a connection this
 * step touched. A step first calls AssignDefaultLabelsIfNeeded to fix the BFD interval and fill in
 * labels. It then calls DeserializeDataHandler, which finds the named connection or creates one,
 * builds its pseudo-wire LSPs from the selected nodes and links, adds protection LSPs and applies
 * protection, HQoS and ring settings. Only a fully successful run stores the connection in
 * CreatedXtranConnection, which SerializeToDatahandler then copies back into the wizard data.
 * PerformCleanup reloads that connection from the database when it is dirty and the step did not
 * list it as changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.WizardConnection
{
    internal abstract class ConnectionWizardStep :
        WizardStepHandler<IConnectionWizardDataHandler, IConnection>
    {
        public ConnectionWizardStep(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// Set only at the end of a successful DeserializeDataHandler; SerializeToDatahandler reads
        /// it and PerformCleanup uses it to know what to reload.
        /// </summary>
        protected IXtranConnection CreatedXtranConnection { get; set; }

        public override bool ShouldSendNotifications
        {
            get { return false; }
        }

        public override void PerformCleanup(IConnectionWizardDataHandler wizardDataHandler,
            IConfigDbAccess database, bool cleanupAfterFailure = false)
        {
            base.PerformCleanup(wizardDataHandler, database, cleanupAfterFailure);

            // The connection is reloaded only if this step built it, the step's changed elements
            // do not already hold it, and the wizard names an existing connection.
            if (CreatedXtranConnection != null && 
                !ChangedElementsThisStep.Contains(CreatedXtranConnection) &&
                wizardDataHandler.XTRANConnection != null)
            {
                if (CreatedXtranConnection.Dirty)
                {
                    // Deserialize reports through result by reference, and that result is not
                    // passed back to the caller.
                    var result = MethodResult.OK;
                    CreatedXtranConnection.Deserialize(database, ref result);
                    // Every dirty protocol of the configurator is reloaded, not only protocols of
                    // this connection.
                    foreach (var protocol in NetworkConfigurator.ProtocolList)
                    {
                        if (protocol.Dirty)
                        {
                            protocol.Deserialize(database, ref result);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raises a BFD interval that is too small for the chosen HQoS priority. When no labels are
        /// chosen yet, it fetches the available labels and then applies the defaults, so
        /// DeserializeDataHandler has labels to build LSPs with. For example, a requested interval
        /// of 3 with a minimum of 10 becomes 10.
        /// </summary>
        protected void AssignDefaultLabelsIfNeeded(IConnectionWizardDataHandler wizardDataHandler,
            Cookie cookie, ref MethodResult result)
        {
            int minBfdSessionInterval = XtranConnection.GetMinBfdForHQosPrio(
                wizardDataHandler.HQosApplicationPriority);
            // A value of -1 means no interval was requested, so it is left as it is.
            if (wizardDataHandler.BfdSessionInterval != -1 &&
                wizardDataHandler.BfdSessionInterval < minBfdSessionInterval)
            {
                // if the wizard gives us invalid BFD value, we'll fix it
                wizardDataHandler.BfdSessionInterval = Math.Max(wizardDataHandler.BfdSessionInterval,
                    minBfdSessionInterval);
            }

            if (wizardDataHandler.LabelInformation.Count == 0)
            {
                // Fetching must come before applying the defaults. Both calls share result, and
                // nothing between them checks it, so the second call runs even if the first
                // failed.
                new GetAvailableLabelsWizardStep(NetworkConfigurator).
                    HandleThisStep(wizardDataHandler, cookie, ref result);
                new ApplyDefaultAvailableLabelsWizardStep(NetworkConfigurator).
                    HandleThisStep(wizardDataHandler, cookie, ref result);
            }
        }

        /// <summary>
        /// With commitChanges false, the LSPs are only built and checked. With true, protection
        /// LSPs are added to the list, the list is verified, and it is stored with SetLSPList.
        /// Errors go into result, and every later stage checks result or the commit flag.
        /// </summary>
        protected void DeserializeDataHandler(IConnectionWizardDataHandler wizardDataHandler,
            bool commitChanges, ref MethodResult result)
        {
            var topologyType = (NCDefinitions.TopologyTypes) wizardDataHandler.SelectedTopology;

            // find xtran connection or create new one
            IXtranConnection xtranConnection = null;
            if (wizardDataHandler.XTRANConnection != null)
            {
                // An address that no longer resolves falls through to creating a new connection.
                xtranConnection = FindElement<IXtranConnection>(wizardDataHandler.XTRANConnection);
            }

            if (xtranConnection == null)
            {
                xtranConnection = XtranConnection.CreateConnection(NetworkConfigurator,
                    wizardDataHandler.ConnectionName, topologyType, ref result);
                // A newly created connection always gets its LSP list stored, even when the caller
                // passed false.
                commitChanges = true;
            }

            // check for LAN connection with same name
            if (result.Success && xtranConnection != null)
            {
                // Another connection that already uses this name under the tunnel LAN address is a
                // clash. Finding the same connection again, as when the name is unchanged, is not
                // an error.
                var anotherAddress = Address.CreateExternalLanAddress(
                    AddressSubtypes.TUNNEL, wizardDataHandler.ConnectionName);
                var anotherConnection = FindElement<IXtranConnection>(anotherAddress);

                if (anotherConnection != null && anotherConnection != xtranConnection)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionAlreadyExists, anotherAddress));
                }
            }

            if (result.Success && xtranConnection != null)
            {
                if (result.Success)
                {
                    if ((topologyType == NCDefinitions.TopologyTypes.SubRing ||
                        topologyType == NCDefinitions.TopologyTypes.SubRing) &&
                        xtranConnection is IRingXtranConnection)
                    {
                        // Sub-rings need their master ring before anything else is set; an
                        // existing tunnel that is no ring has no ring settings.
                        SetMasterRing(wizardDataHandler, xtranConnection as RingXtranConnection, ref result);
                        (xtranConnection as IRingXtranConnection).RingPriority = wizardDataHandler.RingPriority;
                    }
                }

                // This is reached only when no other connection holds the name.
                xtranConnection.ConnectionName = wizardDataHandler.ConnectionName;

                xtranConnection.UseSharedLsps = wizardDataHandler.UseSharedLsps;
                // Unless both nodes and links are selected, nothing is built and
                // connectionNotAvailable is reported.
                if (wizardDataHandler.SelectedNodes.Count > 0 &&
                    wizardDataHandler.SelectedLinks.Count > 0)
                {
                    var nodes = FindElements<INode>(wizardDataHandler.SelectedNodes, ref result);
                    var links = FindElements<IWanLink>(wizardDataHandler.SelectedLinks, ref result);

                    // With -1 the connection's requested BFD interval is left untouched.
                    if (wizardDataHandler.BfdSessionInterval != -1)
                    {
                        xtranConnection.SetRequestedBfdSessionInterval(wizardDataHandler.BfdSessionInterval,
                            wizardDataHandler.HQosApplicationPriority, ref result);
                    }

                    // If either lookup gives no elements, or result has already failed, the else
                    // branch reports connectionNotAvailable.
                    if (links.Count > 0 && nodes.Count > 0 && result.Success)
                    {
                        // When modifying, the working LSPs keep the connection's current HQoS
                        // priority and connection verification is skipped. New connections take
                        // the wizard's priority.
                        var applicationPriority = wizardDataHandler.IsModifying ?
                            xtranConnection.HQosApplicationPriority :
                            wizardDataHandler.HQosApplicationPriority;

                        var lspList = xtranConnection.CreatePseudiWiresForSelectedLinks(links, nodes,
                            verifyConnection: !wizardDataHandler.IsModifying,
                            hqosPrio: applicationPriority,
                            labels: wizardDataHandler.LabelInformation, result: ref result);

                        // Protection modes are keyed by the LSPInfo of each LSP. LSPs with no
                        // matching key keep their current protection type.
                        foreach (var lsp in lspList)
                        {
                            var key = LSPInfo.FromLsp(lsp);
                            if (wizardDataHandler.SelectedProtectionModes.ContainsKey(key))
                            {
                                lsp.ProtectionType = wizardDataHandler.SelectedProtectionModes[key];
                            }
                        }

                        // Protection paths are built only when protection links were chosen, and
                        // never in the SelectIpLans step.
                        if (wizardDataHandler.SelectedProtectionLinks.Count > 0 &&
                            wizardDataHandler.ConnectionWizardStepSelection !=
                            ConnectionWizardDataHandler.ConnectionWizardStep.SelectIpLans)
                        {
                            var newLsps = new List<ILSP>();
                            foreach (var lsp in lspList)
                            {
                                var lspInfo = LSPInfo.FromLsp(lsp);
                                // The protection path has to join the same two end nodes as its
                                // working LSP.
                                var lspNodes = new List<INode> { lsp.SourceNode, lsp.DestinationNode };
                                if (wizardDataHandler.SelectedProtectionLinks.ContainsKey(lspInfo))
                                {
                                    var lspLinks =
                                        FindElements<IWanLink>(
                                            wizardDataHandler.SelectedProtectionLinks[lspInfo], ref result);
                                    var protectionLsps = xtranConnection.CreatePseudiWiresForSelectedLinks(
                                        lspLinks, lspNodes, verifyConnection: false,
                                        hqosPrio: wizardDataHandler.HQosApplicationPriority,
                                        labels: wizardDataHandler.LabelInformation, result: ref result);
                                    // The chosen protection links must yield exactly one LSP. Any
                                    // other count is reported as
                                    // illegalLSPNonAdjacentLinksInserted.
                                    if (protectionLsps.Count == 1)
                                    {
                                        // The protection LSP joins its working LSP's tunnel as
                                        // instance 2 and is marked as a protection LSP.
                                        protectionLsps[0].TunnelID = lsp.TunnelID;
                                        protectionLsps[0].TunnelInstanceId = 2;
                                        protectionLsps[0].IsProtectionLsp = true;
                                        newLsps.Add(protectionLsps[0]);
                                    }
                                    else
                                    {
                                        result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLSPNonAdjacentLinksInserted));
                                    }
                                }
                            }
                            // Protection LSPs are built in both modes, but they are added to the
                            // list and verified only when committing.
                            if (commitChanges)
                            {
                                lspList.AddRange(newLsps);
                                xtranConnection.VerifyCorrectConnection(lspList, nodes, ref result);
                            }
                        }
                        else if (lspList.Any(x => x.ProtectionType != NCDefinitions.PathProtectionType.None) &&
                            wizardDataHandler.ConnectionWizardStepSelection ==
                            ConnectionWizardDataHandler.ConnectionWizardStep.VerifyConnection)
                        {
                            // In the VerifyConnection step, a protection type set without any
                            // protection links is refused.
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalLSPNonAdjacentLinksInserted));
                        }

                        // The WTR time and the revertive flag are applied only while result is
                        // still successful.
                        if (result.Success)
                        {
                            xtranConnection.SetProtectionWtrTime(wizardDataHandler.WtrTime, ref result);
                        }

                        if (result.Success)
                        {
                            xtranConnection.IsProtectionRevertive = wizardDataHandler.IsProtectionRevertive;
                        }

                        if (commitChanges)
                        {
                            // The wizard's forward and reverse labels are stored with the list.
                            // For new connections the labels are then checked for duplicates at
                            // each node and against each LSP's current labels.
                            xtranConnection.SetLSPList(lspList, nodes,
                                wizardDataHandler.ForwardLabels, wizardDataHandler.ReverseLabels, ref result);
                            if (!wizardDataHandler.IsModifying)
                            {
                                CheckForDuplicates(wizardDataHandler, ref result);
                                CheckMplsLabels(xtranConnection, ref result);
                            }
                        }

                        if (result.Success)
                        {
                            xtranConnection.CheckHQosConfiguration(wizardDataHandler.UseHQos,
                                wizardDataHandler.HQosApplicationPriority, ref result);
                        }

                        if (result.Success)
                        {
                            if ((topologyType == NCDefinitions.TopologyTypes.SubRing ||
                                topologyType == NCDefinitions.TopologyTypes.SubRing) &&
                                xtranConnection is IRingXtranConnection)
                            {
                                DeserializeRingConnection(wizardDataHandler, xtranConnection, ref result);
                            }
                        }

                        if (result.Success)
                        {
                            // Recording the connection here is what allows SerializeToDatahandler
                            // and PerformCleanup to act on it.
                            CreatedXtranConnection = xtranConnection;
                            return;
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionNotAvailable));
                        return;
                    }
                }
                else
                {
                    // This is reached when no nodes or no links were selected.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionNotAvailable));
                }
            }
        }

        /// <summary>
        /// Each LSP checks its own current labels and adds any problem to result.
        /// </summary>
        private void CheckMplsLabels(IXtranConnection xtranConnection, ref MethodResult result)
        {
            foreach (var lsp in xtranConnection.LSPs)
            {
                lsp.CheckCurrentLabels(ref result);
            }
        }

        /// <summary>
        /// Keys every forward and reverse label under both end nodes of its link, merges the four
        /// maps, and marks each duplicate value found for a node as unavailable in result.
        /// </summary>
        private static void CheckForDuplicates(IConnectionWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            var startNodeForward = wizardDataHandler.ForwardLabels
                .ToListDictionary(x => x.Key.Link.FirstEndPoint.NodeAddress, x => x.Value);
            var endNodeForward = wizardDataHandler.ForwardLabels
                .ToListDictionary(x => x.Key.Link.SecondEndPoint.NodeAddress, x => x.Value);
            var startNodeReverse = wizardDataHandler.ReverseLabels
                .ToListDictionary(x => x.Key.Link.FirstEndPoint.NodeAddress, x => x.Value);
            var endNodeReverse = wizardDataHandler.ReverseLabels
                .ToListDictionary(x => x.Key.Link.SecondEndPoint.NodeAddress, x => x.Value);
            var labels =
                startNodeForward.Merge(endNodeForward).Merge(startNodeReverse).Merge(endNodeReverse);
            foreach (var label in labels)
            {
                var duplicates = label.Value.GetDuplicates();
                foreach (var duplicate in duplicates)
                {
                    NCDefinitions.AddLabelUnavailable(result, duplicate);
                }
            }
        }

        /// <summary>
        /// The protected node and neighbour node are set only when both are given. The master ring
        /// and the sub-ring level are then updated in either case.
        /// </summary>
        private void DeserializeRingConnection(IConnectionWizardDataHandler wizardDataHandler,
            IXtranConnection xtranConnection, ref MethodResult result)
        {
            var ringConn = xtranConnection as IRingXtranConnection;
            if (ringConn != null && 
                wizardDataHandler.ProtectNode != null && 
                wizardDataHandler.NeighborNode != null)
            {
                var protectedNode = FindElement<INode>(wizardDataHandler.ProtectNode);
                var neighborNode = FindElement<INode>(wizardDataHandler.NeighborNode);
                ringConn.SetProtectAndNeighborNode(protectedNode, neighborNode, ref result);
                
            }

            // The master ring is set here after the LSPs exist, as well as earlier in
            // DeserializeDataHandler.
            SetMasterRing(wizardDataHandler, ringConn, ref result);

            UpdateSubRingLevel(ringConn);
        }

        private void UpdateSubRingLevel(IRingXtranConnection ringConnection)
        {
            ringConnection.UpdateSubRingLevel();
        }

        /// <summary>
        /// Without a master ring in the wizard data, the ring connection is left as it is.
        /// </summary>
        private void SetMasterRing(IConnectionWizardDataHandler wizardDataHandler,
            IRingXtranConnection ringConnection, ref MethodResult result)
        {
            if (wizardDataHandler.MasterRing != null)
            {
                var masterRing = NetworkConfigurator.FindElement<IRingXtranConnection>(
                    wizardDataHandler.MasterRing);
                ringConnection.SetMasterRing(masterRing, ref result);
            }
        }

        /// <summary>
        /// Uses CreatedXtranConnection, so call it only after a successful DeserializeDataHandler.
        /// </summary>
        protected void SerializeToDatahandler(IConnectionWizardDataHandler wizardDataHandler)
        {
            CreatedXtranConnection.RetrieveConnection(wizardDataHandler.WizardData);
        }
    }
}
