/*
 * Builds device scenarios for a RAPS ring service. After pseudowires load, it configures ERPS on
 * non-LSP nodes; before they unload, it tears that down; on parameter changes, it rebuilds L2CP
 * rules. Steps come from the node's CSM and are collected into a Scenario for the node's address.
 * The service marks nodes as interconnected or ordinary, which selects the interconnection form of
 * the ERPS data. The service's first connection is used as a RingXtranConnection.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;

namespace BELROBEX.NetworkConfigurator.Service.ScenarioCreators
{
	public class ServiceRapsScenarioCreator : ServiceScenarioCreator<IServiceRaps>, IServiceRapsScenarioCreator
	{

		public ServiceRapsScenarioCreator(IServiceRaps service) : base(service)
		{
		}

		/// <summary>
		/// Returns a scenario for the node with no steps added, whatever afterErpsLoad is.
		/// </summary>
		public override Scenario SetAllPortsUp(INode node, bool afterErpsLoad)
		{
			return new Scenario(node.Address, true);
		}

		public override Scenario PostPseudowireLoad(INode node)
		{
			var scenario = base.PostPseudowireLoad(node);

			// The base load steps come first. Nodes the service marks as LSP nodes get no ERPS,
			// and the others take the interconnected or ordinary path.
			if (!Service.IsLspNode(node))
			{

				if (!Service.IsInterconnectedNode(node))
				{
					CrateErpsForNonInterconnectedNode(node, scenario);
				}
				else
				{
					CrateErpsForInterconnectedNode(node, scenario);
				}

			}

			return scenario;
		}
		public override Scenario PrePseudowireUnload(INode node, INetworkConfigurator nc)
		{
			// Teardown order is ERPS by ring id, then L2CP rules, then each pseudowire's private
			// LSP entity and CFM, then the base unload steps.
			var scenario = new Scenario(node.Address, true);

			var csm = node.CSM;
			if (csm != null)
			{
				var pseudoWiresForNode = Service.GetPseudoWiresForNode(node);
				scenario.AddComment("LOAD: Removing ERPS {0}", Service.ConnectionList.FirstOrDefault());
				scenario.Combine(csm.RemoveErps(Service.RingId));
				
				// The pseudowire count picks the L2CP rows: two means an ordinary node and one an
				// interconnected node, matching the load paths. Other counts remove no L2CP rules.
				if (pseudoWiresForNode.Count == 2)
				{
					scenario.Combine(csm.RemoveErpsL2cpRules(Service.GetL2cpRowIdsForNode(node)));
				}
				if (pseudoWiresForNode.Count == 1)
				{
					scenario.Combine(csm.RemoveErpsL2cpRules(Service.GetL2cpRowIdsForInterConnectedNode(node)));
				}

				foreach (var pseudoWire in pseudoWiresForNode)
				{
					// Entities of shareable LSPs stay in place; only a private LSP's entity is
					// removed, keyed by its BFD session id.
					if (!pseudoWire.UsedLSP.IsShareableLsp)
					{
						var bfdSessionId = pseudoWire.UsedLSP.BfdSessionId;
						scenario.AddComment("UNLOAD: LSP ME/MEG, Id={0}", bfdSessionId);
						scenario.Combine(csm.RemoveMaintenanceEntity(bfdSessionId));
					}
					var maintenanceDomainId = pseudoWire.GetMaintId();
					scenario.AddComment("UNLOAD: Removing ERPS CFM MaintId={0}", maintenanceDomainId);
					scenario.Combine(csm.RemovePseudowireCfm(maintenanceDomainId));
				}
			}

			scenario.Combine(base.PrePseudowireUnload(node, nc));

			return scenario;
		}

		/// <summary>
		/// Configures ERPS on an interconnection node, which needs exactly one pseudowire; any
		/// other count adds nothing. It creates the VLAN, adds the pseudowire's main-table index as
		/// a tagged interface, creates CFM, then creates interconnection ERPS.
		/// </summary>
		private void CrateErpsForInterconnectedNode(INode node, Scenario scenario)
		{
			var csm = node.CSM;
			if (csm != null)
			{
				var vlanId = Service.GetVlanIdForElement(node);
				List<INCPort> usedPorts = new List<INCPort>();
				var pseudoWiresForNode = Service.GetPseudoWiresForNode(node);
				if (pseudoWiresForNode.Count == 1)
				{
					scenario.AddComment("LOAD: Creating ERPS {0}", Service.ConnectionList.FirstOrDefault());

					scenario.Combine(csm.CreateVlan(new VlanConfigurationData { Vid = vlanId }));

					var pwCfmData = new Dictionary<IPseudoWire, CreateCfmData>(2);

					foreach (var pseudoWire in pseudoWiresForNode)
					{
						pwCfmData.Add(pseudoWire, pseudoWire.ToCreateCfmData(node, vlanId));
						// Only the LSP's connected ports that sit on this node are kept as ERPS
						// ports.
						usedPorts.AddRange(pseudoWire.UsedLSP.ConnectedPorts.Where<IFrontPort>(frontPort => ((INCPort)frontPort).Node == node));
					}
					scenario.Combine(csm.SetVlanInterfaces(vlanId, new Dictionary<int, InterfaceType> { { pwCfmData.First().Value.PwIndexInMainTable, InterfaceType.PseudoWire } }, PortMode.Tagged, VlanType.Vlan));
					scenario.Combine(CreateCfms(csm, pwCfmData));
					var conn = Service.ConnectionList[0] as RingXtranConnection;

					var pseudoWireForService = conn.ProtectLSP.FindPseudowireForService(Service);
					var erpsConfigurationData = conn.ToErpsInterconnectionConfigurationData(usedPorts, pseudoWiresForNode, Service.GetL2cpRowIdsForInterConnectedNode(node), Service.RingId, vlanId, node, pseudoWireForService);
					scenario.Combine(csm.CreateInterconnectionErps(erpsConfigurationData));
				}
			}
		}

		/// <summary>
		/// Follows the same VLAN, CFM and ERPS sequence for an ordinary ring node, but with both
		/// pseudowires as VLAN interfaces and the non-interconnection ERPS data.
		/// </summary>
		private void CrateErpsForNonInterconnectedNode(INode node, Scenario scenario)
		{
			var csm = node.CSM;
			if (csm != null)
			{
				var vlanId = Service.GetVlanIdForElement(node);
				List<INCPort> usedPorts = new List<INCPort>();
				var pseudoWiresForNode = Service.GetPseudoWiresForNode(node);
				// A non-interconnected node is configured only when it has exactly two
				// pseudowires, since the interface map below reads two entries.
				if (pseudoWiresForNode.Count == 2)
				{
					scenario.AddComment("LOAD: Creating ERPS {0}", Service.ConnectionList.FirstOrDefault());

					scenario.Combine(csm.CreateVlan(new VlanConfigurationData { Vid = vlanId }));

					var pwCfmData = new Dictionary<IPseudoWire, CreateCfmData>(2);

					foreach (var pseudoWire in pseudoWiresForNode)
					{
						pwCfmData.Add(pseudoWire, pseudoWire.ToCreateCfmData(node, vlanId));
						usedPorts.AddRange(pseudoWire.UsedLSP.ConnectedPorts.Where<IFrontPort>(frontPort => ((INCPort) frontPort).Node == node));
					}
					// The first and second dictionary entries supply the two pseudowire indexes
					// placed in the VLAN.
					scenario.Combine(csm.SetVlanInterfaces(vlanId,
						new Dictionary<int, InterfaceType>
						{{pwCfmData.First().Value.PwIndexInMainTable, InterfaceType.PseudoWire},
						{pwCfmData.Skip(1).First().Value.PwIndexInMainTable, InterfaceType.PseudoWire}},
						PortMode.Tagged, VlanType.Vlan));
					scenario.Combine(CreateCfms(csm, pwCfmData));
					var conn = Service.ConnectionList[0] as RingXtranConnection;

					var pseudoWireForService = conn.ProtectLSP.FindPseudowireForService(Service);

					var erpsConfigurationData = conn.ToErpsConfigurationData(usedPorts, pseudoWiresForNode, Service.GetL2cpRowIdsForNode(node), Service.RingId, vlanId, node, pseudoWireForService);
					scenario.Combine(csm.CreateErps(erpsConfigurationData));
				}
			}
		}

		/// <summary>
		/// Adds a CFM step per pseudowire, then ME/MEG/BFD steps only for pseudowires on private
		/// LSPs. With two pseudowires where one LSP is shareable, the comments count #1/2, #2/2,
		/// then #1/1.
		/// </summary>
		private Scenario CreateCfms(ICSM csm, Dictionary<IPseudoWire, CreateCfmData> pwCfmData)
		{
			var csmScenario = new Scenario(csm.GetNode().Address, true);

			csmScenario.AddComment("LOAD: MA/MD for MaintIds=[{0}] Connection={1}", MaintenanceIdsString, Service.ConnectionList.First().ConnectionName);
			foreach (var entry in pwCfmData)
			{
				csmScenario.AddComment("LOAD: MA/MD for MaintId=[{0}], #{1}/{2}: LSP={3}", entry.Value.MaintenanceDomainId,
					pwCfmData.ToList().IndexOf(entry) + 1, pwCfmData.Count, entry.Key.UsedLSP.Address);
				csmScenario.Combine(csm.CreateCfms(entry.Value));
			}

			var lists = pwCfmData.ToList().Where(x => !x.Key.UsedLSP.IsShareableLsp).ToList();
			foreach (var entry in lists)
			{
				csmScenario.AddComment("LOAD: ME/MEG/BFD for private LSP, Connection={0}, #{1}/{2}: LSP={3}", entry.Key.UsedLSP.Connection,
					lists.IndexOf(entry) + 1, lists.Count, entry.Key.UsedLSP.Address);
				csmScenario.Combine(csm.CreateMaintenanceEntity(entry.Key.UsedLSP.ToCreateCfmData()));
			}

			return csmScenario;
		}

		/// <summary>
		/// Formats maintenance ids as key-&gt;value pairs; for example, {1: 10, 2: 20} gives
		/// "1-&gt;10, 2-&gt;20".
		/// </summary>
		private string MaintenanceIdsString => string.Join(", ", Service.MaintenanceIds.Select(kv => kv.Key + "->" + kv.Value));

		/// <summary>
		/// Rebuilds L2CP rules only for the ring side whose LSP label differs between the old and
		/// new service. It removes the rule row before creating it again.
		/// </summary>
		public override Scenario ModifyServiceParameters(INode node, IService oldService)
		{
			var scenario = new Scenario(node.Address, true);

			var csm = node.CSM;
			if (csm != null && !Service.IsLspNode(node))
			{
				var newErpsParameters = GetErpsConfigurationData(Service, node);
				var oldErpsParameters = GetErpsConfigurationData(oldService as IServiceRaps, node);
				if (newErpsParameters.LspLabel1 != oldErpsParameters.LspLabel1)
				{
					// L2cpRows is narrowed to the changed side's single row, so both remove and
					// create act on that row; if both labels differ, the second block narrows it
					// again.
					newErpsParameters.L2cpRows = new List<int>() { newErpsParameters.L2CpIndex1 };
					scenario.Combine(csm.RemoveErpsL2cpRules(newErpsParameters.L2cpRows));
					scenario.Combine(csm.CreateErpsL2cpRules(newErpsParameters));
				}
				if (newErpsParameters.LspLabel2 != oldErpsParameters.LspLabel2)
				{
					newErpsParameters.L2cpRows = new List<int>() { newErpsParameters.L2CpIndex2 };
					scenario.Combine(csm.RemoveErpsL2cpRules(newErpsParameters.L2cpRows));
					scenario.Combine(csm.CreateErpsL2cpRules(newErpsParameters));
				}
			}
			return scenario;
		}

		/// <summary>
		/// Rebuilds the ERPS parameters a service gives this node, for comparing old and new
		/// services; unlike the load paths, it does not check the pseudowire count.
		/// </summary>
		private static ErpsConfigurationData GetErpsConfigurationData(IServiceRaps service,
																						  INode node)
		{
			var vlanId = service.GetVlanIdForElement(node);
			var pseudoWiresForNode = service.GetPseudoWiresForNode(node);
			var usedPorts = new List<INCPort>();
			foreach (var pseudoWire in pseudoWiresForNode)
			{
				usedPorts.AddRange(pseudoWire.UsedLSP.ConnectedPorts.Where<IFrontPort>(frontPort => ((INCPort) frontPort).Node.Equals(node)));
			}

			var conn = service.ConnectionList[0] as RingXtranConnection;
			IPseudoWire pseudoWireForService = null;
			// A missing protect LSP leaves the service pseudowire null.
			if (conn.ProtectLSP != null)
			{
				pseudoWireForService = conn.ProtectLSP.FindPseudowireForService(service);
			}
			ErpsConfigurationData erpsConfigurationData;
			if (service.IsInterconnectedNode(node))
			{
				var erpsL2cpRows = service.GetL2cpRowIdsForInterConnectedNode(node);
				erpsConfigurationData = conn.ToErpsInterconnectionConfigurationData(usedPorts, pseudoWiresForNode, erpsL2cpRows, service.RingId, vlanId, node, pseudoWireForService);
			}
			else
			{
				var erpsL2cpRows = service.GetL2cpRowIdsForNode(node);
				erpsConfigurationData = conn.ToErpsConfigurationData(usedPorts, pseudoWiresForNode, erpsL2cpRows, service.RingId, vlanId, node, pseudoWireForService);
			}
			return erpsConfigurationData;
		}
	}
}
