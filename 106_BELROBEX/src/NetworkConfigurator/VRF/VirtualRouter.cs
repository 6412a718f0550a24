using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.DomainEvents;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.STP;
using BELROBEX.NetworkConfigurator.VRFWizard;

namespace BELROBEX.NetworkConfigurator.VRF
{
    /// <summary>
    /// A VRF instance (virtual router) of one VRF capable element, its load owner: a routing table of
    /// its own with its VLAN interfaces and router ports, each with an IP address ("a.b.c.d/len").
    /// The owner is a dependent element of its own, each VLAN and each router port another one that
    /// holds the interface's address (and, for a VLAN, the sub interface id reserved on the owner).
    /// The instance's id and its ICMP and ARP settings are properties of the protocol.
    /// </summary>
    public class VirtualRouter : NCProtocol, IVirtualRouter
    {
        public const bool DEFAULT_IPREDIRECTS = true;
        public const bool DEFAULT_IPUNREACHABLES = true;
        public const bool DEFAULT_IPMASKREPLY = false;
        public const bool DEFAULT_IPECHOREPLY = true;
        public const int DEFAULT_DEFAULTTTL = 64;
        public const int DEFAULT_ARPTIMEOUT = 7200;
        public const int DEFAULT_ARPRETRIES = 3;

        #region Properties of the instance and its interfaces

        public class VrfIdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() { return -1; }
        }

