/*
 * Builds fix-mismatch scenarios by comparing the configured network with the measured model. An
 * element that is not a node gets a single load scenario that sets LLDP L2CP rules on its ports. A
 * node gets its local node ids compared, where measured ids come from LSPs in measured Xtran
 * connections and configured ids from LSPs involving this node. It then gets a load scenario with
 * node-id fixes, ERPS context, and L2CP rules for BFD/ELPS, LLDP and BPDU guard, plus an unload
 * scenario that removes the ERPS context. Port-set comparisons decide whether L2CP rules are
 * rewritten, and each enable flag is true only when the measured side has at least one matching
 * port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Data.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Scenarios;

namespace BELROBEX.NetworkConfigurator.Connection
{
    [N50DDMIBHelper]
    public class XtranNodeDDMibHelper: DDMibFactoryHelper
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nc">the NC.</param>
        public XtranNodeDDMibHelper(INetworkConfigurator nc): base(nc)
        {
        }
        /// <summary>
        /// Only LinkAggregationDDMibHelper is named as a prerequisite. A new list is built on each
        /// get.
        /// </summary>
        protected override IEnumerable<String> PrerequisiteHelpers
        {
            get { return new List<string>() { "LinkAggregationDDMibHelper" }; }
        }
        /// <summary>
        /// Calculates the Fix-mismatch scenario.
        /// </summary>
        /// <param name="element"> the element to fix mismatches for</param>
        /// <param name="measuredModel"> the measured model</param>
        /// <param name="result"> the method result</param>
        /// <returns></returns>
        /// 
        public override List<Scenario> FixMismatches(ILoadableElementNC element,
            IMeasuredModel measuredModel, ref MethodResult result)
        {
            INode conNode = element as INode;
            if (conNode == null)
            {
                // The measured counterpart is looked up at the same address. When it is null,
                // CreateL2CpScenarioForLldpOnL2 treats the measured port list as empty.
                ILoadableElementNC measuredParent = measuredModel.FindNetworkElement<ILoadableElementNC>(element.Address);
                Scenario sc = new Scenario(element.Address, true);
                sc.AddSubScenario(
                    new SubScenario(element.Address, SubScenarioAction.Load, element.Address));
                sc.Combine(CreateL2CpScenarioForLldpOnL2(element, measuredParent));
                return new List<Scenario>() { sc };
            }
            else
            {
                var scenario = new Scenario(conNode.Address, true);
                var loadScenario = new Scenario(conNode.Address, true);
                var unloadScenario = new Scenario(conNode.Address, true);

                var measuredNode = measuredModel.FindNetworkElement<INode>(conNode.Address);

                var configuredLocalNodeIds = new List<int>();
                var measuredLocalNodeIds = new List<int>();

                // Measured ids are gathered from every LSP of every measured Xtran connection,
                // with no filter by node.
                foreach (var con in measuredModel.GetElements<IXtranConnection>())
                {
                    foreach (var clsp in con.LSPs)
                    {
                        foreach (var nodeid in clsp.UsedNodeIds)
                        {
                            // AddIfNotInList keeps each id in the list at most once.
                            measuredLocalNodeIds.AddIfNotInList(nodeid);
                        }
                    }
                }

                foreach (var con in this.NetworkConfigurator.ConnectionList)
                {
                    var xtranCon = con as IXtranConnection;
                    // On the configured side, both the connection and the individual LSP must
                    // involve this node for its ids to count.
                    if (xtranCon != null
                        && ((IElementNc)xtranCon).GetInvolvedNodesToLoad().Contains(conNode))
                    {
                        foreach (var lsp in xtranCon.LSPs)
                        {
                            if (lsp.GetInvolvedNodesToLoad().Contains(conNode))
                            {
                                foreach (var nodeid in lsp.UsedNodeIds)
                                {
                                    configuredLocalNodeIds.AddIfNotInList(nodeid);
                                }
                            }
                        }
                    }
                }

                loadScenario.AddSubScenario(new SubScenario(conNode.Address,
                            SubScenarioAction.Load, conNode.Address));

                // Node-id fixes come first, then ERPS context, then L2CP rules for BFD/ELPS, LLDP
                // and BPDU guard, in that order.
                loadScenario.Combine(
                   FixNodeIdMismatches(conNode, configuredLocalNodeIds, measuredLocalNodeIds));

                loadScenario.Combine(RapsServiceTypeHelper().CreateErpsContext(conNode, measuredModel));

                loadScenario.Combine(CreatL2CpScenarioForBfdAndElps(conNode, measuredNode));
                
                loadScenario.Combine(CreateL2CpScenarioForLldp(conNode, measuredNode));
                
                // The caller's result is handed to this step, and its Success decides whether BPDU
                // guard rules are compared at all.
                loadScenario.Combine(CreateL2CpScenarioForBpduGuard(conNode,measuredNode,result));

                unloadScenario.AddSubScenario(new SubScenario(conNode.Address,
                    SubScenarioAction.Unload, conNode.Address));

                // The unload side only removes the ERPS context.
                unloadScenario.Combine(RapsServiceTypeHelper().RemoveErpsContext(conNode, measuredModel));
                return new List<Scenario>() { unloadScenario, scenario, loadScenario };
            }
        }

        private ServiceTypeRaps RapsServiceTypeHelper()
        {
            // The handler is looked up by the name of ServiceRaps. The as cast gives null if the
            // returned handler is not a ServiceTypeRaps.
            return NetworkConfigurator.ServiceFactory.GetConfiguredServiceTypeHandler(typeof(ServiceRaps).Name, NetworkConfigurator) as ServiceTypeRaps;
        }

        private Scenario FixNodeIdMismatches(INode node, List<int> localNodeIdsConfigured, List<int> localNodeIdsMeasured)
        {
            var scenario = new Scenario(node.Address, true);
            var result = new MethodResult();
            // If the node has no CSM, the returned scenario is empty.
            if (node.CSM != null)
            {
                var toAdd = new List<int>();

                // Example: configured ids {3, 5}, measured ids {5, 8}, and node.NodeId is 3. This
                // gives SetNodeId(3), then AddLocalNode(3), then RemoveLocalNode(8).
                foreach (var localNodeIdConfigured in localNodeIdsConfigured)
                {
                    if (!localNodeIdsMeasured.Contains(localNodeIdConfigured))  //if missing
                    {
                        // SetNodeId is combined during the first loop, so it always comes before
                        // every AddLocalNode step.
                        if (node.NodeId == localNodeIdConfigured)
                        {
                            scenario.Combine(node.CSM.SetNodeId((uint)node.NodeId));
                        }

                        toAdd.Add(localNodeIdConfigured);
                    }
                }

                foreach (var missingId in toAdd)
                {
                    scenario.Combine(node.CSM.AddLocalNode((uint)missingId));
                }

                foreach (var localNodeIdMeasured in localNodeIdsMeasured)
                {
                    if (!localNodeIdsConfigured.Contains(localNodeIdMeasured))  //if not supposed to be there
                    {
                        scenario.Combine(node.CSM.RemoveLocalNode((uint)localNodeIdMeasured));
                    }
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownNodeType, node.Address));
            }

            return scenario;
        }

        private Scenario CreateL2CpScenarioForBpduGuard(INode node, INode measuredNode, MethodResult result)
        {
            var scenario = new Scenario(node.Address, true);
            if (node.CSM != null)
            {
                // Each tuple holds a port plus two flags. Ports whose second flag is true form one
                // list, and ports whose third flag is true form the other.
                var bpduGuardPropertyIndication = node.CSM.GetBpduGuardPropertyValues(measuredNode, result);
                if (result.Success)   // Don't do anything in case we do not have a successful response
                {
                    var currentPortList = bpduGuardPropertyIndication.Where(x => x.Item2).Select(x => x.Item1).ToList();

                    var measPortList = bpduGuardPropertyIndication.Where(x => x.Item3).Select(x => x.Item1).ToList(); //supposed to be in measured

                    // Rules are rewritten only when the two port sets differ. isEnabled is true
                    // when at least one port has its third flag set.
                    if (!currentPortList.IsEqualSet(measPortList))
                    {
                        var isEnabled = measPortList.Count > 0;   // If supposed to be there, this flag shall also be set

                        scenario.Combine(node.CSM.ConfigureBpduGuardL2CpRules(currentPortList, isEnabled));
                    }
                }
            }

            return scenario;
        }

        private Scenario CreateL2CpScenarioForLldp(INode node, INode measuredNode)
        {
            var scenario = new Scenario(node.Address, true);
            if (node.CSM != null)
            {
                // The configured WAN list leaves out switch, virtual and loopback ports.
                var wanPorts = node.PortList.Where(p => !p.IsSwitchPort && !p.IsVirtualPort && !p.IsLoopbackPort).ToList();

                // When there is no measured node, every configured port counts as a change, as
                // long as there is at least one, and isEnabled is false.
                var measWanPorts = measuredNode == null ? new List<INCPort>() : measuredNode.PortList.Where(p => !p.IsSwitchPort && !p.IsVirtualPort).ToList();

                if (WanPortsChanged(wanPorts, measWanPorts))
                {
                    bool isEnabled = measWanPorts.Count > 0;   // If supposed to be there, this flag shall also be set

                    scenario.Combine(node.CSM.ConfigureDefaultL2CpRulesForAllPorts(wanPorts, isEnabled));
                }
            }

            return scenario;
        }

        private Scenario CreateL2CpScenarioForLldpOnL2(ILoadableElementNC card, ILoadableElementNC measuredCard)
        {
            var scenario = new Scenario(card.Address, true);
            var wanPorts = card.PortList.Where(p => !p.IsVirtualPort && !p.IsLoopbackPort).ToList();
            var measWanPorts = measuredCard == null
                                   ? new List<INCPort>()
                                   : measuredCard.PortList.Where(p => !p.IsVirtualPort && !p.IsLoopbackPort).ToList();
            // Only the counts are compared here. Four configured ports against four different
            // measured ports gives no change.
            if (wanPorts.Count != measWanPorts.Count)
            {
                bool isEnabled = measWanPorts.Count > 0;
                // If the card is not an IL2Card, the conditional call yields null, and that null
                // is passed to Combine.
                scenario.Combine((card as IL2Card)?.ConfigureDefaultL2CpRulesForLldp(wanPorts, isEnabled));
            }

            return scenario;
        }

        private Scenario CreatL2CpScenarioForBfdAndElps(INode node, INode measuredNode)
        {
            var scenario = new Scenario(node.Address, true);
            if (node.CSM != null)
            {
                // For BFD and ELPS, the ports are selected by IsWanPort on both sides.
                var wanPorts = node.PortList.Where(p => p.IsWanPort).ToList();
                var measWanPorts = measuredNode == null ? new List<INCPort>() : measuredNode.PortList.Where(p => p.IsWanPort).ToList();

                if (WanPortsChanged(wanPorts, measWanPorts))
                {
                    bool isEnabled = measWanPorts.Count > 0;   // If supposed to be there, this flag shall also be set

                    scenario.Combine(node.CSM.ConfigureDefaultL2CpRules(wanPorts, isEnabled));
                }
            }

            return scenario;
        }

        /// <summary>
        /// Returns true if the counts differ, or if any configured port's address is missing from
        /// the measured list.
        /// </summary>
        private bool WanPortsChanged(List<INCPort> wanPorts, List<INCPort> measWanPorts)
        {
            var retVal = false;

            if (wanPorts.Count != measWanPorts.Count)
            {
                retVal = true;
            }
            else
            {
                foreach (var wanPort in wanPorts)
                {
                    // Example: configured A, B against measured A, C finds no B and returns true.
                    // Configured A, A against measured A, B returns false, because only presence
                    // is checked.
                    var found = measWanPorts.Count(p => p.Address.Equals(wanPort.Address));

                    if (found == 0)
                    {
                        retVal = true;
                        break;
                    }
                }
            }

            return retVal;
        }

    }
}
