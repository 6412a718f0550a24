/*
 * Models a ring-protection protocol that keeps one primary VLAN service, optional data services,
 * Xtran connections, nodes and ports as protocol-dependent elements. Services are told apart by an
 * IsDataService flag stored on their dependent-element wrapper. Wizard edits to the primary
 * service and the connections of data services are checked against the ring's inserted ports and
 * connections. While enabled outside a measured model, the protocol is registered for domain
 * events so other code can ask about port overlap, service validity and which ports it covers. A
 * link walk from the first inserted port collects the external devices between ring nodes and
 * drops dead-end branches.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.DomainEvents;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.DomainEvents;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.NetworkConfigurator.MRP
{
    // ReSharper disable once UnusedMember.Global
    public abstract class RingProtectionBase<TRingProtectionNode, TRingProtectionExternalDevice> : NCProtocol, IRingProtection,
        IDomainEventHandler<RingProtectionPortCombinationDomainEvent>,
        IDomainEventHandler<RingProtectionServiceCheckDomainEvent>,
        IDomainEventHandler<MSTPGetPortsUsedByOtherRingProtectionProtocolsDomainEvent>
        where TRingProtectionNode : class, MSTP.IRingProtectionNode
        where TRingProtectionExternalDevice : class, IRingProtectionExternalDevice
    {
        /// <summary>
        /// Not read in this class; GetMaximumAllowedProtocolsOfThisType below returns int.MaxValue
        /// whatever this value is.
        /// </summary>
        protected abstract int MaxAllowedProtocols { get; }

        public override bool IsRingProtectionProtocol { get; } = true;

        /// <summary>
        /// Service is set first, so the primary service becomes a dependent element flagged as
        /// non-data before the nodes are added; the overridden AddElementToProtocol ignores result,
        /// so adding nodes reports nothing back.
        /// </summary>
        protected RingProtectionBase(INetworkElementContainer owner, IVlanService service, string name, string protocolTypeName, ref MethodResult result) : base(owner, name, protocolTypeName, ref result, true)
        {
            Service = service;
            foreach (INode node in service.AllInvolvedNodes)
            {
                AddElementToProtocol(node, ref result);
            }
            InitProperties();
        }

        /// <summary>
        /// Used when loading an existing protocol by database id; the state is set to Recreate and
        /// the properties are registered before any values are read.
        /// </summary>
        protected RingProtectionBase(INetworkElementContainer owner, int databaseId) : base(owner, databaseId)
        {
            ConfiguringState = Protocol.ConfiguringState.Recreate;
            InitProperties();
        }

        /// <summary>
        /// Every constructor calls InitProperties, because the VlanId and IsPortBased accessors
        /// look these properties up by type name.
        /// </summary>
        protected RingProtectionBase(INetworkElementContainer owner, string name, string protocolTypeName, System.Guid guid) : base(owner, name, protocolTypeName, guid)
        {
            InitProperties();
        }

        private void InitProperties()
        {
            AddProperty(new GenericNCProperty<int>(this, new VLANIdProperty()));
            AddProperty(new GenericNCProperty<bool>(this, new PortBasedProperty()));
        }

        /// <summary>
        /// Reads and writes go through the property container keyed by the property class name; the
        /// local MethodResult is discarded, so a failed get or set is not reported to the caller.
        /// </summary>
        public int VlanId
        {
            get
            {
                var result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(VLANIdProperty).Name, ref result);
            }
            set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(VLANIdProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Same pattern as VlanId: the property is keyed by class name and any error from the
        /// container is discarded.
        /// </summary>
        public bool IsPortBased
        {
            get
            {
                var result = MethodResult.OK;
                return GetPropertyValue<bool>(typeof(PortBasedProperty).Name, ref result);
            }
            set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(PortBasedProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Returns the first service-address dependent element whose IsDataService flag reads
        /// false, or null if there is none; the private setter adds the service and writes the flag
        /// as false.
        /// </summary>
        public IVlanService Service
        {
            get
            {
                var result = new MethodResult();
                foreach (var s in GetDependentElements(AddressType.ServiceAddress))
                {
                    var isDataService = s.GetPropertyValue<bool>(typeof(IsDataService).Name, ref result);
                    if (result.Success && !isDataService)
                    {
                        return s.NcElement as IVlanService;
                    }
                }
                return null;
            }
            private set
            {
                var result = new MethodResult();
                AddProtocolDependentElement(value).SetPropertyValue(typeof(IsDataService).Name, false, ref result);
            }
        }

        /// <summary>
        /// Collects the dependent services flagged as data services and maps each one to its
        /// DefaultVlan; wrappers whose element is not an IVlanService are skipped.
        /// </summary>
        public Dictionary<IVlanService, int> InsertedDataServices
        {
            get
            {
                var result = new MethodResult();
                var retVal = new Dictionary<IVlanService, int>();
                foreach (var wrapper in GetDependentElements(AddressType.ServiceAddress))
                {
                    var isDataService = wrapper.GetPropertyValue<bool>(typeof(IsDataService).Name, ref result);
                    if (result.Success && isDataService)
                    {
                        var service = wrapper.NcElement as IVlanService;
                        if (service != null)
                        {
                            retVal.Add(service, service.DefaultVlan);
                        }
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Every external-LAN-address dependent element is cast to IXtranConnection without a null
        /// check, so an element of another type shows up as a null entry.
        /// </summary>
        public List<IXtranConnection> InvolvedConnections
        {
            get
            {
                var retVal = new List<IXtranConnection>();
                foreach (var wrapper in GetDependentElements(AddressType.ExternalLanAddress))
                {
                    retVal.Add(wrapper.NcElement as IXtranConnection);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Ports are the dependent elements stored under PortAddress, resolved to INCPort.
        /// </summary>
        public List<INCPort> InsertedPorts => GetDependentNetworkElements<INCPort>(AddressType.PortAddress);

        /// <summary>
        /// The address is resolved through Owner; an address that finds nothing gives null, which
        /// the overload below ignores.
        /// </summary>
        public void InsertDataService(Address serviceAddress)
        {
            var dataService = Owner.FindElement<IVlanService>(serviceAddress);
            InsertDataService(dataService);
        }

        /// <summary>
        /// A data service is added only when both it and the primary service are VLAN based. For
        /// example, with a port-based primary service the call does nothing, so the set of ports
        /// covered by the ring stays unchanged.
        /// </summary>
        public void InsertDataService(IVlanService dataService)
        {
            if (dataService == null)
            {
                return;
            }

            // If it is not port based then count of used ports in this RingProtection
            // should not change -- all node must be covered
            if (Service.IsVlanBased && dataService.IsVlanBased)
            {
                var tmpResult = new MethodResult();
                AddElementToProtocol(dataService, ref tmpResult);
            }
        }

        /// <summary>
        /// An address that resolves to no connection is ignored.
        /// </summary>
        public void InsertInvolvedConnection(Address connectionAddress)
        {
            var newConnection = Owner.FindElement<IXtranConnection>(connectionAddress);
            if (newConnection != null)
            {
                var tmpResult = new MethodResult();
                AddElementToProtocol(newConnection, ref tmpResult);
            }
        }

        /// <summary>
        /// All connections share one result object; the overridden AddElementToProtocol never
        /// writes to it.
        /// </summary>
        public void InsertInvolvedConnections(List<IXtranConnection> connections)
        {
            var tmpResult = new MethodResult();
            foreach (var newConnection in connections)
            {
                AddElementToProtocol(newConnection, ref tmpResult);
            }
        }

        public void InsertPort(Address portAddress)
        {
            var port = Owner.FindElement<INCPort>(portAddress);
            InsertPort(port);
        }

        /// <summary>
        /// Returns false only for a null port; otherwise the port is added and true is returned,
        /// since the add itself reports nothing.
        /// </summary>
        public virtual bool InsertPort(INCPort port)
        {
            if (port == null)
            {
                return false;
            }

            var tmpResult = new MethodResult();
            AddElementToProtocol(port, ref tmpResult);
            return true;
        }

        /// <summary>
        /// Every port is removed through RemoveElementFromProtocol, which deletes the matching
        /// dependent element.
        /// </summary>
        public void ClearInsertedPorts()
        {
            var insertedPorts = GetDependentNetworkElements<INCPort>(AddressType.PortAddress);
            var tmpResult = new MethodResult();
            foreach (var port in insertedPorts)
            {
                RemoveElementFromProtocol(port, ref tmpResult);
            }
        }

        /// <summary>
        /// When a port leaves a dependent service other than the primary one, and that service now
        /// shares no port with this protocol, all of its dependent elements are deleted. If it
        /// still shares a port, nothing happens and the base handler is not called. Every other
        /// case goes to the base.
        /// </summary>
        public override void NotifyDependentElementChildRemoved(IElementNc dependentElement, IElementNc removedChild)
        {
            if (dependentElement.AddressType == AddressType.ServiceAddress && removedChild.AddressType == AddressType.PortAddress && !dependentElement.Equals(Service))
            {
                var depSservice = dependentElement as IService;
                if (depSservice != null && !depSservice.InsertedPorts.Intersect(InsertedPorts).Any())
                {
                    // if dependent service does not have any inserted ports anymore, remove it
                    // (This applies only to dependent child services that have a port move operation performed on one of its ports)
                    foreach (var depElement in GetAllProtocolDependentElements(dependentElement))
                    {
                        DeleteProtocolDependentElement(depElement);
                    }
                }
            }
            else
            {
                base.NotifyDependentElementChildRemoved(dependentElement, removedChild);
            }
        }

        /// <summary>
        /// Adds any element kind (node, service, connection, port) as a dependent element without
        /// validation; result is left untouched.
        /// </summary>
        public override void AddElementToProtocol(IElementNc element, ref MethodResult result)
        {
            AddProtocolDependentElement(element);
        }

        /// <summary>
        /// Only the primary service is protected: an error code is recorded and false returned.
        /// Data services and all other elements may be auto-removed.
        /// </summary>
        public override bool CanBeAutoRemoved(IElementNc elementNc, ref MethodResult result)
        {
            var service = elementNc as IVlanService;
            if (service != null && service.Equals(Service))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionServiceCannotBeRemoved, elementNc.Address, ProtocolType, Address));
                return false;
            }
            return true;
        }

        public override void CanModifyService(IVlanService service, IServiceWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            // Checks run only when the service being edited is this protocol's primary service,
            // and the first failed check returns.
            if (Service != service)
            {
                return; // this is not the parent service.
            }

            // parent service (primary network)
            if (!service.IsChildService && InsertedPorts.Any(p => !wizardDataHandler.SelectedPorts.Contains(p.Address)))
            {
                // For a non-child primary service, every port already inserted must stay selected;
                // deselecting any one of them is an error.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionInvalidDataServicePorts, service.Address, ProtocolType, Address));
                return;
            }

            // Selected addresses that resolve to no port, or to a port that is not front-end, are
            // dropped from newPorts.
            var newPorts = wizardDataHandler.SelectedPorts.Select(a => Owner.FindElement<INCPort>(a)).Where(p => p != null && p.IsFrontEndPort).ToList();

            if (service.IsChildService)
            {
                // For a child service, at least one inserted port must remain selected.
                if (InsertedPorts.All(p => !wizardDataHandler.SelectedPorts.Contains(p.Address)))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionInvalidDataServicePorts, service.Address, ProtocolType, Address));
                    return;
                }

                // A child service may not add front-end ports that are not already inserted in the
                // protocol.
                if (newPorts.Except(InsertedPorts).Any())
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionCannotModifyServicePortsModify, service.Address, ProtocolType, Address));
                    return;
                }
            }

            // ReSharper disable once InvertIf
            if (service.IsVlanBased)
            {
                // On a VLAN-based service, having any available connections requires a priority at
                // least HighPriority, compared as integers.
                if (wizardDataHandler.AvailableConnections.Count > 0 && wizardDataHandler.ServicePriority < (int)ServicePriority.HighPriority)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionInvalidDataServicePorts, service.Address, ProtocolType, Address));
                    return;
                }

                var ethWdh = wizardDataHandler as IDatahandlerServiceWizardEthernet;
                // Only an Ethernet wizard exposes DefaultVlan; a different value there is rejected
                // because the VLAN id cannot change.
                if (ethWdh != null && ethWdh.DefaultVlan != service.DefaultVlan)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionCannotModifyServiceVlanId, service.Address, ProtocolType, Address));
                    return;
                }

                if (!service.IsChildService)
                {
                    // Connections of a non-child primary service cannot be changed at all.
                    if (wizardDataHandler.ConnectionsChanged)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionCannotModifyServiceConnections, service.Address, ProtocolType, Address));
                        return;
                    }
                    // isSameNode looks at all inserted ports, while numberOfNodes counts only the
                    // new front-end ports.
                    var numberOfNodes = newPorts.Select(p => p.Node).Distinct().Count();
                    var isSameNode = InsertedPorts.Select(p => p.Node).Distinct().Count() == 1;

                    // Valid selections are exactly two front-end ports, or three spread over two
                    // nodes when every inserted port is on one node. For example, ports on nodes
                    // A, A and B pass only if the current ports all sit on one node; ports on A, B
                    // and C always fail.
                    if (!(newPorts.Count == 2 ||
                          (isSameNode && newPorts.Count == 3 && numberOfNodes == 2)))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionInvalidDataServicePorts, service.Address, ProtocolType, Address));
                        return;
                    }
                }
            }

            // validate VlanService changes (local vs global, connection selection changes etc..
            var tmpResult = MethodResult.OK;
            // ServiceCheck validates the data services as they are now, not the wizard's new
            // selection. Any failure is reported as a single connections error, and the detailed
            // codes are discarded.
            ServiceCheck(ref tmpResult);
            if (!tmpResult.Success)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionCannotModifyServiceConnections, service.Address, ProtocolType, Address));
            }
        }

        /// <summary>
        /// For the primary service with a connection list, the guid cascades only when the protocol
        /// involves Xtran connections beyond that list. For example, protocol connections {C1, C2}
        /// against service connections {C1} give true. Any other service gives false. A primary
        /// service with a null list, and non-service elements, go to the base.
        /// </summary>
        public override bool ShouldCascadeUpdateGuidForElement(IElementNc changedElement)
        {
            var service = changedElement as IService;
            if (service != null)
            {
                if (service.Equals(Service))
                {
                    // Special case: changedElement is a service which is dependent of this protocol (Primary or Shadow Network of protocol)
                    // Its guid is only allowed to be changed when changed service is beeing created as a child service of this dependent service
                    // (wizard logic "allows" spatial connections to be defined along the child service)
                    // That can result in a invalid state. Changing the guid also if a connection is added to this dependent service
                    // -> NetworkElements (AccessNodes) are currently inserted not reflecting full ring topology
                    var depServiceConns = service.ConnectionList;
                    if (depServiceConns != null)
                    {
                        // if there are more involved connections then those of depService -> new Guid
                        return InvolvedConnections.Except(depServiceConns).Any();
                    }
                }
                else
                {
                    return false;
                }
            }
            return base.ShouldCascadeUpdateGuidForElement(changedElement);
        }

        /// <summary>
        /// Only a single service element gets the IsDataService property, which the Service and
        /// InsertedDataServices accessors read; shared is not used, and any other element list gets
        /// no properties.
        /// </summary>
        public override List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared)
        {
            var retVal = new List<IProperty>();
            if (elementList.Count == 1 && elementList[0].AddressType == AddressType.ServiceAddress)
            {
                // is data service 
                retVal.Add(new GenericNCProperty<bool>(null, new IsDataService()));
            }
            return retVal;
        }

        public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element)
        {
            // No per-element limit on protocols of this type.
            return int.MaxValue; // infinite
        }

        public override List<string> GetSpecificDDMibPropertyNames()
        {
            // No protocol-specific MIB property names.
            return new List<string>();
        }

        public override void RemoveElementFromProtocol(IElementNc element, ref MethodResult result)
        {
            // result is not written; the element is deleted directly.
            DeleteProtocolDependentElement(element); // if data service is removed all the connections are also
        }

        public override bool ShouldCalculateLoadScenariosAfterModify(IElementNc element)
        {
            // True for connections and services, so modifying either triggers a load scenario
            // recalculation.
            return (element is IConnection) || (element is IService); // active for DataServices and SpatialConnections
        }

        /// <summary>
        /// Each data service is checked against its own connection list, and errors from all of
        /// them add up in result. With no primary service, the only error added is one for a
        /// missing service selection.
        /// </summary>
        public void ServiceCheck(ref MethodResult result)
        {
            if (Service != null)
            {
                foreach (var service in InsertedDataServices.Keys)
                {
                    DataServiceCheck(service, ref result);
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionNoValidServiceSelection));
            }
        }

        public void DataServiceCheck(IVlanService service, ref MethodResult result)
        {
            // Uses the service's current connections as the data connections.
            DataServiceCheck(service, service.ConnectionList, ref result);
        }

        /// <summary>
        /// With a local primary service, an error is raised when the inserted ports span more than
        /// one LoadOwner and the data service has any connections. With global primary and data
        /// services, every involved Xtran connection must appear in dataConnections. A local data
        /// service under a global primary is not checked.
        /// </summary>
        public void DataServiceCheck(IVlanService service, IEnumerable<IConnection> dataConnections, ref MethodResult result)
        {
            // There are three possible cases for each DataService (none, local, global)
            if (Service.IsLocalService)
            {
                // local protocol
                if (InsertedPorts.Select(p => p.LoadOwner).Distinct().Count() > 1 && dataConnections.Any())
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionInvalidDataService, service.Address, ProtocolType, Address));
                    return;
                }
            }
            else if (!service.IsLocalService)
            {
                // network protocol
                if (InvolvedConnections.Except(dataConnections).Any())
                {
                    // all Xtran connections must have a dependent dataService
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionInvalidDataService, service.Address, ProtocolType, Address));
                }
            }
        }

        /// <summary>
        /// Registration is skipped for a measured model; DisableProtocol unregisters under the same
        /// condition, so the pair stays balanced.
        /// </summary>
        protected internal override void EnableProtocol(ref MethodResult result)
        {
            base.EnableProtocol(ref result);

            // Register Domain Events for updating connection protection status
            if (!MeasuredModel)
            {
                global::BELROBEX.Common.DomainEvents.Register(this);
            }
        }

        protected internal override void DisableProtocol()
        {
            // The base is disabled before the handlers are unregistered.
            base.DisableProtocol();
            if (!MeasuredModel)
            {
                global::BELROBEX.Common.DomainEvents.Unregister(this);
            }
        }

        public override void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            // After loading, the protocol announces its inserted ports and primary service through
            // an MSTP event, with null as the third argument.
            base.Unserialize(database, transactionId, ref result);
            global::BELROBEX.Common.DomainEvents.Raise(new MSTPHandlePortsUsedByOtherRingProtectionProtocolsDomainEvent(InsertedPorts, Service, null));
        }

        // DomainEvent
        public bool Handle(RingProtectionPortCombinationDomainEvent domainEvent)
        {
            // A child service is accepted without further checks when this protocol has exactly
            // one L3 port. Otherwise an error is added only when exactly one port of the service
            // is among the inserted ports; zero, or two or more shared ports, add nothing.
            var l3PortCount = InsertedPorts.Count(p => p is IL3Port);
            if (domainEvent.Service.IsChildService && l3PortCount == 1)
            {
                return true; // child services of ring protection services do not need ring port in insert ports
            }

            var duplicatedPorts = domainEvent.Service.InsertedPorts.Intersect(InsertedPorts).ToList();
            if (duplicatedPorts.Count == 1)
            {
                domainEvent.Result.AddErrorCode(new NCMethodResult(NCErrorCode.RingProtectionCreatedServiceDoesnotContainAllPorts, ProtocolType, duplicatedPorts[0].Address));
            }
            return true; // do not stop other handlers
        }

        // DomainEvent
        public bool Handle(RingProtectionServiceCheckDomainEvent domainEvent)
        {
            // Only protocols whose ports overlap the event's ports run the check, and each one
            // assigns domainEvent.Result instead of merging it, so the last overlapping handler to
            // run decides the result.
            var tmpResult = MethodResult.OK;
            if (domainEvent.InsertedPorts.Intersect(InsertedPorts).Any())
            {
                DataServiceCheck(domainEvent.Service, domainEvent.Connections, ref tmpResult);
                domainEvent.Result = tmpResult;
            }
            return true; // do not stop other handlers
        }

        // DomainEvent
        public bool Handle(MSTPGetPortsUsedByOtherRingProtectionProtocolsDomainEvent domainEvent)
        {
            // Reports this protocol's inserted ports and primary service to the MSTP query.
            domainEvent.UpdateCoveredPorts(InsertedPorts, Service);
            return true; // do not stop other handlers
        }

        public List<TRingProtectionExternalDevice> GetInvolvedExternalDevices(List<INCPort> insertedPorts)
        {
            // Same walk as the overload below, with the monitored links thrown away.
            return GetInvolvedExternalDevices(insertedPorts, out _);
        }

        public List<TRingProtectionExternalDevice> GetInvolvedExternalDevices(List<INCPort> insertedPorts, out List<ILink> monitoredLinks)
        {
            // get external devices
            monitoredLinks = new List<ILink>();
            // Only the first inserted port is followed. An empty list, a first port that is not an
            // IFrontPort, or a port without a link all lead to an empty result.
            var ringPort = insertedPorts.FirstOrDefault() as IFrontPort; // only look at one direction
            var link = ringPort?.MyLink;
            if (link == null)
            {
                // ring port might contain a null for link (RP service is not part of ring)
                return new List<TRingProtectionExternalDevice>();
            }

            //Find the second port of the link starting with the ring port that was passed as the first port for the link.
            IFrontPort secondPort;
            // The ring port can be either end of the link, so its address picks the opposite end
            // as the start of the walk.
            if (link.ToPort.Address.Equals(ringPort.Address))
            {
                secondPort = link.FromPort;
            }
            else
            {
                secondPort = link.ToPort;
            }

            var externalDevices = new List<TRingProtectionExternalDevice>();
            GetExternalDevicesConnectedTo(insertedPorts, secondPort, link, externalDevices, monitoredLinks);
            RemoveLooseNodes(externalDevices, monitoredLinks);

            return externalDevices;
        }

        /// <summary>
        /// Depth-first walk in which monitoredLinks serves as both the output and the visited set.
        /// Reaching a ring node records the link only if the arrival port is inserted. Reaching a
        /// node that is neither a ring node nor an external device stops without recording. A
        /// device seen before records the link, closing a loop, and stops. A new device is recorded
        /// and every connected link not yet monitored is followed to its far end.
        /// </summary>
        private static void GetExternalDevicesConnectedTo(List<INCPort> insertedPorts, IFrontPort port, ILink monitoredLink,
            List<TRingProtectionExternalDevice> externalDevices, List<ILink> monitoredLinks)
        {
            // get ExternalDevices connected to link
            var otherNode = port.Node;

            if (otherNode is TRingProtectionNode)
            {
                if (insertedPorts.Contains(port))
                {
                    monitoredLinks.Add(monitoredLink);
                }
                return;
            }

            var externalDevice = otherNode as TRingProtectionExternalDevice;
            if (externalDevice == null)
            {
                return;
            }

            // do not use already visited nodes
            if (externalDevices.Contains(externalDevice))
            {
                monitoredLinks.Add(monitoredLink);
                return;
            }

            monitoredLinks.Add(monitoredLink);
            externalDevices.Add(externalDevice);

            foreach (var newLink in otherNode.ConnectedLinks)
            {
                if (monitoredLinks.Contains(newLink))
                {
                    continue;
                }

                IFrontPort newPort;
                // The far end is chosen by comparing the link's FromNode address with the current
                // node.
                if (newLink.FromNode.Address.Equals(otherNode.Address))
                {
                    newPort = newLink.ToPort;
                }
                else
                {
                    newPort = newLink.FromPort;
                }

                GetExternalDevicesConnectedTo(insertedPorts, newPort, newLink, externalDevices, monitoredLinks);
            }
        }

        /// <summary>
        /// Repeatedly removes a device that touches exactly one monitored link, together with that
        /// link, until a full pass removes nothing. The break restarts the loop because the list
        /// was changed during foreach. For example, ring node to D1 to dead-end D2 removes D2
        /// first, and then D1, which now has only one link left. Devices between two ring ports
        /// keep two links and stay.
        /// </summary>
        private static void RemoveLooseNodes(List<TRingProtectionExternalDevice> externalDevices, List<ILink> monitoredLinks)
        {
            bool successfullyRemovedExternalDevice;
            do
            {
                successfullyRemovedExternalDevice = false;
                foreach (var externalDevice in externalDevices)
                {
                    var intersectionList = externalDevice.ConnectedLinks.Intersect(monitoredLinks).ToList();
                    if (intersectionList.Count == 1)
                    {
                        externalDevices.Remove(externalDevice);
                        monitoredLinks.Remove(intersectionList[0]);
                        successfullyRemovedExternalDevice = true;
                        break;
                    }
                }
            } while (successfullyRemovedExternalDevice);
        }
    }
}
