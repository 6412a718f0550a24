using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Port;
using IService = BELROBEX.NetworkConfigurator.Service.IService;

namespace BELROBEX.NetworkConfigurator.Layer2
{
    /// <summary>
    /// Base of every port of the network configurator: its place in the node (card, node), the
    /// connections and services that use it, and the link types it accepts. Device ports override
    /// what their hardware decides (port type, switch/LAG/QoS capabilities, port up/down and
    /// frame type settings on the device).
    /// </summary>
    public abstract class NCPort : NetworkElementNC, INCPort
    {
        /// <summary>Whether both lists hold the same ports (by address), in any order.</summary>
        public static bool IsEqualPortList<TPort>(IEnumerable<TPort> ports, IEnumerable<TPort> otherPorts) where TPort : INCPort
        {
            var addresses = ports.Select(p => p.Address).ToList();
            var otherAddresses = otherPorts.Select(p => p.Address).ToList();
            return addresses.Count == otherAddresses.Count && addresses.All(otherAddresses.Contains);
        }

        private readonly List<IConnection> connections = new List<IConnection>();

        protected NCPort(INetworkConfigurator nc, NetworkElementData networkElementData, INetworkElement parent)
            : base(nc, networkElementData, parent)
        {
        }

        #region Place in the node

        public INode Node
        {
            get { return GetParent<INode>(); }
        }

        public Address NodeAddress
        {
            get { return Node != null ? Node.Address : null; }
        }

        public ICard Card
        {
            get { return GetParent<ICard>(); }
        }

        /// <summary>
        /// The card, LAG or node directly holding this port.
        /// </summary>
        public IAggregatableElement ParentCard
        {
            get { return Parent as IAggregatableElement; }
        }

        public bool IsMeasured
        {
            get { return Node != null && Node.IsMeasured; }
        }

        public int PortNumber
        {
            get { return Number; }
        }

        public abstract string PortType { get; }

        /// <summary>
        /// The port number the device uses for this port; by default the port number.
        /// </summary>
        protected virtual int InternalGetHardwarePortNumber
        {
            get { return PortNumber; }
        }

        /// <summary>
        /// The hardware port number while the port is available, else -1.
        /// </summary>
        public int HardwarePortNumber
        {
            get { return IsAvailable ? InternalGetHardwarePortNumber : -1; }
        }

        public virtual ICollection<int> GetPortNumbers()
        {
            return new List<int> { HardwarePortNumber };
        }

        public virtual bool IsAvailable
        {
            get { return true; }
        }

        /// <summary>
        /// For a port of a measured model, the port of the configuration at the same address; for a
        /// configured port, the port itself.
        /// </summary>
        public INCPort ConfiguredPort
        {
            get
            {
                if (!IsMeasured)
                {
                    return this;
                }
                MethodResult result = MethodResult.OK;
                return NC.RootNetworkElement.GetElement<INCPort>(Address, ref result);
            }
        }

        public virtual T FindChild<T>(Address childAddress) where T : IElementNc
        {
            MethodResult result = MethodResult.OK;
            foreach (INetworkElement child in GetChildren<INetworkElement>(ref result))
            {
                if (child is T && ((IAddressable)child).Address.Equals(childAddress))
                {
                    return (T)child;
                }
            }
            return default(T);
        }

        public virtual INCPort CopyPort(ref MethodResult result)
        {
            var copy = NC.NetworkElementFactory.CreateNetworkElement(GetNetworkElementData(false), null, ref result, false) as INCPort;
            if (copy != null && result.Success)
            {
                foreach (string propertyName in AllPropertyNames)
                {
                    PropertyData data = GetPropertyData(propertyName, ref result);
                    if (data != null)
                    {
                        copy.SetPropertyData(data, ref result);
                    }
                }
            }
            return copy;
        }

        #endregion

        #region Kind of port

        public bool IsFrontEndPort
        {
            get { return this is IFrontPort; }
        }

