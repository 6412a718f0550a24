/*
 * Builds the label choices the wizard offers for each LSP of a new connection. A fresh connection
 * is created from the wizard data, LSPs are built for the selected links, and for each LSP with
 * chosen protection links one protection LSP is added. Each LSP is added to that connection and
 * checked by the loop and ring verifiers, and the LSPs that pass get default MPLS labels. When
 * sharing is enabled, the existing LSPs each new one could share are included as well. All kept
 * LSPs are expanded into per-link forward and reverse label entries, sorted, and stored in
 * AvailableLabels.
 */
namespace BELROBEX.WizardConnection
{
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using Common.Extensions;
    using NetworkConfigurator;
    using NetworkConfigurator.Connection.Xtran;
    using NetworkConfigurator.Interface;
    using NetworkConfigurator.ServiceWizard;
    using NetworkConfigurator.ServiceWizard.DAO;

    /// <summary>
    /// Gets the available labels for the selected links 
    /// </summary>
    internal class GetAvailableLabelsWizardStep : ConnectionWizardStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetAvailableLabelsWizardStep" /> class.
        /// </summary>
        /// <param name="nc">The nc.</param>
        public GetAvailableLabelsWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <inheritdoc />
        /// <summary>
        /// Handles this step.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        public override void HandleThisStep(IConnectionWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Cleared first so entries from an earlier run never remain; when deserialization
            // fails nothing is added at the end and the list stays empty.
            wizardDataHandler.AvailableLabels.Clear();

            bool useShared = wizardDataHandler.UseSharedLsps;
            IXtranConnection wizardConnection;
            // wizardConnection is a newly created connection, not one looked up from the wizard's
            // stored address.
            List<ILSP> newLsps = this.DeserializeNewLspsForConnection(wizardDataHandler, out wizardConnection, ref result);
            List<LinkLabels> absoluteAvailableLabels = new List<LinkLabels>();

            if (result.Success)
            {
                int maxPerSharedLsp = this.NetworkConfigurator.GetDatabaseParameter("MaxNumberOfTunnelsPerSharedLsp");

                // Maps each new LSP to the existing LSPs it could share, capped by
                // maxPerSharedLsp; with sharing off every value is an empty list.
                Dictionary<ILSP, List<ILSP>> basaLsp2sharedLsps = newLsps.ToDictionary(
                    lsp => lsp,
                    lsp => useShared ? LSP.GetOtherSharedLspsFor(lsp, maxPerSharedLsp) : new List<ILSP>());

                // One shared LSP can be a candidate for several new LSPs, so candidates are
                // deduplicated by reference; they are offered without going through the verifiers
                // below.
                List<ILSP> usedLsps = basaLsp2sharedLsps.Values.SelectMany(a => a).Distinct(ReferenceEqualityComparer<ILSP>.Default).ToList();
                foreach (ILSP lsp in newLsps)
                {
                    // The LSP must be on the connection before the verifiers, which are built
                    // around that connection, can check it.
                    wizardConnection.AddLSP(lsp, ref result, false);

                    // Verifier errors go to a separate result so they do not fail the step
                    // outright; they are copied into result only when the LSP has no shared
                    // alternative.
                    MethodResult loopCheck = MethodResult.OK;
                    new LspVerifier(wizardConnection).Verify(new[] { lsp }, lsp.Route, ref loopCheck);
                    new LspRingVerifier(wizardConnection).Verify(new[] { lsp }, lsp.Route, ref loopCheck);
                    if (loopCheck.Success)
                    {
                        // Only an LSP that passed both verifiers gets default labels and is
                        // offered.
                        lsp.AddDefaultMPLSLabels();
                        usedLsps.Add(lsp);
                    }
                    else
                    {
                        // if there is no neighbor lsp to share with possible labels are limited so it is reasonable to filter out such labels
                        if (basaLsp2sharedLsps[lsp].Count == 0)
                        {
                            result.AddErrorCodes(loopCheck);
                        }
                    }
                }

                // add available labels
                foreach (ILSP lsp in usedLsps)
                {
                    LSPInfo lspInfo = LSPInfo.FromLsp(lsp);
                    lspInfo.IsShareableLsp = useShared;
                    // Both maps are indexed by every link in lsp.Links, so each link of the LSP
                    // needs an entry in both.
                    Dictionary<IWanLink, int> fwLabels = lsp.ForwardLabels;
                    Dictionary<IWanLink, int> bwLabels = lsp.ReverseLabels;

                    List<LinkLabels> lspLinkLabels = new List<LinkLabels>();
                    foreach (IWanLink wanLink in lsp.Links)
                    {
                        // One entry per link; for example, an LSP over links A and B yields two
                        // entries that share the same lspInfo.
                        lspLinkLabels.Add(new LinkLabels(new LSPLinkInfo(lspInfo, wanLink.Address as LinkAddress), fwLabels[wanLink], bwLabels[wanLink]));
                    }

                    absoluteAvailableLabels.AddRange(lspLinkLabels);
                }
            }

