/*
 * Builds per-node command scenarios for a serial-over-Ethernet service by adding its own steps to
 * the generic service scenario creator's phases for bringing ports up, loading and unloading
 * around the pseudowire, taking ports out of service and modifying the service. Each public
 * override calls the base method and merges in scenarios from private helpers. These helpers walk
 * the service's inserted ports on the node and ask each port, or the node's CSM, for the commands.
 * Bringing ports up adds VLAN loading after the base steps, while taking them out of service
 * removes the VLAN first. Modification compares the configured service with the previous one and
 * then either unloads and reloads the ports or applies only polling or advanced-setting updates.
 */
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Layer2;



namespace BELROBEX.NetworkConfigurator.Service.ScenarioCreators {

/// <summary>
/// The generic argument types this.Service as IServiceSerialEthernet, so the helpers can ask it
/// directly for VLAN ids, terminations and per-port modes.
/// </summary>
public class SerialEthernetServiceScenarioCreator : BELROBEX.NetworkConfigurator.Service.ScenarioCreators.ServiceScenarioCreator<BELROBEX.NetworkConfigurator.Service.IServiceSerialEthernet>, BELROBEX.NetworkConfigurator.Service.ScenarioCreators.ISerialEthernetServiceScenarioCreator, BELROBEX.NetworkConfigurator.Service.ScenarioCreators.IServiceScenarioCreator {

	public SerialEthernetServiceScenarioCreator(BELROBEX.NetworkConfigurator.Service.IServiceSerialEthernet service):
		base(service) { }

	/// <summary>
	/// Gives the scenario to bring all involved ports to IN_SERVICE state.
	/// </summary>
	/// <param name="node">Node.</param>
	/// <param name="afterErpsLoad"> after erpsLoad</param>
	public override BELROBEX.Scenario SetAllPortsUp(INode node, bool afterErpsLoad)
	{
		// The base scenario is the one being extended, so its commands run before the VLAN load
		// that is combined into it afterwards.
		Scenario scenario = base.SetAllPortsUp (node, afterErpsLoad);

		// Putting port into the full access mode may destroy VLAN configuration
		scenario.Combine (this.LoadPortsToVlan (node));


		return scenario;
	}

	/// <summary>
	/// Returns an empty scenario when the node has no CSM, when InsertedPorts is null, or when no
	/// inserted port has this node's address. Because of FirstOrDefault, only the first matching
	/// port is loaded into the VLAN.
	/// </summary>
	private BELROBEX.Scenario LoadPortsToVlan(INode node){
		Scenario scenario = new Scenario(node.Address);
		var csmNC = node.CSM;
		if (null != csmNC) {

			var port = this.Service.InsertedPorts?.FirstOrDefault(p => p.NodeAddress.Equals(node.Address));
			if (null != port){
				scenario.AddComment("LOAD: Loading Serial Ethernet {0} to VLAN {1}", this.Service, this.Service.GetVlanIdForElement(node));
				scenario.Combine (csmNC.LoadPortToVLan (
					port,
					this.Service.GetVlanIdForElement(node)));
			}
		}

		return scenario;
	}

	/// <summary>
	/// Configures the NEs: creates proper scenarios
	/// </summary>
	/// <param name="node">Node for which scenario should be generated</param>
	/// <returns>Scenario with commands for node</returns>
	public override BELROBEX.Scenario PostPseudowireLoad(INode node)
	{
		Scenario scenario = base.PostPseudowireLoad (node);

		scenario.AddComment("LOAD: Serial Ethernet : Load config to all ports");
		scenario.Combine (this.LoadInsertedPorts (node, this.Service));
		return scenario;
	}

	/// <summary>
	/// Creates the scenario to load the Service on inserted ports
	/// </summary>
	/// <returns>Scenario for loading ports</returns>
	/// <param name="node">Node.</param>
	private BELROBEX.Scenario LoadInsertedPorts(INode node, IService service)
	{
		Scenario scenario = new Scenario(node.Address);
		// OfType drops inserted ports of any other port type without notice, so a node with no
		// serial-Ethernet ports yields an empty scenario.
		foreach (INCPortServiceSerialEthernet serEthPort in service.GetInsertedPorts(node).OfType<INCPortServiceSerialEthernet>())
		{
			scenario.AddComment("LOAD: Serial Ethernet : load Serial Ethernet{0} for port {1}",this.Service, serEthPort);

			// Each port gets its own termination from the configured service, and the port turns
			// it into load commands.
			SerialEthernetServiceTermination serviceTermination = this.Service.GetServiceTermination(serEthPort);
			scenario.Combine(serEthPort.LoadSerialEthernetService(serviceTermination));
		}
		return scenario;
	}