        public bool IsBackEndPort
        {
            get { return this is IBackendPort; }
        }

        public bool IsVirtualPort
        {
            get { return this is IVirtualPort; }
        }

        public virtual bool IsSwitchPort
        {
            get { return false; }
        }

        public virtual bool IsLag
        {
            get { return false; }
        }

        /// <summary>
        /// A port held by a LAG is an aggregated port.
        /// </summary>
        public bool IsAggregatedPort
        {
            get { return Parent is INCPort && ((INCPort)Parent).IsLag; }
        }

        public virtual bool IsLoopbackPort
        {
            get { return false; }
        }

        public bool IsRouterPort { get; set; }

        public bool IsWanPort { get; set; }

        /// <summary>
        /// A port can be picked by the user while it is available and not part of a LAG.
        /// </summary>
        public virtual bool IsUserSelectable
        {
            get { return IsAvailable && !IsAggregatedPort; }
        }

        public virtual bool NeedsBackendPortOnNode
        {
            get { return false; }
        }

        public bool HasCorrespondingPortOnCard
        {
            get { return Node != null && IsBackEndPort && Node.GetCorrespondingBackendPortOnCard((IBackendPort)this) != null; }
        }

        public virtual bool CanOnlyBeUsedInVlanService
        {
            get { return false; }
        }

        public virtual bool EnableCrmiCheck
        {
            get { return true; }
        }

        public virtual bool QosConfigurable
        {
            get { return false; }
        }

        public virtual bool IsCompatibleWith(INCPort cloudPort)
        {
            return true;
        }

        public virtual bool IsCompatibleWith(NCDefinitions.ConnectionTypes externallanType)
        {
            return true;
        }

        #endregion

        #region Aggregation

        public virtual List<INCPort> AggregatedPorts
        {
            get { return new List<INCPort>(); }
        }

        public List<Address> AggregatedPortAddresses
        {
            get { return AggregatedPorts.Select(p => p.Address).ToList(); }
        }

        public List<Address> AggregatedPortOriginalAddresses
        {
            get { return AggregatedPorts.Select(p => p.ConfiguredPort != null ? p.ConfiguredPort.Address : p.Address).ToList(); }
        }

        #endregion

        #region Connections and services

        public List<IConnection> Connections
        {
            get { return connections; }
        }

        public void AddConnection(IConnection connection)
        {
            if (!connections.Contains(connection))
            {
                connections.Add(connection);
            }
        }

        public void RemoveConnection(IConnection connection)
        {
            connections.Remove(connection);
        }

        public bool IsInExternalLan
        {
            get { return connections.OfType<ExternalLan>().Any(); }
        }

        /// <summary>
        /// The frame types of the external LAN the port is in; untagged only outside one.
        /// </summary>
        public ExternalLan.TrunkingMode AcceptableFrameTypes
        {
            get
            {
                ExternalLan lan = connections.OfType<ExternalLan>().FirstOrDefault();
                return lan != null ? lan.AcceptableFrameTypes : ExternalLan.DEFAULT_PROPNAME_TRUNKINGMODE;
            }
        }

        public bool Trunking
        {
            get { return AcceptableFrameTypes != ExternalLan.TrunkingMode.AdmitOnlyUntaggedAndPriorityTagged; }
        }

        /// <summary>
        /// The VID of the external LAN the port is in, else the default VID.
        /// </summary>
        public int VidForTagging
        {
            get
            {
                ExternalLan lan = connections.OfType<ExternalLan>().FirstOrDefault();
                return lan != null ? lan.Vid : ExternalLan.DEFAULT_PROPNAME_VID;
            }
        }

        /// <summary>
        /// On a trunking port, frames of any VLAN but the port's own VID leave tagged.
        /// </summary>
        public bool MustTagUntaggedToVlan(int vlanId)
        {
            return Trunking && vlanId != VidForTagging;
        }

        public int NumberOfServices
        {
            get { return Services.Count; }
        }

