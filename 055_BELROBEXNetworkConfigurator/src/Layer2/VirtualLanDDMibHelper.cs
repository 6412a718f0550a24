/*
 * Reconciles the virtual LANs measured on a node with the configured ones, and emits scenario
 * steps that create, delete or adjust VLANs and their port memberships. FixMismatches pairs VLANs
 * by Guid and resolves each to the VLan used on the node; measured VLANs resolve against the
 * measured node. Unmatched measured VLANs go to RemoveMeasuredVirtualLan, pairs go to
 * CompareVirtualLan, and leftover configured VLANs go to AddConfiguredVirtualLan. These route
 * every device change through the static helpers, which cast the node to IVLanEnabledNode and
 * combine what it returns. Removal unloads ports before deleting the VLAN; addition creates the
 * VLAN before loading ports and then runs the post-load and post-modify actions.
 */
using BELROBEX.Common;
#pragma warning disable 0467
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Interface;

using BELROBEX.NetworkConfigurator.Service;
#pragma warning restore 0467
using BELROBEX.Scenarios;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.Layer2
{
    [N50DDMIBHelper]
    public class VirtualLanDDMibHelper : DDMib.DDMibFactoryHelper
    {
        public VirtualLanDDMibHelper(Interface.INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Fixes the mismatches for measured data in MeasuredModel.MeasuredModel
        /// </summary>
        /// <param name="element">The element</param>
        /// <param name="measuredModel">The measured model</param>
        /// <param name="result">The result</param>
        /// <returns>The scenarios created by this factory.</returns>
        public override List<Scenario> FixMismatches(Interface.ILoadableElementNC element, IMeasuredModel measuredModel, ref MethodResult result)
        {
            var node = element as INode;
            if (node == null)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, "Element {0} should be if type INode", element.Address);
                return new List<Scenario>();
            }
            // measuredNode is the measured model's copy of this node. Measured VLANs resolve their
            // VLan against it, while configured ones use node.
            INode measuredNode = measuredModel.FindNetworkElement<INode>(node.Address);

            Scenario compareScenario = new Scenario(node.Address, true);
            Scenario addScenario = new Scenario(node.Address, true);
            Scenario removeScenario = new Scenario(node.Address, true);

            var configuredIVirtualLans = GetAllElements<IVirtualLan>(node, AddressType.ServiceAddress);
            var measuredIVirtualLan = measuredModel.GetElements<IVirtualLan>();
            foreach (IVirtualLan measuredVLan in measuredIVirtualLan)
            {
                // VLANs with Xtran connections are left alone. Their configured match is dropped
                // from the add list, and nothing is removed or compared.
                if (measuredVLan.HasXtranConnections)
                {
                    configuredIVirtualLans.Remove(FindElement<IVirtualLan>(measuredVLan.Guid));
                    continue;
                }

                VLan measVlan = measuredVLan.GetUsedVLanForNode(measuredNode);
                // A measured VLAN not used on the measured node is skipped. A configured VLAN with
                // the same Guid therefore stays in the add list and is loaded later.
                if (measVlan == null)
                    continue;
                var vid = measVlan.VID;
                int ifTableIndex = measVlan.IFTableIndex;

                // comparing the Virtual LAN usage with the measured model
                var confVlan = FindElement<IVirtualLan>(measuredVLan.Guid);

                // Required to locate configured VLAN with same index element on Node 
                VLan configVlan = null;
                if (confVlan != null)
                {
                    configVlan = confVlan.GetUsedVLanForNode(node);
                }

                // A measured VLAN counts as removed both when no configured VLAN has its Guid and
                // when the configured one is not used on this node.
                if (configVlan == null)
                {
                    removeScenario.Combine(RemoveMeasuredVirtualLan(node, measuredVLan, vid, ifTableIndex));
                }
                else
                {
                    // The measured VID and ifTable index are passed on, so port loads and unloads
                    // target the VLAN under its measured values.
                    compareScenario.Combine(CompareVirtualLan(node, confVlan, measuredNode, measuredVLan, vid, ifTableIndex));
                    configuredIVirtualLans.Remove(confVlan);
                }
            }

            foreach (IVirtualLan virtualLan in configuredIVirtualLans)
            {
                addScenario.Combine(AddConfiguredVirtualLan(node, virtualLan));
            }

            // The list order is removals, then additions, then comparisons.
            return new List<Scenario> { removeScenario, addScenario, compareScenario };
        }

        /// <summary>
        /// Only the link-aggregation helper is named as a prerequisite here, by its simple class
        /// name.
        /// </summary>
        protected override IEnumerable<string> PrerequisiteHelpers
        {
            get
            {
                return new[] 
                {
                     typeof(LinkAggregation.LinkAggregationDDMibHelper).Name
                };
            }
        }

        /// <summary>
        /// Gets the configured LinkAggregation
        /// </summary>
        /// <param name="measuredPort">The measured port.</param>
        /// <returns>the configured LinkAggregation</returns>
        private INCPort GetConfiguredLinkAggregation(INCPort measuredPort)
        {
            // Looks up the configured port at the measured port's address and returns its parent
            // when that parent is an NCPort. Returns null when the port is not configured or has
            // another kind of parent.
            INCPort linkAggregation = null;
            NCPort configuredPort = FindElement<NCPort>(measuredPort.Address);
            if (configuredPort != null)
            {
                linkAggregation = configuredPort.Parent as NCPort;
            }
            return linkAggregation;
        }

        internal static Scenario CreateVLan(INode node, IVirtualLan virtualLan, VLan vlan)
        {
            // The node must implement IVLanEnabledNode, or the as-cast yields null and the call
            // throws. The same holds for the other static helpers that cast the node.
            IVLanEnabledNode eLan = node as IVLanEnabledNode;
            Scenario scenario = new Scenario(node.Address, true);
            scenario.Combine(eLan.CreateVLAN(vlan));
            return scenario; 
        }

        public static Scenario DoPostVLANLoadActions(INode node, int vid)
        {
            return (node as IVLanEnabledNode).DoPostVLANLoadActions(vid);
        }

        public static Scenario DoPostVLANModifyActions(INode node, IVirtualLan expectedVLAN, IVirtualLan measuredVLAN, List<INCPort> insertedPorts, List<INCPort> removedPorts)
        {
            return (node as IVLanEnabledNode).DoPostVLANModifyActions(expectedVLAN, measuredVLAN, insertedPorts, removedPorts);  
        }

        internal static Scenario DeleteVLan(INode node, VLan vlan)
        {
            IVLanEnabledNode eLan = node as IVLanEnabledNode;
            Scenario scenario = new Scenario(node.Address, true);
            scenario.Combine(eLan.DeleteVLAN(vlan.VID, vlan.IFTableIndex));
            return scenario;
        }

        public static Scenario LoadPortToVLan(INCPort port, VLan vlan)
        {
            BELROBEX.Common.IAddressable portNode = port.Node;
            IVLanEnabledNode node = portNode as IVLanEnabledNode;
            Scenario scenario = new Scenario(portNode.Address, true);
            // defaultLAN is true for a port with no connections, or with one connection and
            // exactly one connected service. For example, one connection carrying two services
            // gives false. With a null vlan nothing is loaded and the scenario stays empty.
            bool defaultLAN = port.Connections.Count == 0 || (port.Connections.Count == 1 && port.GetAllConnectedServices().Count == 1);
            if (vlan != null)
            {
                scenario.Combine(node.LoadPortToVLan(port, vlan.VID, port.Trunking, defaultLAN));
            }

            return scenario;
        }

        public static Scenario UnloadPortFromVLan(INCPort port, VLan vlan, bool portDeleted = false)
        {
            INCPort freeTrunkPort = port.Node.FindPort(port.Address);
            IVLanEnabledNode node = port.Node as IVLanEnabledNode;
            Scenario scenario = new Scenario(port.Node.Address, true);
            // Here defaultLAN is true when the port is not trunking, has other than one
            // connection, or has at most one connected service. For example, a trunking port with
            // one connection and three services gives false. vlan must not be null.
            bool defaultLAN = !port.Trunking || (port.Connections.Count != 1 || port.GetAllConnectedServices().Count <= 1);
            if (freeTrunkPort == null)
            {
                port.GetAllConnectedServices();
            }
            else
            {
                freeTrunkPort.GetAllConnectedServices();
            }
            
            // portDeleted is forwarded unchanged. RemoveMeasuredVirtualLan sets it when the port
            // is missing from the node's port list; CompareVirtualLan leaves it false.
            scenario.Combine(node.UnloadPortFromVLan(port, vlan.VID, port.Trunking, defaultLAN, portDeleted));

            return scenario;
        }

        /// <summary>
        /// Each VLAN is unloaded once per port. The default flag is true only for the last VLAN in
        /// the list.
        /// </summary>
        public static Scenario UnloadPortFromVLanList(INCPort port, List<IVirtualLan> virtualLanList)
        {
            IVLanEnabledNode node = port.Node as IVLanEnabledNode;
            Scenario scenario = new Scenario(port.Node.Address, true);
            // For a list of three VLANs the default flag runs false, false, true, and portDeleted
            // is always true here. Each VLAN must be used on the port's node, since a null VLan
            // would throw at vlan.VID. An empty list gives an empty scenario.
            for (int i = 0; i < virtualLanList.Count; i++)
            {
                VLan vlan = virtualLanList[i].GetUsedVLanForNode(port.Node);

                scenario.Combine(node.UnloadPortFromVLan(port, vlan.VID, port.Trunking, i == virtualLanList.Count - 1, true));
            }
            return scenario;
        }

        private Scenario RemoveMeasuredVirtualLan(INode node, IVirtualLan virtualLan, int vid, int ifTableIndex)
        {
            Scenario scenario = new Scenario(node.Address, true);
            scenario.AddSubScenario(new SubScenario(scenario.Address, SubScenarioAction.Unload, virtualLan.Address));

            // The VLan is rebuilt from the measured VID and ifTable index, because no configured
            // VLAN on this node matches.
            VLan measured = new VLan(node, vid, ifTableIndex, -1);

            // A port missing from the node's port list is unloaded with portDeleted set.
            foreach (IVLanConnectedPort port in virtualLan.InsertedPorts)
            {
                INCPort nodePort = FindNetworkElement<INCPort>(node.PortList, port.Address);
                scenario.Combine(VirtualLanDDMibHelper.UnloadPortFromVLan(port, measured, (nodePort == null)));
            }
            foreach (IConnection connection in virtualLan.ConnectionList)
            {
                foreach (INCPort port in connection.PortList)
                {
                    INCPort nodePort = FindNetworkElement<INCPort>(node.PortList, port.Address);
                    scenario.Combine(VirtualLanDDMibHelper.UnloadPortFromVLan(port, measured, (nodePort == null)));
                }
                // RemoveService changes the measured connection itself, detaching this VLAN after
                // its ports are unloaded.
                connection.RemoveService(virtualLan);
            }
            // The VLAN is deleted only after all its ports have been unloaded.
            scenario.Combine(VirtualLanDDMibHelper.DeleteVLan(node, measured));
            return scenario;
        }

        private Scenario CompareVirtualLan(INode node, IVirtualLan configured, INode measuredNode, IVirtualLan measured, int measuredVID, int ifTableIndex)
        {
            Scenario scenario = new Scenario(node.Address, true);

            // Nothing is emitted when the version Guids agree. object.Equals also treats two nulls
            // as equal.
            if (!object.Equals(configured.VersionGuid, measured.VersionGuid))
            {
                List<INCPort> insertedPorts = new List<INCPort>();
                List<INCPort> removedPorts = new List<INCPort>();
                scenario.AddSubScenario(new SubScenario(scenario.Address, SubScenarioAction.Modify, configured.Address));

                VLan vlan = new VLan(node, measuredVID, ifTableIndex, -1);

                //check the switchPorts
                List<INCPort> configuredSwitchPorts = configured.GetInsertedPorts(node);
                // A measured inserted port with no configured counterpart that is present on the
                // node is treated as removed, unless its configured port sits under a link
                // aggregation. It is unloaded only when the real port has no connected services,
                // but it is recorded in removedPorts either way.
                foreach (INCPort port in measured.GetInsertedPorts(measuredNode))
                {
                    INCPort config = FindNetworkElement(configuredSwitchPorts, port.Address);
                    INCPort realPort = FindNetworkElement(node.PortList, port.Address);
                    if (config == null && realPort != null)
                    {
                        if (this.GetConfiguredLinkAggregation(port) == null)
                        {
                            if(realPort.GetAllConnectedServices().Count == 0)
                                scenario.Combine(VirtualLanDDMibHelper.UnloadPortFromVLan(port, vlan));
                            removedPorts.Add(port);
                        }
                    }
                    else
                    {
                        // Matched ports, and ports absent from the node, are struck off so that
                        // only configured ports missing on the device remain to be loaded.
                        configuredSwitchPorts.Remove(config);
                    }
                }
                // all remaining ports have to be inserted into the IVirtualLan
                foreach (INCPort port in configuredSwitchPorts)
                {
                    scenario.Combine(VirtualLanDDMibHelper.LoadPortToVLan(port, vlan));
                    insertedPorts.Add(port);
                }

                //check the Connectionports
                List<INCPort> configuredConnectionPorts = configured.GetConnectionPortsInNode(node);
                foreach (INCPort port in measured.GetConnectionPortsInNode(measuredNode))
                {
                    INCPort config = FindNetworkElement(configuredConnectionPorts, port.Address);
                    INCPort realPort = FindNetworkElement(node.PortList, port.Address);
                    // Connection ports follow the same comparison without the link-aggregation
                    // check. A matched port whose acceptable frame types differ is unloaded in its
                    // measured form and reloaded from the configured port, without being listed as
                    // inserted or removed.
                    if (config == null && realPort != null)
                    {
                        scenario.Combine(VirtualLanDDMibHelper.UnloadPortFromVLan(port, vlan));
                        removedPorts.Add(port);
                    }
                    else
                    {
                        if (config != null && config.AcceptableFrameTypes != port.AcceptableFrameTypes)
                        {
                            scenario.Combine(VirtualLanDDMibHelper.UnloadPortFromVLan(port, vlan));
                            scenario.Combine(VirtualLanDDMibHelper.LoadPortToVLan(config, vlan));
                        }
                        configuredConnectionPorts.Remove(config);
                    }
                }
                // all remaining ports have to be inserted into the IVirtualLan
                foreach (INCPort port in configuredConnectionPorts)
                {
                    scenario.Combine(VirtualLanDDMibHelper.LoadPortToVLan(port, vlan));
                    insertedPorts.Add(port);
                }
                // The collected inserted and removed ports are handed to the node's post-modify
                // actions once, after all loads and unloads.
                scenario.Combine(VirtualLanDDMibHelper.DoPostVLANModifyActions(node, configured, measured, insertedPorts, removedPorts));
            }

            return scenario;
        }

        private Scenario AddConfiguredVirtualLan(INode node, IVirtualLan virtualLan)
        {
            Scenario scenario = new Scenario(node.Address, true);
            scenario.AddSubScenario(new SubScenario(scenario.Address, SubScenarioAction.Load, virtualLan.Address));

            VLan vlan = virtualLan.GetUsedVLanForNode(node);

            // The VLAN is created before any port is loaded into it. The inserted ports and
            // connection ports on this node are then loaded one by one.
            scenario.Combine(VirtualLanDDMibHelper.CreateVLan(node, virtualLan, vlan));
            foreach (INCPort port in virtualLan.GetInsertedPorts(node))
            {
                scenario.Combine(VirtualLanDDMibHelper.LoadPortToVLan(port, vlan));
            }
            foreach (INCPort port in virtualLan.GetConnectionPortsInNode(node))
            {
                scenario.Combine(VirtualLanDDMibHelper.LoadPortToVLan(port, vlan));
            }

            // Post-load actions use the VID of the configured VLAN on this node.
            scenario.Combine(VirtualLanDDMibHelper.DoPostVLANLoadActions(node, vlan.VID));

            // The post-modify call passes the configured VLAN as both expected and measured. Its
            // inserted ports are copied from InsertedPorts, not filtered by node as above, and the
            // removed-port list is empty.
            scenario.Combine(VirtualLanDDMibHelper.DoPostVLANModifyActions(node, virtualLan, virtualLan, new List<INCPort>(virtualLan.InsertedPorts), new List<INCPort>()));    

            return scenario;
        }
    }
}
