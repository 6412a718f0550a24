/*
 * Models an Ethernet VLAN service on top of VlanService: it decides which ports may join, stores
 * per-port tag/untag conversion and E-Tree settings as port properties, validates the selection
 * and moves its state to and from the service wizard data handler. Per-port settings live in
 * properties created by CreatePropertiesForNetworkElement and are read and written through small
 * helpers that look a property up by its type name. For parent services, mixed VLAN data is built
 * lazily from the child services by GetMixedDataFromChildServices and cached in four fields.
 * DoPostDeserializeWizardData fills those fields directly, and Serialize, Deserialize and
 * CleanupTemporaryObjects clear them so the next read rebuilds them. Validation is split into
 * connection, VLAN, port, backend-port and E-Tree checks, each appending error codes to a shared
 * MethodResult; the connection and port-combination checks also raise domain events and merge
 * their results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EthernetService.NetworkConfigurator.Service;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.DomainEvents;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.ExtensionMethods;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using static BELROBEX.NetworkConfigurator.Layer2.ExternalLan;
using BELROBEX.NetworkConfigurator.MACACL;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.StaticMacTable.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class Ethernet : VlanService, IServiceEthernet
    {
        /// <summary>
        /// Ceilings applied in MaxServicePriority: the result is never above 4, drops to 3 without
        /// worst-case QoS settings, and drops to 1 when the packet-size preset is anything but
        /// SmallPackets.
        /// </summary>
        protected static readonly int MAX_SERVICE_PRIO_ETHERNET = 4;
        protected static readonly int MAX_SERVICE_PRIO_ETHERNET_NON_WORSTCASE_QOS = 3;
        private static readonly int MAX_SERVICE_PRIO_ETHERNET_NON_SMALL_PACKETS = 1;

        /// <summary>
        /// Inclusive bounds on how many ports may be in Root mode while E-Tree is on;
        /// IsValidRootConfiguration rejects any count outside 1..4.
        /// </summary>
        private const int CONST_MIN_NUMBER_OF_ETREE_ROOTS = 1;
        private const int CONST_MAX_NUMBER_OF_ETREE_ROOTS = 4;

        /// <summary>
        /// Per-port property holding a PortETreeMode as an int. A port with no explicit value reads
        /// as Leaf, so a fresh E-Tree service has no roots until some are set.
        /// </summary>
        private class PortETreeModeProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return (int)PortETreeMode.Leaf;
            }
        }

        /// <summary>
        /// Service-level flag behind ETreeEnabled; InitProperties registers it with an initial
        /// value of false.
        /// </summary>
        private class ETreeEnabledProperty : NCPropertyImplementation<bool>
        {
        }

        #region Construction

        /// <summary>
        /// A constructor that creates a new service object with the given service name.
        /// </summary>
        /// <param name="nc"></param>
        /// <param name="serviceName"></param>
        public Ethernet(INetworkElementContainer nc, string serviceName)
            : base(nc, serviceName)
        {
            var result = MethodResult.OK;
            // The preset is set before the custom sizes are applied. As long as it stays
            // CustomPackets, which is not SmallPackets, MaxServicePriority caps a newly named
            // service at 1.
            PresetPacketSize = PacketSizePreset.CustomPackets;
            ConfigureCustomPacketSize(61, 24, 15, 594, 1522, ref result);
        }

        /// <summary>
        /// A constructor that creates a new service object loaded with an existing service id.
        /// </summary>
        /// <param name="nc"></param>
        /// <param name="databaseId"></param>
        public Ethernet(INetworkElementContainer nc, int databaseId)
            : base(nc, databaseId)
        {
            var result = MethodResult.OK;
            // This runs after the base constructor has loaded the stored service, so the loaded
            // priority is replaced by ServiceNC.DEFAULT_SERVICE_PRIORITY.
            SetServicePriority(ServiceNC.DEFAULT_SERVICE_PRIORITY, false, ref result);
        }

        /// <summary>
        /// Adds the E-Tree flag property on top of the base properties, then sets the service
        /// priority to 0, passing false for checkValidPriority.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();
            AddProperty(new GenericNCProperty<bool>(this, new ETreeEnabledProperty(), false));
            MethodResult result = MethodResult.OK;
            SetServicePriority(0, false, ref result);
        }

        #endregion Construction

        #region Ports

        /// <summary>
        /// A port may be shared when the base allows it, when the service is VLAN based, or when
        /// the port is a switch port, a virtual port or not user selectable. Only a port-based
        /// service on a user-selectable, non-switch, non-virtual port depends on the base answer
        /// alone.
        /// </summary>
        public override bool AllowsPortSharing(INCPort port)
        {
            var allowsPortSharing = base.AllowsPortSharing(port);
            return allowsPortSharing || IsVlanBased || port.IsSwitchPort || port.IsVirtualPort || !port.IsUserSelectable;
        }

        /// <summary>
        /// Inserts the port and, when the port needs a backend port on its node, also inserts that
        /// backend port through a recursive call that runs the same admission checks. The
        /// PortList.Contains test keeps the backend port from being inserted twice when several
        /// front ports map to it. If admission fails, nothing is inserted and result carries the
        /// error.
        /// </summary>
        public override void InsertPort(INCPort port, bool reserve, ref MethodResult result)
        {
            if (IsAllowedPortToInsert<INCPortServiceEthernetBase>(port, ref result))
            {
                base.InsertPort(port, reserve, ref result);
                if (port.NeedsBackendPortOnNode)
                {
                    var correspondingBackendPortOnNode = port.Node.GetCorrespondingBackendPortOnNode(port);
                    if (correspondingBackendPortOnNode != null && !PortList.Contains(correspondingBackendPortOnNode))
                    {
                        InsertPort(correspondingBackendPortOnNode, reserve, ref result);
                    }
                }
            }
        }

        /// <summary>
        /// Adds Ethernet-specific admission rules once the base check passes. Each failing rule
        /// adds its error code and returns false at once, so the rules after it are not evaluated.
        /// </summary>
        public override bool IsAllowedPortToInsert<TPortType>(INCPort port, ref MethodResult result)
        {
            var returnValue = base.IsAllowedPortToInsert<TPortType>(port, ref result);

            if (returnValue)
            {
                // While E-Tree is on, only ports that are neither switch nor virtual ports are
                // accepted.
                if (ETreeEnabled)
                {
                    if (port.IsSwitchPort || port.IsVirtualPort)
                    {
                        result.AddNcErrorCode(NCErrorCode.ETreeSwitchPortsNotAllowed);
                        return false;
                    }
                }

                // Local services are the opposite case: they accept only non-virtual switch ports,
                // so a link port or a virtual port is refused.
                if (IsLocalService)
                {
                    if (!port.IsSwitchPort || port.IsVirtualPort)
                    {
                        result.AddNcErrorCode(NCErrorCode.LocalServicesOnlySupportNonVirtualSwitchports);
                        return false;
                    }
                }
                // A port-based service cannot take a non-switch, non-virtual port that any other
                // service already uses; VLAN-based services may share such ports.
                if (!port.IsSwitchPort && !port.IsVirtualPort && port.Services.Count > 0 && !IsVlanBased)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.linkportAlreadyUsedForService, port));
                    return false;
                }
                // For a non-child service on a backend port, this service is counted together with
                // the non-child services already on that port. When more than one shares it, the
                // insertion is refused if any of them that is a VlanService is port based;
                // services of other types are ignored by the test. This refusal returns false
                // without adding an error code.
                if (port.IsBackEndPort && !IsChildService)
                {
                    var ncServices = new List<IService> { this };
                    var childServices = port.Services.Where(s => !s.IsChildService).ToList();
                    ncServices.AddRange(childServices);
                    if (ncServices.Count > 1)
                    {
                        if (ncServices.OfType<VlanService>().Any(s => !((VlanService)s).IsVlanBased))
                        {
                            return false;
                        }
                    }
                }
            }

            return returnValue;
        }

        #endregion Ports

        #region NetworkElement

        public override string ServiceType { get { return typeof(Ethernet).Name; } }

        /// <summary>
        /// While E-Tree is on, the base overhead is replaced by a fixed 4, not added to it.
        /// </summary>
        public override int ServiceRelatedOverhead
        {
            get
            {
                if (ETreeEnabled) return 4;
                return base.ServiceRelatedOverhead; // no additionals
            }
        }

        /// <summary>
        /// Inserted ports narrowed to Ethernet service ports. E-Tree modes, VLAN validation and the
        /// tag/untag configuration map are all built from this sequence.
        /// </summary>
        public IEnumerable<INCPort> InsertedEthernetPorts
        {
            get { return InsertedPorts.OfType<INCPortServiceEthernet>(); }
        }

        /// <summary>
        /// Backend ports are needed only for a non-local service whose cards have backend ports,
        /// whose involved ports include switch ports, and whose inserted ports belong to more than
        /// one distinct LoadOwner. For example, two switch ports with the same LoadOwner give
        /// false, and ports on two different owners give true.
        /// </summary>
        public override bool NeedsBackendPorts
        {
            get
            {
                if (!IsLocalService && InvolvedCardsHaveBackendPorts && InvolvedPortsContainSwitchPorts)
                {
                    return InsertedPorts.Select(p => p.LoadOwner).Distinct().Count() > 1;
                }
                return false;
            }
        }

        /// <summary>
        /// True when some involved port is front-end or virtual and its LoadOwner is not an INode.
        /// </summary>
        private bool InvolvedPortsContainSwitchPorts
        {
            get { return AllInvolvedPorts.Any(p => !(p.LoadOwner is INode) && (p.IsFrontEndPort || p.IsVirtualPort)); }
        }

        private bool InvolvedCardsHaveBackendPorts
        {
            get { return AllInvolvedCards.Any(c => c.HasBackendPorts); }
        }

        #endregion NetworkElement

        #region Datahandling

        /// <summary>
        /// Copies the mixed VLAN data from the wizard into the cache fields, so the lazy getters
        /// return the wizard's values instead of rebuilding them from child services.
        /// </summary>
        public override void DoPostDeserializeWizardData(WCFWizardData wizardData)
        {
            base.DoPostDeserializeWizardData(wizardData);

            var dataHandler = new DatahandlerServiceWizardEthernet(wizardData);
            PortVlanIdList = dataHandler.GetPortVlanIdList();
            VlanTagUntagConfigPerSwitchPortForMixedService = dataHandler.VlanTagUntagConfigPerSwitchPortForMixedService;
            SelectedMixedVlanIDsAndNames = dataHandler.SelectedMixedVlanIDsAndNames;
            CreatedChildServices = dataHandler.CreatedChildServices;
        }

        /// <summary>
        /// Drops all four caches; the next read of any of them rebuilds the data from the current
        /// child services.
        /// </summary>
        public override void CleanupTemporaryObjects()
        {
            PortVlanIdList = null;
            VlanTagUntagConfigPerSwitchPortForMixedService = null;
            SelectedMixedVlanIDsAndNames = null;
            CreatedChildServices = null;
        }

        /// <summary>
        /// Cache fields for the mixed-service view: VLAN ids per port, tag/untag config per port
        /// and VLAN, VLAN id to child name, and VLAN id to child address. A null field means the
        /// data has not been built yet.
        /// </summary>
        private Dictionary<Address, List<int>> portVlanIdList;
        private Dictionary<Address, Dictionary<int, EthernetPortVlanTagUntagConfig>> vlanTagUntagConfigPerSwitchPortForMixedService;
        private Dictionary<int, string> selectedMixedVlanIDsAndNames;
        private Dictionary<int, Address> createdChildServices;

        /// <summary>
        /// Each of these lazy properties calls GetMixedDataFromChildServices when its field is
        /// null, and that call refills all the caches at once, not just the one requested.
        /// </summary>
        private Dictionary<Address, List<int>> PortVlanIdList
        {
            get
            {
                if (portVlanIdList == null)
                {
                    GetMixedDataFromChildServices();
                }
                return portVlanIdList;
            }
            set
            {
                portVlanIdList = value;
            }
        }

        private Dictionary<Address, Dictionary<int, EthernetPortVlanTagUntagConfig>> VlanTagUntagConfigPerSwitchPortForMixedService
        {
            get
            {
                if (vlanTagUntagConfigPerSwitchPortForMixedService == null)
                {
                    GetMixedDataFromChildServices();
                }
                return vlanTagUntagConfigPerSwitchPortForMixedService;
            }
            set
            {
                vlanTagUntagConfigPerSwitchPortForMixedService = value;
            }
        }

        private Dictionary<int, string> SelectedMixedVlanIDsAndNames
        {
            get
            {
                if (selectedMixedVlanIDsAndNames == null)
                {
                    GetMixedDataFromChildServices();
                }
                return selectedMixedVlanIDsAndNames;
            }
            set { selectedMixedVlanIDsAndNames = value; }
        }

        private Dictionary<int, Address> CreatedChildServices
        {
            get
            {
                if (createdChildServices == null)
                {
                    GetMixedDataFromChildServices();
                }
                return createdChildServices;
            }
            set { createdChildServices = value; }
        }

        /// <summary>
        /// Builds the mixed view of a parent service from its child services, with each child keyed
        /// by its DefaultVlan. For a service that is not a parent, the VLAN-list, tag/untag and
        /// name caches are set to empty dictionaries instead.
        /// </summary>
        private void GetMixedDataFromChildServices()
        {
            if (IsParentService)
            {
                var mixedPortVlanIdList = new Dictionary<Address, List<int>>();
                // Every user-selectable and virtual port starts with an empty VLAN list.
                // AddIfNotExists keeps a port that appears in both sequences from being added
                // twice.
                foreach (var port in PortList.AllUserSelectablePorts().Concat(PortList.AllVirtualPorts()))
                {
                    mixedPortVlanIdList.AddIfNotExists(port.Address, new List<int>());
                }
                // This is stored before the loop because the loop reads PortVlanIdList; with a
                // null field, that getter would call this method again and recurse.
                PortVlanIdList = mixedPortVlanIdList;

                var mixedSelectedMixedVlanIDsAndNames = new Dictionary<int, string>();
                var mixedCreatedChildServices = new Dictionary<int, Address>();
                var mixedVlanTagUntagConfigPerSwitchPortForMixedService = new Dictionary<Address, Dictionary<int, EthernetPortVlanTagUntagConfig>>();

                // The typed foreach casts each child, so every child service must be an Ethernet
                // instance; any other type throws InvalidCastException.
                foreach (Ethernet s in ChildServices)
                {
                    var sDefVlan = s.DefaultVlan;
                    // set mixedVlanIdList
                    foreach (var port in s.PortList.Intersect(PortList).Where(p => !p.IsBackEndPort && (p.IsSwitchPort || p.IsVirtualPort)))
                    {
                        // Only front-end switch or virtual ports shared by child and parent
                        // receive the child's default VLAN. For example, a child with DefaultVlan
                        // 20 on a shared switch port adds 20 to that port's list once, because
                        // AddIfNotInList skips repeats.
                        PortVlanIdList[port.Address].AddIfNotInList(sDefVlan);
                    }
                    // set mixedSelectedMixedVlanIDsAndNames
                    mixedSelectedMixedVlanIDsAndNames.Add(sDefVlan, s.ServiceName);
                    // set mixedCreatedChildServices
                    mixedCreatedChildServices.Add(sDefVlan, s.Address);

                    // Dictionary.Add throws on a repeated key, so two children with the same
                    // default VLAN raise an exception just above. Only the ports of a child whose
                    // egress conversion tag equals that child's own default VLAN are copied into
                    // the per-port, per-VLAN tag/untag map.
                    foreach (var tuConfig in s.VlanTagUntagConfigPerPortAddress)
                    {
                        if (tuConfig.Value.EgressConversionTag == s.DefaultVlan)
                        {
                            Dictionary<int, EthernetPortVlanTagUntagConfig> portVlanIdDictionary;
                            // The inner dictionary is created the first time a port is seen. Later
                            // children on the same port add their VLAN to it, and a repeated VLAN
                            // key is overwritten rather than thrown on.
                            if (!mixedVlanTagUntagConfigPerSwitchPortForMixedService.TryGetValue(tuConfig.Key, out portVlanIdDictionary))
                            {
                                mixedVlanTagUntagConfigPerSwitchPortForMixedService[tuConfig.Key] = new Dictionary<int, EthernetPortVlanTagUntagConfig>();
                            }
                            mixedVlanTagUntagConfigPerSwitchPortForMixedService[tuConfig.Key][s.DefaultVlan] = tuConfig.Value.ToEthernetPortVlanTagUntagConfig(tuConfig.Key);
                        }
                    }
                }

                // Assigning through the properties only stores the fields; nothing is rebuilt
                // here.
                VlanTagUntagConfigPerSwitchPortForMixedService = mixedVlanTagUntagConfigPerSwitchPortForMixedService;
                SelectedMixedVlanIDsAndNames = mixedSelectedMixedVlanIDsAndNames;
                CreatedChildServices = mixedCreatedChildServices;
            }
            else
            {
                portVlanIdList = new Dictionary<Address, List<int>>();
                vlanTagUntagConfigPerSwitchPortForMixedService = new Dictionary<Address, Dictionary<int, EthernetPortVlanTagUntagConfig>>();
                selectedMixedVlanIDsAndNames = new Dictionary<int, string>();
            }
        }

        /// <summary>
        /// Unreserves a port for the service.
        /// </summary>
        /// <param name="port"></param>
        protected override void UnreservePort(INCPort port)
        {
            // there is no additional reservation here (do not unreserve port for another service)
        }

        /// <summary>
        /// After the base has written the service, three caches are cleared so that the next read
        /// rebuilds them from the child services.
        /// </summary>
        public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            base.Serialize(database, transactionId, ref result, serializationInfo);
            portVlanIdList = null;
            vlanTagUntagConfigPerSwitchPortForMixedService = null;
            selectedMixedVlanIDsAndNames = null;
        }

        /// <summary>
        /// The same reset follows loading, so no mixed data computed before the load survives it.
        /// </summary>
        public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            base.Deserialize(database, ref result, deserializationInfo);
            portVlanIdList = null;
            vlanTagUntagConfigPerSwitchPortForMixedService = null;
            selectedMixedVlanIDsAndNames = null;
        }

        #endregion Datahandling

        /// <summary>
        /// Starts from the base maximum and lowers it step by step. Example: a base of 7 gives 4;
        /// without worst-case QoS settings it becomes 3; with any preset other than SmallPackets it
        /// becomes 1, whether or not worst-case QoS is set. A base maximum below 1 passes through
        /// unchanged.
        /// </summary>
        public override int MaxServicePriority
        {
            get
            {
                var maxServicePriority = Math.Min(base.MaxServicePriority, MAX_SERVICE_PRIO_ETHERNET);

                if (!HasWorstCaseQosSettings)
                {
                    maxServicePriority = Math.Min(maxServicePriority, MAX_SERVICE_PRIO_ETHERNET_NON_WORSTCASE_QOS);
                }
                if (PresetPacketSize != PacketSizePreset.SmallPackets)
                {
                    maxServicePriority = Math.Min(maxServicePriority, MAX_SERVICE_PRIO_ETHERNET_NON_SMALL_PACKETS);
                }

                return maxServicePriority;
            }
        }

        /// <summary>
        /// When the base rejects the value, the error is replaced by one naming the reason behind
        /// the current ceiling: a ceiling of 3 points at the QoS settings and 1 at the packet size.
        /// Any other ceiling keeps the base error as it is.
        /// </summary>
        public override void SetServicePriority(int newValue, bool checkValidPriority, ref MethodResult result)
        {
            base.SetServicePriority(newValue, checkValidPriority, ref result);

            if (!result.Success)
            {
                var serviceErrorCode = MaxServicePriority;
                if (serviceErrorCode == MAX_SERVICE_PRIO_ETHERNET_NON_WORSTCASE_QOS)
                {
                    result.ChangeErrorCode(ErrorCode.ErrorDomain.NetworkConfiguration,
                        432,
                        new NCMethodResult(NCErrorCode.qosIllegalServicePriorityQosSettingsDetermineMaxPrio, serviceErrorCode));
                }
                else if (serviceErrorCode == MAX_SERVICE_PRIO_ETHERNET_NON_SMALL_PACKETS)
                {
                    result.ChangeErrorCode(ErrorCode.ErrorDomain.NetworkConfiguration,
                        432,
                        new NCMethodResult(NCErrorCode.qosIllegalServicePriorityPacketSizeDeterminesMaxPrio, serviceErrorCode));
                }
            }
        }

        /// <summary>
        /// Switching between VLAN-based and port-based mode is not allowed: if the wizard's
        /// VlanBased differs from this service, an error is added. Handlers of other types skip
        /// this check.
        /// </summary>
        public override void CheckForIllegalModifications(IServiceWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            base.CheckForIllegalModifications(wizardDataHandler, ref result);

            var datahandlerEth = wizardDataHandler as DatahandlerServiceWizardEthernet;
            if (datahandlerEth != null)
            {
                if (IsVlanBased != datahandlerEth.VlanBased)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vlanModeCanNotBeModified));
                }
            }
        }

        /// <summary>
        /// Local services never need QoS; other services defer to the base.
        /// </summary>
        public override bool NeedsQoS
        {
            get
            {
                if (IsLocalService)
                {
                    return false;
                }
                return base.NeedsQoS;
            }
        }


        /// <summary>
        /// Factory override that returns an Ethernet-specific wizard data handler.
        /// </summary>
        protected override ServiceWizardDataHandler CreateServiceDatahandler()
        {
            return new DatahandlerServiceWizardEthernet();
        }

        /// <summary>
        /// Fills the wizard handler from this service. A handler of another type is wrapped in a
        /// new Ethernet handler over the same wizard data. DefaultVlan and VlanBased are set before
        /// the base call, and the Ethernet-specific data is filled after it.
        /// </summary>
        public override void RetrieveService(IServiceWizardDataHandler dataHandler, bool retrieveQos = true)
        {
            var newDataHandlerServiceWizardEthernet = dataHandler as DatahandlerServiceWizardEthernet ?? new DatahandlerServiceWizardEthernet(dataHandler.WizardData);
            newDataHandlerServiceWizardEthernet.DefaultVlan = DefaultVlan;
            newDataHandlerServiceWizardEthernet.VlanBased = IsVlanBased;
            base.RetrieveService(newDataHandlerServiceWizardEthernet, retrieveQos);

            // The list of switch ports is gathered from the owning network configurator only when
            // the handler has none yet.
            if (!newDataHandlerServiceWizardEthernet.AllSwitchPortsInTheNetwork.Any())
            {
                GetAllSwitchPortsHelper.GetAllSwitchPorts(newDataHandlerServiceWizardEthernet, Owner as INetworkConfigurator);
            }

            // Inserted virtual ports are listed as selected VRF ports, and ports the user cannot
            // select are removed from the handler by address.
            dataHandler.SelectedVrfPorts = InsertedPorts.Where(p => p.IsVirtualPort).Select(p => p.Address).ToList();

            foreach (var port in PortList.Where(p => !p.IsUserSelectable).ToList())
            {
                dataHandler.RemovePort(port.Address);
            }

            newDataHandlerServiceWizardEthernet.CanCalculateDefaultQosParameters = false;

            // Only nodes with a positive user VLAN are passed on, keyed by node address; a node
            // with 0 or a negative value is left out.
            var nodeUserVlans = new Dictionary<Address, int>();
            foreach (var nodeUserVlan in NodeUserVlans)
            {
                if (nodeUserVlan.Value > 0)
                {
                    nodeUserVlans.Add(nodeUserVlan.Key.Address, nodeUserVlan.Value);
                }
            }
            newDataHandlerServiceWizardEthernet.VlanPerNode = nodeUserVlans;

            // Converts each port's stored tag/untag config to the handler's per-port form, keyed
            // by port address.
            var portConversions = new Dictionary<Address, EthernetPortVlanTagUntagConfig>();
            foreach (var tuConfig in VlanTagUntagConfigPerPortAddress)
            {
                portConversions.Add(tuConfig.Key, tuConfig.Value.ToEthernetPortVlanTagUntagConfig(tuConfig.Key));
            }

            newDataHandlerServiceWizardEthernet.IsParentService = IsParentService;
            newDataHandlerServiceWizardEthernet.IsChildService = IsChildService;
            newDataHandlerServiceWizardEthernet.IsLocalService = IsLocalService;

            if (IsChildService && ParentService != null)
            {
                newDataHandlerServiceWizardEthernet.ParentService = ParentService.Address;
            }

            // Reading PortVlanIdList here may trigger the lazy rebuild of all mixed caches from
            // the child services.
            var result = new MethodResult();
            newDataHandlerServiceWizardEthernet.SetPortVlanIdList(PortVlanIdList, ref result);

            newDataHandlerServiceWizardEthernet.VlanTagUntagConfigPerSwitchPortForMixedService = VlanTagUntagConfigPerSwitchPortForMixedService;
            newDataHandlerServiceWizardEthernet.SelectedMixedVlanIDsAndNames = SelectedMixedVlanIDsAndNames;
            newDataHandlerServiceWizardEthernet.CreatedChildServices = CreatedChildServices;

            newDataHandlerServiceWizardEthernet.VlanTagUntagConfigPerPort = portConversions;
            newDataHandlerServiceWizardEthernet.DoubleTaggingSupported = IsDoubleTaggingSupported;
            newDataHandlerServiceWizardEthernet.ETreeEnabled = ETreeEnabled;
            // E-Tree modes are rekeyed from port objects to addresses. While E-Tree is off,
            // PortETreeModes is empty, so the handler gets an empty map.
            Dictionary<Address, PortETreeMode> translatedPortETreeModes = new Dictionary<Address, PortETreeMode>();
            foreach (KeyValuePair<INCPort, PortETreeMode> etreeModeItem in PortETreeModes)
            {
                translatedPortETreeModes.Add(etreeModeItem.Key.Address, etreeModeItem.Value);
            }
            newDataHandlerServiceWizardEthernet.PortsETreeModes = translatedPortETreeModes;
        }

        #region PotentialTrunk

        /// <summary>
        /// Returns the ethernet frame types which are allowed on a port.
        /// </summary>
        /// <param name="port"></param>
        /// <returns>allowed ethernet frame types</returns>
        public override TrunkingMode GetAcceptableFrameTypes(INCPort port)
        {
            // By default, a VLAN-based service accepts only tagged frames and a port-based one
            // accepts all frames. If untagged or priority-tagged frames are converted to tagged on
            // ingress, all frame types are accepted. The indexer requires the port to be an
            // inserted, user-selectable Ethernet port; any other port throws KeyNotFoundException.
            TrunkingMode acceptedFrame = IsVlanBased ? TrunkingMode.Tagged : TrunkingMode.All;

            VlanServiceTagUntagConversionConfig config = VlanTagUntagConfigPerPortAddress[port.Address];

            if ((config.IngressUntagConversion == EthernetDefines.IngressConvertMode.Tag)
                || config.IngressPriorityTagConversion == EthernetDefines.IngressConvertMode.Tag)
            {
                acceptedFrame = TrunkingMode.All;
            }
            return acceptedFrame;
        }

        #endregion PotentialTrunk

        #region validity

        #region ValidConnectionSelection

        /// <summary>
        /// Local services are valid only with no connections. Otherwise the connections are grouped
        /// into partitions, and each partition that fits the inserted nodes and has more than one
        /// connection must pass the type, overlap and loop checks. Dependent connections, E-Tree
        /// availability and the ring-protection event are checked next, and the base rule decides
        /// last.
        /// </summary>
        public override bool IsValidConnectionSelection(ref MethodResult result)
        {
            if (IsLocalService)
            {
                if (!ConnectionList.Any())
                {
                    return true;
                }
                result.AddNcErrorCode(NCErrorCode.LocalServicesCannotBeNotConnectedByTunnels);
                return false;
            }

            // check partitions
            var partitionedList = ConnectionEvaluation.PartitionExternalLanList(ConnectionList);
            // Partitions that do not fit the inserted nodes are skipped rather than rejected, and
            // a partition with a single connection gets no link checks.
            foreach (var partition in partitionedList)
            {
                // is fitting partition?
                if (ConnectionEvaluation.IsFittingCloudPartition(InsertedNodes, partition))
                {
                    if (partition.Count > 1)
                    {
                        // check links
                        if (!ConnectionEvaluation.AreConnectionTypesValidForEthernetService(partition, ref result))
                        {
                            return false;
                        }

                        if (!ConnectionEvaluation.AreConnectionOverlapsValid(partition, ref result))
                        {
                            return false;
                        }

                        // check cycles inside cloud
                        if (ConnectionEvaluation.PartitionContainsLoops(partition))
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionListContainsLoops));
                            return false;
                        }
                    }
                }
            }

            // check for connections leading to missing inserted nodes
            if (ConnectionEvaluation.HasMissingDependentConnections(ConnectionList))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.subRingConnectionListHasMissingDependentConnections));
                return false;
            }

            // E-Tree needs ETreeAvailable; a service with E-Tree on is rejected when it is not
            // available.
            if (ETreeEnabled)
            {
                if (!ETreeAvailable)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.ETreeNotSupportedOnL3AndL2));
                    return false;
                }
            }

            // The ring-protection event only contributes error codes. It cannot make this method
            // return false; that is left to the base check.
            var raiseEvent = new RingProtectionServiceCheckDomainEvent(InsertedPorts, ConnectionList, this);
            BELROBEX.Common.DomainEvents.Raise(raiseEvent);
            result.AddErrorCodes(raiseEvent.Result);

            return base.IsValidConnectionSelection(ref result);
        }

        #endregion ValidConnectionSelection

        #region ValidVlanConfiguration

        /// <summary>
        /// Runs the base check, then checks the tag/untag config of each inserted, user-selectable
        /// Ethernet port, and the first invalid field stops the loop. The generic
        /// vlanTagUntagConfigInvalid error is added only if result holds no error codes at all, so
        /// any earlier, more specific error suppresses it, including one from the base.
        /// </summary>
        public override bool ValidVlanConfiguration(ref MethodResult result)
        {
            var returnValue = base.ValidVlanConfiguration(ref result);

            var allValid = true;

            // With no inserted Ethernet ports there is nothing to check, and allValid stays true.
            if (InsertedEthernetPorts.Count() > 0)
            {
                foreach (var kvp in VlanTagUntagConfigPerPortAddress)
                {
                    if (InsertedPorts.FirstOrDefault(p => p.Address.Equals(kvp.Key)) != null)
                    {
                        var config = kvp.Value;
                        Address portAddress = kvp.Key;

                        // Each ingress mode, cast to int, must fall within the inclusive range
                        // INGRESS_CONVERSION_MODE_MIN to INGRESS_CONVERSION_MODE_MAX.
                        allValid = (int)config.IngressUntagConversion >= EthernetDefines.INGRESS_CONVERSION_MODE_MIN && (int)config.IngressUntagConversion <= EthernetDefines.INGRESS_CONVERSION_MODE_MAX;
                        if (!allValid)
                        {
                            break;
                        }

                        allValid = (int)config.IngressPriorityTagConversion >= EthernetDefines.INGRESS_CONVERSION_MODE_MIN && (int)config.IngressPriorityTagConversion <= EthernetDefines.INGRESS_CONVERSION_MODE_MAX;
                        if (!allValid)
                        {
                            break;
                        }

                        allValid = (int)config.IngressDoubleTagConversion >= EthernetDefines.INGRESS_CONVERSION_MODE_MIN && (int)config.IngressDoubleTagConversion <= EthernetDefines.INGRESS_CONVERSION_MODE_MAX;
                        if (!allValid)
                        {
                            break;
                        }

                        // VLAN-based services allow only the NONE, TAGGED and UNTAGGED egress
                        // modes; port-based services also allow the two priority-tagged modes.
                        if (IsVlanBased)
                        {
                            allValid = config.EgressTagConversionMode == EthernetDefines.EGRESS_CONVERT_MODE_NONE
                                    || config.EgressTagConversionMode == EthernetDefines.EGRESS_CONVERT_MODE_TAGGED
                                    || config.EgressTagConversionMode == EthernetDefines.EGRESS_CONVERT_MODE_UNTAGGED;
                            if (!allValid)
                            {
                                break;
                            }
                        }
                        else
                        {
                            allValid = config.EgressTagConversionMode == EthernetDefines.EGRESS_CONVERT_MODE_NONE
                                    || config.EgressTagConversionMode == EthernetDefines.EGRESS_CONVERT_MODE_TAGGED
                                    || config.EgressTagConversionMode == EthernetDefines.EGRESS_CONVERT_MODE_UNTAGGED
                                    || config.EgressTagConversionMode == EthernetDefines.EGRESS_CONVERT_MODE_PRIORITYTAGGED
                                    || config.EgressTagConversionMode == EthernetDefines.EGRESS_CONVERT_MODE_SETPRIORITYTAGGED;
                            if (!allValid)
                            {
                                break;
                            }

                            // For the priority-tagged modes, the egress tag must lie strictly
                            // between TAG_PRIORITY_MIN and ServiceVlanIndexMin, or lie above
                            // ServiceVlanIndexMax and up to TAG_PRIORITY_MAX inclusive, and it
                            // must differ from both default E-Tree VLANs. A tag equal to
                            // ServiceVlanIndexMin or ServiceVlanIndexMax is therefore rejected, as
                            // is any tag inside the service VLAN range. The settings are read from
                            // AppSettings on every check.
                            if (config.EgressTagConversionMode == EthernetDefines.EGRESS_CONVERT_MODE_PRIORITYTAGGED
                                || config.EgressTagConversionMode == EthernetDefines.EGRESS_CONVERT_MODE_SETPRIORITYTAGGED)
                            {
                                allValid = ((config.EgressConversionTag > EthernetDefines.TAG_PRIORITY_MIN
                                            && config.EgressConversionTag < BELROBEX.NetworkConfigurator.NetworkConfigurator.NC.AppSettings.GetSetting<int>("ServiceVlanIndexMin"))
                                        || (config.EgressConversionTag > BELROBEX.NetworkConfigurator.NetworkConfigurator.NC.AppSettings.GetSetting<int>("ServiceVlanIndexMax")
                                            && config.EgressConversionTag <= EthernetDefines.TAG_PRIORITY_MAX))
                                        && (config.EgressConversionTag != BELROBEX.NetworkConfigurator.NetworkConfigurator.NC.AppSettings.GetSetting<int>("DefaultETreeLeafVlanId"))
                                            && (config.EgressConversionTag != BELROBEX.NetworkConfigurator.NetworkConfigurator.NC.AppSettings.GetSetting<int>("DefaultETreeRootVlanId"));

                                if (!allValid)
                                {
                                    result.AddErrorCode(new NCMethodResult(NCErrorCode.qosIllegalServicePriorityForThisConfiguration,
                                        config.EgressConversionTag, Address,
                                        BELROBEX.NetworkConfigurator.NetworkConfigurator.NC.AppSettings.GetSetting<int>("ServiceVlanIndexMin"),
                                        BELROBEX.NetworkConfigurator.NetworkConfigurator.NC.AppSettings.GetSetting<int>("ServiceVlanIndexMax"),
                                        BELROBEX.NetworkConfigurator.NetworkConfigurator.NC.AppSettings.GetSetting<int>("DefaultETreeRootVlanId"),
                                        BELROBEX.NetworkConfigurator.NetworkConfigurator.NC.AppSettings.GetSetting<int>("DefaultETreeLeafVlanId")));
                                    break;
                                }
                            }
                        }
                        // Last, the config is checked against the other Ethernet services on the
                        // same port. First always finds the port, because the map's keys are built
                        // from the inserted Ethernet ports.
                        INCPort insertedPort = InsertedEthernetPorts.First(port => port.Address.Equals(portAddress));
                        allValid = VlanTagUntagValidForDisabledOptions(insertedPort, config);
                        if (!allValid)
                        {
                            break;
                        }
                    }
                }
            }

            if (!allValid && result.ErrorCodes.Count == 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vlanTagUntagConfigInvalid));
            }

            return returnValue && allValid;
        }

        /// <summary>
        /// Public wrapper that returns GetVlanIdForElement for a node.
        /// </summary>
        public int GetVlanIdForNode(INode node)
        {
            return GetVlanIdForElement(node);
        }
        #endregion ValidVlanConfiguration

        #region ValidSelection

        /// <summary>
        /// The return value reflects only each card's IsValidPortSelection. The internal-connection
        /// rules and the two domain events below add error codes to result without changing it.
        /// Because of &amp;&amp;, once one card fails, the remaining cards are not asked.
        /// </summary>
        public override bool ValidPortCombination(ref MethodResult result)
        {
            var valid = true;
            foreach (var portCard in AllInvolvedCards)
            {
                valid = valid && portCard.IsValidPortSelection(this, ref result);
            }

            // Counts distinct cards after mapping each extension card to its parent card; for
            // example, a card and its own extension card count as 1.
            var usedParentCards = InsertedCards.Select(c => c.GetExtensionParentCard() ?? c).Distinct().Count();

            // A port-based service with switch ports on exactly one card and fewer than two parent
            // cards gets internalConnectionNotAllowed.
            if (!IsVlanBased && AllCardsWithInsertedSwitchPorts.Count == 1 && usedParentCards < 2)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.internalConnectionNotAllowed));
            }

            // For a top-level, non-local service, using two or more parent cards within a single
            // node is also reported as internalConnectionNotAllowed.
            if (!IsLocalService && !IsChildService)
            {
                if (usedParentCards > 1 && AllInvolvedNodes.Count == 1)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.internalConnectionNotAllowed));
                }
            }


            var raiseEvent = new RingProtectionPortCombinationDomainEvent(this);
            BELROBEX.Common.DomainEvents.Raise(raiseEvent);
            result.AddErrorCodes(raiseEvent.Result);
            // Raises the port-removal check event with the inserted cards and this service's
            // address, and merges the error codes it returns.
            var removalEvent = new DoesRemovalOfPortsFromEthernetServiceAffectOtherProtocolsDomainEvent(InsertedCards, Address);
            BELROBEX.Common.DomainEvents.Raise(removalEvent);
            result.AddErrorCodes(removalEvent.Result);

            return valid;
        }

        public override bool AllowUseOfHQosTunnels
        {
            get { return true; }
        }

        #endregion ValidSelection
        #region ETree
        /// <summary>
        /// Stored as a service property. The setter calls UpdateServiceGuid only when the value
        /// actually changes, and does so before storing it; setting the same value leaves the GUID
        /// alone.
        /// </summary>
        public override bool ETreeEnabled
        {
            get
            {
                return GetPropertyValue<ETreeEnabledProperty, bool>();
            }
            set
            {
                if (ETreeEnabled != value)
                {
                    UpdateServiceGuid();
                }
                SetPropertyValue<ETreeEnabledProperty, bool>(value);
            }
        }

        /// <summary>
        /// Maps each inserted Ethernet port to its stored mode, which is Leaf by default. While
        /// E-Tree is off, a new empty dictionary is returned, so root validation and the wizard see
        /// no modes.
        /// </summary>
        public override Dictionary<INCPort, PortETreeMode> PortETreeModes
        {
            get
            {
                if (ETreeEnabled)
                {
                    return InsertedEthernetPorts.ToDictionary(port => port, GetPortETreeMode);
                }

                // nothing will be sent to device
                return new Dictionary<INCPort, PortETreeMode>();
            }
        }

        /// <summary>
        /// Reads the int-valued port property by its type name and casts it to the enum; lookup
        /// errors stay in a local MethodResult.
        /// </summary>
        private PortETreeMode GetPortETreeMode(INCPort port)
        {
            MethodResult result = MethodResult.OK;
            return (PortETreeMode)GetPropertyValue<int>(port, typeof(PortETreeModeProperty).Name, ref result);
        }

        /// <summary>
        /// Stores the mode as its int value in the port's PortETreeModeProperty; errors go into
        /// result.
        /// </summary>
        public void SetPortETreeMode(INCPort port, PortETreeMode mode, ref MethodResult result)
        {
            SetPropertyValue<int>(port, typeof(PortETreeModeProperty).Name, (int)mode, ref result);
        }

        /// <summary>
        /// The base E-Tree validation runs first, and the root count is checked only if the base
        /// passes, because of &amp;&amp;.
        /// </summary>
        public override bool ValidETreeConfiguration(ref MethodResult result)
        {
            return base.ValidETreeConfiguration(ref result) && IsValidRootConfiguration(ref result);
        }

        /// <summary>
        /// Counts the ports in Root mode. If every port is left at the Leaf default, there are 0
        /// roots and the check fails; 2 roots pass; 5 fail. A service with E-Tree off always
        /// passes.
        /// </summary>
        private bool IsValidRootConfiguration(ref MethodResult result)
        {
            if (ETreeEnabled)
            {
                int rootCount = PortETreeModes.Count(p => p.Value.Equals(PortETreeMode.Root));
                if (rootCount < CONST_MIN_NUMBER_OF_ETREE_ROOTS || rootCount > CONST_MAX_NUMBER_OF_ETREE_ROOTS)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.ETreeNumberOfRootsMustBeBetween1And4));
                    return false;
                }
            }
            return true;
        }

        #endregion ETree

        public override bool ValidBackEndPortCombination(ref MethodResult result)
        {
            // all connection services do not contain any node: there is no back end port combination required
            if (!NeedsBackendPorts)
            {
                return true;
            }

            // service does not contain any back end ports, but back end ports are needed
            if (!InsertedPorts.AllBackendPorts().Any())
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.tooFewPortsInsertedIntoService));
                return false;
            }

            // all backend need to be reserved on different cards (as they are transmitted with mutually exclusive MAC ids)
            var insertedCardList = new List<ICard>();
            // Only user-selectable backend ports are counted, and a second one on a card already
            // seen is rejected. For example, backend ports on two different cards pass, and two on
            // the same card fail.
            foreach (var backPort in InsertedPorts.AllBackendPorts().Where(p => p.IsUserSelectable))
            {
                if (insertedCardList.Contains(backPort.Card))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.L3MultipleBePortsSelected));
                    return false;
                }
                insertedCardList.Add(backPort.Card);
            }

            // check if really needed
            foreach (var frontPort in InsertedPorts.AllUserSelectablePorts().Except(InsertedPorts.AllBackendPorts()).Where(p => p.Card.HasBackendPorts))
            {
                // Each user-selectable front port on a card with backend ports needs a chosen
                // backend port on its own card or on that card's extension parent; otherwise too
                // few ports are inserted.
                if (!insertedCardList.Contains(frontPort.Card) && !insertedCardList.Contains(frontPort.Card.GetExtensionParentCard()))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.tooFewPortsInsertedIntoService));
                    return false;
                }
            }

            // all card services    error not possible because backend links are deleted as result of service generation
            // all link services:   error not possible because backend links are deleted as result of service generation
            // mixed:               error not possible because mixed service mode is fixed (and wizard will remove all back end ports if a mixed port is inserted)
            // ethernet:            OK
            return true;
        }

        #endregion validity

        #region Properties

        /// <summary>
        /// Adds the per-port conversion and E-Tree properties only for port elements; nodes and
        /// other element types get just the base properties. The getters and setters below look
        /// these properties up by type name.
        /// </summary>
        public override List<IProperty> CreatePropertiesForNetworkElement(ServiceNetworkElementProperties propertyContainer, IElementNc networkElement)
        {
            List<IProperty> properties = base.CreatePropertiesForNetworkElement(propertyContainer, networkElement);

            // add properties for ports only in ethernet service
            if (networkElement.AddressType == AddressType.PortAddress)
            {
                properties.Add(new GenericNCProperty<bool>(propertyContainer, new IngressPortConvertUntaggedToVlan(), false));
                properties.Add(new GenericNCProperty<bool>(propertyContainer, new IngressPortConvertPrioritytaggedToVlan(), false));
                properties.Add(new GenericNCProperty<bool>(propertyContainer, new IngressPortConvertDoubletaggedToVlan(), false));
                properties.Add(new GenericNCProperty<int>(propertyContainer, new EgressPortConvertTagMode(), false));
                properties.Add(new GenericNCProperty<int>(propertyContainer, new EgressPortConvertVlanId(), false));
                properties.Add(new GenericNCProperty<int>(propertyContainer, new PortETreeModeProperty(), false));
            }

            return properties;
        }

        /// <summary>
        /// Each of these helpers reads or writes one port property by its type name; errors from
        /// the property lookup stay in a local MethodResult.
        /// </summary>
        public bool GetPortIngressConvertUntagged(INCPort port)
        {
            var result = MethodResult.OK;
            return GetPropertyValue<bool>(port, typeof(IngressPortConvertUntaggedToVlan).Name, ref result);
        }

        public bool GetIngressPortConvertPrioritytaggedToVlan(INCPort port)
        {
            var result = MethodResult.OK;
            return GetPropertyValue<bool>(port, typeof(IngressPortConvertPrioritytaggedToVlan).Name, ref result);
        }

        protected bool GetIngressPortConvertDoubletaggedToVlan(INCPort port)
        {
            var result = MethodResult.OK;
            return GetPropertyValue<bool>(port, typeof(IngressPortConvertDoubletaggedToVlan).Name, ref result);
        }

        protected int GetEgressPortConvertTagMode(INCPort port)
        {
            var result = MethodResult.OK;
            return GetPropertyValue<int>(port, typeof(EgressPortConvertTagMode).Name, ref result);
        }

        protected int GetEgressPortConvertTagVlanId(INCPort port)
        {
            var result = MethodResult.OK;
            return GetPropertyValue<int>(port, typeof(EgressPortConvertVlanId).Name, ref result);
        }

        protected void SetEgressPortConvertTagVlanId(INCPort port, int vlan)
        {
            var result = MethodResult.OK;
            SetPropertyValue<int>(port, typeof(EgressPortConvertVlanId).Name, vlan, ref result);
        }

        /// <summary>
        /// Builds the port's config from its five properties; each boolean becomes Tag when true
        /// and Drop when false. Reading can also write: an egress tag of -1 is replaced by the
        /// node's VLAN and saved back. This happens only for egress modes NONE, TAGGED or UNTAGGED
        /// on a VLAN-based service, or for the priority-tagged modes on a port-based one, since
        /// &amp;&amp; binds tighter than ||. Other combinations keep -1.
        /// </summary>
        public VlanServiceTagUntagConversionConfig GetVlanServiceTagUntagConversionConfig(INCPort port)
        {
            var config = new VlanServiceTagUntagConversionConfig(
                                    GetPortIngressConvertUntagged(port) ? EthernetDefines.IngressConvertMode.Tag : EthernetDefines.IngressConvertMode.Drop,
                                    GetIngressPortConvertPrioritytaggedToVlan(port) ? EthernetDefines.IngressConvertMode.Tag : EthernetDefines.IngressConvertMode.Drop,
                                    GetIngressPortConvertDoubletaggedToVlan(port) ? EthernetDefines.IngressConvertMode.Tag : EthernetDefines.IngressConvertMode.Drop,
                                    GetEgressPortConvertTagMode(port),
                                    GetEgressPortConvertTagVlanId(port));
            // check for old code
            if (config.EgressConversionTag == -1)
            {
                if ((config.EgressTagConversionMode == EthernetDefines.EGRESS_CONVERT_MODE_NONE
                     || config.EgressTagConversionMode == EthernetDefines.EGRESS_CONVERT_MODE_TAGGED
                     || config.EgressTagConversionMode == EthernetDefines.EGRESS_CONVERT_MODE_UNTAGGED) && IsVlanBased
                    || (config.EgressTagConversionMode == EthernetDefines.EGRESS_CONVERT_MODE_PRIORITYTAGGED
                        || config.EgressTagConversionMode == EthernetDefines.EGRESS_CONVERT_MODE_SETPRIORITYTAGGED)
                        && !IsVlanBased)
                {
                    config.EgressConversionTag = GetVlanIdForElement(port.Node);
                    SetEgressPortConvertTagVlanId(port, config.EgressConversionTag);
                }
            }
            return config;
        }

        /// <summary>
        /// Writes all five fields to the port's properties. Each field is compared with the stored
        /// value first, and UpdateServiceGuid runs for every field that differs, so one call can
        /// update the GUID up to five times. Ingress modes are stored as booleans, so any mode
        /// other than Tag is saved as false.
        /// </summary>
        protected void SetVlanServiceTagUntagConversionConfig(INCPort port, VlanServiceTagUntagConversionConfig config)
        {
            var result = MethodResult.OK;
            // update guid if property changes
            if ((config.IngressUntagConversion == EthernetDefines.IngressConvertMode.Tag) != (GetPortIngressConvertUntagged(port)))
            {
                UpdateServiceGuid();
            }
            SetPropertyValue<bool>(port, typeof(IngressPortConvertUntaggedToVlan).Name, config.IngressUntagConversion == EthernetDefines.IngressConvertMode.Tag, ref result);

            if ((config.IngressPriorityTagConversion == EthernetDefines.IngressConvertMode.Tag) != (GetIngressPortConvertPrioritytaggedToVlan(port)))
            {
                UpdateServiceGuid();
            }
            SetPropertyValue<bool>(port, typeof(IngressPortConvertPrioritytaggedToVlan).Name, config.IngressPriorityTagConversion == EthernetDefines.IngressConvertMode.Tag, ref result);

            if ((config.IngressDoubleTagConversion == EthernetDefines.IngressConvertMode.Tag) != (GetIngressPortConvertDoubletaggedToVlan(port)))
            {
                UpdateServiceGuid();
            }
            SetPropertyValue<bool>(port, typeof(IngressPortConvertDoubletaggedToVlan).Name, config.IngressDoubleTagConversion == EthernetDefines.IngressConvertMode.Tag, ref result);

            if (config.EgressTagConversionMode != GetEgressPortConvertTagMode(port))
            {
                UpdateServiceGuid();
            }
            SetPropertyValue<int>(port, typeof(EgressPortConvertTagMode).Name, config.EgressTagConversionMode, ref result);

            if (config.EgressConversionTag != GetEgressPortConvertTagVlanId(port))
            {
                UpdateServiceGuid();
            }
            SetPropertyValue<int>(port, typeof(EgressPortConvertVlanId).Name, config.EgressConversionTag, ref result);
        }

        /// <summary>
        /// Always false. So any config that tags double-tagged ingress frames fails
        /// VlanTagUntagValidForDisabledOptions, and VlanTagUntagUpdateForDisabledOptions marks
        /// double-tag conversion as controlled by another service whenever another Ethernet service
        /// is on the port.
        /// </summary>
        public bool IsDoubleTaggingSupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Checks the config against the other Ethernet services on the port. Services under the
        /// same top service as this one (its parent if it is a child, otherwise itself) are
        /// ignored, so sibling children never conflict. An ingress option conflicts when both sides
        /// tag it; the conflicting service's address is written into config, the last conflicting
        /// service wins, and the loop keeps going. Tagging of double-tagged frames is then rejected
        /// outright.
        /// </summary>
        private bool VlanTagUntagValidForDisabledOptions(INCPort port, VlanServiceTagUntagConversionConfig config)
        {
            bool isConversionValid = true;

            IService refParentService = IsChildService ? ParentService : this;

            foreach (Ethernet portService in port.Services.OfType<Ethernet>())
            {
                IService portParentService = portService.IsChildService ? portService.ParentService : portService;

                if (portParentService != refParentService)
                {
                    VlanServiceTagUntagConversionConfig portConfig = portService.GetVlanServiceTagUntagConversionConfig(port);
                    if (portConfig.IngressUntagConversion == EthernetDefines.IngressConvertMode.Tag
                        && config.IngressUntagConversion == EthernetDefines.IngressConvertMode.Tag)
                    {
                        isConversionValid = false;
                        config.IngressUntagConversionServiceAddress = portService.Address;
                    }

                    if (portConfig.IngressPriorityTagConversion == EthernetDefines.IngressConvertMode.Tag
                        && config.IngressPriorityTagConversion == EthernetDefines.IngressConvertMode.Tag)
                    {
                        isConversionValid = false;
                        config.IngressPriorityTagConversionServiceAddress = portService.Address;
                    }

                    if (portConfig.IngressDoubleTagConversion == EthernetDefines.IngressConvertMode.Tag
                        && config.IngressDoubleTagConversion == EthernetDefines.IngressConvertMode.Tag)
                    {
                        isConversionValid = false;
                        config.IngressDoubleTagConversionServiceAddress = portService.Address;
                    }
                }
            }

            if (!IsDoubleTaggingSupported && (config.IngressDoubleTagConversion == EthernetDefines.IngressConvertMode.Tag))
            {
                isConversionValid = false;
            }

            return isConversionValid;
        }

        /// <summary>
        /// Marks each ingress option that another Ethernet service on the port already tags as
        /// ControlledByOtherService and records that service's address in config. Only this exact
        /// service is skipped here, so its own parent or child services count as other services.
        /// </summary>
        public void VlanTagUntagUpdateForDisabledOptions(INCPort port, VlanServiceTagUntagConversionConfig config)
        {
            foreach (Ethernet portService in port.Services.OfType<Ethernet>())
            {
                if (portService != this)
                {
                    VlanServiceTagUntagConversionConfig portConfig = portService.GetVlanServiceTagUntagConversionConfig(port);
                    if (portConfig.IngressUntagConversion == EthernetDefines.IngressConvertMode.Tag)
                    {
                        config.IngressUntagConversion = EthernetDefines.IngressConvertMode.ControlledByOtherService;
                        config.IngressUntagConversionServiceAddress = portService.Address;
                    }

                    if (portConfig.IngressPriorityTagConversion == EthernetDefines.IngressConvertMode.Tag)
                    {
                        config.IngressPriorityTagConversion = EthernetDefines.IngressConvertMode.ControlledByOtherService;
                        config.IngressPriorityTagConversionServiceAddress = portService.Address;
                    }

                    if (portConfig.IngressDoubleTagConversion == EthernetDefines.IngressConvertMode.Tag || (!IsDoubleTaggingSupported))
                    {
                        config.IngressDoubleTagConversion = EthernetDefines.IngressConvertMode.ControlledByOtherService;
                        config.IngressDoubleTagConversionServiceAddress = portService.Address;
                    }
                }
            }
        }

        #endregion Properties

        /// <summary>
        /// The getter builds a new map on every call from the inserted, user-selectable Ethernet
        /// ports and reads the configs in parallel. The lock is needed because Dictionary does not
        /// support concurrent writes, and entry order can differ between calls. Reading a config
        /// may write back a resolved egress tag, so the getter can change port properties. The
        /// setter stores each entry through SetPortTagUntagConfig.
        /// </summary>
        public Dictionary<Address, VlanServiceTagUntagConversionConfig> VlanTagUntagConfigPerPortAddress
        {
            get
            {
                var result = new Dictionary<Address, VlanServiceTagUntagConversionConfig>();

                InsertedEthernetPorts.AllUserSelectablePorts().AsParallel().ForAll(port =>
                    {
                        var config = GetVlanServiceTagUntagConversionConfig(port);
                        lock (result)
                        {
                            result.Add(port.Address, config);
                        }
                    });

                return result;
            }
            set
            {
                foreach (KeyValuePair<Address, VlanServiceTagUntagConversionConfig> conversionEntry in value)
                {
                    Address portAddress = conversionEntry.Key;
                    VlanServiceTagUntagConversionConfig conversionConfig = conversionEntry.Value;

                    SetPortTagUntagConfig(portAddress, conversionConfig);
                }
            }
        }

        /// <summary>
        /// Resolves the address to a port through Owner and stores the config with the setter that
        /// updates the GUID on change.
        /// </summary>
        private void SetPortTagUntagConfig(Address elementAddress, VlanServiceTagUntagConversionConfig config)
        {
            INCPort port = Owner.FindElement<INCPort>(elementAddress);
            SetVlanServiceTagUntagConversionConfig(port, config);
        }

        /// <summary>
        /// Public entry point for storing one port's config by address.
        /// </summary>
        public void SetVlanTagUntagConfig(Address portAddress, VlanServiceTagUntagConversionConfig config)
        {
            SetPortTagUntagConfig(portAddress, config);
        }

        /// <summary>
        /// Maps a stored egress conversion mode and tag to a pseudowire egress config, starting
        /// from the previous values. Mode 2 gives Translate with PortVlan 0; mode 1 gives RemoveTag
        /// with -1; mode 3 gives RemoveTag with the tag, so a tag of 100 gives PortVlan 100; mode 4
        /// gives Translate and mode 5 gives AddTag, both with the tag. Any other mode keeps the
        /// previous mode and PortVlan. A new object is returned and prevPwMode is not modified.
        /// </summary>
        private EgressVlanConversionConfig ConvertEgressVlanMode(int ethVlanConversionMode, int ethVlan, EgressVlanConversionConfig prevPwMode)
        {
            EgressVlanConversionConfig egressVlanConversionConfig = new EgressVlanConversionConfig();

            int portVlan = prevPwMode.PortVlan;
            EgressVlanConversionMode vlanConversionMode = prevPwMode.VlanConversionMode;
            switch (ethVlanConversionMode)
            {
                case 2:
                    vlanConversionMode = EgressVlanConversionMode.EgressVlanConversionTranslate;
                    portVlan = 0;
                    break;
                case 1:
                    vlanConversionMode = EgressVlanConversionMode.EgressVlanConversionRemoveTag;
                    portVlan = -1;
                    break;
                case 3:
                    vlanConversionMode = EgressVlanConversionMode.EgressVlanConversionRemoveTag;
                    portVlan = ethVlan;
                    break;
                case 4:
                    vlanConversionMode = EgressVlanConversionMode.EgressVlanConversionTranslate;
                    portVlan = ethVlan;
                    break;
                case 5:
                    vlanConversionMode = EgressVlanConversionMode.EgressVlanConversionAddTag;
                    portVlan = ethVlan;
                    break;
            }
            egressVlanConversionConfig.PortVlan = portVlan;
            egressVlanConversionConfig.VlanConversionMode = vlanConversionMode;

            return egressVlanConversionConfig;
        }

        #region PolymorphicServices
        /// <summary>
        /// Resolves the Ethernet scenario creator from the IoC container and passes this service
        /// under the argument name "service"; the L3 variant below works the same way.
        /// </summary>
        public override IServiceScenarioCreator GetScenarioCreator()
        {
            return IoContainer.Container.GetInstanceOf<IServiceEthernetScenarioCreator>(new Dictionary<string, object> { { "service", this } });
        }

        public override IL3ServiceScenarioCreator GetL3ScenarioCreator()
        {
            return IoContainer.Container.GetInstanceOf<IL3ServiceEthernetScenarioCreator>(new Dictionary<string, object> { { "service", this } });
        }
        #endregion PolymorphicServices

        #region PseudowireData
        /// <summary>
        /// After the base has loaded the pseudowire, each port already in its egress map gets an
        /// entry rebuilt by ConvertEgressVlanMode from the port's own tag/untag config, with the
        /// existing entry as the fallback. Ports not in the incoming map get no entry. The results
        /// go into a new dictionary that replaces the old one, so the dictionary being enumerated
        /// is never changed.
        /// </summary>
        public override void LoadPseudowire(IPseudoWire pseudowire, CreatePseudowireData pwData)
        {
            base.LoadPseudowire(pseudowire, pwData);

            var newEgressVlanConversionPerPort = new Dictionary<INCPort, EgressVlanConversionConfig>();
            foreach (var portEgressVlanConversionMode in pwData.EgressVlanConversionPerPort)
            {
                VlanServiceTagUntagConversionConfig config = GetVlanServiceTagUntagConversionConfig(portEgressVlanConversionMode.Key);

                EgressVlanConversionConfig egressVlanConversionConfig = ConvertEgressVlanMode(config.EgressTagConversionMode, config.EgressConversionTag, pwData.EgressVlanConversionPerPort[portEgressVlanConversionMode.Key]);


                newEgressVlanConversionPerPort.Add(portEgressVlanConversionMode.Key, egressVlanConversionConfig);
            }
            pwData.EgressVlanConversionPerPort = newEgressVlanConversionPerPort;
        }
        #endregion PseudowireData


        /// <summary>
        /// Public wrapper that returns GetVlanIdForElement for any network element.
        /// </summary>
        public int GetUsedVLanIdForElement(IElementNc vlanOwner)
        {
            return GetVlanIdForElement(vlanOwner);
        }

    }
}
