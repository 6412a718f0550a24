/*
 * Compares the expected and measured VLAN routing configuration of one node and builds a scenario
 * that loads each difference onto the device. CompareProtocols checks the node's routing flag and
 * the IP address on each virtual LAN the node belongs to. On a mismatch it calls
 * LoadRoutingEnabled or LoadVLANIpAddress. Each loader first loads the protocol-dependent element
 * and sets its property in the model, then has the node apply the value. All steps are combined
 * into one scenario keyed by the node address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.VLANRouting {
	[N50DDMIBHelper]
	public class VLANRoutingDDMibHandler : DDMibFactoryProtocolHelper<VlanRouting> {
		public VLANRoutingDDMibHandler(INetworkConfigurator nc) : base (nc, VlanRouting.ProtocolTypeName) { }

		public override string HelperType { get { return typeof(VLANRoutingDDMibHandler).Name; } }
		protected override IEnumerable<string> PrerequisiteHelpers { get { return new string[] {"VirtualLanDDMibHelper"}; } }

		/// <summary>
		/// The element must be an INode. Only the expected values are loaded, and the returned
		/// scenario is empty when the node is not in the expected protocol's node list.
		/// </summary>
		protected Scenario CompareProtocols (ILoadableElementNC element, VlanRouting expectedProtocol, VlanRouting measuredProtocol, IMeasuredModel measuredModel) {
			INode node = element as INode;
			Common.MethodResult result = Common.MethodResult.OK;
			#region compare protocol
			Scenario scenario = new Scenario(node.Address, true);
			if (expectedProtocol.NodeList.Contains (node)) {
				bool expectedRouting = expectedProtocol.GetRoutingEnabled (node, ref result);
				bool measuredRouting = measuredProtocol.GetRoutingEnabled (node, ref result);
				if (expectedRouting != measuredRouting) {
					scenario.Combine (LoadRoutingEnabled (node, expectedProtocol, expectedRouting));
				}

				// compare all virtual Lan IP Addresses
				foreach (IVirtualLan virtualLan in expectedProtocol.VirtualLanList) {
					if (virtualLan.AllInvolvedNodes.Contains(node)) {
						IVirtualLan measuredLan = measuredModel.FindNetworkElement<IVirtualLan> (virtualLan.Guid);
						string expectedIPAddress = expectedProtocol.GetIpAddress (node, virtualLan, ref result);
						// The measured address stays empty when the measured model lacks this LAN
						// or the measured protocol does not depend on it. In that case a non-empty
						// expected address counts as a difference and is loaded.
						string measuredIPAddress = "";
						if (measuredLan != null) {
							if (measuredProtocol.IsDependentElement (measuredLan)) {
								measuredIPAddress = measuredProtocol.GetIpAddress (node, measuredLan, ref result);
							}
						}

						if (expectedIPAddress != measuredIPAddress) {
							// The interface table index of the VLAN this node uses selects the
							// device interface that receives the address.
							int ifTableIndex = virtualLan.GetUsedVLanForNode (node).IFTableIndex;
							scenario.Combine (LoadVLANIpAddress (node, expectedProtocol, virtualLan, ifTableIndex, expectedIPAddress));
						}
					}
				}
			}
			#endregion

			return scenario;
		}

		public static Scenario LoadRoutingEnabled(INode node, VlanRouting protocol, bool routingEnabled) {
			Common.MethodResult result = Common.MethodResult.OK;
			// Routing is a per-node setting, so the dependent element is looked up by the node
			// address alone. The VLAN address lookup uses the node and LAN addresses together.
			IProtocolDependentElement protocolDependentElement = protocol.GetProtocolDependentElement (node.Address, ref result, false);

			Scenario scenario = new Scenario (node.Address, true);
			scenario.Combine (LoadProtocolDependentElement(node, protocolDependentElement, protocol));
			scenario.Combine (SetProtocolDependentProperty<bool>(node, protocolDependentElement, typeof(VlanRouting.RoutingEnabledProperty).Name, routingEnabled));

			// The node must implement IVLANRoutingNode for the device call to succeed.
			IVLANRoutingNode n = node as IVLANRoutingNode;
			scenario.Combine (n.SetVLANRoutingEnabled (routingEnabled));

			return scenario;
		}

		public static Scenario LoadVLANIpAddress(INode node, VlanRouting protocol, IVirtualLan virtualLan, int ifTableIndex, string ipAddress) {
			Scenario scenario = new Scenario (node.Address, true);
			// A null address loads nothing and returns an empty scenario. An empty string is still
			// loaded, which clears the address.
			if (ipAddress != null) {
				Common.MethodResult result = Common.MethodResult.OK;
				IProtocolDependentElement protocolDependentElement = protocol.GetProtocolDependentElement (new List<Common.Address> { node.Address, virtualLan.Address }, ref result, false);
				scenario.Combine (LoadProtocolDependentElement(node, protocolDependentElement, protocol));
				scenario.Combine (SetProtocolDependentProperty<string> (node, protocolDependentElement, typeof(VlanRouting.IPAddressProperty).Name, ipAddress));

				// The model property has already stored the empty string. Only the values sent to
				// the device are rewritten, so the parsers get an all-zero address with prefix
				// length 0.
				if (ipAddress == String.Empty) {
					ipAddress = "0.0.0.0/0";
				}

				IVLANRoutingNode n = node as IVLANRoutingNode;
				System.Net.IPAddress ipAddr = BELROBEX.NetworkConfigurator.Wizard.VLANRoutingDataHandler.ParseIpAddress(ipAddress, ref result);
				System.Net.IPAddress subnetMask = BELROBEX.NetworkConfigurator.Wizard.VLANRoutingDataHandler.ParseSubnetMask(ipAddress, ref result);
				scenario.Combine (n.SetVirtualLanIpAddress (ifTableIndex, ipAddr, subnetMask));
			}

			return scenario;
		}
	}
}
