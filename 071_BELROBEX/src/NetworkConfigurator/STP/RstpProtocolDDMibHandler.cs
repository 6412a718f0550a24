namespace BELROBEX.NetworkConfigurator.STP
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using Scenarios;
	using Interface;
	using Common;
	using Layer2;
	using Port;
	using Protocol;
	using DDMib;

	/// <summary>
	/// DDMIB handler for the RapidSpanningTreeProtocol.
	/// </summary>
	[N50DDMIBHelper]
	public class RstpProtocolDDMibHandler : DDMibFactoryProtocolHelper<MstpProtocol>
    {
        /// <summary>
        /// Constructor of the RstpProtocolDDMibHandler class.
        /// </summary>
        /// <param name="nc">The network configurator with which this handler will communicate.</param>
        public RstpProtocolDDMibHandler(NetworkConfigurator nc) : base(nc, typeof(MstpProtocol).Name) { }

        /// <summary>
        /// List of all DDMIB handlers, that must be already loaded, before SpanningTrees DDMIB handler can be loaded
        /// </summary>
        protected override IEnumerable<string> PrerequisiteHelpers
        {
            get
            {
                // External LAN and Virtual LAN DDMIB handlers has to be loaded first,
                // because their IElementNC peers must be set as dependant elements on
                // corresponding spanning tree NC elements.
                return new string[] {
                    "VirtualLanDDMibHelper",
                    "ExternalLanDDMibHelper"
		        };
            }
        }

		/// <summary>
		/// Compare expected protocol to the measured one and create appropriate scenario to match them.
		/// </summary>
		/// <param name="element">LoadableElementNC, where protocol should be loaded</param>
		/// <param name="expectedProtocol">Protocol with expected states</param>
		/// <param name="measuredProtocol">Protocol with actual measured states</param>
		/// <param name="measuredModel">The measured model.</param>
		/// <returns>Scenario, that need to be apply on device to match expected and measured protocols</returns>
		public Scenario CompareProtocols(ILoadableElementNC element, MstpProtocol expectedProtocol, MstpProtocol measuredProtocol, IMeasuredModel measuredModel)
        {
            // The element is expected to be an INode; its address is used to find the measured
            // node and to address the scenario.
            INode expectedNode = element as INode;
            INode measuredNode = measuredModel.FindNetworkElement<INode>(expectedNode.Address);
            IRstpNode node = element as IRstpNode;
            MethodResult mr = MethodResult.OK;

            Scenario scenario = new Scenario(expectedNode.Address);

            // Check if node supports RSTP
            if (node != null)
            {
                // Add new protocol at first, all set values will overwrite actual by reapplying
                scenario.AddSubScenario(new SubScenario(scenario.Address, SubScenarioAction.Load, expectedProtocol.Address));

                // SetProtocolDependentProperty for any property, that has not default value, will end up in error, because we do not know, which LB type to choose
                #region VLANS

                if (!expectedProtocol.DefaultMstpProtocol)
                {
                    // A measured virtual LAN with no used VLAN on the measured node is skipped,
                    // as on the expected side.
                    // The wrapper is built on the expected node with the measured VID, so both
                    // lists can be compared by VID.
                    List<VLan> measuredVLANs = new List<VLan>();
                    foreach (IVirtualLan vLan in measuredProtocol.VirtualLans)
                    {
                        // Find usedVLAN for expected node
                        VLan measuredUsedVLAN = vLan.GetUsedVLanForNode(measuredNode);
                        if (measuredUsedVLAN == null)
                            continue;
                        int measuredVLAN = measuredUsedVLAN.VID;
                        VLan l2 = new VLan(expectedNode, measuredVLAN, -1, -1);
                        l2.L2Service = vLan;
                        measuredVLANs.Add(l2);
                    }

                    List<VLan> expectedVLANs = new List<VLan>();
                    foreach (IVirtualLan vLan in expectedProtocol.VirtualLans)
                    {
                        VLan expectedVLAN = vLan.GetUsedVLanForNode(expectedNode);
                        if (expectedVLAN != null)
                            expectedVLANs.Add(expectedVLAN);
                    }

                    // This is a separate copy, so removing matches does not change expectedVLANs,
                    // which is still searched for every measured VLAN.
                    List<VLan> onlyExpectedVLANs = new List<VLan>(expectedVLANs);

                    foreach (VLan vlan in measuredVLANs)
                    {
                        // Matching is by VID only. If two expected entries share a VID, one
                        // measured VLAN removes only the first of them, and the other is still
                        // loaded.
                        IEnumerable<VLan> equalVLans = expectedVLANs.Where((expVLan) => { return expVLan.VID == vlan.VID; });
                        if (equalVLans.Count() > 0)
                            onlyExpectedVLANs.Remove(equalVLans.ElementAt(0));
                        else
                        {
                            // Power off VLAN in Instance
                            scenario.Combine(UnloadVLANFromInstance(node, measuredProtocol, vlan));
                        }
                    }

                    // What is left here is expected but not measured. The dependent element must
                    // exist before LoadVLANToInstance, because that method looks it up by the L2
                    // service address to set the used VID.
                    foreach (VLan vlan in onlyExpectedVLANs)
                    {
                        // Check if L2 service injected, if not, LB injection
                        if (!measuredProtocol.IsDependentElement(vlan.L2Service))
                            scenario.Combine(LoadProtocolDependentElement(expectedNode, expectedProtocol.GetProtocolDependentElement(vlan.L2Service.Address, ref mr, false), expectedProtocol));

                        // Power on VLAN in Instance
                        scenario.Combine(LoadVLANToInstance(node, expectedProtocol, vlan));
                    }
                }

                #endregion

                #region Protocol

                // The same mr is passed to every lookup below, so each check reads it right after
                // its own call. A setting is written when the expected value can be read and the
                // measured value either cannot be read or differs.
                int expectedForwardTime = expectedProtocol.GetNetworkElementBridgeID(expectedNode, ref mr);
                if (mr.Success)
                {
                    int measuredForwardTime = measuredProtocol.GetNetworkElementBridgeID(expectedNode, ref mr);
                    if ((!mr.Success) || (expectedForwardTime != measuredForwardTime))
                        scenario.Combine(LoadNodeBridgeID(node, expectedProtocol, expectedForwardTime));
                }

                bool expectedNodeLoopAwareness = expectedProtocol.GetNodeLoopAwareness(expectedNode, ref mr);
                if (mr.Success)
                {
                    bool measuredNodeLoopAwareness = measuredProtocol.GetNodeLoopAwareness(expectedNode, ref mr);
                    if ((!mr.Success) || (expectedNodeLoopAwareness != measuredNodeLoopAwareness))
                        scenario.Combine(LoadDdmibNodeLoopAwarenes(node, expectedProtocol, expectedNodeLoopAwareness));
                }

                // Create copy of measured ports and remove all from this list, which are inluded in Expected values. Rest will be removed from device (it is not supported to remove protocol, which contains protocol-dependent elements)
                List<IProtocolDependentElement> measuredPorts = measuredProtocol.GetDependentElements(AddressType.PortAddress);
                // Every expected port that is matched is removed from measuredPorts, so after this
                // loop that list holds only the outdated ports.
                foreach (IProtocolDependentElement expElement in expectedProtocol.GetDependentElements(AddressType.PortAddress))
                {
                    INCPort expectedPort = expElement.NcElement as INCPort;
                    IRstpPort expectedRstpPort = expElement.NcElement as IRstpPort;
                    // This lookup runs before the node filter below, so it is also done for ports
                    // that are then skipped.
                    IRstpPort measuredRstpPort = measuredModel.FindNetworkElement<IRstpPort>(expectedPort.Address);

                    // Process only ports correct node, do not process virtual front port
                    if (expectedPort.Node == expectedNode && !(expectedPort is IVirtualPort))
                    {
                        // check existing port presence
                        if ((measuredRstpPort == null) || !measuredProtocol.IsDependentElement(measuredRstpPort))
                        {
                            // A port that is new to the protocol gets its dependent element first
                            // and is then forced on.
                            scenario.Combine(LoadProtocolDependentElement(expectedNode, expElement, expectedProtocol));
                            scenario.Combine(LoadPortForcedState(node, expectedRstpPort, expectedProtocol, true));
                        }
                        else
                        {
                            // remove existing port from measured list of existing ports
                            measuredPorts.Remove(measuredProtocol.GetProtocolDependentElement(measuredRstpPort.Address, ref mr, false));
                        }

                        // Check Link type
                        MStpLinkType expectedLinkType = expectedProtocol.GetMstpLinkType(expectedPort, ref mr);
                        if (mr.Success)
                        {
                            // This starts as true, so a missing measured port or a failed measured
                            // read causes the value to be written.
                            bool different = true;
                            if (measuredRstpPort != null)
                            {
                                MStpLinkType measuredLinkType = measuredProtocol.GetMstpLinkType(measuredRstpPort, ref mr);
                                if (mr.Success && (expectedLinkType == measuredLinkType))
                                    different = false;
                            }
                            if (different)
                                scenario.Combine(LoadLinkType(node, expectedRstpPort, expectedProtocol, expectedLinkType));
                        }

                        // Check port fast
                        bool expectedPortFast = expectedProtocol.GetPortFastValue(expectedPort, ref mr);
                        if (mr.Success)
                        {
                            bool different = true;
                            if (measuredRstpPort != null)
                            {
                                bool measuredPortFast = measuredProtocol.GetPortFastValue(measuredRstpPort, ref mr);
                                if (mr.Success && (measuredPortFast == expectedPortFast))
                                    different = false;
                            }
                            if (different)
                                scenario.Combine(LoadPortFast(node, expectedRstpPort, expectedProtocol, expectedPortFast));
                        }

                        // Check Port Hello Time
                        int expectedPortHelloTime = expectedProtocol.GetPortHelloTime(expectedPort, ref mr);
                        if (mr.Success)
                        {
                            bool different = true;
                            if (measuredRstpPort != null)
                            {
                                int measuredPortHelloTime = measuredProtocol.GetPortHelloTime(measuredRstpPort, ref mr);
                                if (mr.Success && (measuredPortHelloTime == expectedPortHelloTime))
                                    different = false;
                            }
                            if (different)
                                scenario.Combine(LoadPortHelloTime(node, expectedRstpPort, expectedProtocol, expectedPortHelloTime));
                        }

                        // Check Port Priority
                        int expectedPortPriority = expectedProtocol.GetPortPriority(expectedPort, ref mr);
                        if (mr.Success)
                        {
                            bool different = true;
                            if (measuredRstpPort != null)
                            {
                                int measuredPortPriority = measuredProtocol.GetPortPriority(measuredRstpPort, ref mr);
                                if (mr.Success && (measuredPortPriority == expectedPortPriority))
                                    different = false;
                            }
                            if (different)
                                scenario.Combine(LoadPortPriority(node, expectedRstpPort, expectedProtocol, expectedPortPriority));
                        }

                        // Check Link Cost
                        if (expectedPort.Connections.Count == 1)
                        {
                            int expectedLinkCost = expectedProtocol.GetLinkCost(expectedPort.Connections[0], ref mr);
                            if (mr.Success)
                            {
                                bool different = true;
                                if ((measuredRstpPort != null) && (measuredRstpPort.Connections.Count > 0) && (measuredRstpPort.Connections[0] != null))
                                {
                                    int measuredLinkCost = measuredProtocol.GetLinkCost(measuredRstpPort.Connections[0], ref mr);
                                    if (mr.Success && (measuredLinkCost == expectedLinkCost))
                                        different = false;
                                }

                                if (different)
                                {
                                    // The connection's dependent element is loaded before the
                                    // cost, because LoadLinkCost looks it up by
                                    // Connections[0].Address to record the property.
                                    IProtocolDependentElement expectedcpDependentElement = expectedProtocol.GetProtocolDependentElement(expectedPort.Connections[0].Address, ref mr, false);
                                    scenario.Combine(LoadProtocolDependentElement(expectedNode, expectedcpDependentElement, expectedProtocol));
                                    scenario.Combine(LoadLinkCost(node, expectedRstpPort, expectedProtocol, expectedLinkCost));
                                }
                            }
                        }
                    }
                }

                // Unload remaining dependencies (outdated)
                foreach (IProtocolDependentElement dependentElement in measuredPorts)
                {
                    // An outdated port is removed from all protocols, not just this one.
                    scenario.Combine(UnloadProtocolDependentElementForAllProtocols(expectedNode, dependentElement));

                    // check existing port presence
                    if (!expectedProtocol.DefaultMstpProtocol)
                    {
                        IRstpPort rstpPort = dependentElement.NcElement as IRstpPort;
                        // The forced state is cleared only for a port that still exists on the
                        // expected node.
                        if (expectedNode.FindPort(rstpPort.PortNumber, false) != null)
                        {
                            scenario.Combine(LoadPortForcedState(node, rstpPort, expectedProtocol, false));
                        }
                    }
                }

                // Get measured external LANs
                List<ExternalLan> measuredExternalLans = measuredProtocol.GetDependentNetworkElements<ExternalLan>(AddressType.ExternalLanAddress);

                // Check all external LANs and see if they need to be removed from protocol.
                foreach (ExternalLan expectedExternalLan in expectedProtocol.GetDependentNetworkElements<ExternalLan>(AddressType.ExternalLanAddress))
                {
                    ExternalLan measuredExternalLan = measuredModel.FindNetworkElement<ExternalLan>(expectedExternalLan.Guid);
                    // If the measured model has no LAN with this Guid, null is passed, and
                    // List.Remove then finds nothing and returns false.
                    measuredExternalLans.Remove(measuredExternalLan);
                }

                // Remove remaining external lans.
                foreach (ExternalLan measuredExternalLan in measuredExternalLans)
                {
                    // LANs still in the list are measured but not expected, so they are unloaded
                    // from all protocols.
                    IProtocolDependentElement expectedpDependentElement = measuredProtocol.GetProtocolDependentElement(measuredExternalLan.Address, ref mr, false);
                    scenario.Combine(UnloadProtocolDependentElementForAllProtocols(expectedNode, expectedpDependentElement));
                }

                if (!expectedProtocol.DefaultMstpProtocol)
                {
                    // go through all Node ports to find unused RstpPorts and make them blocking and outdated VirtualLAN FrontPorts
                    foreach (INCPort port in expectedNode.PortList)
                    {
                        IRstpPort rstpPort = port as IRstpPort;
                        // Ports on the expected node that are missing on the measured node and are
                        // not in the expected protocol are forced off.
                        if ((rstpPort != null) && (measuredNode.FindPort(port.PortNumber, false) == null) && !expectedProtocol.IsDependentElement(port))
                        {
                            scenario.Combine(LoadPortForcedState(node, rstpPort, expectedProtocol, false));
                        }
                    }
                }
                #endregion
            }

            // The node-wide protocol type settings are compared for the default protocol even when
            // the node is not an IRstpNode.
            if (expectedProtocol.DefaultMstpProtocol)
            {
                // This cast assumes that the protocol type handler of the default protocol is
                // always an MstpProtocolType.
                MstpProtocolType protocolType = (MstpProtocolType)expectedProtocol.ProtocolTypeHandler;
                scenario.Combine(protocolType.CompareProtocolType(expectedNode, measuredModel));
            }

            return scenario;
        }

        /// <summary>
        /// Enable/disable Loop Awareness on node with protocol
        /// </summary>
        /// <param name="node">Node to enable Loop Awareness on</param>
        /// <param name="protocol">RSTP protocol on node</param>
        /// <param name="loopAwarenes">Value of loop awareness parameter</param>
        /// <returns>scenario (or empty scenario in case of an error)</returns>
        internal static Scenario LoadDdmibNodeLoopAwarenes(IRstpNode node, MstpProtocol protocol, bool loopAwarenes)
        {
            MethodResult mr = MethodResult.OK;
            Address nodeAddress = node.Address;
            Scenario scenario = new Scenario(nodeAddress);

            // Loop awareness is recorded only as a protocol-dependent property on the node
            // address; no device setter is called here.
            scenario.Combine(SetProtocolDependentProperty(typeof(MstpProtocol.LoopAwarenessProperty).Name, node, nodeAddress, protocol, loopAwarenes, ref mr));

            return scenario;
        }

        /// <summary>
        /// Add VLAN to Rstp VLAN list in for specific Rstp instance
        /// </summary>
        /// <param name="node">Node to enable VLAN-Instance-Mapping on</param>
        /// <param name="protocol">RSTP protocol on node</param>
        /// <param name="vlan">Vlan to be added to Instance</param>
        /// <returns>scenario (or empty scenario in case of an error)</returns>
        internal static Scenario LoadVLANToInstance(IRstpNode node, MstpProtocol protocol, VLan vlan)
        {
            MethodResult mr = MethodResult.OK;
            Address nodeAddress = node.Address;
            Scenario scenario = new Scenario(nodeAddress);

            IProtocolDependentElement pDependentElement = protocol.GetProtocolDependentElement(vlan.L2Service.Address, ref mr, false);

            // Power on VLAN in instance
            scenario.Combine(node.AddVLANToInstance(vlan.VID, protocol.InstanceId));
            // set used VLAN id
            scenario.Combine(SetProtocolDependentProperty(node, pDependentElement, typeof(MstpProtocol.UsedVIDProperty).Name, vlan.VID));

            return scenario;
        }

        /// <summary>
        /// Remove VLAN from Rstp VLAN list in for specific Rstp instance
        /// </summary>
        /// <param name="node">Node to disable VLAN-Instance-Mapping on</param>
        /// <param name="protocol">RSTP protocol on node</param>
        /// <param name="vlan">Vlan to be removed to Instance</param>
        /// <returns>scenario (or empty scenario in case of an error)</returns>
        internal static Scenario UnloadVLANFromInstance(IRstpNode node, MstpProtocol protocol, VLan vlan)
        {
            MethodResult mr = MethodResult.OK;
            Address nodeAddress = node.Address;
            Scenario scenario = new Scenario(nodeAddress);

            IProtocolDependentElement pDependentElement = protocol.GetProtocolDependentElement(vlan.L2Service.Address, ref mr, false);

            // Power off VLAN in instance
            scenario.Combine(node.RemoveVLANFromInstance(vlan.VID, protocol.InstanceId));
            // remove dependency
            scenario.Combine(UnloadProtocolDependentElementForAllProtocols(node, pDependentElement));

            return scenario;
        }

        /// <summary>
        /// Set Bridge Id of RSTP instance
        /// </summary>
        /// <param name="node">Node to set Bridge Id</param>
        /// <param name="protocol">RSTP protocol on node</param>
        /// <param name="bridgeID">New Bridge Id</param>
        /// <returns>scenario (or empty scenario in case of an error)</returns>
        internal static Scenario LoadNodeBridgeID(IRstpNode node, MstpProtocol protocol, int bridgeID)
        {
            MethodResult mr = MethodResult.OK;
            Address nodeAddress = node.Address;
            // The node's own dependent element holds the bridge ID property.
            IProtocolDependentElement pDependentElement = protocol.GetProtocolDependentElement(nodeAddress, ref mr, false);
            Scenario scenario = new Scenario(nodeAddress);

            scenario.Combine(node.SetBridgeId(bridgeID, protocol.InstanceId));
            scenario.Combine(SetProtocolDependentProperty(node, pDependentElement, typeof(MstpProtocol.BridgeIdentifierProperty).Name, bridgeID));

            return scenario;
        }

        /// <summary>
        /// Set MSTP port link type for RSTP instance
        /// </summary>
        /// <param name="node">Node to set MSTP port link type</param>
        /// <param name="port">Port</param>
        /// <param name="protocol">RSTP protocol on node</param>
        /// <param name="linkType">new MSTP link type</param>
        /// <returns>scenario (or empty scenario in case of an error)</returns>
        internal static Scenario LoadLinkType(IRstpNode node, IRstpPort port, MstpProtocol protocol, MStpLinkType linkType)
        {
            MethodResult mr = MethodResult.OK;
            Address nodeAddress = port.Node.Address;
            IProtocolDependentElement pDependentElement = protocol.GetProtocolDependentElement(port.Address, ref mr, false);
            Scenario scenario = new Scenario(nodeAddress);

            scenario.Combine(node.SetLinkType(port, linkType));
            // The link type is stored as its integer value.
            scenario.Combine(SetProtocolDependentProperty(port.Node, pDependentElement, typeof(MstpProtocol.LinkTypeProperty).Name, (int)linkType));

            return scenario;
        }

        /// <summary>
        /// Set State Of Forcing <paramref name="port"/> For Rstp instance
        /// </summary>
        /// <param name="node">Node to set Port forced state</param>
        /// <param name="port">Port</param>
        /// <param name="protocol">RSTP protocol on node</param>
        /// <param name="enabled">New forced state</param>
        /// <returns>scenario (or empty scenario in case of an error)</returns>
        internal static Scenario LoadPortForcedState(IRstpNode node, IRstpPort port, MstpProtocol protocol, bool enabled)
        {
            Scenario scenario = new Scenario(node.Address);

            // Only the device state is set here; no protocol-dependent property is recorded for
            // the forced state.
            scenario.Combine(node.SetForcePortState(port, protocol.InstanceId, enabled));

            return scenario;
        }

        /// <summary>
        /// Enable/disable port fast on RSTP port
        /// </summary>
        /// <param name="node">Node to enable/disable port fast on</param>
        /// <param name="port">Port to enable/disable port fast on</param>
        /// <param name="protocol">RSTP protocol on node</param>
        /// <param name="portFast">True to enable port fast, false to disable port fast</param>
        /// <returns>scenario (or empty scenario in case of an error)</returns>
        internal static Scenario LoadPortFast(IRstpNode node, IRstpPort port, MstpProtocol protocol, bool portFast)
        {
            MethodResult mr = MethodResult.OK;
            Address nodeAddress = port.Node.Address;
            IProtocolDependentElement pDependentElement = protocol.GetProtocolDependentElement(port.Address, ref mr, false);
            Scenario scenario = new Scenario(nodeAddress);

            scenario.Combine(node.SetPortFast(port, portFast));
            scenario.Combine(SetProtocolDependentProperty(port.Node, pDependentElement, typeof(MstpProtocol.PortFastProperty).Name, portFast));

            return scenario;
        }

        /// <summary>
        /// Set port hello time to RSTP instance
        /// </summary>
        /// <param name="node">Node to configure port hello time</param>
        /// <param name="port">Port for which we need to change port hello time</param>
        /// <param name="protocol">RSTP protocol on node</param>
        /// <param name="portHelloTime">New port hello time value</param>
        /// <returns>scenario (or empty scenario in case of an error)</returns>
        internal static Scenario LoadPortHelloTime(IRstpNode node, IRstpPort port, MstpProtocol protocol, int portHelloTime)
        {
            MethodResult mr = MethodResult.OK;
            Address nodeAddress = port.Node.Address;
            IProtocolDependentElement pDependentElement = protocol.GetProtocolDependentElement(port.Address, ref mr, false);
            Scenario scenario = new Scenario(nodeAddress);

            scenario.Combine(node.SetHelloTime(port, portHelloTime));
            scenario.Combine(SetProtocolDependentProperty(port.Node, pDependentElement, typeof(MstpProtocol.PortHelloTimeProperty).Name, portHelloTime));

            return scenario;
        }

        /// <summary>
        /// Set port priority to RSTP instance
        /// </summary>
        /// <param name="node">Node to configure port priority</param>
        /// <param name="port">Port for which we need to change port priority</param>
        /// <param name="protocol">RSTP protocol on node</param>
        /// <param name="portPriority">New port priority value</param>
        /// <returns>scenario (or empty scenario in case of an error)</returns>
        internal static Scenario LoadPortPriority(IRstpNode node, IRstpPort port, MstpProtocol protocol, int portPriority)
        {
            MethodResult mr = MethodResult.OK;
            Address nodeAddress = port.Node.Address;
            IProtocolDependentElement pDependentElement = protocol.GetProtocolDependentElement(port.Address, ref mr, false);
            Scenario scenario = new Scenario(nodeAddress);

            scenario.Combine(node.SetPriority(port, portPriority, protocol.InstanceId));
            scenario.Combine(SetProtocolDependentProperty(port.Node, pDependentElement, typeof(MstpProtocol.PortPriorityProperty).Name, portPriority));

            return scenario;
        }

        /// <summary>
        /// Set link cost to RSTP instance
        /// </summary>
        /// <param name="node">Node to configure link cost</param>
        /// <param name="port">Port on node to configure link cost</param>
        /// <param name="protocol">RSTP protocol on node</param>
        /// <param name="linkCost">Link cost value to set</param>
        /// <returns>scenario (or empty scenario in case of an error)</returns>
        internal static Scenario LoadLinkCost(IRstpNode node, IRstpPort port, MstpProtocol protocol, int linkCost)
        {
            MethodResult mr = MethodResult.OK;
            Address nodeAddress = port.Node.Address;
            // The cost belongs to the port's first connection, so the port must have at least one
            // connection.
            IProtocolDependentElement pDependentElement = protocol.GetProtocolDependentElement(port.Connections[0].Address, ref mr, false);
            Scenario scenario = new Scenario(nodeAddress);

            // A cost of 0 is not written to the device but is still recorded. For example,
            // linkCost 0 only sets LinkCostProperty to 0, while linkCost 20 also calls SetCost
            // with 20.
            if (linkCost != 0)
            {
                scenario.Combine(node.SetCost(port, linkCost, protocol.InstanceId));
            }
            scenario.Combine(SetProtocolDependentProperty(port.Node, pDependentElement, typeof(MstpProtocol.LinkCostProperty).Name, linkCost));

            return scenario;
        }

        /// <summary>
        /// Set forward time for mstp node
        /// </summary>
        /// <param name="node">Node to configure forward time</param>
        /// <param name="protocolType">MSTP protocol on node</param>
        /// <param name="forwardTime">Forward time to set</param>
        /// <returns>scenario (or empty scenario in case of an error)</returns>
        internal static Scenario LoadForwardTime(INode node, MstpProtocolType protocolType, int forwardTime)
        {
            Scenario scenario = new Scenario(node.Address);

            // The node must implement IRstpNode; protocolType is not read. The same holds for the
            // other node-wide loaders below.
            IRstpNode rstpNode = node as IRstpNode;
            scenario.Combine(rstpNode.SetForwardTime(forwardTime));

            return scenario;
        }

        /// <summary>
        /// Set max aging for mstp node
        /// </summary>
        /// <param name="node">Node to configure max age</param>
        /// <param name="protocolType">MSTP protocol on node</param>
        /// <param name="maxAging">Max age to set</param>
        /// <returns>scenario (or empty scenario in case of an error)</returns>
        internal static Scenario LoadMaxAging(INode node, MstpProtocolType protocolType, int maxAging)
        {
            Scenario scenario = new Scenario(node.Address);

            IRstpNode rstpNode = node as IRstpNode;
            scenario.Combine(rstpNode.SetMaxAging(maxAging));

            return scenario;
        }

        /// <summary>
        /// Set hello time for mstp node
        /// </summary>
        /// <param name="node">Node to configure hello time</param>
        /// <param name="protocolType">MSTP protocol on node</param>
        /// <param name="helloTime">Hello time to set</param>
        /// <returns>scenario (or empty scenario in case of an error)</returns>
        internal static Scenario LoadHelloTime(INode node, MstpProtocolType protocolType, int helloTime)
        {
            Scenario scenario = new Scenario(node.Address);

            IRstpNode rstpNode = node as IRstpNode;
            scenario.Combine(rstpNode.SetHelloTime(helloTime));

            return scenario;
        }

        /// <summary>
        /// Set compatibility mode for mstp node
        /// </summary>
        /// <param name="node">Node to configure compatibility mode</param>
        /// <param name="protocolType">MSTP protocol on node</param>
        /// <param name="compatibility">Compatibility mode to set</param>
        /// <returns>scenario (or empty scenario in case of an error)</returns>
        internal static Scenario LoadCompatibility(INode node, MstpProtocolType protocolType, MstpProtocolType.Values compatibility)
        {
            Scenario scenario = new Scenario(node.Address);

            IRstpNode rstpNode = node as IRstpNode;
            scenario.Combine(rstpNode.SetCompatibility(compatibility));

            return scenario;
        }

        /// <summary>
        /// Set Mst Region Name for mstp node
        /// </summary>
        /// <param name="node">Node to configure Mst Region Name</param>
        /// <param name="protocolType">MSTP protocol on node</param>
        /// <param name="region">Mst Region Name to set</param>
        /// <returns>scenario (or empty scenario in case of an error)</returns>
        internal static Scenario LoadRegion(INode node, MstpProtocolType protocolType, string region)
        {
            Scenario scenario = new Scenario(node.Address);

            IRstpNode rstpNode = node as IRstpNode;
            scenario.Combine(rstpNode.SetRegion(region));

            return scenario;
        }

        /// <summary>
        /// Set Mst Revision for mstp node
        /// </summary>
        /// <param name="node">Node to configure Mst Revision</param>
        /// <param name="protocolType">MSTP protocol on node</param>
        /// <param name="revision">Mst Revision to set</param>
        /// <returns>scenario (or empty scenario in case of an error)</returns>
        internal static Scenario LoadRevision(INode node, MstpProtocolType protocolType, int revision)
        {
            Scenario scenario = new Scenario(node.Address);

            IRstpNode rstpNode = node as IRstpNode;
            scenario.Combine(rstpNode.SetRevision(revision));

            return scenario;
        }
	}
}
