/*
 * Builds the scenarios that bring a node's shared Xtran LSPs in line with the measured model. It
 * takes the configured connections that involve the node and marks as changed those whose
 * NeedsFullReloadForModification returns true against their measured counterpart. It then compares
 * the LSPs that the node shares and owns, on the configured side and the measured side. A
 * configured LSP with no match on the measured side is loaded, together with its BFD. A measured
 * LSP with no match on the configured side has its BFD unloaded and is then unloaded itself. The
 * scenarios are returned in the order unload, an empty middle scenario, then load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Scenarios;

namespace BELROBEX.NetworkConfigurator.Connection
{
    [N50DDMIBHelper]
    public class XtranLspDDMibHelper: DDMibFactoryHelper
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nc">the NC.</param>
        public XtranLspDDMibHelper(INetworkConfigurator nc): base(nc)
        {
        }
        /// <summary>
        /// The helpers this one names as prerequisites. A new list is built on each get.
        /// </summary>
        protected override IEnumerable<String> PrerequisiteHelpers
        {
            get { return new List<string>() { "LinkAggregationDDMibHelper", "XtranNodeDDMibHelper" }; }
        }
        /// <summary>
        /// Calculates the Fix-mismatch scenario.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="measuredModel"></param>
        /// <returns></returns>
        public override List<Scenario> FixMismatches(ILoadableElementNC element,
            IMeasuredModel measuredModel, ref MethodResult result)
        {
            var configuredNode = element as INode;
            // For an element that is not an INode, a warning is logged and an empty list is
            // returned, so no scenarios come from this helper.
            if(configuredNode == null)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, "Element {0} should be if type INode", element.Address);
                return new List<Scenario>();
            }
         
            var scenario = new Scenario(configuredNode.Address, true);
            var loadScenario = new Scenario(configuredNode.Address, true);
            var unloadScenario = new Scenario(configuredNode.Address, true);

            // The measured node is used only by the unload calls. The load calls use the
            // configured node.
            var measuredNode = measuredModel.FindNetworkElement<INode>(configuredNode.Address);

            //all xtran connections to/from given node
            List<IConnection> xtranConnsForNode = (from c in NetworkConfigurator.ConnectionList
                                                   where ((IElementNc) c).GetInvolvedNodesToLoad().Contains(configuredNode)
                                                   select c).ToList();

            // The measured counterpart of each connection is found through that connection's Guid.
            // Connections listed here are left out of both comparison sets below, so their LSPs
            // are unloaded and then loaded again.
            List<IConnection> changedConfConns = (from c in xtranConnsForNode
                                                  where c.NeedsFullReloadForModification(configuredNode, measuredModel.FindNetworkElement<IXtranConnection>(((IElementNc) c).Guid))
                                                  select c).ToList();

            List<IConnection> measuredConns = measuredModel.ConnectionList;
            // Except uses this comparer, so the configured and measured objects for the same
            // connection count as equal.
            var comparer = new ElementGuidEqualityComparer<IConnection>();

            List<IConnection> myMeasConns = measuredConns.Except(changedConfConns, comparer).ToList();
            // Example: configured connections A and B involve the node, and B needs a full reload.
            // Then myMeasConns excludes B, the source set is B plus any connection not measured,
            // and each shared LSP of those is loaded unless FindLspFromOtherLsp finds a match in
            // myMeasConns.
            List<ILSP> lspsToLoad = (from clsp in xtranConnsForNode.Except(myMeasConns, comparer).ToList().Lsps().SharedLsps(configuredNode).MyLsps(configuredNode).ToList()
                                     where myMeasConns.FindLspFromOtherLsp(clsp) == null
                                     select clsp).ToList();
           
            // A Load sub-scenario for the node comes before the LSP steps, with the element
            // address as its target.
            loadScenario.AddSubScenario(new SubScenario(configuredNode.Address, SubScenarioAction.Load, element.Address));
            #region shared clsp load
            // LSP loading
            foreach (var clsp in lspsToLoad)
            {
                // The position is 1-based through IndexOf. For example, the second of three LSPs
                // is labelled 2/3.
                loadScenario.AddComment("LOAD: Shared LSP {0}/{1} for {2}",
                      lspsToLoad.IndexOf(clsp) + 1,
                      lspsToLoad.Count,
                      clsp.ConnectionsString);
                // The LSP is loaded before its BFD.
                loadScenario.Combine(clsp.LoadToNode(configuredNode, ref result));
                loadScenario.Combine(clsp.LoadBfdToNode(configuredNode, ref result));
            }
            #endregion
            List<IConnection> myConfConns = xtranConnsForNode.Except(changedConfConns, comparer).ToList();
            List<ILSP> lspsToUnload = (from mlsp in measuredConns.Except(myConfConns, comparer).ToList().Lsps().SharedLsps(configuredNode).MyLsps(configuredNode).ToList()
                                       where myConfConns.FindLspFromOtherLsp(mlsp) == null
                                       select mlsp).ToList();
            // The unload sub-scenario uses the node address for both addresses.
            unloadScenario.AddSubScenario(new SubScenario(configuredNode.Address, SubScenarioAction.Unload, configuredNode.Address));
          
            #region shared lsp unload
            // LSP unloading
            foreach (var mlsp in lspsToUnload)
            {
                unloadScenario.AddComment("UNLOAD: Shared LSP {0}/{1} for {2}",
                   lspsToUnload.IndexOf(mlsp) + 1,
                   lspsToUnload.Count,
                   mlsp.ConnectionsString);
                // Unloading runs in the reverse order of loading: first the BFD, then the LSP,
                // both against the measured node.
                unloadScenario.Combine(mlsp.UnloadBfdFromNode(measuredNode, ref result));
                unloadScenario.Combine(mlsp.UnloadFromNode(measuredNode, ref result));
            }
            #endregion
            // The middle scenario has no sub-scenarios added to it.
            return new List<Scenario>() { unloadScenario, scenario, loadScenario };
        }

    }
}