	/// <summary>
	/// Gives the scenario to clear port configuration before the VLAN service is removed from nodes. Do not handles
	/// access or in-service port modes.
	/// </summary>
	/// <param name="node">Node.</param>
	/// <param name="nc">Nc.</param>
	public override BELROBEX.Scenario PrePseudowireUnload(INode node, INetworkConfigurator nc)
	{
		Scenario scenario = base.PrePseudowireUnload (node, nc);

		scenario.AddComment("UNLOAD: Serial Ethernet: Unload config to all ports");
		// The port unload is appended after the base pre-pseudowire unload steps.
		scenario.Combine (this.UnLoadInsertedPorts (node, this.Service));
		return scenario;
	}

	/// <summary>
	/// Takes the service as a parameter so ModifyServiceParameters can unload using the previous
	/// service and node. The ports come from that service, but each termination is looked up for
	/// the port with the same address in the node's own PortList.
	/// </summary>
	private BELROBEX.Scenario UnLoadInsertedPorts(INode node, IService service){
		Scenario scenario = new Scenario(node.Address);
		foreach (INCPortServiceSerialEthernet serEthPort in service.GetInsertedPorts(node).OfType<INCPortServiceSerialEthernet>()){

			// A port on a card with conflicting card types gets no commands, only the warning
			// logged in the else branch.
			if (!serEthPort.Card.HasConflictingCardTypes ()) {
				// The direct cast needs the node to implement ILoadableElementNC; otherwise it
				// throws InvalidCastException. existingPort is null when no port in PortList has a
				// matching address.
				INCPortServiceSerialEthernet existingPort = ((BELROBEX.NetworkConfigurator.Interface.ILoadableElementNC)node).PortList.OfType<INCPortServiceSerialEthernet>()
					.FirstOrDefault (p => p.Address.Equals (serEthPort.Address));
				scenario.AddComment("UNLOAD: Removing Serial Ethernet {0} from port {1}",this.Service, serEthPort);
				// If the given service is not an IServiceSerialEthernet, the comment is still
				// added but no unload commands are produced.
				IServiceSerialEthernet ethService = service as IServiceSerialEthernet;
				if (null != ethService) {
					scenario.Combine (serEthPort.UnloadSerialEthernetService (ethService.GetServiceTermination (existingPort)));
				}
			} else {
				Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, "Skipping PrePseudowireUnLoad on port {0} because of conflicting card types", serEthPort);
			}
		}

		return scenario;
	}

	/// <summary>
	/// Uses the same lookup and skip rules as UnLoadInsertedPorts, but asks each port only for a
	/// polling-setting update.
	/// </summary>
	private BELROBEX.Scenario UpdatePollingMode(INode node, IService service){
		Scenario scenario = new Scenario(node.Address);
		foreach (INCPortServiceSerialEthernet serEthPort in service.GetInsertedPorts(node).OfType<INCPortServiceSerialEthernet>()){

			if (!serEthPort.Card.HasConflictingCardTypes ()) {
				INCPortServiceSerialEthernet existingPort = ((BELROBEX.NetworkConfigurator.Interface.ILoadableElementNC)node).PortList.OfType<INCPortServiceSerialEthernet>()
					.FirstOrDefault (p => p.Address.Equals (serEthPort.Address));
				scenario.AddComment("Update Serial Ethernet {0} Pollingmode for port {1}",this.Service, serEthPort);
				IServiceSerialEthernet ethService = service as IServiceSerialEthernet;
				if (null != ethService) {
					scenario.Combine (serEthPort.UpdatePollingSetting (ethService.GetServiceTermination (existingPort)));
				}
			} else {
				Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, "Skipping update Polling Mode on port {0} because of conflicting card types", serEthPort);
			}
		}

