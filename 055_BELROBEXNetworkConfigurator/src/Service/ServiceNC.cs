using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.ExtensionMethods;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// Base of every service of the network configurator: the ports inserted into it (and the
    /// nodes, cards and connections they bring), the external LANs it reaches, its add-ons, its
    /// parent and child services, the per element values it keeps (ServiceNetworkElementProperties)
    /// and its reservation on the nodes. Concrete services add their type, scenario creator and
    /// rules; the QoS part is in ServiceNC.Qos.cs.
    /// </summary>
    public abstract partial class ServiceNC : ElementNc, IService
    {
        public const int DEFAULT_SERVICE_PRIORITY = 0;
        public const int MAXIMUM_SERVICE_PRIORITY = 7;

        #region Properties of the service

        public class MinNumPortsProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return 0; } }
        public class MaxNumPortsProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return -1; } }
        public class QosPriorityProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return DEFAULT_SERVICE_PRIORITY; } }
        public class PacketSizePresetProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return (int)PacketSizePreset.SmallPackets; } }
        public class IsChildServiceProperty : NCPropertyImplementation<bool> { public override bool GetDefaultValue() { return false; } }
        public class IsParentServiceProperty : NCPropertyImplementation<bool> { public override bool GetDefaultValue() { return false; } }
        public class IsLocalServiceProperty : NCPropertyImplementation<bool> { public override bool GetDefaultValue() { return false; } }
        public class HitlessEnabledProperty : NCPropertyImplementation<bool> { public override bool GetDefaultValue() { return false; } }

        #endregion

        private readonly List<INCPort> insertedPorts = new List<INCPort>();
        private readonly List<INode> insertedNodes = new List<INode>();
        private readonly List<IConnection> connections = new List<IConnection>();
        private readonly List<IAccessExternalLan> accessExternalLans = new List<IAccessExternalLan>();
        private readonly List<IServiceExternalLanTermination> externalLanTerminations = new List<IServiceExternalLanTermination>();
        private readonly List<IServiceAddon> serviceAddons = new List<IServiceAddon>();
        private readonly List<IService> childServices = new List<IService>();
        private readonly Dictionary<IElementNc, ServiceNetworkElementProperties> elementProperties = new Dictionary<IElementNc, ServiceNetworkElementProperties>();
        private IService parentService;
        private string oldServiceName;

        protected ServiceNC(INetworkElementContainer nc)
            : base(ConfigDbAccess.PropertyHandlerType.ServicePropertyHandler, true)
        {
            Owner = nc;
            InitProperties();
        }

        protected ServiceNC(INetworkElementContainer nc, string serviceName)
            : this(nc)
        {
            ServiceName = serviceName;
            Guid = Guid.NewGuid();
            DatabaseId = -1;
            Dirty = true;
        }

        protected ServiceNC(INetworkElementContainer nc, int databaseId)
            : this(nc)
        {
            DatabaseId = databaseId;
        }

        /// <summary>
        /// The properties every service keeps: its name, port counts, priority, packet size and
        /// its place among parent and child services.
        /// </summary>
        protected virtual void InitProperties()
        {
            AddProperty(new GenericNCProperty<string>(this, new VirtualLanName(), false));
            AddProperty(new GenericNCProperty<int>(this, new MinNumPortsProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new MaxNumPortsProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new QosPriorityProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new PacketSizePresetProperty(), false));
            AddProperty(new GenericNCProperty<string>(this, new ParentServiceGuidProperty(), false));
            AddProperty(new GenericNCProperty<bool>(this, new IsChildServiceProperty(), false));
            AddProperty(new GenericNCProperty<bool>(this, new IsParentServiceProperty(), false));
            AddProperty(new GenericNCProperty<bool>(this, new IsLocalServiceProperty(), false));
            AddProperty(new GenericNCProperty<bool>(this, new HitlessEnabledProperty(), false));
            AddProperty(new GenericNCProperty<string>(this, new VersionGuidProperty(), false));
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

        #region Identity

        public INetworkElementContainer Owner { get; private set; }

        public virtual string ServiceName
        {
            get { return Get<string>(typeof(VirtualLanName).Name); }
            set
            {
                oldServiceName = ServiceName;
                Set(typeof(VirtualLanName).Name, value);
            }
        }

        public string OldServiceName
        {
            get { return oldServiceName ?? ServiceName; }
            set { oldServiceName = value; }
        }

        public abstract string ServiceType { get; }

        public IServiceTypeHandler ServiceTypeHandler
        {
            get
            {
                var nc = Owner as INetworkConfigurator;
                return nc != null
                    ? nc.ServiceFactory.GetConfiguredServiceTypeHandler(ServiceType, nc)
                    : Owner.GetElements<IServiceTypeHandler>().FirstOrDefault(t => t.ServiceTypeName == ServiceType);
            }
        }

        public Address ServiceTypeAddress
        {
            get
            {
                IServiceTypeHandler handler = ServiceTypeHandler;
                return Address.CreateServiceTypeAddress(handler != null ? handler.DatabaseId : -1, ServiceType);
            }
        }

        public override Address Address
        {
            get
            {
                IServiceTypeHandler handler = ServiceTypeHandler;
                return Address.CreateServiceAddress(DatabaseId, handler != null ? handler.DatabaseId : -1, ServiceType, ServiceName, AddressSubtypes.Unknown);
            }
        }

        public override string ElementName
        {
            get { return ServiceName; }
        }

        /// <summary>A service of a measured model (owner not the network configurator).</summary>
        public bool IsMeasured
        {
            get { return !(Owner is INetworkConfigurator); }
        }

        public virtual bool HitlessEnabled
        {
            get { return Get<bool>(typeof(HitlessEnabledProperty).Name); }
        }

        public void UpdateServiceGuid()
        {
            UpdateVersionGuid();
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", ServiceType, ServiceName);
        }

        #endregion

        #region Ports, nodes and cards

        /// <summary>
        /// The data the network monitor watches the service with: its pseudowires (which the
        /// services and nodes that carry them add) and their translations; none by default.
        /// </summary>
        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            return new ServiceMonitoringData();
        }

        /// <summary>The cards of the inserted ports.</summary>
        public IList<ICard> InsertedCards
        {
            get { return insertedPorts.Select(p => p.Card).Where(c => c != null).Distinct().ToList(); }
        }

        /// <summary>The cards holding inserted switch ports.</summary>
        public IList<ICard> AllCardsWithInsertedSwitchPorts
        {
            get { return insertedPorts.Where(p => p.IsSwitchPort).Select(p => p.Card).Where(c => c != null).Distinct().ToList(); }
        }

        public List<INCPort> InsertedPorts
        {
            get { return new List<INCPort>(insertedPorts); }
        }

        /// <summary>The ports of the service: the inserted ones.</summary>
        public List<INCPort> PortList
        {
            get { return InsertedPorts; }
        }

        /// <summary>The inserted ports and the ports of its connections.</summary>
        public List<INCPort> AllInvolvedPorts
        {
            get { return insertedPorts.Concat(connections.SelectMany(c => c.PortList)).Distinct().ToList(); }
        }

        public ICollection<INode> InsertedNodes
        {
            get { return insertedNodes.Union(insertedPorts.Select(p => p.Node)).Where(n => n != null).Distinct().ToList(); }
        }

        /// <summary>The nodes of the inserted ports, of the connections and added on their own.</summary>
        public virtual List<INode> AllInvolvedNodes
        {
            get { return InsertedNodes.Union(connections.SelectMany(c => c.ConnectedNodes)).Distinct().ToList(); }
        }

        public List<ICard> AllInvolvedCards
        {
            get { return AllInvolvedPorts.Select(p => p.Card).Where(c => c != null).Distinct().ToList(); }
        }

        public List<INCPort> GetInsertedPorts(INode node, bool includeNotOwnedPorts = true)
        {
            return insertedPorts.Where(p => p.Node == node && (includeNotOwnedPorts || p.LoadOwner == null || p.LoadOwner == node)).ToList();
        }

        public List<INCPort> GetInsertedBePorts(INode node)
        {
            return GetInsertedPorts(node).Where(p => p.IsBackEndPort).ToList();
        }

        /// <summary>The elements that load the inserted ports.</summary>
        protected List<ILoadableElementNC> GetLoadOwnersForAllPorts()
        {
            return insertedPorts.Select(p => p.LoadOwner).Where(o => o != null).Distinct().ToList();
        }

        /// <summary>
        /// Takes a node into the service without a port of it (the node then carries the service's
        /// per element values).
        /// </summary>
        protected void InsertNetworkElement(IElementNc element)
        {
            var node = element as INode;
            if (node != null && !insertedNodes.Contains(node))
            {
                insertedNodes.Add(node);
            }
            FindNetworkElementProperties(element);
        }

        /// <summary>
        /// The service's values for the element, created the first time.
        /// </summary>
        public ServiceNetworkElementProperties FindNetworkElementProperties(IElementNc element)
        {
            ServiceNetworkElementProperties properties;
            if (!elementProperties.TryGetValue(element, out properties))
            {
                properties = new ServiceNetworkElementProperties(this, element);
                elementProperties[element] = properties;
            }
            return properties;
        }

        public virtual bool IsAllowedPortToInsert<TServicePort>(INCPort port, ref MethodResult result) where TServicePort : INCPort
        {
            if (!(port is TServicePort))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.portTypeNotSupported, port.Address));
                return false;
            }
            if (!port.IsAvailable)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.portAlreadyInserted, port.Address));
                return false;
            }
            if (!AllowsPortSharing(port) && port.GetAllConnectedServices().Any(s => s != this))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.portAlreadyInserted, port.Address));
                return false;
            }
            return true;
        }

        /// <summary>A port may carry other services while it is a switch port.</summary>
        public virtual bool AllowsPortSharing(INCPort port)
        {
            return port.IsSwitchPort;
        }

        /// <summary>
        /// Whether taking the port in (or out) makes the service be recreated rather than modified in place; a
        /// service that can take the port in place answers false (the voice service, 105, for a card it already
        /// holds).
        /// </summary>
        protected virtual bool NeedsServiceRecreateForInsertPort(INCPort port)
        {
            return true;
        }

        /// <inheritdoc cref="NeedsServiceRecreateForInsertPort"/>
        protected virtual bool NeedsServiceRecreateForRemovePort(INCPort port)
        {
            return true;
        }

        public virtual bool AllowsConnectionSharing
        {
            get { return true; }
        }

        /// <summary>
        /// Inserts the port; with reserve, the port (and its node) is reserved for the service at
        /// once.
        /// </summary>
        public virtual void InsertPort(INCPort port, bool reserve, ref MethodResult result)
        {
            if (insertedPorts.Contains(port))
            {
                return;
            }
            int maximum = MaximumNumberOfPorts;
            if (maximum >= 0 && insertedPorts.Count >= maximum)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.portAlreadyInserted, port.Address));
                return;
            }
            insertedPorts.Add(port);
            FindNetworkElementProperties(port);
            if (reserve)
            {
                ReservePort(port, ref result);
                if (port.Node != null)
                {
                    ReserveNode(port.Node, ref result);
                }
            }
            Dirty = true;
        }

        public virtual void RemovePort(INCPort port, bool reserve, ref MethodResult result)
        {
            if (!insertedPorts.Remove(port))
            {
                return;
            }
            if (reserve)
            {
                UnreservePort(port);
            }
            elementProperties.Remove(port);
            Dirty = true;
        }

        /// <summary>Marks the port as used by the service.</summary>
        protected virtual void ReservePort(INCPort port, ref MethodResult result)
        {
            port.AddService(this);
        }

        protected virtual void UnreservePort(INCPort port)
        {
            port.RemoveService(this);
        }

        public virtual void ReserveNode(INode node, ref MethodResult result)
        {
            InsertNetworkElement(node);
            node.AddService(this);
        }

        /// <summary>The expected number of ports; min equal to max.</summary>
        protected void SetExpectedNumberOfPorts(int numberOfPorts)
        {
            SetExpectedNumberOfPorts(numberOfPorts, numberOfPorts);
        }

        /// <summary>The allowed number of ports; a maximum of -1 means no limit.</summary>
        protected void SetExpectedNumberOfPorts(int minimum, int maximum)
        {
            Set(typeof(MinNumPortsProperty).Name, minimum);
            Set(typeof(MaxNumPortsProperty).Name, maximum);
        }

        public int MinimumNumberOfPorts
        {
            get { return Get<int>(typeof(MinNumPortsProperty).Name); }
        }

        public int MaximumNumberOfPorts
        {
            get { return Get<int>(typeof(MaxNumPortsProperty).Name); }
        }

        /// <summary>The number of ports when it is fixed, else -1.</summary>
        public int ExpectedNumberOfPorts
        {
            get { return MinimumNumberOfPorts == MaximumNumberOfPorts ? MinimumNumberOfPorts : -1; }
        }

        public bool NodeIsInService(INode node)
        {
            return AllInvolvedNodes.Contains(node);
        }

        public bool NodeIsInConnection(INode node)
        {
            return connections.Any(c => c.ConnectedNodes.Contains(node));
        }

        public void RemoveNodes(ICollection<INode> nodeList, ref MethodResult result)
        {
            foreach (INode node in nodeList)
            {
                foreach (INCPort port in GetInsertedPorts(node))
                {
                    RemovePort(port, true, ref result);
                }
                insertedNodes.Remove(node);
                node.RemoveService(this);
                elementProperties.Remove(node);
            }
        }

        /// <summary>The nodes where the service ends (has inserted ports).</summary>
        public List<IElementNc> GetInvolvedNodesWithServiceEndPoints()
        {
            return insertedPorts.Select(p => (IElementNc)p.Node).Where(n => n != null).Distinct().ToList();
        }

        public List<ILoadableElementNC> GetInvolvedModulesToLoad()
        {
            return AllInvolvedPorts.Select(p => p.LoadOwner).Where(o => o != null).Distinct().ToList();
        }

        public List<IElementNc> GetAllInvolvedElementsToLoad()
        {
            return AllInvolvedNodes.Cast<IElementNc>().Union(GetInvolvedModulesToLoad()).Distinct().ToList();
        }

        public List<T> GetAssociatedElements<T>() where T : class, IElementNc
        {
            return AllInvolvedPorts.Cast<IElementNc>().Concat(AllInvolvedNodes).Concat(AllInvolvedCards).Concat(connections)
                .OfType<T>().Distinct().ToList();
        }

        #endregion

        #region Connections and external LANs

        public List<IConnection> ConnectionList
        {
            get { return new List<IConnection>(connections); }
        }

        public bool ContainsConnection(Address connectionAddress)
        {
            return connections.Any(c => c.Address.Equals(connectionAddress));
        }

        public List<IConnection> GetConnectionsInNode(INode node)
        {
            return connections.Where(c => c.ConnectedNodes.Contains(node)).ToList();
        }

        public List<INCPort> GetConnectionPortsInNode(INode node)
        {
            return connections.SelectMany(c => c.PortList).Where(p => p.Node == node).Distinct().ToList();
        }

        public virtual bool IsAllowedConnectionToInsert(IConnection connection, ref MethodResult result)
        {
            if (!AllowsConnectionSharing && connection.ConnectedServices.Any(s => s != this))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.serviceAlreadyExists, connection.Address));
                return false;
            }
            return true;
        }

        public virtual void InsertConnection(IConnection connection, ref MethodResult result)
        {
            if (connections.Contains(connection) || !IsAllowedConnectionToInsert(connection, ref result))
            {
                return;
            }
            connections.Add(connection);
            connection.AddService(this);
            Dirty = true;
        }

        public virtual void RemoveConnection(IConnection connection, ref MethodResult result)
        {
            if (connections.Remove(connection))
            {
                connection.RemoveService(this);
                connection.UnreserveService(this);
                externalLanTerminations.RemoveAll(t => t.ExternalLan == connection);
                Dirty = true;
            }
        }

        /// <summary>Reserves the service on an external LAN it uses (a termination on it).</summary>
        public virtual void ReserveExternalLan(IConnection connection, ref MethodResult result)
        {
            if (FindTermination(connection) == null && connection is IAccessExternalLan)
            {
                IExtLanAccessFactory factory = new ExtLanAccessFactory();
                IServiceExternalLanTermination termination = factory.CreateTermination(this, (IAccessExternalLan)connection);
                if (termination != null)
                {
                    externalLanTerminations.Add(termination);
                }
            }
        }

        public ICollection<INode> ExternalLanConnectionPoints
        {
            get { return accessExternalLans.SelectMany(l => l.ConnectedNodes).Distinct().ToList(); }
        }

        public List<IServiceExternalLanTermination> ExternalLanTerminations
        {
            get { return new List<IServiceExternalLanTermination>(externalLanTerminations); }
        }

        public List<IAccessExternalLan> AccessExternalLans
        {
            get { return new List<IAccessExternalLan>(accessExternalLans); }
        }

        public IServiceExternalLanTermination FindTermination(IConnection externalLan)
        {
            return externalLanTerminations.FirstOrDefault(t => t.ExternalLan == externalLan);
        }

        public void InsertAccessExternalLan(IAccessExternalLan accessExternalLan, IExtLanAccessFactory accessFactory, ref MethodResult result)
        {
            if (accessExternalLans.Contains(accessExternalLan))
            {
                return;
            }
            IServiceExternalLanTermination termination = accessFactory.CreateTermination(this, accessExternalLan);
            if (termination == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.portTypeNotSupported, accessExternalLan.Address));
                return;
            }
            accessExternalLans.Add(accessExternalLan);
            externalLanTerminations.Add(termination);
            accessExternalLan.AddService(this);
        }

        public void RemoveAccessExternalLan(IAccessExternalLan accessExternalLan, ref MethodResult result)
        {
            if (accessExternalLans.Remove(accessExternalLan))
            {
                externalLanTerminations.RemoveAll(t => t.ExternalLan == accessExternalLan);
                accessExternalLan.RemoveService(this);
            }
        }

        /// <summary>An automatic connection the service uses, if any.</summary>
        public IConnection AutoConnection
        {
            get { return connections.FirstOrDefault(c => c.IsAutoCreated); }
        }

        public bool HasAutoConnection
        {
            get { return AutoConnection != null; }
        }

        public bool HasXtranConnections
        {
            get { return connections.OfType<IXtranConnection>().Any(); }
        }

        /// <summary>The connection used for hitless switching: the first XTRAN one, if enabled.</summary>
        public virtual IConnection GetHitlessConnection()
        {
            return HitlessEnabled ? connections.OfType<IXtranConnection>().FirstOrDefault() : null;
        }

        #endregion

        #region Reservation

        /// <summary>
        /// Reserves the service's connections; ports and nodes are reserved by the subclasses
        /// (VlanService and VirtualLan reserve their nodes themselves, around this call).
        /// </summary>
        public virtual void ReserveService(ICollection<INode> nodeList, ref MethodResult result)
        {
            ReserveService(nodeList, GetNodesWithVfiIdAlreadyAssigned(), ref result);
        }

        public virtual void ReserveService(ICollection<INode> nodeList, Dictionary<INode, int> nodesWithVfIds, ref MethodResult result)
        {
            foreach (IConnection connection in connections)
            {
                connection.ReserveService(this, nodesWithVfIds, new List<int>(), ref result);
                ReserveExternalLan(connection, ref result);
            }
        }

        public virtual void UnReserveService(ICollection<INode> nodeList, ref MethodResult result)
        {
            foreach (INCPort port in insertedPorts.Where(p => p.Node == null || nodeList.Contains(p.Node)))
            {
                UnreservePort(port);
            }
            foreach (INode node in AllInvolvedNodes.Where(nodeList.Contains))
            {
                node.RemoveService(this);
            }
            foreach (IConnection connection in connections)
            {
                connection.UnreserveService(this);
            }
        }

        /// <summary>Gives back a VLAN the service held (it is no longer the VLAN's service).</summary>
        public virtual void UnreserveVLan(VLan vlan)
        {
            if (vlan.L2Service == this)
            {
                vlan.L2Service = null;
            }
        }

        /// <summary>The VFI ids the service's pseudowires already give each node.</summary>
        public Dictionary<INode, int> GetNodesWithVfiIdAlreadyAssigned()
        {
            var assigned = new Dictionary<INode, int>();
            foreach (IPseudoWire pw in Pseudowires)
            {
                if (pw.SourceNode != null && pw.SourceVfiID > 0)
                {
                    assigned[pw.SourceNode] = pw.SourceVfiID;
                }
                if (pw.DestinationNode != null && pw.DestinationVfiID > 0)
                {
                    assigned[pw.DestinationNode] = pw.DestinationVfiID;
                }
            }
            return assigned;
        }

        /// <summary>The VFI id of the service on the node, -1 if it has none there.</summary>
        public int FindVfiId(INode node)
        {
            int id;
            return GetNodesWithVfiIdAlreadyAssigned().TryGetValue(node, out id) ? id : -1;
        }

        /// <summary>
        /// Releases what the service holds: its ports, nodes, connections and external LANs.
        /// </summary>
        public virtual void CleanRelatedObjects()
        {
            MethodResult result = MethodResult.OK;
            UnReserveService(AllInvolvedNodes, ref result);
            foreach (IConnection connection in connections.ToList())
            {
                connection.RemoveService(this);
            }
            foreach (IAccessExternalLan lan in accessExternalLans.ToList())
            {
                lan.RemoveService(this);
            }
            if (parentService != null)
            {
                parentService.RemoveChildService(this);
            }
        }

        public virtual void CleanupTemporaryObjects()
        {
            foreach (IServiceAddon addon in serviceAddons)
            {
                addon.ClearCache();
            }
        }

        public override List<IElementNc> PrepareForDeletion(ref MethodResult result)
        {
            List<IElementNc> changed = base.PrepareForDeletion(ref result);
            CleanRelatedObjects();
            return changed;
        }

        #endregion

        #region Parent and child services

        public IService ParentService
        {
            get { return parentService; }
            set
            {
                parentService = value;
                Set(typeof(ParentServiceGuidProperty).Name, value == null ? "" : value.Guid.ToString());
                if (value != null)
                {
                    value.AddChildService(this);
                }
            }
        }

        public Guid ParentServiceGuid
        {
            get
            {
                Guid guid;
                return Guid.TryParse(Get<string>(typeof(ParentServiceGuidProperty).Name), out guid) ? guid : Guid.Empty;
            }
            set { Set(typeof(ParentServiceGuidProperty).Name, value == Guid.Empty ? "" : value.ToString()); }
        }

        public Address ParentAddress
        {
            get { return parentService != null ? parentService.Address : null; }
        }

        public IEnumerable<IService> ChildServices
        {
            get { return childServices; }
        }

        public void AddChildService(IService service)
        {
            childServices.AddIfNotInList(service);
        }

        public void RemoveChildService(IService service)
        {
            childServices.Remove(service);
        }

        public bool IsChildService
        {
            get { return Get<bool>(typeof(IsChildServiceProperty).Name); }
            set { Set(typeof(IsChildServiceProperty).Name, value); }
        }

        public bool IsParentService
        {
            get { return Get<bool>(typeof(IsParentServiceProperty).Name); }
            set { Set(typeof(IsParentServiceProperty).Name, value); }
        }

        public bool IsLocalService
        {
            get { return Get<bool>(typeof(IsLocalServiceProperty).Name); }
            set { Set(typeof(IsLocalServiceProperty).Name, value); }
        }

        #endregion

        #region Add-ons

        public List<IServiceAddon> ServiceAddons
        {
            get { return new List<IServiceAddon>(serviceAddons); }
        }

        /// <summary>Adds the add-on and the properties it keeps for the service.</summary>
        public void RegisterServiceAddon(IServiceAddon addon)
        {
            if (addon == null || serviceAddons.Contains(addon))
            {
                return;
            }
            serviceAddons.Add(addon);
            foreach (IProperty property in addon.CreatePropertiesForService() ?? new List<IProperty>())
            {
                AddProperty(property);
            }
        }

        /// <summary>
        /// Orders the add-ons so that each comes after the add-ons it needs.
        /// </summary>
        public void FixAddonPrerequisiteOrder()
        {
            var ordered = new List<IServiceAddon>();
            var pending = new List<IServiceAddon>(serviceAddons);
            while (pending.Count > 0)
            {
                IServiceAddon next = pending.FirstOrDefault(a => a.PrerequisiteAddons == null
                    || a.PrerequisiteAddons.All(p => ordered.Any(o => o.AddonType == p) || pending.All(q => q.AddonType != p)));
                next = next ?? pending[0];
                ordered.Add(next);
                pending.Remove(next);
            }
            serviceAddons.Clear();
            serviceAddons.AddRange(ordered);
        }

        public T GetServiceAddon<T>() where T : class, IServiceAddon
        {
            return serviceAddons.OfType<T>().FirstOrDefault();
        }

        #endregion

        #region Values per element

        /// <summary>
        /// The properties the service keeps for an element (the add-ons add theirs).
        /// </summary>
        public virtual List<IProperty> CreatePropertiesForNetworkElement(ServiceNetworkElementProperties propertyContainer, IElementNc networkElement)
        {
            var properties = new List<IProperty>();
            if (networkElement is INCPort)
            {
                properties.AddRange(CreateQosPropertiesForPort(propertyContainer));
            }
            foreach (IServiceAddon addon in serviceAddons)
            {
                properties.AddRange(addon.CreatePropertiesForAddedNetworkElement(propertyContainer, networkElement) ?? new List<IProperty>());
            }
            return properties;
        }

        public T GetPropertyValue<T>(IElementNc element, string propertyName, ref MethodResult result)
        {
            return FindNetworkElementProperties(element).GetPropertyValue<T>(propertyName, ref result);
        }

        public List<T> GetPropertyValueList<T>(IElementNc element, string propertyName, ref MethodResult result)
        {
            return FindNetworkElementProperties(element).GetPropertyValueList<T>(propertyName, ref result);
        }

        public bool SetPropertyValue<T>(IElementNc element, string propertyName, T propertyValue, ref MethodResult result)
        {
            bool set = FindNetworkElementProperties(element).SetPropertyValue(propertyName, propertyValue, ref result);
            Dirty |= set;
            return set;
        }

        public void SetPropertyValueList<T>(IElementNc element, string propertyName, List<T> propertyValue, ref MethodResult result)
        {
            Dirty |= FindNetworkElementProperties(element).SetPropertyValueList(propertyName, propertyValue, ref result);
        }

        public T GetPropertyValue<TProp, T>(IElementNc element, ref MethodResult result)
        {
            return GetPropertyValue<T>(element, typeof(TProp).Name, ref result);
        }

        public T GetPropertyValue<TProp, T>(IElementNc element)
        {
            MethodResult result = MethodResult.OK;
            return GetPropertyValue<T>(element, typeof(TProp).Name, ref result);
        }

        public void SetPropertyValue<TProp, T>(IElementNc element, T propertyValue, ref MethodResult result)
        {
            SetPropertyValue(element, typeof(TProp).Name, propertyValue, ref result);
        }

        public void SetPropertyValue<TProp, T>(IElementNc element, T propertyValue)
        {
            MethodResult result = MethodResult.OK;
            SetPropertyValue(element, typeof(TProp).Name, propertyValue, ref result);
        }

        /// <summary>The VLAN id the service uses on the element; -1 for a service without VLANs.</summary>
        public virtual int GetVlanIdForElement(IElementNc element)
        {
            return -1;
        }

        public virtual bool IsVlanBased
        {
            get { return false; }
        }

        /// <summary>The frame types the service needs on the port: tagged on a trunk.</summary>
        public virtual ExternalLan.TrunkingMode GetAcceptableFrameTypes(INCPort port)
        {
            return port.AcceptableFrameTypes;
        }

        #endregion

        #region Checks

        /// <summary>A complete service: a valid port combination of at least its minimum number of ports, and valid connections.</summary>
        public virtual bool IsValidService(ref MethodResult result)
        {
            bool valid = ValidPortCombination(ref result);
            if (valid && insertedPorts.Count < MinimumNumberOfPorts)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.invalidNumberOfPortsInsertedInService, insertedPorts.Count, MinimumNumberOfPorts, MaximumNumberOfPorts));
                valid = false;
            }
            valid &= IsValidConnectionSelection(ref result);
            return valid;
        }

        /// <summary>
        /// The ports chosen so far must not exceed the service's limit (the wizard checks this while
        /// ports are still being selected; the minimum is checked on the complete service).
        /// </summary>
        public virtual bool ValidPortCombination(ref MethodResult result)
        {
            int count = insertedPorts.Count;
            if (MaximumNumberOfPorts >= 0 && count > MaximumNumberOfPorts)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.invalidNumberOfPortsInsertedInService, count, MinimumNumberOfPorts, MaximumNumberOfPorts));
                return false;
            }
            return true;
        }

        /// <summary>Which connections a service may use is a rule of the service type; any here.</summary>
        public virtual bool IsValidConnectionSelection(ref MethodResult result)
        {
            return true;
        }

        public virtual bool ValidVlanConfiguration(ref MethodResult result)
        {
            return true;
        }

        public virtual bool ValidETreeConfiguration(ref MethodResult result)
        {
            return true;
        }

        public virtual bool ValidBackEndPortCombination(ref MethodResult result)
        {
            return true;
        }

        public virtual void CheckForIllegalModifications(IServiceWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
        }

        public virtual void CheckForIllegalMstpRegionModifications(IServiceWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
        }

        public virtual bool CanModify(IServiceWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            return true;
        }

        /// <summary>
        /// The number of services may not exceed what each element to load takes.
        /// </summary>
        public void CheckServiceCount(ref MethodResult result)
        {
            foreach (ILoadableElementNC element in GetInvolvedModulesToLoad())
            {
                int count = element.Services.Count(s => s != this && s.CountsForMaxAmountOfServicesPerElement(element)) + 1;
                if (count > element.MaxNumberServicesPerLoadOwner)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.maximumAmountOfServicesPerNodeReached, element.Address, element.MaxNumberServicesPerLoadOwner));
                }
            }
        }

        public virtual bool CountsForMaxAmountOfServicesPerConnections()
        {
            return true;
        }

        public virtual bool CountsForSharedResourcePseudowire()
        {
            return HasXtranConnections;
        }

        public virtual bool CountsForSharedResourcePwEnet()
        {
            return HasXtranConnections;
        }

        public virtual bool CountsForMaxAmountOfServicesPerElement(ILoadableElementNC element)
        {
            return true;
        }

        public virtual bool EnableCrmiCheck
        {
            get { return true; }
        }

        public virtual bool SupportsMonitoring
        {
            get { return true; }
        }

        /// <summary>
        /// A changed element (or a changed connection on the node) needs the service loaded anew.
        /// </summary>
        public virtual bool NeedsFullReloadForModification(IElementNc node, IService oldService)
        {
            if (oldService == null)
            {
                return true;
            }
            var n = node as INode;
            return n != null && !GetInsertedPorts(n).Select(p => p.Address).HaveSameContent(oldService.GetInsertedPorts(n).Select(p => p.Address));
        }

        /// <summary>
        /// Checks the names of a wizard's service (and its child services): not empty, without
        /// illegal characters and not the name of another service of the type.
        /// </summary>
        public static void CheckServiceValidNames(INetworkConfigurator nc, IServiceWizardDataHandler wizardDataHandler, string serviceTypeName, ref MethodResult result)
        {
            string name = wizardDataHandler.ServiceName;
            if (string.IsNullOrWhiteSpace(name))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalCharactersInName, name ?? ""));
                return;
            }
            if (name.ContainsIllegalCharactersForName(ref result))
            {
                return;
            }
            IService existing = nc.ServiceList.FirstOrDefault(s => s.ServiceType == serviceTypeName && s.ServiceName == name);
            if (existing != null && (wizardDataHandler.CreatedService == null || !existing.Address.Equals(wizardDataHandler.CreatedService)))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.serviceAlreadyExists, name));
            }
        }

        /// <summary>
        /// Whether the external LANs and the nodes (with the WAN links among them) form a loop.
        /// </summary>
        public static bool Checkloops(INetworkConfigurator nc, List<Address> externalLans, List<Address> nodes)
        {
            var nodeElements = nodes.Select(a => nc.FindNode(a)).Where(n => n != null).Distinct().ToList();
            var groups = new Dictionary<object, object>();
            Func<object, object> find = null;
            find = item =>
            {
                object parent;
                if (!groups.TryGetValue(item, out parent))
                {
                    groups[item] = item;
                    return item;
                }
                return parent == item ? item : (groups[item] = find(parent));
            };
            // Joining two items that are already joined closes a loop.
            Func<object, object, bool> join = (a, b) =>
            {
                object rootA = find(a), rootB = find(b);
                if (rootA == rootB)
                {
                    return true;
                }
                groups[rootA] = rootB;
                return false;
            };

            foreach (Address lanAddress in externalLans)
            {
                IConnection lan = nc.FindElement<IConnection>(lanAddress);
                if (lan == null)
                {
                    continue;
                }
                foreach (INode node in lan.ConnectedNodes.Where(nodeElements.Contains).Distinct())
                {
                    if (join(lan, node))
                    {
                        return true;
                    }
                }
            }
            foreach (ILink link in nodeElements.SelectMany(n => n.ConnectedLinks).Distinct())
            {
                if (nodeElements.Contains(link.FromNode) && nodeElements.Contains(link.ToNode) && join(link.FromNode, link.ToNode))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Life cycle hooks

        public virtual void DoPostCreationActions(ref MethodResult result)
        {
            foreach (IServiceAddon addon in serviceAddons)
            {
                addon.InitializePropertyValues(ServiceWizardStage.Init, ref result);
            }
        }

        public virtual void DoPostModificationActions(List<INCPort> oldPortList, ref MethodResult result)
        {
            foreach (INCPort removed in oldPortList.Except(insertedPorts))
            {
                UnreservePort(removed);
            }
        }

        public virtual void DoPostDeletionActions(ref MethodResult result)
        {
        }

        public virtual void DoPostDeserializeWizardData(WCFWizardData wizardData)
        {
        }

        /// <summary>The creator of the scenarios that load the service on its nodes.</summary>
        public virtual IServiceScenarioCreator GetScenarioCreator()
        {
            return IoContainer.Container.GetInstanceOf<IServiceScenarioCreator>(new Dictionary<string, object> { { "service", this } });
        }

        /// <summary>Layer 3 scenarios; none for a service without a layer 3 part.</summary>
        public virtual IL3ServiceScenarioCreator GetL3ScenarioCreator()
        {
            return null;
        }

        #endregion

        #region Wizard data

        /// <summary>The data handler of the service's wizard.</summary>
        protected virtual ServiceWizardDataHandler CreateServiceDatahandler()
        {
            return new ServiceWizardDataHandler();
        }

        /// <summary>
        /// Writes the service into the wizard data: its name, type, ports, connections and (with
        /// retrieveQos) its priority, packet size and port bandwidths.
        /// </summary>
        public virtual void RetrieveService(IServiceWizardDataHandler dataHandler, bool retrieveQos = true)
        {
            dataHandler.ServiceName = ServiceName;
            dataHandler.ServiceType = ServiceType;
            dataHandler.CreatedService = Address;
            dataHandler.IsChildService = IsChildService;
            dataHandler.IsParentService = IsParentService;
            dataHandler.IsLocalService = IsLocalService;
            dataHandler.ClearSelectedPorts();
            foreach (INCPort port in insertedPorts)
            {
                dataHandler.AddSelectedPorts(port.Address);
            }
            dataHandler.SelectedConnections = connections.Select(c => c.Address).ToList();
            dataHandler.NeedsBackEndPorts = NeedsBackendPorts;
            if (retrieveQos)
            {
                RetrieveQos(dataHandler);
            }
        }

        public WCFWizardData GetWizardData(ServiceRetrievalDetail detail = ServiceRetrievalDetail.All)
        {
            ServiceWizardDataHandler dataHandler = CreateServiceDatahandler();
            RetrieveService(dataHandler, detail != ServiceRetrievalDetail.NoQos);
            return dataHandler.WizardData;
        }

        #endregion

        #region ElementNc

        public override List<T> GetChildren<T>(IEnumerable<AddressType> addressTypes)
        {
            return AllInvolvedPorts.Select(p => p.Address).Concat(connections.Select(c => c.Address))
                .OfType<T>().Where(a => addressTypes.Contains(a.AddressType)).ToList();
        }

        public override List<Address> GetUserManagementComponents()
        {
            return AllInvolvedNodes.Select(n => n.Address).ToList();
        }

        public override List<INode> GetInvolvedNodesToLoad()
        {
            return AllInvolvedNodes;
        }

        public override bool IsRelatedToNode(Address nodeAddress)
        {
            return AllInvolvedNodes.Any(n => n.Address.Equals(nodeAddress));
        }

        /// <summary>
        /// A copy of the service for a measured model: the same ports, nodes and connections, as
        /// found in that model.
        /// </summary>
        public override IElementNc GetMeasuredCopy(IElementNc element, IMeasuredModel neContainer)
        {
            var nc = Owner as INetworkConfigurator;
            MethodResult result = MethodResult.OK;
            var copy = nc == null ? null : nc.ServiceFactory.ConstructNewService<ServiceNC>(ServiceType, neContainer, ServiceName, ref result);
            if (copy != null)
            {
                copy.Guid = Guid;
                CopyToMeasuredElement(copy, element, neContainer);
            }
            return copy;
        }

        protected internal virtual void CopyToMeasuredElement(IElementNc copy, IElementNc element, INetworkElementContainer neContainer)
        {
            var service = (ServiceNC)copy;
            foreach (string propertyName in AllPropertyNames)
            {
                MethodResult result = MethodResult.OK;
                PropertyData data = GetPropertyData(propertyName, ref result);
                if (data != null)
                {
                    service.SetPropertyData(data, ref result);
                }
            }
            foreach (INCPort port in insertedPorts)
            {
                var measuredPort = neContainer.FindNetworkElement<INCPort>(port.Address);
                if (measuredPort != null)
                {
                    service.insertedPorts.Add(measuredPort);
                }
            }
            foreach (IConnection connection in connections)
            {
                var measuredConnection = neContainer.FindNetworkElement<IConnection>(connection.Address);
                if (measuredConnection != null)
                {
                    service.connections.Add(measuredConnection);
                }
            }
        }

        #endregion

        #region Database

        /// <summary>
        /// Writes the service row, its properties, the links to its elements (with their values)
        /// and to its connections.
        /// </summary>
        public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            IServiceTypeHandler handler = ServiceTypeHandler;
            if (handler != null && handler.DatabaseId == -1)
            {
                // The first service of a type stores the type's row, which the service row links to.
                handler.Serialize(database, transactionId, ref result);
            }
            if (DatabaseId == -1)
            {
                var row = new Belrobex_Service
                {
                    Service_TimeStamp = IsMeasured ? (Owner as IMeasuredModel)?.Timestamp.ToString() : null,
                    Lnk_Belrobex_Service_Types = handler != null ? handler.DatabaseId : -1
                };
                DatabaseId = database.InsertService(transactionId, row, ref result);
                Dirty = true;
            }
            if (!result.Success)
            {
                return;
            }
            base.Serialize(database, transactionId, ref result, serializationInfo);

            var linked = database.GetNetworkElementsByService(transactionId, DatabaseId, ref result).Select(n => n.NetworkElement_Id).ToList();
            foreach (var entry in elementProperties)
            {
                var element = entry.Key as INCPropertyContainer;
                if (element == null || element.DatabaseId == -1)
                {
                    continue;
                }
                if (!linked.Remove(element.DatabaseId))
                {
                    entry.Value.DatabaseId = database.LinkUnlinkNetworkElementandService(transactionId, element.DatabaseId, DatabaseId, true, ref result);
                    entry.Value.Dirty = true;
                }
                entry.Value.Serialize(database, transactionId, ref result);
            }
            foreach (int removed in linked)
            {
                database.LinkUnlinkNetworkElementandService(transactionId, removed, DatabaseId, false, ref result);
            }

            var joined = database.GetJoinedConnections(transactionId, DatabaseId, ref result).ToList();
            foreach (IConnection connection in connections)
            {
                if (connection.DatabaseId != -1 && !joined.Remove(connection.DatabaseId))
                {
                    database.JoinConnectionAndService(transactionId, connection.DatabaseId, DatabaseId, ref result);
                }
            }
            foreach (int removed in joined)
            {
                database.UnJoinConnectionAndService(transactionId, removed, DatabaseId, ref result);
            }
        }

        /// <summary>
        /// Reads the properties, the elements (ports and nodes, with their values) and the
        /// connections of the service from the owner's elements.
        /// </summary>
        public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            base.Deserialize(database, ref result, deserializationInfo);
            foreach (var link in database.GetLinkNetworkElementsServicesByService(-1, DatabaseId, ref result))
            {
                // Found by its row, as the services' own deserializers find their elements.
                IElementNc element = link.Belrobex_Networkelement == null ? null : Owner.FindElementByDatabaseId<IElementNc>(link.Belrobex_Networkelement, deserializationInfo, database);
                if (element == null)
                {
                    continue;
                }
                var port = element as INCPort;
                if (port != null)
                {
                    insertedPorts.AddIfNotInList(port);
                    port.AddService(this);
                }
                else if (element is INode)
                {
                    insertedNodes.AddIfNotInList((INode)element);
                }
                ServiceNetworkElementProperties properties = FindNetworkElementProperties(element);
                properties.DatabaseId = link.Belrobex_LT4_Id;
                properties.Deserialize(database, ref result);
            }
            foreach (int connectionId in database.GetJoinedConnections(-1, DatabaseId, ref result))
            {
                IConnection connection = Owner.ConnectionList.FirstOrDefault(c => c.DatabaseId == connectionId);
                if (connection != null && !connections.Contains(connection))
                {
                    connections.Add(connection);
                    connection.AddService(this);
                }
            }
            Dirty = false;
        }

        public override void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            if (DatabaseId == -1)
            {
                return;
            }
            foreach (IConnection connection in connections.Where(c => c.DatabaseId != -1))
            {
                database.UnJoinConnectionAndService(transactionId, connection.DatabaseId, DatabaseId, ref result);
            }
            foreach (var element in elementProperties.Keys.OfType<INCPropertyContainer>().Where(e => e.DatabaseId != -1))
            {
                database.LinkUnlinkNetworkElementandService(transactionId, element.DatabaseId, DatabaseId, false, ref result);
            }
            database.DeleteService(transactionId, DatabaseId, ref result);
            if (result.Success)
            {
                DatabaseId = -1;
            }
        }

        #endregion
    }
}
