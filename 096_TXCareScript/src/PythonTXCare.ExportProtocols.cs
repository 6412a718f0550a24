/*
 * Turns the configuration held by the network configurator into lists of script command strings
 * that either recreate or delete protocol instances. ExportProtocols gets every protocol grouped
 * under a parent address and walks a fixed number of groups in the order the collection yields
 * them. It then hands the next group to the MSTP exporter and sorts the rest by a voice-app index.
 * Each protocol goes through ExportProtocol, which picks an exporter from a lazily filled table
 * keyed by the parent's name. In build mode the six exporters shown set a step and target on a
 * data handler, take one wizard step that replaces Context.WizardData, and on success format the
 * handler's properties into Create/Set/Add lines closed by Finish().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.ElementManager;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Wizard.DAO;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.XtranMacTable.NetworkConfigurator.Wizard;
	
namespace TXCare_Script
{
	public static partial class PythonTXCare
	{		
		#region DLL export
		/// <summary>
		/// Builds the sticky-MAC part of the script from the retrieved wizard data. If the
		/// retrieval fails, or no service entries exist, it returns an empty list, so the caller
		/// gets no ConfigureStickyMAC()/Finish() pair.
		/// </summary>
		public static List<string> ExportServicesAddonStickyMac()
		{
			var commands = new List<string>();
			MethodResult result;
			var wizardData = RetrieveStickyMAC(out result);
			if (result.Success)
			{
				var stickyMacHandler = new XtranStickyMacWizardDataHandler();
				stickyMacHandler.LoadWizardData(wizardData);
				// Any() counts entries whatever their flag, so a map holding only disabled
				// services still yields ConfigureStickyMAC() followed directly by the trusted-port
				// lines and Finish().
				if (stickyMacHandler.ServiceStickyMacEnabled.Any())
				{
					commands.Add("ConfigureStickyMAC()");
					foreach (var entry in stickyMacHandler.ServiceStickyMacEnabled)
					{
						if (entry.Value)
						{
							// Only enabled services reach this line, so the second argument always
							// formats as "True".
							commands.Add(string.Format("SetStickyMACForService(\"{0}\", \"{1}\")", entry.Key, entry.Value));
						}
					}
					foreach (var entry in stickyMacHandler.TrustedPorts)
					{
						foreach (var trustedPort in entry.Value)
						{
							// Every port listed under a key becomes its own line, and the literal
							// true formats as "True". A key with two ports gives two
							// SetTrustedPort lines.
							commands.Add(string.Format("SetTrustedPort(\"{0}\", \"{1}\", \"{2}\")", entry.Key, trustedPort, true));
						}
					}
					commands.Add("Finish()");
				}
			}
			return commands;
		}

		/// <summary>
		/// Collects commands for all protocols, in an order set by the position of each group in
		/// the collection. The out result of GetAllProtocols is not checked, so a failed fetch
		/// still goes through the steps below with whatever collection came back.
		/// </summary>
		public static List<string> ExportProtocols(bool delete = false)
		{
			MethodResult result;
			var commands = new List<string>();
			var protocols = NetworkConfigurator.GetAllProtocols(Context.Cookie, out result);
			if (delete)
			{
				// FirstOrDefault returns the first group with a non-null list. If there is none,
				// it returns a default pair whose key and value are both null, so both checks
				// below skip. Removing the found key after exporting is what moves the next block
				// on to the following group. In delete mode this repeats five times, so the first
				// five non-null groups are deleted in collection order before any MSTP or
				// voice-app group.
				KeyValuePair<Address, List<Address>> listOfProtocols = protocols.FirstOrDefault(parent => parent.Value != null);
				if (listOfProtocols.Value != null)
				{
					foreach (var protocol in listOfProtocols.Value)
					{
						commands.AddRange(ExportProtocol(protocol, delete));
					}
				}
				// The key is non-null only when a group was found, and removing it keeps the same
				// group from being picked again below or by the final loop.
				if (listOfProtocols.Key != null)
				{
					protocols.Remove(listOfProtocols.Key);
				}
				listOfProtocols = protocols.FirstOrDefault(parent => parent.Value != null);
				if (listOfProtocols.Value != null)
				{
					foreach (Address protocol in listOfProtocols.Value)
					{
						commands.AddRange(ExportProtocol(protocol, delete));
					}
				}
				if (listOfProtocols.Key != null)
				{
					protocols.Remove(listOfProtocols.Key);
				}
				listOfProtocols = protocols.FirstOrDefault(parent => parent.Value != null);
				if (listOfProtocols.Value != null)
				{
					foreach (Address protocol in listOfProtocols.Value)
					{
						commands.AddRange(ExportProtocol(protocol, delete));
					}
				}
				if (listOfProtocols.Key != null)
				{
					protocols.Remove(listOfProtocols.Key);
				}
				listOfProtocols = protocols.FirstOrDefault(parent => parent.Value != null);
				if (listOfProtocols.Value != null)
				{
					foreach (Address protocol in listOfProtocols.Value)
					{
						commands.AddRange(ExportProtocol(protocol, delete));
					}
				}
				if (listOfProtocols.Key != null)
				{
					protocols.Remove(listOfProtocols.Key);
				}
				listOfProtocols = protocols.FirstOrDefault(parent => parent.Value != null);
				// The extra Any() check changes nothing here: an empty list just runs the loop
				// zero times, and the key is still removed.
				if (listOfProtocols.Value != null && listOfProtocols.Value.Any())
				{
					foreach (Address protocol in listOfProtocols.Value)
					{
						commands.AddRange(ExportProtocol(protocol, delete));
					}
				}
				if (listOfProtocols.Key != null)
				{
					protocols.Remove(listOfProtocols.Key);
				}
			}

			// Build mode handles only two leading groups. The first one, if it is non-empty, is
			// followed by the IGMP snooping type properties, which are exported once for its
			// parent key rather than per protocol.
			if (!delete)
			{
				var listOfProtocols = protocols.FirstOrDefault(parent => parent.Value != null);
				if (listOfProtocols.Value != null)
				{
					foreach (Address protocol in listOfProtocols.Value)
					{
						commands.AddRange(ExportProtocol(protocol, delete));
					}
					if (listOfProtocols.Value.Any())
					{
						// The group key (the parent address) is passed here, not a protocol
						// address. An empty first group therefore produces no type-property lines.
						commands.AddRange(ExportIGMPSnoopingProtocolTypeProperties(listOfProtocols.Key));
					}
				}
				if (listOfProtocols.Key != null)
				{
					protocols.Remove(listOfProtocols.Key);
				}
				listOfProtocols = protocols.FirstOrDefault(parent => parent.Value != null);
				if (listOfProtocols.Value != null)
				{
					foreach (Address protocol in listOfProtocols.Value)
					{
						commands.AddRange(ExportProtocol(protocol, delete));
					}
				}
				if (listOfProtocols.Key != null)
				{
					protocols.Remove(listOfProtocols.Key);
				}
			}

			// Whichever non-null group comes next is treated as the MSTP instances and exported as
			// a whole list in one call. This is the sixth group in delete mode and the third in
			// build mode, so the grouping order of GetAllProtocols decides which group lands here.
			var mstpInstances = protocols.FirstOrDefault(parent => parent.Value != null);
			if (mstpInstances.Value != null)
			{
				commands.AddRange(ExportMstpInstances(mstpInstances.Value, delete));
				protocols.Remove(mstpInstances.Key);
			}

			// The remaining groups are sorted by GetVoiceAppProtocolIndex, with a new
			// ProtocolFilters built for each group. OrderBy is stable, so groups with equal
			// indexes keep their collection order. Each protocol in each group is then exported
			// one by one.
			foreach (var listOfProtocols in protocols.OrderBy(parent => new ProtocolFilters().GetVoiceAppProtocolIndex(parent)))
			{
				foreach (Address protocol in listOfProtocols.Value)
				{
					commands.AddRange(ExportProtocol(protocol, delete));
				}
			}

			return commands;
		}
		#endregion


		/// <summary>
		/// Maps a protocol type name to its exporter. The shared protocolExportFunctions table is
		/// filled with fifteen entries on the first call that finds it empty and reused afterwards.
		/// A name not in the table gives null.
		/// </summary>
		private static ExportFunction GetExportFunction(string protocolType)
		{
			if (protocolExportFunctions.Count == 0)
			{
				protocolExportFunctions.Add(BELROBEX.NetworkConfigurator.MACACL.MACACL.ProtocolTypeName, ExportMacAcl);
				protocolExportFunctions.Add(BELROBEX.NetworkConfigurator.AclIpXtran.IPACL.ProtocolTypeName, ExportIpAcl);
				protocolExportFunctions.Add(BELROBEX.NetworkConfigurator.VoiceProtocolApp.VoiceProtocolApp.ProtocolTypeName, ExportVoiceApplication);
				protocolExportFunctions.Add(BELROBEX.NetworkConfigurator.VoiceAppDefaultConfig.VoiceAppDefaultConfig.ProtocolTypeName, ExportVoiceAppDefaultConfig);
				protocolExportFunctions.Add(BELROBEX.NetworkConfigurator.VRF.VirtualRouter.ProtocolTypeName, ExportVrf);
				protocolExportFunctions.Add(BELROBEX.NetworkConfigurator.Routing.StaticRouting.ProtocolTypeName, ExportStaticRouting);
				protocolExportFunctions.Add(BELROBEX.NetworkConfigurator.VRRP.VRRP.ProtocolTypeName, ExportVRRP);
				protocolExportFunctions.Add(BELROBEX.NetworkConfigurator.OSPF.OSPF.ProtocolTypeName, ExportOSPF);
				protocolExportFunctions.Add(BELROBEX.NetworkConfigurator.PIM.PIM.ProtocolTypeName, ExportPIM);
				protocolExportFunctions.Add(BELROBEX.NetworkConfigurator.IGMP.IGMP.ProtocolTypeName, ExportIGMP);
				protocolExportFunctions.Add(BELROBEX.NetworkConfigurator.MRP.MRP.ProtocolTypeName, ExportMRPInstance);
				protocolExportFunctions.Add(BELROBEX.NetworkConfigurator.MRP.RGERP.ProtocolTypeName, ExportRGERPInstance);
				protocolExportFunctions.Add(BELROBEX.NetworkConfigurator.IGMPSnooping.IGMPSnooping.ProtocolTypeName, ExportIGMPSnoopingInstance);
				protocolExportFunctions.Add(BELROBEX.NetworkConfigurator.UserQos.UserQos.ProtocolTypeName, ExportUserQos);
				protocolExportFunctions.Add(BELROBEX.NetworkConfigurator.CpuQos.CpuQos.ProtocolTypeName, ExportCpuQos);
			}
			ExportFunction func = null;
			if (protocolExportFunctions.ContainsKey(protocolType))
			{
				func = protocolExportFunctions[protocolType];
			}
			return func;
		}

		/// <summary>
		/// The protocol type is read from the name of the protocol's parent address. A type with no
		/// exporter yields an empty list, so that protocol simply leaves no lines in the script.
		/// When an exporter exists, its own list is returned in place of the new one.
		/// </summary>
		internal static List<string> ExportProtocol(Address protocolAddress, bool delete = false)
		{
			List<string> commands = new List<string>();
			var functionDelegate = GetExportFunction(protocolAddress.ParentAddress.Name);
			if (functionDelegate != null)
			{
				commands = functionDelegate(protocolAddress, delete);
			}
			return commands;
		}

		#region Export

		/// <summary>
		/// Delete mode emits one DeleteMACACL line from the escaped protocol address and never
		/// touches the wizard.
		/// </summary>
		public static List<string> ExportMacAcl(Address address, bool delete)
		{
			var commands = new List<string>();
			if (delete)
			{
				commands.Add(string.Format("DeleteMACACL(\"{0}\")", GetEscapeStringForScripting(address)));
				return commands;
			}
			var handler = GetMACACLDataHandler();
			
			// The step and the target protocol are set before the wizard step is taken, and the
			// handler's properties are read only after that step returns with success.
			handler.WizardStep = MACACLWizardStep.RetreiveAcl;
			handler.CreatedProtocol = address;
			MethodResult result;
			// Context.WizardData is overwritten with the returned data even when the step fails,
			// so the next exporter starts from this result.
			Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
			if (result.Success)
			{
				commands.Add(string.Format("CreateMACACL(\"{0}\")", GetEscapeStringForScripting(handler.SelectedVLAN)));
				foreach (var portConfiguration in handler.MACACLPorts)
				{
					commands.Add(string.Format("SetPortMACACLEnabled(\"{0}\", \"{1}\")", GetEscapeStringForScripting(portConfiguration.Key), portConfiguration.Value.MACACLEnabled));
				}
				foreach (var rule in handler.MACACLRules.Values)
				{
					// Only rules with Allow set are written; other rules in MACACLRules produce no
					// line.
					if (rule.Allow)
					{
						commands.Add(string.Format("AddMACAddress(\"{0}\", \"{1}\")", GetEscapeStringForScripting(rule.PortAddress), rule.MacAddress));
					}
				}
				commands.Add("Finish()");
				// The empty string after Finish() leaves a blank line between ACL blocks. The VRF,
				// static routing and VRRP exporters do not add one.
				commands.Add(string.Empty);
			}
			return commands;
		}

		public static List<string> ExportIpAcl(Address address, bool delete)
		{
			var commands = new List<string>();

			if (delete)
			{
				commands.Add(string.Format("DeleteIPACL(\"{0}\")", GetEscapeStringForScripting(address)));
				return commands;
			}
			var handler = GetIPACLDataHandler();
			handler.WizardStep = IpAclDataHandler.IpAclWizardStep.RetrieveIpAcl;
			handler.CreatedProtocol = address;
			MethodResult result;
			Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
			if (result.Success)
			{
				commands.Add(string.Format("CreateIPACL(\"{0}\")", GetEscapeStringForScripting(handler.SelectedService)));
				// Each port emits EnableIPACL only when its flag is set, but its rules are listed
				// either way, so a disabled port can still have AddIPACLRule lines.
				foreach (IpAclPort port in handler.PortConfiguration)
				{
					if (port.EnableIpAcl)
					{
						commands.Add(string.Format("EnableIPACL(\"{0}\")", GetEscapeStringForScripting(port.PortAddress)));
					}
					foreach (var rule in port.Rules)
					{
						// The filter and priority are written through ToString, while the port,
						// source and destination are escaped like the other address arguments.
						commands.Add(string.Format("AddIPACLRule(\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\")",
							GetEscapeStringForScripting(port.PortAddress), GetEscapeStringForScripting(rule.SourceNetworkAddress), GetEscapeStringForScripting(rule.DestinationNetworkAddress),
							rule.Filter.ToString(), rule.Priority.ToString()));
					}
				}
				commands.Add("Finish()");
				commands.Add(string.Empty);
			}
			return commands;
		}

		public static List<string> ExportVrf(Address address, bool delete)
		{
			var commands = new List<string>();
			if (delete)
			{
				commands.Add(string.Format("DeleteVirtualRouter(\"{0}\")", GetEscapeStringForScripting(address)));
				return commands;
			}
			var handler = GetVrfDataHandler() as VrfDataHandler;
			
			handler.WizardStep = VrfDataHandler.VrfWizardStep.retrieveCurrentConfiguration;
			handler.CreatedVRFInstance = address;
			MethodResult result;
			Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
			if (result.Success)
			{
				commands.Add(string.Format("CreateVirtualRouter(\"{0}\", \"{1}\")", GetEscapeStringForScripting(handler.InstanceName), GetEscapeStringForScripting(handler.SelectedOwner)));
				// The ARP, TTL and ICMP values are formatted with string.Format, so boolean flags
				// appear as "True" or "False" inside the quotes.
				commands.Add(string.Format("SetVirtualRouterARPRetries(\"{0}\")", handler.ARPRetries));
				commands.Add(string.Format("SetVirtualRouterARPTimeout(\"{0}\")", handler.ARPTimeout));
				commands.Add(string.Format("SetVirtualRouterIpDefaultTTL(\"{0}\")", handler.IPDefaultTTL));
				commands.Add(string.Format("SetVirtualRouterSendICMPEchoReply(\"{0}\")", handler.IPEchoReply));
				commands.Add(string.Format("SetVirtualRouterSendICMPMaskReply(\"{0}\")", handler.IPMaskReply));
				commands.Add(string.Format("SetVirtualRouterSendICMPRedirects(\"{0}\")", handler.IPRedirects));
				commands.Add(string.Format("SetVirtualRouterSendICMPUnreachable(\"{0}\")", handler.IPUnreachables));
				foreach (var vlAddress in handler.InsertedVirtualLans)
				{
					commands.Add(string.Format("AddService(\"{0}\")", GetEscapeStringForScripting(vlAddress)));
					// Each inserted VLAN emits AddService and then SetIPAddress. The IP comes from
					// VirtualLanSettings looked up by that same VLAN address, so the lookup needs
					// an entry for every inserted VLAN. Router ports below follow the same pattern
					// with RouterPortSettings.
					commands.Add(string.Format("SetIPAddress(\"{0}\", \"{1}\")", GetEscapeStringForScripting(vlAddress), handler.VirtualLanSettings[vlAddress]));
				}
				foreach (var portAddress in handler.InsertedRouterPorts)
				{
					commands.Add(string.Format("AddPort(\"{0}\")", GetEscapeStringForScripting(portAddress)));
					commands.Add(string.Format("SetIPAddress(\"{0}\", \"{1}\")", GetEscapeStringForScripting(portAddress), handler.RouterPortSettings[portAddress]));
				}
				commands.Add("Finish()");
			}
			return commands;
		}

		public static List<string> ExportStaticRouting(Address address, bool delete)
		{
			var commands = new List<string>();
			if (delete)
			{
				commands.Add(string.Format("DeleteStaticRouting(\"{0}\")", GetEscapeStringForScripting(address)));
				return commands;
			}
			var handler = GetStaticRoutingDataHandler() as StaticRoutingDataHandler;
			
			handler.WizardStep = StaticRoutingDataHandler.StaticRoutingWizardStep.retrieveCurrentConfiguration;
			handler.CreatedProtocol = address;
			MethodResult result;
			Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
			if (result.Success)
			{
				commands.Add(string.Format("CreateStaticRouting(\"{0}\")", GetEscapeStringForScripting(handler.SelectedVrfInstance)));
				foreach (var rule in handler.RoutingRules)
				{
					// The whole rule is packed into one string argument. Destination A, via B and
					// distance 5 give AddStaticRoutingRule("A VIA B [5]").
					commands.Add(string.Format("AddStaticRoutingRule(\"{0} VIA {1} [{2}]\")", rule.DestinationAddress, rule.ViaAddress, rule.Distance));
				}
				commands.Add("Finish()");
			}
			return commands;
		}

		public static List<string> ExportVRRP(Address address, bool delete)
		{
			var commands = new List<string>();
			if (delete)
			{
				commands.Add(string.Format("DeleteVRRP(\"{0}\")", GetEscapeStringForScripting(address)));
				return commands;
			}
			var handler = GetVRRPDataHAndler();
			handler.WizardStep = BELROBEX.NetworkConfigurator.Wizard.VRRPWizardStep.RetrieveVRRP;
			handler.CreatedProtocol = address;
			MethodResult result;
			Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
			if (result.Success)
			{
				// Every VRRP detail expands into six lines, all keyed by its ProtocolAddress and
				// Address pair. Unlike the name, these two arguments are not passed through
				// GetEscapeStringForScripting.
				commands.Add(string.Format("CreateVRRP(\"{0}\", \"{1}\")", GetEscapeStringForScripting(handler.Name), handler.VRRPId));
				foreach (var detail in handler.VRRPDetails)
				{
					commands.Add(string.Format("AddInterface(\"{0}\", \"{1}\", \"{2}\")", detail.ProtocolAddress, detail.Address, detail.GroupId));
					commands.Add(string.Format("SetVirtualIPAddress(\"{0}\", \"{1}\", \"{2}\")", detail.ProtocolAddress, detail.Address, detail.IPv4));
					commands.Add(string.Format("SetInterfaceAdvertisementInterval(\"{0}\", \"{1}\", \"{2}\")", detail.ProtocolAddress, detail.Address, detail.Interval));
					commands.Add(string.Format("SetInterfacePreempt(\"{0}\", \"{1}\", \"{2}\")", detail.ProtocolAddress, detail.Address, detail.Preempt));
					commands.Add(string.Format("SetInterfaceTextAuthentication(\"{0}\", \"{1}\", \"{2}\")", detail.ProtocolAddress, detail.Address, detail.TextAuthentication));
					commands.Add(string.Format("SetInterfacePriority(\"{0}\", \"{1}\", \"{2}\")", detail.ProtocolAddress, detail.Address, detail.Priority));
				}
				commands.Add("Finish()");
			}
			return commands;
		}

		public static List<string> ExportOSPF(Address address, bool delete)
		{
			var commands = new List<string>();
			// The list opens with Environment.NewLine in both modes, so a delete returns two
			// entries: the line break and DeleteOSPF.
			commands.Add(Environment.NewLine);
			if (delete)
			{
				commands.Add(string.Format("DeleteOSPF(\"{0}\")", GetEscapeStringForScripting(address)));
				return commands;
			}
			var handler = GetOSPFDataHandler() as OSPFDataHandler;
			
			handler.WizardStep = OSPFWizardStep.RetreiveOSPF;
			handler.CreatedProtocol = address;
			MethodResult result;
			Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
			if (result.Success)
			{
				// Area number and autonomous system are written as their default string forms;
				// only the name is escaped.
				commands.Add(string.Format("CreateOSPF(\"{0}\", \"{1}\", \"{2}\")", GetEscapeStringForScripting(handler.Name), handler.AreaNo, handler.AutonomousSystem));
				commands.Add(string.Format("SetAreaSummarize(\"{0}\")", handler.AreaSummarize));
				commands.Add(string.Format("SetRFC1583Compatible(\"{0}\")", handler.RFC1583Compatible));
				foreach (var vrf in handler.SelectedVRFs)
				{
					commands.Add(string.Format("AddVirtualRouter(\"{0}\", \"{1}\")", vrf.Key, vrf.Value.RouterID));
					// ASBR, default-information, redistribution and external summary lines are
					// written only for a backbone area. The ABR settings, default route cost and
					// inter-area ranges after this block are written for every selected virtual
					// router.
					if (handler.IsBackbone)
					{
						commands.Add(string.Format("SetVirtualRouterASBRRouter(\"{0}\", \"{1}\")", vrf.Key, vrf.Value.ASBRRouter));
						commands.Add(string.Format("SetVirtualRouterDefaultInformationOriginateAlways(\"{0}\", \"{1}\")", vrf.Key, vrf.Value.DefaultInformationOriginateAlways));
						commands.Add(string.Format("SetVirtualRouterDefaultInformationOriginateAlwaysCost(\"{0}\", \"{1}\")", vrf.Key, vrf.Value.DefaultInformationOriginateAlwaysCost));
						commands.Add(string.Format("SetVirtualRouterRedistributeConnected(\"{0}\", \"{1}\")", vrf.Key, vrf.Value.RedistributeConnected));
						commands.Add(string.Format("SetVirtualRouterRedistributeStatic(\"{0}\", \"{1}\")", vrf.Key, vrf.Value.RedistributeStatic));
						// Each summary address gives one AddVirtualRouterSummExtRoutes line, so a
						// router with three summaries adds three lines.
						foreach (var sum in vrf.Value.SummaryAddress)
						{
							commands.Add(string.Format("AddVirtualRouterSummExtRoutes(\"{0}\", \"{1}\")", vrf.Key, sum));
						}
					}
					commands.Add(string.Format("SetVirtualRouterABRRouter(\"{0}\", \"{1}\")", vrf.Key, vrf.Value.ABRRouter));
					commands.Add(string.Format("SetVirtualRouterABRType(\"{0}\", \"{1}\")", vrf.Key, vrf.Value.ABRType));
					commands.Add(string.Format("SetVirtualRouterDefaultRouteCost(\"{0}\", \"{1}\")", vrf.Key, vrf.Value.DefaultRouteCost));
					foreach (var range in vrf.Value.Range)
					{
						// Each entry in Range gives one inter-area summary line for the same
						// router key.
						commands.Add(string.Format("AddVirtualRouterSummInterAreaRoutes(\"{0}\", \"{1}\")", vrf.Key, range));
					}
				}
				foreach (var interfaceConfiguration in handler.SelectedInterfaces)
				{
					// Interfaces are keyed by a VRF and interface address pair. Each one yields
					// eleven lines: AddInterface plus ten per-interface settings, including the
					// authentication key and message digest key as stored.
					commands.Add(string.Format("AddInterface(\"{0}\", \"{1}\")", interfaceConfiguration.Key.VRFAddress, interfaceConfiguration.Key.InterfaceAddress));
					commands.Add(string.Format("SetInterfaceRetransmitInterval(\"{0}\", \"{1}\", \"{2}\")", interfaceConfiguration.Key.VRFAddress, interfaceConfiguration.Key.InterfaceAddress, interfaceConfiguration.Value.RetransmitInterval));
					commands.Add(string.Format("SetInterfaceTransmitDelay(\"{0}\", \"{1}\", \"{2}\")", interfaceConfiguration.Key.VRFAddress, interfaceConfiguration.Key.InterfaceAddress, interfaceConfiguration.Value.TransmitDelay));
					commands.Add(string.Format("SetInterfacePriority(\"{0}\", \"{1}\", \"{2}\")", interfaceConfiguration.Key.VRFAddress, interfaceConfiguration.Key.InterfaceAddress, interfaceConfiguration.Value.Priority));
					commands.Add(string.Format("SetInterfaceHelloInterval(\"{0}\", \"{1}\", \"{2}\")", interfaceConfiguration.Key.VRFAddress, interfaceConfiguration.Key.InterfaceAddress, interfaceConfiguration.Value.HelloInterval));
					commands.Add(string.Format("SetInterfaceDeadInterval(\"{0}\", \"{1}\", \"{2}\")", interfaceConfiguration.Key.VRFAddress, interfaceConfiguration.Key.InterfaceAddress, interfaceConfiguration.Value.DeadInterval));
					commands.Add(string.Format("SetInterfaceCost(\"{0}\", \"{1}\", \"{2}\")", interfaceConfiguration.Key.VRFAddress, interfaceConfiguration.Key.InterfaceAddress, interfaceConfiguration.Value.Cost));
					commands.Add(string.Format("SetInterfaceAuthentication(\"{0}\", \"{1}\", \"{2}\")", interfaceConfiguration.Key.VRFAddress, interfaceConfiguration.Key.InterfaceAddress, interfaceConfiguration.Value.Authentication));
					commands.Add(string.Format("SetInterfaceAuthenticationKey(\"{0}\", \"{1}\", \"{2}\")", interfaceConfiguration.Key.VRFAddress, interfaceConfiguration.Key.InterfaceAddress, interfaceConfiguration.Value.AuthenticationKey));
					commands.Add(string.Format("SetInterfaceMessageDigestKey(\"{0}\", \"{1}\", \"{2}\")", interfaceConfiguration.Key.VRFAddress, interfaceConfiguration.Key.InterfaceAddress, interfaceConfiguration.Value.MessageDigestKey));
					commands.Add(string.Format("SetInterfacePassive(\"{0}\", \"{1}\", \"{2}\")", interfaceConfiguration.Key.VRFAddress, interfaceConfiguration.Key.InterfaceAddress, interfaceConfiguration.Value.Passive));
				}
				// Finish() closes the OSPF block; no blank entry follows it here, since the
				// leading line break is what separates OSPF blocks.
				commands.Add("Finish()");
			}
			return commands;
		}



		#endregion
	}
}