        public List<IService> GetAllConnectedServices()
        {
            return new List<IService>(Services);
        }

        /// <summary>
        /// The services of type T on this port and on the connections it is in.
        /// </summary>
        public List<T> GetAllConfiguredServices<T>() where T : class, IService
        {
            var list = Services.OfType<T>().ToList();
            foreach (IConnection connection in connections)
            {
                list.AddRange(connection.ConnectedServices.OfType<T>().Where(s => !list.Contains(s)));
            }
            return list;
        }

        public List<T> GetAllConfiguredServicesOnCard<T>() where T : class, IService
        {
            IEnumerable<INCPort> ports = Card != null ? Card.PortList : new List<INCPort> { this };
            return ports.SelectMany(p => p.GetAllConfiguredServices<T>()).Distinct().ToList();
        }

        public IEnumerable<T> GetServicesOnBackendPort<T>() where T : class, IService
        {
            return IsBackEndPort ? Services.OfType<T>() : Enumerable.Empty<T>();
        }

        public bool HasUserVlanBasedServiceConfigured()
        {
            return Services.Any(s => s.IsVlanBased);
        }

        /// <summary>
        /// A port used by a service or in an external LAN cannot be deleted.
        /// </summary>
        public new virtual bool CanBeDeleted(ref MethodResult result)
        {
            if (Services.Count > 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.portCannotBeDeletedUsedInService, new object[] { this }));
            }
            else if (IsInExternalLan)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.portCannotBeDeletedUsedInExternalLan, new object[] { this }));
            }
            return Services.Count == 0 && !IsInExternalLan;
        }

        #endregion

        #region Device settings

        /// <summary>
        /// The steps that bring the port up on the device; none unless the device port adds them.
        /// </summary>
        public virtual Scenario SetPortUp()
        {
            return new Scenario(NodeAddress);
        }

        public virtual Scenario SetPortDown()
        {
            return new Scenario(NodeAddress);
        }

        public virtual Scenario SetAcceptableFrameType(ExternalLan.TrunkingMode frameType)
        {
            return new Scenario(NodeAddress);
        }

        public virtual void ConfigurePortMtu(int mtu, ref MethodResult result)
        {
        }

        #endregion

        #region Links

        public bool IsValidLinkForPort(string linkType, IFrontPort destinationPort = null)
        {
            var types = NC.NetworkElementFactory as IRegisteredTypeCollection;
            return types != null && types.IsValidLinkForPort(linkType, Type)
                && (destinationPort == null || types.IsValidLinkForPort(linkType, destinationPort.Type));
        }

        public List<string> GetValidLinksForPort(string portType)
        {
            var types = NC.NetworkElementFactory as IRegisteredTypeCollection;
            return types != null ? types.GetValidLinksForPort(portType) : new List<string>();
        }

        #endregion

        #region NetworkElementNC

        public override List<INode> GetInvolvedNodesToLoad()
        {
            return Node != null ? new List<INode> { Node } : new List<INode>();
        }

        public override List<T> GetChildren<T>(IEnumerable<AddressType> addressTypes)
        {
            var list = new List<T>();
            MethodResult result = MethodResult.OK;
            foreach (INetworkElement child in GetChildren<INetworkElement>(ref result))
            {
                var address = ((IAddressable)child).Address as T;
                if (address != null && addressTypes.Contains(address.AddressType))
                {
                    list.Add(address);
                }
            }
            return list;
        }

        public override List<Address> GetUserManagementComponents()
        {
            return new List<Address> { Address };
        }

        public override bool IsRelatedToNode(Address nodeAddress)
        {
            return Node != null && nodeAddress.NodeAddress.Equals(Node.Address);
        }

        public virtual void Delete(IConfigDbAccess database, int transactionId, ref MethodResult methodResult, params object[] arguments)
        {
            Unserialize(database, transactionId, ref methodResult);
        }

        #endregion

        public override string ToString()
        {
            return string.Format("{0} {1}", PortType, Address);
        }
    }
}
