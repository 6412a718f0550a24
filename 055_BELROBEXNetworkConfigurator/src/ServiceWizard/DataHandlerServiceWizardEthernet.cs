/*
 * Holds and edits the Ethernet part of a service wizard's state, with every value stored in a
 * ServiceWizardEthernetWizardData object reached through WizardData. Port, node and VLAN settings
 * are kept there as lists or dictionaries, and several properties turn lists into dictionaries and
 * back on each access. Because those getters build new dictionaries and copies, callers change a
 * copy and then assign it back through the setter. Switching between VLAN-based and mixed mode,
 * removing ports and toggling E-Tree all reset or prune related collections, so the per-port maps
 * stay in step with the port selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator;
using static BELROBEX.NetworkConfigurator.Service.EthernetDefines;
using BELROBEX.Common.Util;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    /// <summary>
    /// Adds to the base wizard handler the Ethernet-only data: E-Tree modes per port, VLAN per
    /// node, tag/untag conversion per port, and the VLAN ids used by mixed services on switch
    /// ports.
    /// </summary>
    public class DatahandlerServiceWizardEthernet : ServiceWizardDataHandler, IDatahandlerServiceWizardEthernet
    {
        #region defaults

        /// <summary>
        /// Mode given to each newly added port, and to every inserted port when E-Tree is switched
        /// on.
        /// </summary>
        public const PortETreeMode CONST_DEFAULT_ETREEMODE = PortETreeMode.Leaf;

        #endregion

        #region constructors
        /// <summary>
        /// Wraps existing wizard data and leaves it as it is.
        /// </summary>
        public DatahandlerServiceWizardEthernet(WCFWizardData data)
            : base(data)
        {
        }

        /// <summary>
        /// Starts a new Ethernet wizard with fresh data created through the overridable factory
        /// below.
        /// </summary>
        public DatahandlerServiceWizardEthernet()
        {
            WizardData = CreateWizardDataForType("ServiceWizardEthernet");
        }


        public static global::ServiceWizardData CreateWizardData()
        {
            return new ServiceWizardEthernetWizardData("ServiceWizardEthernet");
        }

        /// <summary>
        /// Makes the base class create the Ethernet-specific data type, so the TheWizardData cast
        /// below succeeds.
        /// </summary>
        public override WCFWizardData CreateWizardDataForType(string type)
        {
            return new ServiceWizardEthernetWizardData(type);
        }


        /// <summary>
        /// The base load runs first, then ImportData copies the Ethernet fields; input of any other
        /// data type gets only the base handling.
        /// </summary>
        public override void LoadWizardData(WCFWizardData wizardData)
        {
            base.LoadWizardData(wizardData);
            var serviceWizardEthernetData = wizardData as ServiceWizardEthernetWizardData;
            if (serviceWizardEthernetData != null)
            {
                WizardData.ImportData(serviceWizardEthernetData);
            }
        }

        /// <summary>
        /// Maps the stored integer step to the Ethernet step enum; an integer with no matching enum
        /// member reads as null, and assigning null leaves the stored step unchanged.
        /// </summary>
        public ServiceEthernetWizardStep? SpecificWizardStep
        {
            get
            {
                ServiceEthernetWizardStep? result = null;
                if (Enum.IsDefined(typeof(ServiceEthernetWizardStep), WizardData.WizardStep))
                {
                    result = (ServiceEthernetWizardStep)WizardData.WizardStep;
                }
                return result;
            }
            set
            {
                if (value.HasValue)
                {
                    WizardData.WizardStep = (int)value.Value;
                }
            }
        }

        #endregion


        #region VLAN

        /// <summary>
        /// Reads false when the stored data holds no value, because false is the default passed to
        /// GetProperty.
        /// </summary>
        public bool VlanBased
        {
            get
            {
                return WizardData.GetProperty("VlanBased", false);
            }
            set
            {
                if (!IsModifying)
                {
                    // Compares against the old value before SetProperty below runs, so the reset
                    // only happens on a real switch between pure Ethernet and pure VLAN, and never
                    // while IsModifying is true.
                    if (VlanBased != value)
                    {
                        // Changing the VlanBased setting (pure Ethernet/pure VLAN)
                        // The topology is reset
                        ClearSelectedConnectionNodesAndLinks();
                        ClearSelectedPorts();
                        SelectedMixedVlanIDsAndNames = new Dictionary<int, string>();
                        IsParentService = false;
                    }
                }
                WizardData.SetProperty("VlanBased", value);
            }
        }

        public bool IsReconfigurationCreatedFromPort
        {
            get { return WizardData.GetProperty("IsReconfigurationCreatedFromPort", false); }
            set { WizardData.SetProperty("IsReconfigurationCreatedFromPort", value); }
        }

        /// <summary>
        /// Runs the base clear first, then replaces the four Ethernet per-port collections with
        /// empty ones so no E-Tree mode, VLAN list or tag config survives for a port that is no
        /// longer selected.
        /// </summary>
        public override void ClearSelectedPorts()
        {
            base.ClearSelectedPorts();
            TheWizardData.PortsETreeModes = new Dictionary<Address, PortETreeMode>();
            TheWizardData.PortVlanIdList = new Dictionary<Address, List<int>>();
            TheWizardData.SelectedPortVlanTagUntag = new List<EthernetPortVlanTagUntagConfig>();
            TheWizardData.SelectedSwitchPortVlanTagUntag = new Dictionary<Address, Dictionary<int, EthernetPortVlanTagUntagConfig>>();
        }

        /// <summary>
        /// A value of -1 means no default VLAN; the setter also sets VlanBased, so assigning 100
        /// while in mixed mode turns VlanBased on and triggers its topology reset, while assigning
        /// -1 turns it off.
        /// </summary>
        public int DefaultVlan
        {
            get
            {
                return WizardData.GetProperty("DefaultVlan", -1);
            }
            set
            {
                WizardData.SetProperty("DefaultVlan", value);
                VlanBased = value > -1;
            }
        }

        /// <summary>
        /// The as cast gives null when WizardData is not the Ethernet data type; only some
        /// accessors below check for that.
        /// </summary>
        private ServiceWizardEthernetWizardData TheWizardData
        {
            get
            {
                return WizardData as ServiceWizardEthernetWizardData;
            }
        }

        /// <summary>
        /// Copies the outer dictionary only, so the inner VLAN id lists are the same objects as in
        /// the stored data.
        /// </summary>
        public Dictionary<Address, List<int>> GetPortVlanIdList()
        {
            return new Dictionary<Address, List<int>>(PortVlanIdList);
        }

		public List<int> AvailableVids
		{
			get
            {
				return TheWizardData.AvailableVids;
			}
			set
			{
				TheWizardData.AvailableVids = value;
			}
		}

		#region VLAN per node & Node Mapping

		/// <summary>
		/// Only VLANs above zero that differ from the default are kept as overrides; with
		/// DefaultVlan 10, setting 20 stores it while setting 10 or 0 removes the entry, and the
		/// egress tag configs of the node's ports are updated with the given value either way.
		/// </summary>
		public void SetNodeVlan(Address nodeAddress, int nodeVlan)
		{
			var vlanPerNode = VlanPerNode;
			if (nodeVlan > 0 && nodeVlan != DefaultVlan)
			{
				vlanPerNode[nodeAddress] = nodeVlan;
			}
			else
			{
				vlanPerNode.Remove(nodeAddress);
			}
			// VlanPerNode returns a new dictionary, so the change only persists once it is
			// assigned back here.
			VlanPerNode = vlanPerNode;
			ReconfigureVlanTagUntag(nodeAddress, nodeVlan);
		}

		/// <summary>
		/// Lookup order: an explicit override, then 0 when the service is not VLAN-based, then
		/// DefaultVlan.
		/// </summary>
		public int GetNodeVlan(Address nodeAddress)
		{
			var vlanPerNode = VlanPerNode;
			if (vlanPerNode.ContainsKey(nodeAddress))
			{
				return vlanPerNode[nodeAddress];
			}
			else if (!VlanBased)
			{
				return 0; // Mixed service, default ser_tag 0
			}
			else
			{
				return DefaultVlan;
			}
		}

		/// <summary>
		/// Serializable address and VLAN pair; node VLANs are stored as a list of these and turned
		/// into a dictionary by VlanPerNode.
		/// </summary>
		[DataContract]
		public class NodeVlanData
		{
			public NodeVlanData() { }
			public NodeVlanData(Address nodeAddress, int vlan)
			{
				NodeAddress = nodeAddress;
				Vlan = vlan;
			}

			[DataMember]
			public Address NodeAddress { get; set; }

			[DataMember]
			public int Vlan { get; set; }
		}

		// IList<> is generated instead of List<> if List is set as the type.
		private List<NodeVlanData> NodeVlansList
		{
			get
			{
				return TheWizardData.NodeVlansList;
			}
			set
			{
				TheWizardData.NodeVlansList = value;
			}
		}

		/// <summary>
		/// Each read builds a new dictionary from the stored list, and ToDictionary throws if the
		/// list holds the same node address twice; each write replaces the whole list.
		/// </summary>
		public Dictionary<Address, int> VlanPerNode
		{
			get
			{
				return NodeVlansList.ToDictionary(
					nodeVlanData => nodeVlanData.NodeAddress,
					portVlanData => portVlanData.Vlan);
			}
			set
			{
				NodeVlansList = value
					.Select(keyValuePair => new NodeVlanData(keyValuePair.Key, keyValuePair.Value))
					.ToList();
			}
		}

		#endregion VLAN per node & Node Mapping

		public Boolean DoubleTaggingSupported { get; set; }

		#region VLAN/Port

		// IList<> is generated instead of List<> if List is set as the type.
		private List<EthernetPortVlanTagUntagConfig> SelectedPortVlanTagUntag
		{
			get
			{
				return TheWizardData.SelectedPortVlanTagUntag;
			}
			set
			{
				TheWizardData.SelectedPortVlanTagUntag = value;
			}
		}

		/// <summary>
		/// Each read returns new config objects copied field by field, so editing them changes
		/// nothing until the dictionary is assigned back, which rebuilds the stored list from it.
		/// </summary>
		public Dictionary<Address, EthernetPortVlanTagUntagConfig> VlanTagUntagConfigPerPort
		{
			get
			{
				return SelectedPortVlanTagUntag.ToDictionary(
					v => v.PortAddress,
					v => new EthernetPortVlanTagUntagConfig(
						v.PortAddress,
						v.IngressConvertUntagged,
						v.IngressConvertUntaggedServiceAddress,
						v.IngressConvertPriotagged,
						v.IngressConvertPriorityTaggedServiceAddress,
						v.IngressConvertDoubletagged,
						v.IngressConvertDoubleTaggedServiceAddress,
						v.EgressConvertMode,
						v.EgressConvertVlan)
				);
			}
			set
			{
				SelectedPortVlanTagUntag = value.Select(kvp => new EthernetPortVlanTagUntagConfig(
						kvp.Key,
						kvp.Value.IngressConvertUntagged,
						kvp.Value.IngressConvertUntaggedServiceAddress,
						kvp.Value.IngressConvertPriotagged,
						kvp.Value.IngressConvertPriorityTaggedServiceAddress,
						kvp.Value.IngressConvertDoubletagged,
						kvp.Value.IngressConvertDoubleTaggedServiceAddress,
						kvp.Value.EgressConvertMode,
						kvp.Value.EgressConvertVlan)).ToList();
			}
		}

		/// <summary>
		/// Used only for switch ports in mixed services: port address to VLAN id to the config for
		/// that VLAN. This returns the stored dictionary itself, not a copy.
		/// </summary>
		public Dictionary<Address, Dictionary<int, EthernetPortVlanTagUntagConfig>> VlanTagUntagConfigPerSwitchPortForMixedService
		{
			get
			{
				return TheWizardData.SelectedSwitchPortVlanTagUntag;
			}
			set
			{
				TheWizardData.SelectedSwitchPortVlanTagUntag = value;
			}
		}

		#endregion VLAN/Port

		public Address ParentService
		{
			get
			{
				return TheWizardData.ParentService;
			}
			set
			{
				TheWizardData.ParentService = value;
			}
		}

		public Dictionary<int, string> SelectedMixedVlanIDsAndNames
		{
			get
			{
				return TheWizardData.SelectedMixedVlanIDsAndNames;
			}
			set
			{
				TheWizardData.SelectedMixedVlanIDsAndNames = value;
			}
		}

		public Dictionary<int, Address> CreatedChildServices
		{
			get
			{
				return TheWizardData.CreatedChildServices;
			}
			set
			{
				TheWizardData.CreatedChildServices = value;
			}
		}

		/// <summary>
		/// Overwrites any existing name for the id and adds the id when it is missing.
		/// </summary>
		public void SetMixedVlanName(int vlanId, string name)
		{
            SelectedMixedVlanIDsAndNames[vlanId] = name;
        }

		/// <summary>
		/// Each listed port goes through SetVlanIdsForPort; ports missing from the argument keep
		/// their current VLANs.
		/// </summary>
		public void SetPortVlanIdList(Dictionary<Address, List<int>> portVlanIdList, ref MethodResult result)
		{
			foreach (KeyValuePair<Address, List<int>> pair in portVlanIdList)
				SetVlanIdsForPort(pair.Key, pair.Value, ref result);
		}

		/// <summary>
		/// An empty or null name becomes the service name followed by the id in brackets, so
		/// service "Office" with id 12 gives "Office (12)".
		/// </summary>
		public void AddMixedVlan(int vlanId, string name)
		{
			if (string.IsNullOrEmpty(name))
			{
                name = string.Format("{0} ({1})", ServiceName, vlanId);
			}
			SelectedMixedVlanIDsAndNames[vlanId] = name;
		}

		/// <summary>
		/// Unlike RemoveMixedVlan, this also takes the id out of every port's list and drops ports
		/// left with no VLAN at all.
		/// </summary>
		public void DeleteMixedVlan(int vlanId)
		{
			var keysToDelete = new List<Address>();

            SelectedMixedVlanIDsAndNames.Remove(vlanId);

			foreach(var port in PortVlanIdList.Where(kvp => kvp.Value.Contains(vlanId)).Select(kvp => kvp.Key))
			{
                PortVlanIdList[port].Remove(vlanId);
				if (!PortVlanIdList[port].Any())
				{
					keysToDelete.Add(port);
				}
			}

			// Keys are removed after the loop, because removing them from the dictionary while the
			// query above enumerates it would throw.
			foreach (var key in keysToDelete)
			{
				PortVlanIdList.Remove(key);
			}
		}

		/// <summary>
		/// Forgets only the name; ports that still list this id keep it.
		/// </summary>
		public void RemoveMixedVlan(int vlanId)
		{
			SelectedMixedVlanIDsAndNames.Remove(vlanId);
		}

        /// <summary>
        /// Checks run in order: the port must be inserted, virtual switch and backend switch ports
        /// are rejected, then switch ports in a mixed service are stored per VLAN and every other
        /// port in the per-port map.
        /// </summary>
        public void SetVlanTagUntagConfig(Address portAddress, EthernetPortVlanTagUntagConfig config, ref MethodResult result)
		{
			if (!InsertedPorts.Contains(portAddress))
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.portIsNotASelectedPortInThisService, portAddress));
				return;
			}
			if (AllVirtualSwitchPortsInTheNetwork.Contains(portAddress) || AllBackendSwitchPortsInTheNetwork.Contains(portAddress))
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotAddNonSwitchPortToVlanInMixedServices));
				return;
			}
			if (AllSwitchPortsInTheNetwork.Contains(portAddress) && ContainsMixedVlanServices)
			{
				// We need to use setting for all VLanIDs
				SetVlanTagUntagConfigForSwitchPort(portAddress, config, ref result);
				
			}
			else
			{
				SetVlanTagUntagConfigForNormalPort(portAddress, config, ref result);
			}
		}

		/// <summary>
		/// True when the service is not VLAN-based and at least one selected port is a switch port.
		/// </summary>
		public bool ContainsMixedVlanServices
		{
			get
			{
				return !VlanBased && SelectedPorts.Intersect(AllSwitchPortsInTheNetwork).Any();
			}
		}

		/// <summary>
		/// Priority-tag egress is rejected for switch ports. An egress VLAN of zero or less deletes
		/// the port's whole entry; otherwise the entry is replaced by a single VLAN, so a port
		/// holding {5: old} and given VLAN 7 ends with {7: new} only.
		/// </summary>
		private void SetVlanTagUntagConfigForSwitchPort(Address portAddress, EthernetPortVlanTagUntagConfig config, ref MethodResult result)
		{
			var vlanIdConfig = new Dictionary<int, EthernetPortVlanTagUntagConfig>();
			var egressConvertVlan = config.EgressConvertVlan;
			if (AllSwitchPortsInTheNetwork.Contains(portAddress) && config.EgressConvertMode == VlanTagConversionMode.PriorityTag)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.vlanTagUntagEgressPrioTagIsNotAvailableForSwitchPorts, portAddress));
				return;
			}
			if (egressConvertVlan <= 0)
			{
				VlanTagUntagConfigPerSwitchPortForMixedService.Remove(portAddress);
			}
			else
			{
				vlanIdConfig[egressConvertVlan] = config;
				VlanTagUntagConfigPerSwitchPortForMixedService[portAddress] = vlanIdConfig;
			}
		}

		/// <summary>
		/// An existing config is merged rather than replaced: each ingress mode changes only when
		/// neither the new nor the stored value is ControlledByOtherService, the ingress service
		/// addresses are not copied, and both egress fields are always overwritten. A port with no
		/// config gets the given object as it is.
		/// </summary>
		private void SetVlanTagUntagConfigForNormalPort(Address portAddress, EthernetPortVlanTagUntagConfig config, ref MethodResult result)
		{
			if (AllSwitchPortsInTheNetwork.Contains(portAddress) && config.EgressConvertMode == VlanTagConversionMode.PriorityTag)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.vlanTagUntagEgressPrioTagIsNotAvailableForSwitchPorts, portAddress));
				return;
			}
			var vlanTagUntagConfigPerPort = VlanTagUntagConfigPerPort;
			if (vlanTagUntagConfigPerPort.ContainsKey(portAddress))
			{
				if (config.IngressConvertUntagged != IngressConvertMode.ControlledByOtherService && vlanTagUntagConfigPerPort[portAddress].IngressConvertUntagged != IngressConvertMode.ControlledByOtherService)
				{
					vlanTagUntagConfigPerPort[portAddress].IngressConvertUntagged = config.IngressConvertUntagged;
				}
				if (config.IngressConvertPriotagged != IngressConvertMode.ControlledByOtherService && vlanTagUntagConfigPerPort[portAddress].IngressConvertPriotagged != IngressConvertMode.ControlledByOtherService)
				{
					vlanTagUntagConfigPerPort[portAddress].IngressConvertPriotagged = config.IngressConvertPriotagged;
				}
				if (config.IngressConvertDoubletagged != IngressConvertMode.ControlledByOtherService && vlanTagUntagConfigPerPort[portAddress].IngressConvertDoubletagged != IngressConvertMode.ControlledByOtherService)
				{
					vlanTagUntagConfigPerPort[portAddress].IngressConvertDoubletagged = config.IngressConvertDoubletagged;
				}

				// It is not possible to set VlanIDs on a port in another service so those settings are not overwritten
				vlanTagUntagConfigPerPort[portAddress].EgressConvertVlan = config.EgressConvertVlan;
				vlanTagUntagConfigPerPort[portAddress].EgressConvertMode = config.EgressConvertMode;
			}
			else
			{
				vlanTagUntagConfigPerPort.Add(portAddress, config);
			}
			// Needed because the getter returned copies; without this assignment the merge above
			// would be lost.
			VlanTagUntagConfigPerPort = vlanTagUntagConfigPerPort;
		}

        /// <summary>
        /// Copies every field, service addresses included, with no ControlledByOtherService guard,
        /// but only for a port that already has a config; an unknown port is left without one.
        /// </summary>
        public void SetVlanTagUntagConfigWithDisabledOptions(Address portAddress, EthernetPortVlanTagUntagConfig config)
        {
            
            var vlanTagUntagConfigPerPort = VlanTagUntagConfigPerPort;
            if (vlanTagUntagConfigPerPort.ContainsKey(portAddress))
            {
                vlanTagUntagConfigPerPort[portAddress].IngressConvertUntagged = config.IngressConvertUntagged;
                vlanTagUntagConfigPerPort[portAddress].IngressConvertUntaggedServiceAddress = config.IngressConvertUntaggedServiceAddress;

                vlanTagUntagConfigPerPort[portAddress].IngressConvertPriotagged = config.IngressConvertPriotagged;
                vlanTagUntagConfigPerPort[portAddress].IngressConvertPriorityTaggedServiceAddress= config.IngressConvertPriorityTaggedServiceAddress;

                vlanTagUntagConfigPerPort[portAddress].IngressConvertDoubletagged = config.IngressConvertDoubletagged;
                vlanTagUntagConfigPerPort[portAddress].IngressConvertDoubleTaggedServiceAddress = config.IngressConvertDoubleTaggedServiceAddress;

                vlanTagUntagConfigPerPort[portAddress].EgressConvertVlan = config.EgressConvertVlan;
                vlanTagUntagConfigPerPort[portAddress].EgressConvertMode = config.EgressConvertMode;
            }
            VlanTagUntagConfigPerPort = vlanTagUntagConfigPerPort;
        }

		/// <summary>
		/// Ports on the node keep their egress VLAN when their egress mode is OtherTag, AddTag or
		/// DoubleTag; for any other mode it is set to the node's VLAN.
		/// </summary>
		private void ReconfigureVlanTagUntag(Address nodeAddress, int nodeVlan)
		{
			var vlanTagUntagConfigPerPort = VlanTagUntagConfigPerPort;
			foreach (var pair in vlanTagUntagConfigPerPort)
			{
				if (pair.Key.NodeAddress.Equals(nodeAddress)
					&& pair.Value.EgressConvertMode != VlanTagConversionMode.OtherTag
					&& pair.Value.EgressConvertMode != VlanTagConversionMode.AddTag
					&& pair.Value.EgressConvertMode != VlanTagConversionMode.DoubleTag)
				{
					vlanTagUntagConfigPerPort[pair.Key].EgressConvertVlan = nodeVlan;
				}
			}
			VlanTagUntagConfigPerPort = vlanTagUntagConfigPerPort;
		}

		/// <summary>
		/// Only nodes of inserted ports with no VLAN override follow the new default; nodes with
		/// their own VLAN keep it.
		/// </summary>
		public void ReconfigureVlanTagUntagWithNewDefaultVlan(int newVlanid)
		{
			foreach (var nodeAddress in InsertedPorts.Select(p => p.NodeAddress).Distinct())
			{
				if (!VlanPerNode.ContainsKey(nodeAddress))
				{
					ReconfigureVlanTagUntag(nodeAddress, newVlanid);
				}
			}
		}
		#endregion VLAN

		#region Port

		/// <summary>
		/// After the base removal, the port is taken out of the tag config map, the mixed-service
		/// switch map, the E-Tree modes and the VLAN lists. Removing a switch or virtual switch
		/// port that is not a backend port can leave backend ports without the front port they
		/// belong with, so those are fixed up as well.
		/// </summary>
		public override void RemoveSelectedPorts(Address address)
		{
			base.RemoveSelectedPorts(address);

			// Remove entry from collection
			var vlanTagUntagConfigPerPort = VlanTagUntagConfigPerPort;
			if (vlanTagUntagConfigPerPort.ContainsKey(address))
			{
				vlanTagUntagConfigPerPort.Remove(address);
				VlanTagUntagConfigPerPort = vlanTagUntagConfigPerPort;
			}
			VlanTagUntagConfigPerSwitchPortForMixedService.Remove(address);
			PortsETreeModes.Remove(address);
			PortVlanIdList.Remove(address);

            if (AllSwitchPortsInTheNetwork.Contains(address) || AllVirtualSwitchPortsInTheNetwork.Contains(address))
            {
                if (!AllBackendSwitchPortsInTheNetwork.Contains(address))
                {
                    FixBackendPortSelection();
                }
            }
		}

		/// <summary>
		/// Parents of the selected non-backend ports are mapped through ExtensionCardParents, with
		/// the address itself passed as the fallback. Every selected backend port whose parent is
		/// not among them is removed.
		/// </summary>
		private void FixBackendPortSelection()
		{
			//  A backend port has two routes, the original and one taken from an extension card.
			//  The front port takes over for the backend port if
			//		* Both the backend port AND the card is selected
			//		* A card that is related to the backend port is not selected
			//	The backend port alias of the takeover can be found in the service wizard data InsertedExtensionCardPorts
			//  where all the ports of a kept extension card is in the inserted port list.
			var selection = SelectedPorts.Where(kvp => !AllBackendSwitchPortsInTheNetwork.Contains(kvp))
				.Select(kvp => kvp.ParentAddress)
				.Distinct();
			var fixedExtensionCardsWithFrontSwitchPorts = selection.Select(c => ExtensionCardParents.GetOrDefault(c, c)).ToList();
			var toRemove = SelectedPorts.Where(kvp => !fixedExtensionCardsWithFrontSwitchPorts.Contains(kvp.ParentAddress) &&
				AllBackendSwitchPortsInTheNetwork.Contains(kvp)).ToList();

			foreach (var port in toRemove)
			{
				PortVlanIdList.Remove(port);
				RemovePort(port);
			}

            // Remove added mixed vlan service-ids for ports that is no longer included in this wizard (ex: an extension port)
		    var allVlanIdsUsedByPort = PortVlanIdList.SelectMany(v => v.Value).ToList();
            var vlanIdsWithNoPorts = SelectedMixedVlanIDsAndNames.Where(v => !allVlanIdsUsedByPort.Contains(v.Key)).Select(v => v.Key).ToList();
            foreach (var vlanId in vlanIdsWithNoPorts)
            {
                SelectedMixedVlanIDsAndNames.Remove(vlanId);
            }
        }
        #endregion Port
        #region ETree
        public override int ServiceRelatedOverhead
        {
            get
            {
                // Returns 4 when E-Tree is on and the base value otherwise.
                return ETreeEnabled ? 4 : base.ServiceRelatedOverhead;
            }
        }

        /// <summary>
        /// A port added with E-Tree on starts as Leaf. Its VLAN list is always reset to empty, even
        /// when the port already had one.
        /// </summary>
        public override void AddSelectedPorts(Address address)
        {
            base.AddSelectedPorts(address);
            if (ETreeEnabled)
            {
                PortsETreeModes[address] = CONST_DEFAULT_ETREEMODE;
            }

            // Set VLAN
            PortVlanIdList[address] = new List<int>();
        }

        public bool ETreeEnabled
        {
            get
            {
                return WizardData.GetProperty("ETreeEnabled", false);
            }
            // Assigning the current value does nothing. Enabling sets every inserted port to Leaf
            // and overwrites any earlier mode; disabling drops all modes.
            set
            {
                if (ETreeEnabled == value)
                {
                    return;
                }
                WizardData.SetProperty("ETreeEnabled", value);
                if (value)
                {
                    foreach (var inertedPort in InsertedPorts)
                    {
                        PortsETreeModes[inertedPort] = CONST_DEFAULT_ETREEMODE;
                    }
                }
                else
                {
                    PortsETreeModes = new Dictionary<Address, PortETreeMode>();
                }
            }
        }

        /// <summary>
        /// Fails when E-Tree is off or the port is not selected; otherwise overwrites that port's
        /// mode.
        /// </summary>
        public void SetPortETreeMode(Address portAddress, PortETreeMode mode, ref MethodResult result)
        {
            if (!ETreeEnabled)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.ETreeCanNotSetETreeModeForPortWhenETreeIsDisabled, portAddress));
                return;
            }
            if (SelectedPorts.Contains(portAddress))
            {
                PortsETreeModes[portAddress] = mode;
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.portIsNotASelectedPortInThisService, portAddress));
            }
        }

        /// <summary>
        /// When the wizard data is not the Ethernet type, reads return a new empty dictionary, so
        /// entries added to it are not kept, and assignments are ignored.
        /// </summary>
        public Dictionary<Address, PortETreeMode> PortsETreeModes
        {
            get
            {
                if (TheWizardData != null)
                {
                    return TheWizardData.PortsETreeModes;
                }
                return new Dictionary<Address, PortETreeMode>();
            }
            set
            {
                if (TheWizardData != null)
                {
                    TheWizardData.PortsETreeModes = value;
                }
            }
        }
        #endregion ETree

		/// <summary>
		/// Port address to the mixed-service VLAN ids the port belongs to; same null handling as
		/// PortsETreeModes.
		/// </summary>
		private Dictionary<Address, List<int>> PortVlanIdList
		{
			get
			{
				if (TheWizardData != null)
				{
					return TheWizardData.PortVlanIdList;
				}
				return new Dictionary<Address, List<int>>();
			}
			set
			{
				if (TheWizardData != null)
				{
					TheWizardData.PortVlanIdList = value;
				}
			}
		}

        /// <summary>
        /// Contains all ports on the Backend switch on cards, not already in use
        /// </summary>
        public Dictionary<Address, List<Address>> AvailableBackendPortsPerCard
        {
            get
            {
                if (TheWizardData != null)
                {
                    return TheWizardData.AvailableBackendPortsPerCard;
                }
                return new Dictionary<Address, List<Address>>();
            }
            set
            {
                if (TheWizardData != null)
                {
                    TheWizardData.AvailableBackendPortsPerCard = value;
                }
            }
        }

        public Dictionary<Address, List<int>> AvailableMixedVlanIds
        {
            get
            {
                return TheWizardData.AvailableMixedVlanIds;
            }
            set
            {
                TheWizardData.AvailableMixedVlanIds = value;
            }
        }

        public Dictionary<Address, Dictionary<int, string>> UsedMixedVlanIds
        {
            get
            {
                return TheWizardData.UsedMixedVlanIds;
            }
            set
            {
                TheWizardData.UsedMixedVlanIds = value;
            }
        }

        /// <summary>
        /// True only in a mixed service where at least one port belongs to a VLAN.
        /// </summary>
        public bool HasMixedServiceData
        {
            get
            {
                if (ContainsMixedVlanServices)
                {
                    return PortVlanIdList.SelectMany(s => s.Value).Any();
                }
                return false;
            }
        }

        /// <summary>
        /// Unlike ContainsMixedVlanServices, this ignores VlanBased.
        /// </summary>
        public bool SelectedPortsConatainSwitchPorts {
            get
            {
                return AllSwitchPortsInTheNetwork.Intersect(SelectedPorts).Any();
            }
        }

		/// <summary>
		/// Takes the VLAN off the port's list and removes that VLAN's entry from the port's switch
		/// tag config, if there is one.
		/// </summary>
		public void RemovePortFromVlan(Address address, int vlanId, ref MethodResult result)
		{
			if (!InsertedPorts.Contains(address))
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.portIsNotASelectedPortInThisService));
				return;
			}

			// Remove entry from dictionary
			PortVlanIdList[address].Remove(vlanId);

			var vlanConfigDictionary = new Dictionary<int, EthernetPortVlanTagUntagConfig>();
			if (VlanTagUntagConfigPerSwitchPortForMixedService.TryGetValue(address, out vlanConfigDictionary))
			{
				vlanConfigDictionary.Remove(vlanId);
			}
		}

		/// <summary>
		/// Only inserted switch or virtual switch ports can join a VLAN. A port with no list gets
		/// an empty one first, and the id is added through AddIfNotInList.
		/// </summary>
		public void AddPortToVlan(Address address, int vlanId, ref MethodResult result)
		{
			if (!InsertedPorts.Contains(address))
			{
				result.AddNcErrorCode(NCErrorCode.portIsNotASelectedPortInThisService);
				return;
			}
			if (!AllSwitchPortsInTheNetwork.Contains(address) && !AllVirtualSwitchPortsInTheNetwork.Contains(address))
			{
				result.AddNcErrorCode(NCErrorCode.cannotAddNonSwitchPortToVlanInMixedServices);
				return;
			}
			
			if(!PortVlanIdList.ContainsKey(address))
			{
				PortVlanIdList[address]= new List<int>();
			}
			// Add new entry to dictionary
			PortVlanIdList[address].AddIfNotInList(vlanId);

		}

		/// <summary>
		/// Makes the port's list match the selection. With current [10, 20] and selected [20, 30],
		/// 10 is removed while 20 and 30 go through AddPortToVlan. Errors from removal go into a
		/// local result that is discarded; only errors from adding reach the caller.
		/// </summary>
		public void SetVlanIdsForPort(Address address, List<int> selectedVlanIds, ref MethodResult result)
		{
			List<int> currentList;
			if (PortVlanIdList.TryGetValue(address, out currentList))
			{
				var toBeRemoved = currentList.Except(selectedVlanIds).ToList();
				foreach (var vid in toBeRemoved)
				{
					var localResult = new MethodResult();
					RemovePortFromVlan(address, vid, ref localResult);
				}
			}
			foreach (var vid in selectedVlanIds)
			{
				AddPortToVlan(address, vid, ref  result);	
			}
		}

		/// <summary>
		/// Keeps only the names of VLAN ids that at least one port still uses and replaces the
		/// stored dictionary with the result.
		/// </summary>
		public void CleanupMixedVlanIdsWithoutPort()
		{
            var allPortVlanIds = PortVlanIdList.SelectMany(p => p.Value).Distinct();
            var cleanUpSelectedMixedVlanIds = SelectedMixedVlanIDsAndNames
                .Where(v => allPortVlanIds.Contains(v.Key)).ToDictionary();
            SelectedMixedVlanIDsAndNames = cleanUpSelectedMixedVlanIds;
		}

		/// <summary>
		/// Checked only in a mixed service. Every inserted non-backend switch port must be in at
		/// least one VLAN, and every VLAN id a port uses must have a selected name; each failed
		/// check adds one error code.
		/// </summary>
		public void VerifyMixedVlanServiceData(ref MethodResult result)
		{
            if (ContainsMixedVlanServices)
            {
                var switchPorts = InsertedPorts.Where(p => AllSwitchPortsInTheNetwork.Contains(p)
                    && !AllBackendSwitchPortsInTheNetwork.Contains(p));
                var portVlanIdList = GetPortVlanIdList();
                if (switchPorts.Any(p => !portVlanIdList.ContainsKey(p) || !portVlanIdList[p].Any()))
                {
                    result.AddNcErrorCode(NCErrorCode.everyEndpointMustBeIncludedInAVLAN);
                }
                if (portVlanIdList.SelectMany(p => p.Value).Except(SelectedMixedVlanIDsAndNames.Keys).Any())
                {
                    result.AddNcErrorCode(NCErrorCode.oneOrMoreEndpointVlansAreUndefined);
                }
            }
		}
    }
}