            // Sorting by LspId, then ForwardLabel, puts, for example, ids 3, 1, 3 in the order 1,
            // 3, 3, with the two id-3 entries ordered by label.
            // ApplyDefaultAvailableLabelsWizardStep later groups this list per LSP and takes the
            // lowest LspId, treating -1 as last.
            wizardDataHandler.AvailableLabels.AddRange(
                absoluteAvailableLabels.OrderBy(l => l.LspLinkInfo.LSP.LspId).ThenBy(l => l.ForwardLabel));
        }

        /// <summary>
        /// Deserializes the new LSPs for connection without setting their properties from datahandler.
        /// </summary>
        /// <param name="wizardDataHandler">IConnectionWizardDataHandler.</param>
        /// <param name="xtranConnection">created xtran connection.</param>
        /// <param name="result">The result.</param>
        /// <returns>
        /// List of ILSP of new LSPs
        /// </returns>
        private List<ILSP> DeserializeNewLspsForConnection(IConnectionWizardDataHandler wizardDataHandler, out IXtranConnection xtranConnection, ref MethodResult result)
        {
            NCDefinitions.TopologyTypes topologyType = (NCDefinitions.TopologyTypes)wizardDataHandler.SelectedTopology;
            // This always creates a new connection, unlike CheckNameWizardStep, which first tries
            // to reuse the stored one.
            xtranConnection = XtranConnection.CreateConnection(this.NetworkConfigurator, wizardDataHandler.ConnectionName, topologyType, ref result);
            var ringXtranConnection = xtranConnection as IRingXtranConnection;
            // Only ring connections are given the master ring named in the wizard data.
            if (ringXtranConnection != null)
            {
                IRingXtranConnection masterRing = this.NetworkConfigurator.FindElement<IRingXtranConnection>(wizardDataHandler.MasterRing);
                ringXtranConnection.SetMasterRing(masterRing, ref result);
            }

            // -1 means no BFD interval was requested, and the connection keeps its default.
            if (wizardDataHandler.BfdSessionInterval != -1)
            {
                xtranConnection.SetRequestedBfdSessionInterval(wizardDataHandler.BfdSessionInterval, wizardDataHandler.HQosApplicationPriority, ref result);
            }

            List<INode> servicesNodes = this.FindElements<INode>(wizardDataHandler.SelectedNodes, ref result);
            List<IWanLink> servicesWanLinks = this.FindElements<IWanLink>(wizardDataHandler.SelectedLinks, ref result);
            // Primary LSPs are created with an empty label list, so no manually chosen labels
            // apply to them; only the protection LSPs below receive LabelInformation.
            List<ILSP> newLsps = xtranConnection.CreatePseudiWiresForSelectedLinks(servicesWanLinks, servicesNodes, false, wizardDataHandler.HQosApplicationPriority, new List<LinkLabels>(), ref result);
            foreach (ILSP lsp in newLsps)
            {
                LSPInfo lspInfo = LSPInfo.FromLsp(lsp);
                // The protection mode is looked up with an LSPInfo built from the new LSP, so it
                // applies only when that matches a key the wizard stored.
                if (wizardDataHandler.SelectedProtectionModes.ContainsKey(lspInfo))
                {
                    lsp.ProtectionType = wizardDataHandler.SelectedProtectionModes[lspInfo];
                }
            }

            // While the wizard is on the SelectPath step, no protection LSPs are built.
            if (wizardDataHandler.SelectedProtectionLinks.Count > 0
                && wizardDataHandler.ConnectionWizardStepSelection != ConnectionWizardDataHandler.ConnectionWizardStep.SelectPath)
            {
                // The loop works on a snapshot because newLsps grows inside it; enumerating the
                // list itself while adding would throw InvalidOperationException.
                foreach (ILSP lsp in newLsps.ToList())
                {
                    LSPInfo lspInfo = LSPInfo.FromLsp(lsp);
                    // The protection path is limited to the same two endpoints as its primary LSP.
                    List<INode> servicesNodesFromLsp = new List<INode> { lsp.SourceNode, lsp.DestinationNode };
                    if (wizardDataHandler.SelectedProtectionLinks.ContainsKey(lspInfo))
                    {
                        List<IWanLink> servicesWanLinksNth1 = this.FindElements<IWanLink>(wizardDataHandler.SelectedProtectionLinks[lspInfo], ref result);

                        List<ILSP> lspsNth1 = xtranConnection.CreatePseudiWiresForSelectedLinks(servicesWanLinksNth1, servicesNodesFromLsp, false, wizardDataHandler.HQosApplicationPriority, wizardDataHandler.LabelInformation, ref result);
                        // A result is used only if exactly one LSP came back; zero or several are
                        // dropped without an error.
                        if (lspsNth1.Count == 1)
                        {
                            // The protection LSP shares the primary's TunnelID, and instance id 2
                            // separates it from the primary within that tunnel.
                            lspsNth1[0].TunnelID = lsp.TunnelID;
                            lspsNth1[0].TunnelInstanceId = 2;
                            lspsNth1[0].IsProtectionLsp = true;
                            newLsps.Add(lspsNth1[0]);
                        }
                    }
                }
            }

            // Protection LSPs come after all primaries in the returned list.
            return newLsps;
        }
    }
}