		return scenario;
	}

	/// <summary>
	/// Uses the same lookup and skip rules as UnLoadInsertedPorts, but asks each port only for an
	/// advanced-settings update.
	/// </summary>
	private BELROBEX.Scenario UpdateAdvancedSettings(INode node, IService service){
		Scenario scenario = new Scenario(node.Address);
		foreach (INCPortServiceSerialEthernet serEthPort in service.GetInsertedPorts(node).OfType<INCPortServiceSerialEthernet>()){

			if (!serEthPort.Card.HasConflictingCardTypes ()) {
				INCPortServiceSerialEthernet existingPort = ((BELROBEX.NetworkConfigurator.Interface.ILoadableElementNC)node).PortList.OfType<INCPortServiceSerialEthernet>()
					.FirstOrDefault (p => p.Address.Equals (serEthPort.Address));
				scenario.AddComment("Update Serial Ethernet {0} Advanced settings for port {1}",this.Service, serEthPort);
				IServiceSerialEthernet ethService = service as IServiceSerialEthernet;
				if (null != ethService) {
					scenario.Combine (serEthPort.UpdateAdvancedSettings (ethService.GetServiceTermination (existingPort)));
				}
			} else {
				Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, "Skipping update Advanced Settings on port {0} because of conflicting card types", serEthPort);
			}
		}

		return scenario;
	}

	/// <summary>
	/// Reverts port configuration and sets all involved ports in the service NOT_IN_SERVICE state.
	/// </summary>
	/// <param name="node">Node.</param>
	public override BELROBEX.Scenario SetPortsNotInService(INode node)
	{
		Scenario scenario = new Scenario(node.Address);
		// The order is the reverse of SetAllPortsUp: the VLAN removal comes before the base steps
		// that take the ports out of service.
		scenario.Combine (this.RemoveAllPortsFromVlan (node));

		scenario.Combine (base.SetPortsNotInService (node));

		return scenario;
	}

	private BELROBEX.Scenario RemoveAllPortsFromVlan(INode node)
	{
		Scenario scenario = new Scenario(node.Address);
		var csmNC = node.CSM;
		if (null != csmNC) {
			var port = this.Service.InsertedPorts?.FirstOrDefault(p => p.NodeAddress.Equals(node.Address));
			// Besides matching NodeAddress, the port's Node address must also match before it is
			// removed from the VLAN.
			if (null != port && port.Node.Address.Equals(node.Address)){
				scenario.AddComment("Remove Serial Ethernet {0} from VLAN {1}",this.Service, this.Service.GetVlanIdForElement(node));
				scenario.Combine (csmNC.RemovePortFromVlan (
					port,
					this.Service.GetVlanIdForElement(node),
					false));
			}
		}

		return scenario;
	}
	/// <summary>
	/// Modifies the service parameters.
	/// </summary>
	/// <param name="node">Node for which scenario should be generated</param>
	/// <param name="oldService">previous state of the service for which we generate modification scenario</param>
	/// <returns>Scenario with commands for node</returns>
	public override BELROBEX.Scenario ModifyServiceParameters(INode node, IService oldService)
	{
		Scenario scenario = base.ModifyServiceParameters (node, oldService);

		var csmNC = node.CSM;
		bool isChanged = false;
		VlanService oldVlanService = oldService as VlanService;
		// Unless the node has a CSM and the old service is a VlanService, only the base
		// modification scenario is returned.
		if (null != csmNC && null != oldVlanService) {
			IServiceSerialEthernet measServ;
			// Configured ports are picked by comparing Node references, but the old node is found
			// by address, since the previous service holds its own node objects.
			List<INCPort> portsFromConfiguredService = this.Service.InsertedPorts.Where(port => port.Node == node).ToList();
			List<INCPort> portsFromMeasuredService = new List<INCPort>();

			var oldNode = oldService.AllInvolvedNodes.FirstOrDefault(n => n.Address.Equals(node.Address));
			if (null != oldNode) {
				portsFromMeasuredService.AddRange(oldService.InsertedPorts.Where(port => port.Node == oldNode));
			}

			int newVlanId = this.Service.GetVlanIdForElement (node);
			// oldNode may be null here when the node was not involved in the previous service.
			int oldVlanId = oldVlanService.GetVlanIdForElement (oldNode);

			// The two loops test for a change in both directions. For example, with old ports {A},
			// new ports {A, B} and the same VLAN id, B is missing from the old list, so isChanged
			// becomes true. A VLAN id change counts only when at least one port exists on either
			// side.
			foreach (var oldPort in portsFromMeasuredService) {
				if (newVlanId != oldVlanId || !portsFromConfiguredService.Contains (oldPort)) {
					// change is VID, some port is added/removed
					isChanged = true;
				}
			}

			foreach (var newPort in portsFromConfiguredService) {
				if (newVlanId != oldVlanId || !portsFromMeasuredService.Contains (newPort)) {
					// change is VID, some port is added/removed
					isChanged = true;
				}
			}

			// The per-port mode check runs only when the port sets and VLAN id match. Ports are
			// paired by address across every involved node's measured service.
			if (!isChanged) {
				// check if some port changes insertion mode
				foreach (INode nodeF in this.Service.AllInvolvedNodes) {
					measServ = nodeF.GetMeasuredService<SerialEthernet> (this.Service.Guid);
					if (null != measServ) {
						foreach (var oldPort in measServ.InsertedPorts) {
							var newPorts = this.Service.InsertedPorts.Where (p => p.Address.Equals (oldPort.Address));
							if(newPorts.Any()){
								INCPort newPort = newPorts.First ();
								if (this.Service.SelectedModePerPort [newPort] != measServ.SelectedModePerPort [oldPort]) {
									scenario.AddComment("Modify: port mode change detected: port:{0} New mode:{1}", newPort.ToString(), this.Service.SelectedModePerPort [newPort].ToString());
									isChanged = true;
								}
							}
						}
					}
				}
			}

			// measServ is reused to hold the previous service for the polling and
			// advanced-settings comparisons below.
			measServ = oldService as IServiceSerialEthernet;
			bool pollingModeChanged = !(measServ.Polling == this.Service.Polling);

            // after changes:
            // there was a configuration change - modify everything
            // there was no configuration change & polling changed - modify polling
			if (isChanged) {
				scenario.AddComment ("MODIFY: Serial Ethernet : Changes Detected: Start reconfiguration!");
				// On a change, the ports are unloaded from the old node using the old service's
				// terminations, then loaded again from the configured service. The unload is
				// skipped when there is no old node.
				if (null != oldNode) {
					scenario.Combine (this.UnLoadInsertedPorts (oldNode, oldService));
				}
				scenario.Combine (this.LoadInsertedPorts (node, this.Service));
				scenario.AddComment ("MODIFY: Serial:Ethernet : Changes Detected: reconfiguration Done!");
			} else {
				// When nothing structural changed, the polling and advanced-setting updates are
				// independent, so both may be added.
				if(pollingModeChanged) {
					scenario.AddComment ("MODIFY: Serial Ethernet : Port settings: polling mode !");
					scenario.Combine (this.UpdatePollingMode (node, this.Service));
				}
				if(AdvancedSettingsChanged(measServ, this.Service)){
					scenario.AddComment ("MODIFY: Serial Ethernet : Port settings: Advanced settings");
					scenario.Combine (this.UpdateAdvancedSettings (node, this.Service));
				}
			}
		}


		return scenario;
	}
		/// <summary>
		/// Returns true if any of the eight serial parameters differs. For example, a change in
		/// Baudrate alone gives true, so line settings such as baud rate, data bits, parity and
		/// stop bits are also applied through UpdateAdvancedSettings.
		/// </summary>
		private bool AdvancedSettingsChanged(IServiceSerialEthernet measuredService, IServiceSerialEthernet configuredService){
		return measuredService.AdvancedMode != configuredService.AdvancedMode ||
			measuredService.AdvancedModeLineTerminationCharacter != configuredService.AdvancedModeLineTerminationCharacter ||
			measuredService.AdvancedModeNumberOfBytes != configuredService.AdvancedModeNumberOfBytes ||
			measuredService.AdvancedModeTimerTimeout != configuredService.AdvancedModeTimerTimeout ||
			measuredService.Baudrate != configuredService.Baudrate ||
			measuredService.DataBits != configuredService.DataBits ||
			measuredService.Parity != configuredService.Parity ||
			measuredService.StopBits != configuredService.StopBits;
	}
	}
}