        public class IPRedirectsProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue() { return DEFAULT_IPREDIRECTS; }
        }

        public class IPUnreachablesProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue() { return DEFAULT_IPUNREACHABLES; }
        }

        public class IPMaskReplyProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue() { return DEFAULT_IPMASKREPLY; }
        }

        public class IPEchoReplyProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue() { return DEFAULT_IPECHOREPLY; }
        }

        public class IPDefaultTTLProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() { return DEFAULT_DEFAULTTTL; }
        }

        public class ARPTimeoutProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() { return DEFAULT_ARPTIMEOUT; }
        }

        public class ARPRetriesProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() { return DEFAULT_ARPRETRIES; }
        }

        /// <summary>The address of a VLAN interface or router port ("a.b.c.d/len").</summary>
        public class InterfaceIPAddressProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue() { return ""; }
        }

        /// <summary>The sub interface id that the owner reserved for a VLAN interface.</summary>
        public class InterfaceIdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() { return -1; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// A new instance on the given owner: the owner reserves the next free VRF id for it.
        /// </summary>
        public VirtualRouter(INetworkElementContainer nc, string name, IVRFEnabledElement loadOwner, ref MethodResult result)
            : base(nc, name, ProtocolTypeName, ref result)
        {
            InitProperties();
            if (result.Success && loadOwner == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, name));
            }
            if (result.Success)
            {
                AddProtocolDependentElement(loadOwner);
                VRFId = loadOwner.GetNextFreeVRFIdAndReserve(ref result);
            }
        }

        public VirtualRouter(INetworkElementContainer nc, int databaseId)
            : base(nc, databaseId)
        {
            InitProperties();
        }

        public VirtualRouter(INetworkElementContainer nc, string name, Guid guid)
            : base(nc, name, ProtocolTypeName, guid)
        {
            InitProperties();
        }

        private void InitProperties()
        {
            AddProperty(new GenericNCProperty<int>(this, new VrfIdProperty()));
            AddProperty(new GenericNCProperty<bool>(this, new IPRedirectsProperty()));
            AddProperty(new GenericNCProperty<bool>(this, new IPUnreachablesProperty()));
            AddProperty(new GenericNCProperty<bool>(this, new IPMaskReplyProperty()));
            AddProperty(new GenericNCProperty<bool>(this, new IPEchoReplyProperty()));
            AddProperty(new GenericNCProperty<int>(this, new IPDefaultTTLProperty()));
            AddProperty(new GenericNCProperty<int>(this, new ARPTimeoutProperty()));
            AddProperty(new GenericNCProperty<int>(this, new ARPRetriesProperty()));
        }

        #endregion

        public static string ProtocolTypeName
        {
            get { return typeof(VirtualRouter).Name; }
        }

        /// <summary>
        /// The interface (VLAN or port) of a dependent element that pairs a virtual router with one
        /// of its interfaces (as the routing protocols keep them): the element that is not the
        /// protocol.
        /// </summary>
        public static Address GetInterfaceAddress(IProtocolDependentElement pde)
        {
            IElementNc element = pde.NetworkElements.FirstOrDefault(e => !(e is INCProtocol));
            return element == null ? null : element.Address;
        }

        #region IVirtualRouter

        public IVRFEnabledElement LoadOwner
        {
            get { return GetDependentNetworkElements<IVRFEnabledElement>((IEnumerable<AddressType>)null).FirstOrDefault(); }
        }

        public int VRFId
        {
            get { return Get<int>(typeof(VrfIdProperty).Name); }
            set { Set(typeof(VrfIdProperty).Name, value); }
        }

        public bool IPRedirects
        {
            get { return Get<bool>(typeof(IPRedirectsProperty).Name); }
            set { Set(typeof(IPRedirectsProperty).Name, value); }
        }

        public bool IPUnreachables
        {
            get { return Get<bool>(typeof(IPUnreachablesProperty).Name); }
            set { Set(typeof(IPUnreachablesProperty).Name, value); }
        }

        public bool IPMaskReply
        {
            get { return Get<bool>(typeof(IPMaskReplyProperty).Name); }
            set { Set(typeof(IPMaskReplyProperty).Name, value); }
        }

        public bool IPEchoReply
        {
            get { return Get<bool>(typeof(IPEchoReplyProperty).Name); }
            set { Set(typeof(IPEchoReplyProperty).Name, value); }
        }

        public int IPDefaultTTL
        {
            get { return Get<int>(typeof(IPDefaultTTLProperty).Name); }
            set { Set(typeof(IPDefaultTTLProperty).Name, value); }
        }

        public int ARPTimeout
        {
            get { return Get<int>(typeof(ARPTimeoutProperty).Name); }
            set { Set(typeof(ARPTimeoutProperty).Name, value); }
        }

        public int ARPRetries
        {
            get { return Get<int>(typeof(ARPRetriesProperty).Name); }
            set { Set(typeof(ARPRetriesProperty).Name, value); }
        }

        /// <summary>A new list on every read: callers may change it.</summary>
        public List<IVrfEnabledInterface> VlanList
        {
            get { return GetDependentNetworkElements<IVrfEnabledInterface>(AddressType.ServiceAddress); }
        }

        /// <summary>A new list on every read: callers may change it.</summary>
        public List<IVrfPort> RouterPorts
        {
            get { return GetDependentNetworkElements<IVrfPort>(AddressType.PortAddress); }
        }

        public Dictionary<IVrfEnabledInterface, string> VlanIPAddresses
        {
            get { return VlanList.ToDictionary(vlan => vlan, vlan => GetIPAddress(vlan)); }
        }

        public Dictionary<IVrfPort, string> RouterPortIPAddresses
        {
            get { return RouterPorts.ToDictionary(port => port, port => GetIPAddress(port)); }
        }

        public List<string> AllIPAddresses
        {
            get { return VlanIPAddresses.Values.Concat(RouterPortIPAddresses.Values).Where(ip => !string.IsNullOrEmpty(ip)).ToList(); }
        }

        public int MaxNumberVRRPInstancesPerVRF
        {
            get { return NetworkConfigurator.NC.AppSettings.GetSetting<int>("MaxNumberVRRPInstancesPerVRF"); }
        }

        /// <summary>
        /// Adds a VLAN interface: the owner reserves a sub interface id for it. A VLAN belongs to at
        /// most one instance of an owner.
        /// </summary>
        public void InsertVlan(IVrfEnabledInterface vlan, string ipAddress, ref MethodResult result)
        {
            IVRFEnabledElement owner = LoadOwner;
            IVirtualRouter other = vlan.GetVrfInstanceInOwner(owner);
            if (IsDependentElement(vlan) || (other != null && other != this))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.virtualLanCannotBeAddedToTwoVirtualRoutersInOneNode, vlan.Address));
                return;
            }
            int interfaceId = owner.GetNextFreeVlanInterfaceIdAndReserve(ref result);
            if (result.Success)
            {
                AddProtocolDependentElement(vlan);
                SetPropertyValue(vlan, typeof(InterfaceIdProperty).Name, interfaceId, ref result);
                SetIPAddress(vlan, ipAddress, ref result);
            }
        }

        /// <summary>
        /// Removes a VLAN interface unless another protocol still uses the VLAN in this instance; its
        /// sub interface id goes back to the owner.
        /// </summary>
        public void RemoveVlan(IVrfEnabledInterface vlan, ref MethodResult result)
        {
            var canRemove = new CanRemoveVlanServiceFromVirtualRouterDomainEvent(this, vlan);
            BELROBEX.Common.DomainEvents.Raise<ICanRemoveVlanServiceFromVirtualRouterDomainEvent>(canRemove);
            result.AddErrorCodes(canRemove.Result);
            if (result.Success)
            {
                int interfaceId = GetUsedInterfaceID(vlan, ref result);
                DeleteProtocolDependentElement(vlan);
                vlan.DisableProtocol(this);
                if (result.Success && interfaceId >= 0)
                {
                    LoadOwner.UnReserveVlanInterfaceId(interfaceId, ref result);
                }
            }
        }

        public int GetUsedInterfaceID(IVrfEnabledInterface vlan, ref MethodResult result)
        {
            return GetPropertyValue<int>(vlan, typeof(InterfaceIdProperty).Name, ref result);
        }

        public string GetIPAddress(IVrfEnabledInterface virtualLan)
        {
            return GetInterfaceIPAddress(virtualLan);
        }

        public void SetIPAddress(IVrfEnabledInterface vlan, string newValue, ref MethodResult result)
        {
            SetInterfaceIPAddress(vlan, newValue, ref result);
        }

        /// <summary>
        /// Adds a router port: it routes from now on (IsRouterPort), so it leaves the spanning tree
        /// (SyncRouterPortsWithSpanningTree). A port belongs to at most one instance.
        /// </summary>
        public void InsertRouterPort(IVrfPort port, string ipAddress, ref MethodResult result)
        {
            IVirtualRouter other = port.GetVrfInstance();
            if (IsDependentElement(port) || (other != null && other != this))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfCannotAddPortToVRF, port.Address));
                return;
            }
            AddProtocolDependentElement(port);
            port.IsRouterPort = true;
            SetIPAddress(port, ipAddress, ref result);
        }

        public void RemoveRouterPort(IVrfPort port, ref MethodResult result)
        {
            DeleteProtocolDependentElement(port);
            port.DisableProtocol(this);
            port.IsRouterPort = false;
        }

        public string GetIPAddress(IVrfPort port)
        {
            return GetInterfaceIPAddress(port);
        }

        public void SetIPAddress(IVrfPort port, string newValue, ref MethodResult result)
        {
            SetInterfaceIPAddress(port, newValue, ref result);
        }

        public bool HasDirectlyConnectedNetworkAddress(IPAddress networkAddress)
        {
            foreach (string ipAddress in AllIPAddresses)
            {
                MethodResult result = MethodResult.OK;
                IPAddressHelper helper = IPAddressHelper.FromString(ipAddress, ref result);
                if (result.Success && helper.NetworkAddress.Equals(networkAddress))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The router ports of other instances that this router port reaches: those in the same
        /// connection (an external LAN or a SLAN) as the port.
        /// </summary>
        public SerializableList<ProtocolAndInterfaceAddressKey> GetDestinationRouterPorts(IVrfPort vrfPort)
        {
            var destinations = new SerializableList<ProtocolAndInterfaceAddressKey>();
            foreach (var connection in vrfPort.Connections)
            {
                foreach (IVrfPort port in connection.PortList.OfType<IVrfPort>().Where(p => p != vrfPort))
                {
                    IVirtualRouter router = port.GetVrfInstance();
                    if (router != null && router != this)
                    {
                        destinations.Add(new ProtocolAndInterfaceAddressKey(router.Address, port.Address));
                    }
                }
            }
            return destinations;
        }

        /// <summary>
        /// The interfaces of other instances on the same VLAN.
        /// </summary>
        public SerializableList<ProtocolAndInterfaceAddressKey> GetDestinationVlanPorts(IVrfEnabledInterface key)
        {
            var destinations = new SerializableList<ProtocolAndInterfaceAddressKey>();
            foreach (IVirtualRouter router in key.GetVrfInstancesForVlan().Where(r => r != this))
            {
                destinations.Add(new ProtocolAndInterfaceAddressKey(router.Address, key.Address));
            }
            return destinations;
        }

        /// <summary>
        /// Ports that leave the instance go back to bridging, ports that join it route: the spanning
        /// tree instances of their nodes leave router ports out, so they are marked changed.
        /// </summary>
        public void SyncRouterPortsWithSpanningTree(List<IVrfPort> portsToAddToMstp, List<IVrfPort> portsToRemoveFromMstp, ref MethodResult result)
        {
            foreach (IVrfPort port in portsToAddToMstp)
            {
                port.IsRouterPort = false;
            }
            foreach (IVrfPort port in portsToRemoveFromMstp)
            {
                port.IsRouterPort = true;
            }
            var nodes = portsToAddToMstp.Concat(portsToRemoveFromMstp).Select(p => p.Node).Distinct().ToList();
            foreach (MstpProtocol spanningTree in Owner.ProtocolList.OfType<MstpProtocol>())
            {
                if (spanningTree.GetAllInvolvedNodes().Intersect(nodes).Any())
                {
                    spanningTree.UpdateGuid();
                }
            }
        }

        #endregion

        #region NCProtocol

        /// <summary>
        /// A VLAN and a router port get their address, a VLAN also its sub interface id; the owner
        /// gets none.
        /// </summary>
        public override List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared)
        {
            var properties = new List<IProperty>();
            if (elementList.Count == 1 && (elementList[0] is IVrfEnabledInterface || elementList[0] is IVrfPort))
            {
                properties.Add(new GenericNCProperty<string>(null, new InterfaceIPAddressProperty(), shared));
                if (elementList[0] is IVrfEnabledInterface)
                {
                    properties.Add(new GenericNCProperty<int>(null, new InterfaceIdProperty(), shared));
                }
            }
            return properties;
        }

        /// <summary>
        /// A port belongs to one instance, an owner holds up to its per card maximum; a VLAN may be
        /// in an instance of each owner.
        /// </summary>
        public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element)
        {
            if (element is IVrfPort)
            {
                return 1;
            }
            var owner = element as IVRFEnabledElement;
            return owner != null ? owner.MaxNumberVRFsPerL3Card : 0;
        }

        public override void AddElementToProtocol(IElementNc element, ref MethodResult result)
        {
            if (IsDependentElement(element))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementIsAlreadyDependingOnProtocol, element.Address));
            }
            else if (element is IVrfPort || element is IVrfEnabledInterface || element is IVRFEnabledElement)
            {
                AddProtocolDependentElement(element);
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementIsNotDependentOnProtocol, element.Address));
            }
        }

        public override void RemoveElementFromProtocol(IElementNc element, ref MethodResult result)
        {
            if (element is IVrfPort)
            {
                RemoveRouterPort((IVrfPort)element, ref result);
            }
            else if (element is IVrfEnabledInterface)
            {
                RemoveVlan((IVrfEnabledInterface)element, ref result);
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementIsNotDependentOnProtocol, element.Address));
            }
        }

        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string> { typeof(InterfaceIPAddressProperty).Name };
        }

        /// <summary>
        /// An interface that other protocols route on cannot leave with its element: those protocols
        /// are removed first.
        /// </summary>
        public override bool CanBeAutoRemoved(IElementNc elementNc, ref MethodResult result)
        {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.deleteFailedRemoveEnabledProtocolsFirst, elementNc, this));
            return false;
        }

        /// <summary>
        /// The instance itself and its ICMP and ARP settings; its interfaces are loaded through
        /// GetPDEModificationScenarios.
        /// </summary>
        public override Scenario GetLoadNCElementScenarios(ILoadableElementNC element)
        {
            var scenario = new Scenario(element.Address, true);
            IVRFEnabledElement owner = LoadOwner;
            if (IsLoadedBy(owner, element))
            {
                scenario.Combine(owner.LoadVrfScenario(VRFId, Name));
                scenario.Combine(owner.LoadVrfProperties(VRFId, GetPropertiesInformation(null)));
            }
            return scenario;
        }

        protected internal override Scenario GetUnloadNCElementScenarios(ILoadableElementNC element, IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            var scenario = new Scenario(element.Address, true);
            IVRFEnabledElement owner = LoadOwner;
            if (IsLoadedBy(owner, element))
            {
                var result = MethodResult.OK;
                var vlans = VlanList;
                var vlanIfIndexes = vlans.ToDictionary(vlan => vlan, vlan => GetUsedInterfaceID(vlan, ref result));
                scenario.Combine(owner.UnloadVrfScenario(VRFId, vlans, RouterPorts, vlanIfIndexes));
            }
            return scenario;
        }

        /// <summary>
        /// Only the changed ICMP and ARP settings are loaded again.
        /// </summary>
        public override Scenario GetModifyNCElementScenarios(ILoadableElementNC element, ICollection<string> changedProperties, IMeasuredModel measuredModel)
        {
            var scenario = new Scenario(element.Address, true);
            IVRFEnabledElement owner = LoadOwner;
            if (IsLoadedBy(owner, element) && changedProperties.Count > 0)
            {
                scenario.Combine(owner.LoadVrfProperties(VRFId, GetPropertiesInformation(changedProperties)));
            }
            return scenario;
        }

        /// <summary>
        /// The interfaces to load, unload and modify on the owner; the interfaces of the measured
        /// instance give the addresses and ids of those that go.
        /// </summary>
        public override Scenario GetPDEModificationScenarios(ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad,
            ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
        {
            var scenario = new Scenario(element.Address, true);
            IVRFEnabledElement owner = LoadOwner;
            if (!IsLoadedBy(owner, element))
            {
                return scenario;
            }

            var loadInfo = new VRFLoadInformation { VrfId = VRFId };
            foreach (var pde in pdesToLoad)
            {
                AddToLoadInformation(loadInfo, pde, loadInfo.PortsToLoad, loadInfo.VlansToLoad);
            }
            foreach (var pde in pdesToUnload)
            {
                AddToLoadInformation(loadInfo, pde, loadInfo.PortsToUnload, loadInfo.VlansToUnload);
            }
            foreach (var info in pdesToModify)
            {
                AddToLoadInformation(loadInfo, info.ExpectedPDE, loadInfo.PortsToModify, loadInfo.VlansToModify);
            }

            if (loadInfo.PortsToLoad.Count + loadInfo.PortsToUnload.Count + loadInfo.PortsToModify.Count
                + loadInfo.VlansToLoad.Count + loadInfo.VlansToUnload.Count + loadInfo.VlansToModify.Count > 0)
            {
                scenario.Combine(owner.LoadVrfConfigurationScenario(loadInfo));
            }
            return scenario;
        }

        /// <summary>
        /// Before interfaces are unloaded, the protocols that use them (VRRP) remove their settings
        /// from the owner.
        /// </summary>
        public override Scenario GetPDEPreModificationScenarios(ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad,
            ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
        {
            var scenario = new Scenario(element.Address, true);
            var preScenarios = new LoadPreScenarios(this, element, pdesToLoad, pdesToUnload, pdesToModify, measuredModel);
            BELROBEX.Common.DomainEvents.Raise<ILoadPreScenarios>(preScenarios);
            if (preScenarios.Scenario != null)
            {
                scenario.Combine(preScenarios.Scenario);
            }
            return scenario;
        }

        /// <summary>
        /// A disabled instance routes on no port any more.
        /// </summary>
        protected internal override void DisableProtocol()
        {
            foreach (IVrfPort port in RouterPorts)
            {
                port.IsRouterPort = false;
            }
            base.DisableProtocol();
        }

        /// <summary>
        /// The router ports of a stored instance route again.
        /// </summary>
        public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            base.Deserialize(database, ref result, deserializationInfo);
            if (result.Success)
            {
                foreach (IVrfPort port in RouterPorts)
                {
                    port.IsRouterPort = true;
                }
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// True when the element loads the owner: the owner itself when it is loadable (a node),
        /// else the owner's load owner.
        /// </summary>
        private static bool IsLoadedBy(IVRFEnabledElement owner, ILoadableElementNC element)
        {
            return owner != null && ReferenceEquals(owner as ILoadableElementNC ?? owner.LoadOwner, element);
        }

        private T Get<T>(string propertyName)
        {
            MethodResult result = MethodResult.OK;
            return GetPropertyValue<T>(propertyName, ref result);
        }

        private void Set<T>(string propertyName, T value)
        {
            MethodResult result = MethodResult.OK;
            SetPropertyValue(propertyName, value, ref result);
        }

        private string GetInterfaceIPAddress(IElementNc element)
        {
            MethodResult result = MethodResult.OK;
            return GetPropertyValue<string>(element, typeof(InterfaceIPAddressProperty).Name, ref result);
        }

        private void SetInterfaceIPAddress(IElementNc element, string newValue, ref MethodResult result)
        {
            SetPropertyValue(element, typeof(InterfaceIPAddressProperty).Name, newValue ?? "", ref result);
        }

        /// <summary>
        /// The ICMP and ARP settings; with a list of changed properties, only those (the others stay
        /// null: not applied).
        /// </summary>
        private VrfPropertiesInformation GetPropertiesInformation(ICollection<string> changedProperties)
        {
            Func<Type, bool> take = type => changedProperties == null || changedProperties.Contains(type.Name);
            return new VrfPropertiesInformation
            {
                Name = Name,
                SendIPRedirects = take(typeof(IPRedirectsProperty)) ? IPRedirects : (bool?)null,
                SendIPUnreachables = take(typeof(IPUnreachablesProperty)) ? IPUnreachables : (bool?)null,
                SendIPMaskReplies = take(typeof(IPMaskReplyProperty)) ? IPMaskReply : (bool?)null,
                SendIPEchoReplies = take(typeof(IPEchoReplyProperty)) ? IPEchoReply : (bool?)null,
                DefaultTTL = take(typeof(IPDefaultTTLProperty)) ? IPDefaultTTL : (int?)null,
                ARPTimeout = take(typeof(ARPTimeoutProperty)) ? ARPTimeout : (int?)null,
                ARPRetries = take(typeof(ARPRetriesProperty)) ? ARPRetries : (int?)null,
            };
        }

        private static void AddToLoadInformation(VRFLoadInformation loadInfo, IProtocolDependentElement pde, List<IVrfPort> ports, List<IVrfEnabledInterface> vlans)
        {
            var result = MethodResult.OK;
            string ipAddress = pde.GetPropertyValue<string>(typeof(InterfaceIPAddressProperty).Name, ref result);
            var port = pde.NcElement as IVrfPort;
            var vlan = pde.NcElement as IVrfEnabledInterface;
            if (port != null)
            {
                ports.Add(port);
                loadInfo.PortSettings[port] = ipAddress;
            }
            else if (vlan != null)
            {
                vlans.Add(vlan);
                loadInfo.VlanSettings[vlan] = ipAddress;
                loadInfo.VlanIFTableIndexes[vlan] = pde.GetPropertyValue<int>(typeof(InterfaceIdProperty).Name, ref result);
            }
        }

        #endregion
    }
}
