/*
 * Models one MSTP instance as a protocol whose dependent elements are services, interface modules
 * (cards), ports, backend ports and nodes, and stores per-element settings such as VLAN id, bridge
 * priority and port options on those dependencies. An instance is either the CIST of a region
 * (CIST flag set) or a non-CIST instance that owns VLAN services, and much of the logic moves VLAN
 * services, ports and path costs between a non-CIST instance and its region's CIST. Service wizard
 * changes reach the instance as domain events, which are received only while it is registered
 * between EnableProtocol and DisableProtocol in the designed model. The handlers grow or shrink
 * membership through ExpandMstpRegion, AddMstpPort and RemoveElementFromProtocol. For load, modify
 * and unload, the instance compares itself with the measured model, fills a ModifyMstpHelper or
 * DeleteMstpHelper, and lets the MSTP-enabled element build the scenario.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.DomainEvents;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.MSTP
{
    /// <summary>
    /// Each Handle method below returns true whatever happens and reports problems only through the
    /// event's Result, so callers must inspect that Result rather than the return value.
    /// </summary>
    public class MSTP : NCProtocol,
        IDomainEventHandler<VlanServiceMstpModificationDomainEvent>, IDomainEventHandler<MSTPServiceCheckIncompleteVlansDomainEvent>,
        IDomainEventHandler<UpdateAvailableMstpPortsDomainEvent>,
        IDomainEventHandler<MSTPHandlePortsUsedByOtherRingProtectionProtocolsDomainEvent>
    {
        public const int DEFAULT_BRIDGE_PRIORITY = 32768;
        public const int DEFAULT_LINKTYPE = 0;
        public const int DEFAULT_PORT_PRIORITY = 128;
        public const int DEFAULT_HELLOTIME = 200;
        public const bool DEFAULT_PORTFAST = true;
        public const bool DEFAULT_ROOTGUARD = false;
        public const bool DEFAULT_BPDU_GUARD = true;
        public const bool DEFAULT_BPDU_TRANSMIT = true;
        public const bool DEFAULT_BPDU_RECEIVE = true;
        public const int DEFAULT_PATH_COST = 20000;
        public const int MIN_PATH_COST = 1;
        public const int MAX_PATH_COST = 200000000;
        public const bool DEFAULT_ALLOW_EDITING_PORT_PROPERTIES = true;
        public const bool DEFAULT_COVERED_DIFFERENT_RING_PROTECTION_PROTOCOL = false;
        /// <summary>
        /// A VLAN id of -1 marks a service that depends on this instance without being one of its
        /// VLAN services: VlanServices keeps only services whose VlanId is above -1, and
        /// RemoveVlanService writes -1 back.
        /// </summary>
        private const int DEFAULT_VLAN_ID = -1;
        private const bool DEFAULT_CIST = false;
        private const string DEFAULT_REGION_NAME = "";
        private const int DEFAULT_REGION_REVISION = 1;
        private const int DEFAULT_MAX_AGING = 2000;
        private const int DEFAULT_FORWARD_DELAY = 1500;
        public const int MSTP_MIN_INSTANCEID = 1;
        public const int MSTP_MAX_INSTANCEID = 64;
        public const int MSTP_MAX_HELLO_TIME = 2;
        public const int MSTP_MIN_HELLO_TIME = 1;

        /// <summary>
        /// This type name is passed to the base constructors as the protocol type, so all instances
        /// share the type string "MSTP".
        /// </summary>
        public static string ProtocolTypeName
        {
            get { return typeof(MSTP).Name; }
        }

        #region Instance properties

        /// <summary>
        /// Every property here is stored and looked up by its nested class's type name
        /// (typeof(X).Name), so renaming one of these classes changes the key that every
        /// GetPropertyValue and SetPropertyValue call uses.
        /// </summary>
        private class InstanceIdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_INSTANCE_ID;
            }
        }

        public const int DEFAULT_INSTANCE_ID = 1;
        /// <summary>
        /// The MethodResult is local and never inspected, so a failed lookup or write is not
        /// reported to the caller of this property.
        /// </summary>
        public int InstanceId
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(InstanceIdProperty).Name, ref result);
            }
            set
            {
                MethodResult result = MethodResult.OK;
                SetPropertyValue(typeof(InstanceIdProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// VlanIdProperty is never registered on the instance itself;
        /// CreatePropertiesForDependentElement attaches it to each service dependency, and it is
        /// read per service in VlanServices.
        /// </summary>
        private class VlanIdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_VLAN_ID;
            }
        }

        private class CISTProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_CIST;
            }
        }

        /// <summary>
        /// Marks this instance as its region's CIST. That changes auto-removal, deletion, port
        /// admission, VLAN checks and which instance sends instance-level modifications.
        /// </summary>
        public bool CIST
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return GetPropertyValue<bool>(typeof(CISTProperty).Name, ref result);
            }
            set
            {
                MethodResult result = MethodResult.OK;
                SetPropertyValue(typeof(CISTProperty).Name, value, ref result);
            }
        }
        private class RegionNameProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return DEFAULT_REGION_NAME;
            }
        }

        public string RegionName
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return GetPropertyValue<string>(typeof(RegionNameProperty).Name, ref result);
            }
            set
            {
                MethodResult result = MethodResult.OK;
                SetPropertyValue(typeof(RegionNameProperty).Name, value, ref result);
            }
        }
        private class RegionRevisionProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_REGION_REVISION;
            }
        }

        public int RegionRevision
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(RegionRevisionProperty).Name, ref result);
            }
            set
            {
                MethodResult result = MethodResult.OK;
                SetPropertyValue(typeof(RegionRevisionProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// The public property classes from here on are per-dependency settings:
        /// CreatePropertiesForDependentElement creates them for cards or ports, and InitProperties
        /// never registers them on the instance.
        /// </summary>
        public class BridgePriorityProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_BRIDGE_PRIORITY;
            }
        }

        public class LinkTypeProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_LINKTYPE;
            }
        }

        public class PortFastProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_PORTFAST;
            }
        }

        public class PortPriorityProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_PORT_PRIORITY;
            }
        }

        public class PortHelloTimeProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_HELLOTIME;
            }
        }

        public class PortRootGuardProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_ROOTGUARD;
            }
        }

        public class PortBpduGuardProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_BPDU_GUARD;
            }
        }

        public class PortBpduTransmitProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_BPDU_TRANSMIT;
            }
        }

        public class PortBpduReceiveProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_BPDU_RECEIVE;
            }
        }

        public class PathCostProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_PATH_COST;
            }
        }

        /// <summary>
        /// Cleared for backend ports inside a VLAN-based child service, where
        /// OverrideDefaultPropertiesForBackendPort and SyncLockedPorts also turn BPDU traffic off.
        /// SyncLockedPorts uses this flag to tell whether a port is currently locked.
        /// </summary>
        public class AllowEditingPortProperties : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_ALLOW_EDITING_PORT_PROPERTIES;
            }
        }

        /// <summary>
        /// Set by OverridePortPropertiesForPortsUsedByOtherRingProtectionProtocols when another
        /// ring protection protocol handles the port.
        /// </summary>
        public class CoveredByOtherRingProtectionProtocolProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_COVERED_DIFFERENT_RING_PROTECTION_PROTOCOL;
            }
        }
        
        public class MaxAgingProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_MAX_AGING;
            }
        }
        public int MaxAging
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(MaxAgingProperty).Name, ref result);
            }
            set
            {
                MethodResult result = MethodResult.OK;
                SetPropertyValue(typeof(MaxAgingProperty).Name, value, ref result);
            }
        }
        
        public class ForwardDelayProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_FORWARD_DELAY;
            }
        }
        public int ForwardDelay
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return GetPropertyValue<int>(typeof(ForwardDelayProperty).Name, ref result);
            }
            set
            {
                MethodResult result = MethodResult.OK;
                SetPropertyValue(typeof(ForwardDelayProperty).Name, value, ref result);
            }
        }

        #endregion

        #region MSTP Dependent Elements

        /// <summary>
        /// Recomputed on every access from the service dependencies, keeping only services that
        /// report CanBeUsedForMstp.
        /// </summary>
        public List<IService> ProtocolServices
        {
            get
            {
                return GetDependentNetworkElements<IService>(AddressType.ServiceAddress).Where(s => s.CanBeUsedForMstp()).ToList();
            }
        }

        /// <summary>
        /// A service dependency counts as a VLAN service only after AddVlanService has written a
        /// VLAN id above -1. A service added through AddServiceToProtocol therefore stays out of
        /// this list while its id is still the default -1.
        /// </summary>
        public List<IVlanService> VlanServices
        {
            get
            {
                var result = MethodResult.OK;
                return GetDependentNetworkElements<IVlanService>(AddressType.ServiceAddress)
                    .Where(s => GetPropertyValue<int>(s, typeof(VlanIdProperty).Name, ref result, false) > -1).ToList();
            }
        }
        
        /// <summary>
        /// Returns every card dependency without filtering; IsPortAllowed uses this list as the set
        /// of cards whose ports may join the instance.
        /// </summary>
        public List<ICard> InterfaceModules
        {
            get
            {
                return GetDependentNetworkElements<ICard>(AddressType.CardAddress).ToList();
            }
        }

        /// <summary>
        /// Not cached, unlike the L2CP lists. It is rebuilt from the port dependencies on each call
        /// and keeps only ports whose load owner lists MSTP among its supported ring protection
        /// types.
        /// </summary>
        public List<IMstpPort> MstpPorts
        {
            get
            {
                return GetDependentNetworkElements<IMstpPort>(AddressType.PortAddress)
                    .Where(p => p.LoadOwner.SupportedRingProtectionTypes.Contains(RingProtectionProtocolType.MSTP)).ToList();
            }
        }

        /// <summary>
        /// A null value means "not computed yet". The getter fills it lazily, and ClearCache resets
        /// it whenever port or element membership changes, so any new code path that adds or
        /// removes ports must call ClearCache first.
        /// </summary>
        private List<INCPort> cachedL2CpPorts;
        public List<INCPort> L2CpPorts
        {
            get
            {
                if (cachedL2CpPorts == null)
                {
                    // Non-backend ports whose load owner does not support MSTP, meaning ports that
                    // take part only as plain L2CP ports.
                    cachedL2CpPorts = GetDependentNetworkElements<INCPort>(AddressType.PortAddress)
                        .Where(p => !p.IsBackEndPort && !p.LoadOwner.SupportedRingProtectionTypes.Contains(RingProtectionProtocolType.MSTP))
                        .ToList();
                }

                return cachedL2CpPorts;
            }
        }

        /// <summary>
        /// Backend-port counterpart of cachedL2CpPorts, with the same lazy fill and the same reset
        /// in ClearCache.
        /// </summary>
        private List<INCPort> cachedL2CpBePorts;
        public List<INCPort> L2CpBePorts
        {
            get
            {
                if (cachedL2CpBePorts == null)
                {
                    cachedL2CpBePorts = GetDependentNetworkElements<INCPort>(AddressType.PortAddress)
                        .Where(p => p.IsBackEndPort && !p.LoadOwner.SupportedRingProtectionTypes.Contains(RingProtectionProtocolType.MSTP))
                        .ToList();
                }

                return cachedL2CpBePorts;
            }
        }

        #endregion
        
        /// <summary>
        /// Creates a new instance. InitProperties runs first so the instance-level property entries
        /// exist before the four setters write to them.
        /// </summary>
        public MSTP(INetworkElementContainer nc, string name, int instanceId, bool cist, string regionName, int regionRevision, ref MethodResult result)
            : base(nc, name, ProtocolTypeName, ref result, true)
        {
            InitProperties();
            InstanceId = instanceId;
            CIST = cist;
            RegionName = regionName;
            RegionRevision = regionRevision;
 
        }
        
        /// <summary>
        /// Registers the instance properties with their default values; nothing is assigned here.
        /// </summary>
        public MSTP(INetworkElementContainer owner, string name, Guid guid) : base(owner, name, ProtocolTypeName, guid)
        {
            InitProperties();
        }

        /// <summary>
        /// Used when loading by database id. Only the property entries are registered here, and
        /// their values come from the base class loading.
        /// </summary>
        public MSTP(INetworkElementContainer nc, int databaseId)
            : base(nc, databaseId)
        {
            InitProperties();
        }

        #region Private functions

        /// <summary>
        /// Registers the six instance-level properties. Per-dependency properties (VLAN id, bridge
        /// priority, port settings) are created separately in CreatePropertiesForDependentElement.
        /// </summary>
        private void InitProperties()
        {
            AddProperty(new GenericNCProperty<int>(this, new InstanceIdProperty()));
            AddProperty(new GenericNCProperty<bool>(this, new CISTProperty()));
            AddProperty(new GenericNCProperty<string>(this, new RegionNameProperty()));
            AddProperty(new GenericNCProperty<int>(this, new RegionRevisionProperty()));
            AddProperty(new GenericNCProperty<int>(this, new MaxAgingProperty()));
            AddProperty(new GenericNCProperty<int>(this, new ForwardDelayProperty()));
        }

        /// <summary>
        /// Resets only the two lazily cached L2CP port lists; the other member lists are recomputed
        /// on every access.
        /// </summary>
        private void ClearCache()
        {
            cachedL2CpPorts = null;
            cachedL2CpBePorts = null;
        }

        #endregion

        #region Override base methods

        /// <summary>
        /// MSTP adds no MIB property names of its own.
        /// </summary>
        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>();
        }

        /// <summary>
        /// Only a CIST instance lets its own VLAN services and LAG ports be removed automatically.
        /// Any other element, or any element of a non-CIST instance, records
        /// deleteFailedRemoveEnabledProtocolsFirst and returns false.
        /// </summary>
        public override bool CanBeAutoRemoved(IElementNc elementNc, ref MethodResult result)
        {
            if (CIST)
            {
                // Always allow VlanService and LAG because if these are not controlled by a VLAN service of the same MSTP instance, they should be controlled by the MSTP instance for the CIST (this instance)
                var vlanService = elementNc as IVlanService;
                if(vlanService != null && VlanServices.Contains(vlanService))
                {
                    return true;
                }

                var port = elementNc as INCPort;
                if(port != null && port.IsLag)
                {
                    return true;
                }
            }
            result.AddErrorCode(new NCMethodResult(NCErrorCode.deleteFailedRemoveEnabledProtocolsFirst, elementNc, this));
            return false;
        }

        /// <summary>
        /// MSTP-enabled elements cap the number of instances at their own MstpMaxInstancesPerCard;
        /// every other element is unlimited (int.MaxValue).
        /// </summary>
        public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element)
        {
            var mstpElement = element as IMstpEnabledElement;
            if (mstpElement != null)
            {
                return mstpElement.MstpMaxInstancesPerCard;
            }
            return int.MaxValue;
        }

        /// <summary>
        /// The cache is cleared before the dependency changes so the next L2CpPorts or L2CpBePorts
        /// read reflects the new membership.
        /// </summary>
        public override void AddElementToProtocol(IElementNc element, ref MethodResult result)
        {
            ClearCache();
            AddProtocolDependentElement(element, false);
        }

        public override void RemoveElementFromProtocol(IElementNc element, ref MethodResult result)
        {
            ClearCache();
            DeleteProtocolDependentElement(element);
        }
        
        /// <summary>
        /// Registration happens only outside the measured model, so measured copies of the instance
        /// never react to service wizard domain events.
        /// </summary>
        protected internal override void EnableProtocol(ref MethodResult result)
        {
            base.EnableProtocol(ref result);

            if (!MeasuredModel)
            {
                BELROBEX.Common.DomainEvents.Register(this);
            }
        }

        /// <summary>
        /// Before a non-CIST instance is disabled, each of its VLAN services is given to the
        /// region's CIST through AddVlanService. The local result of those calls is not passed on.
        /// </summary>
        protected internal override void DisableProtocol()
        {
            if (!CIST)
            {
                MethodResult result = MethodResult.OK;
                var istInstanceInRegion = GetIstInstance(Owner, RegionName);
                foreach (IVlanService vlanService in VlanServices)
                {
                    istInstanceInRegion.AddVlanService(vlanService, ref result);
                }
            }
            
            // Unregistering follows the base disable, mirroring EnableProtocol, which registers
            // only after the base enable.
            base.DisableProtocol();
            if (!MeasuredModel)
            {
                BELROBEX.Common.DomainEvents.Unregister(this);
            }
        }

        /// <summary>
        /// A CIST cannot be deleted while any other non-CIST instance shares its region. For
        /// example, with a CIST and instance 2 in region "R", deleting the CIST records
        /// MstpDeleteFailedCannotDeleteIstInstance and returns false.
        /// </summary>
        public override bool DeleteAllowed(ref MethodResult result)
        {
            var parentAllowDelete = base.DeleteAllowed(ref result);
            if (parentAllowDelete && result.Success && CIST)
            {
                var instancesInRegion = GetInstancesInSameRegion(Owner, RegionName).ToList();
                if (instancesInRegion.Any(p => !ReferenceEquals(p, this) && p.CIST == false))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpDeleteFailedCannotDeleteIstInstance, this));
                    parentAllowDelete = false;
                }
            }
            return parentAllowDelete;
        }

        /// <summary>
        /// Properties are created only for a single element, chosen by address type: services get a
        /// VLAN id, cards a bridge priority, and ports get the full port set only when their load
        /// owner is MSTP-enabled. The seven properties built with the extra true argument are the
        /// ones SetMstpPortProperties writes with true and GetMstpPortProperties reads straight
        /// from the port dependency.
        /// </summary>
        public override List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared)
        {
            var pdeProperties = new List<IProperty>();
            if (elementList.Count == 1)
            {
                IElementNc element = elementList[0];
                if (element.AddressType == AddressType.ServiceAddress)
                {
                    pdeProperties.Add(new GenericNCProperty<int>(null, new VlanIdProperty()));
                }
                if (element.AddressType == AddressType.CardAddress)
                {
                    pdeProperties.Add(new GenericNCProperty<int>(null, new BridgePriorityProperty()));
                }
                if (element.AddressType == AddressType.PortAddress)
                {
                    if (((element as INCPort)?.LoadOwner as IMstpEnabledElement) != null)
                    {
                        pdeProperties.Add(new GenericNCProperty<int>(null, new PortPriorityProperty()));
                        pdeProperties.Add(new GenericNCProperty<int>(null, new LinkTypeProperty(), true));
                        pdeProperties.Add(new GenericNCProperty<bool>(null, new PortFastProperty(), true));
                        pdeProperties.Add(new GenericNCProperty<bool>(null, new PortRootGuardProperty(), true));
                        pdeProperties.Add(new GenericNCProperty<bool>(null, new PortBpduGuardProperty(), true));
                        pdeProperties.Add(new GenericNCProperty<bool>(null, new PortBpduTransmitProperty(), true));
                        pdeProperties.Add(new GenericNCProperty<bool>(null, new PortBpduReceiveProperty(), true));
                        pdeProperties.Add(new GenericNCProperty<int>(null, new PortHelloTimeProperty(), true));
                        pdeProperties.Add(new GenericNCProperty<int>(null, new PathCostProperty()));
                        pdeProperties.Add(new GenericNCProperty<bool>(null, new AllowEditingPortProperties()));
                        pdeProperties.Add(new GenericNCProperty<bool>(null, new CoveredByOtherRingProtectionProtocolProperty()));
                    }
                }
            }
            return pdeProperties;
        }

        /// <summary>
        /// Reacts only to children added under a service dependency. A new MSTP port that is not
        /// yet a dependency is added through AddMstpPort; a backend MSTP port also pulls in the
        /// node's corresponding backend port; a new connection pulls in every connected node that
        /// is not yet a dependency.
        /// </summary>
        public override void NotifyDependentElementChildAdded(IElementNc dependentElement, IElementNc addedChild)
        {
            if (dependentElement is IService)
            {
                MethodResult result = MethodResult.OK;
                var port = addedChild as INCPort;
                if (port != null)
                {
                    var mstpPort = port as IMstpPort;
                    if (mstpPort != null && !IsDependentElement(addedChild))
                    {
                        ClearCache();
                        AddMstpPort(mstpPort, ref result);
                    }
                    
                    // This step also runs when the port was already a dependency, so an existing
                    // backend port still gets its node-side counterpart added if that counterpart
                    // is missing.
                    if (result.Success && mstpPort != null && mstpPort.IsBackEndPort)
                    {
                        IBackendPort backendPort = port.Node.GetCorrespondingBackendPortOnNode(port);
                        if (backendPort != null && !IsDependentElement(backendPort))
                        {
                            AddElementToProtocol(backendPort, ref result);
                        }
                    }
                }

                if (!IsDependentElement(addedChild))
                {
                    var connection = addedChild as IConnection;
                    if (connection != null)
                    {
                        foreach (var node in connection.ConnectedNodes)
                        {
                            if (!IsDependentElement(node))
                            {
                                AddProtocolDependentElement(node, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the removed child is a dependency and its parent dependency is a service.
        /// Card children are removed from the protocol, and port children are either kept and reset
        /// or removed, as described below.
        /// </summary>
        public override void NotifyDependentElementChildRemoved(IElementNc dependentElement, IElementNc removedChild)
        {
            if (IsDependentElement(removedChild) && dependentElement.AddressType == AddressType.ServiceAddress)
            {
                var service = dependentElement as IService;
                if (removedChild.AddressType == AddressType.CardAddress)
                {
                    DeleteProtocolDependentElement(removedChild);
                }
                if (removedChild.AddressType == AddressType.CardAddress && service != null && service.ParentService == null)
                {
                    DeleteProtocolDependentElement(removedChild);
                }
                if (removedChild.AddressType == AddressType.PortAddress)
                {
                    var port = removedChild as IMstpPort;
                    if (port != null)
                    {
                        bool isAggregatedExternalPort = false;

                        if (service != null)
                        {
                            // A port counts as an aggregated external port when some LAG in the
                            // service has a member with the same hardware port number and load
                            // owner; such ports are not kept by the CIST.
                            isAggregatedExternalPort = service.PortList.OfType<INCPort>()
                                                              .Where(p => p.IsLag)
                                                              .Any(p => p.AggregatedPorts.Any(lagPort => lagPort.HardwarePortNumber == port.HardwarePortNumber
                                                                                                         && lagPort.LoadOwner == port.LoadOwner));
                        }

                        // The CIST keeps allowed, non-aggregated ports. A kept backend port gets
                        // its default path cost back, and inside a VLAN-based child service its
                        // BPDU receive and transmit, editing and PortFast values are set back
                        // against the locks that OverrideDefaultPropertiesForBackendPort applies.
                        if (CIST && IsPortAllowed(port, false) && !isAggregatedExternalPort)
                        {
                            if (port.IsBackEndPort)
                            {
                                MethodResult result = MethodResult.OK;

                                var backendPortDefaultPathcost = port.GetDefaultPathCost(null);
                                SetPropertyValue(port, typeof(PathCostProperty).Name, backendPortDefaultPathcost, ref result, false);

                                if (service!= null && !service.IsParentService && service.IsVlanBased)
                                {
                                    SetPropertyValue(port, typeof(PortBpduReceiveProperty).Name, true, ref result, true);
                                    SetPropertyValue(port, typeof(PortBpduTransmitProperty).Name, true, ref result, true);
                                    SetPropertyValue(port, typeof(AllowEditingPortProperties).Name, true, ref result, false);
                                    SetPropertyValue(port, typeof(PortFastProperty).Name, false, ref result, true);
                                }
                            }
                        }
                        else if(service != null && !service.IsChildService)
                        {
                            ClearCache();
                            DeleteProtocolDependentElement(removedChild);
                        }

                        // Whichever branch ran, a backend port's node-side counterpart is removed
                        // if it is a dependency.
                        if (port.IsBackEndPort)
                        {
                            var correspondingPort = port.Node.GetCorrespondingBackendPortOnNode(port);
                            if (correspondingPort != null && IsDependentElement(correspondingPort))
                            {
                                ClearCache();
                                DeleteProtocolDependentElement(correspondingPort);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only connection modifications trigger a load scenario recalculation.
        /// </summary>
        public override bool ShouldCalculateLoadScenariosAfterModify(IElementNc element)
        {
            return element is IConnection;
        }

        #endregion
        #region Load/Unload/Modify

        /// <summary>
        /// Loading an element only needs an empty scenario for its address; the real MSTP work
        /// comes from GetPDEModificationScenarios.
        /// </summary>
        public override Scenario GetLoadNCElementScenarios(ILoadableElementNC element)
        {
            return new Scenario(element.Address, true);
        }

        /// <summary>
        /// Builds the changes for one MSTP-enabled element by comparing this instance with its
        /// measured counterpart. When the instance id is unchanged (or nothing is measured yet),
        /// only the loaded, unloaded and modified dependencies are looked at. When the id changed,
        /// everything this instance has on the element is re-sent. Elements that are not
        /// MSTP-enabled get an empty scenario.
        /// </summary>
        public override Scenario GetPDEModificationScenarios(ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> pdesToModify,
                                                             IMeasuredModel measuredModel)
        {
            var mstpElement = element as IMstpEnabledElement;
            if (mstpElement != null)
            {
                var measuredMstpElement = measuredModel.FindNetworkElement<IMstpEnabledElement>(mstpElement.Address);
                var measuredThisProtocol = measuredModel.FindNetworkElement<MSTP>(Guid);
                var result = MethodResult.OK;
                var scenario = new Scenario(mstpElement.Address, true);

                var vlanServicesToAdd = new List<IVlanService>();
                var vlanServicesToDelete = new List<IVlanService>();
                var portPropertiesToModify = new Dictionary<IMstpPort, MstpPortProperties>();
                var portPropertiesToArrangeLocks = new Dictionary<IMstpPort, MstpPortProperties>();
                var portsToAdd = new List<IMstpPort>();

                var portsToDisable = new Dictionary<IMstpPort, List<int>>();

                string changedRegion = null;
                int? changedRevision = null;
                int? bridgePriorityToSet = null;
                int? oldInstanceId = null;

                // A missing measured counterpart counts as "same id", so a first load goes through
                // the incremental branch.
                if (measuredThisProtocol == null || measuredThisProtocol.InstanceId == InstanceId)
                {
                    foreach (var dependentElement in pdesToLoad)
                    {
                        var protocolDependentMstpModule = dependentElement.NcElement as IMstpEnabledElement;
                        // Region name and revision are sent only when the element itself is among
                        // the loaded dependencies. Bridge priority is sent only if this instance
                        // also has MSTP ports on that element.
                        if (protocolDependentMstpModule == mstpElement)
                        {
                            if (MstpPorts.Any(p => p.LoadOwner == mstpElement))
                            {
                                bridgePriorityToSet = GetMstpBridgePriority(protocolDependentMstpModule, ref result);
                            }

                            changedRegion = RegionName;
                            changedRevision = RegionRevision;
                        }

                        var vlanServiceToAdd = dependentElement.NcElement as IVlanService;
                        // A loaded VLAN service is added to the element only if it still belongs
                        // to this instance and has at least one involved port on the element.
                        if (vlanServiceToAdd != null && VlanServices.Contains(vlanServiceToAdd))
                        {
                            if (vlanServiceToAdd.AllInvolvedPorts.Any(p => p.LoadOwner == mstpElement))
                            {
                                vlanServicesToAdd.Add(vlanServiceToAdd);
                            }
                        }
                        var port = dependentElement.NcElement as IMstpPort;
                        if (port != null && port.LoadOwner == mstpElement)
                        {
                            // Each loaded port of this element is queued with its full current
                            // properties; AddIfNotExists keeps the first entry for a port.
                            portPropertiesToModify.AddIfNotExists(port, GetMstpPortProperties(port, ref result));
                        }
                    }

                    foreach (var dependentElement in pdesToUnload)
                    {
                        var vlanServiceToDelete = dependentElement.NcElement as IVlanService;
                        // An unloaded VLAN service is deleted on the device only if this instance
                        // no longer has it, it had ports on the measured element, and the measured
                        // instance actually held it.
                        if (vlanServiceToDelete != null && !VlanServices.Contains(vlanServiceToDelete))
                        {
                            if (vlanServiceToDelete.AllInvolvedPorts.Any(p => p.LoadOwner == measuredMstpElement))
                            {
                                if (measuredThisProtocol != null && measuredThisProtocol.VlanServices.Contains(vlanServiceToDelete))
                                {
                                    vlanServicesToDelete.Add(vlanServiceToDelete);
                                }
                            }
                        }

                        var port = dependentElement.NcElement as IMstpPort;
                        if (port != null)
                        {
                            // Every unloaded MSTP port, on any element, is collected in
                            // portsToAdd, which is later handed to the helper as PortsToDelete.
                            portsToAdd.AddIfNotInList(port);
                        }
                    }

                    foreach (var pdeChangedItem in pdesToModify)
                    {
                        var dependent = pdeChangedItem.ExpectedPDE;
                        var protocolDependentMstpModule = dependent.NcElement as IMstpEnabledElement;
                        // For modified dependencies, bridge priority is re-sent only when
                        // BridgePriorityProperty is among the changed properties of this element's
                        // dependency.
                        if (protocolDependentMstpModule == mstpElement
                            && pdeChangedItem.ChangedProperties.Contains(typeof(BridgePriorityProperty).Name))
                        {
                            if (MstpPorts.Any(p => p.LoadOwner == mstpElement))
                            {
                                bridgePriorityToSet = GetMstpBridgePriority(protocolDependentMstpModule, ref result);
                            }
                        }
                        var port = dependent.NcElement as IMstpPort;
                        if (port != null && port.LoadOwner == mstpElement)
                        {
                            portPropertiesToArrangeLocks.AddIfNotExists(port, GetMstpPortProperties(port, ref result));
                        }
                    }
                }
                else
                {
                    // Instance id changed: all VLAN services the measured instance had on the
                    // element are deleted and all current ones re-added. Priority and every port
                    // property are re-sent, while region name and revision stay null and are not
                    // sent.
                    oldInstanceId = measuredThisProtocol.InstanceId;
                    vlanServicesToDelete = measuredThisProtocol.VlanServices
                                                                .Where(s => s.AllInvolvedPorts.Any(p => p.LoadOwner == measuredMstpElement))
                                                                .ToList();
                    vlanServicesToAdd = VlanServices.Where(s => s.AllInvolvedPorts.Any(p => p.LoadOwner == mstpElement)).ToList();

                    if (MstpPorts.Any(p => p.LoadOwner == mstpElement))
                    {
                        bridgePriorityToSet = GetMstpBridgePriority(mstpElement, ref result);
                    }

                    foreach (var port in MstpPorts.Where(p => p.LoadOwner == mstpElement))
                    {
                        portPropertiesToArrangeLocks.AddIfNotExists(port, GetMstpPortProperties(port, ref result));
                    }
                }

                // Ports to disable are worked out only when at least one port is being changed or
                // removed.
                if (portPropertiesToModify.Any() || portPropertiesToArrangeLocks.Any() || portsToAdd.Any())
                {
                    if (InstanceId > 0)
                    {
                        // For a positive instance id, every element port outside VRF router ports
                        // and outside this instance is disabled for this id. For example, for
                        // instance 3 on an element with ports A, B and C, where B is a router port
                        // and A an MSTP port of the instance, only C maps to [3].
                        var vrfPorts = GetVrfPorts();
                        // Only disable ports on this element. Don't want the CIST to override the port properties of the VLAN services
                        foreach (var port in mstpElement.PortList.Except(vrfPorts).OfType<IMstpPort>().Except(MstpPorts))
                        {
                            portsToDisable.AddIfNotExists(port, new List<int> { InstanceId });
                        }
                    }

                    else if (measuredThisProtocol != null)
                    {
                        // For an id of zero or below with a measured counterpart, ports newly
                        // loaded in this instance but not in the measured one are disabled for
                        // every non-CIST instance id of the region. The list named vlanIds holds
                        // those instance ids.
                        var vlanIds = GetInstancesInSameRegion(Owner, RegionName).Where(p => !p.CIST)
                                                                                 .Select(p => p.InstanceId).ToList();
                        // Only disable ports on this element. Don't want the CIST to override the port properties of the VLAN services
                        foreach (var port in portPropertiesToModify.Keys.ToList().Except(measuredThisProtocol.MstpPorts))
                        {
                            portsToDisable.AddIfNotExists(port, vlanIds);
                        }
                    }
                }

                var expandRegionHelper = new ModifyMstpHelper();
                expandRegionHelper.InstanceId = InstanceId;
                expandRegionHelper.OldInstanceId = oldInstanceId;
                expandRegionHelper.RegionName = changedRegion;
                expandRegionHelper.RegionRevision = changedRevision;
                expandRegionHelper.BridgePriority = bridgePriorityToSet;

                expandRegionHelper.VlanServicesToAdd = vlanServicesToAdd;
                expandRegionHelper.VlanServicesToDelete = vlanServicesToDelete;

                // Loaded and modified port properties are merged into one dictionary; ToDictionary
                // throws if the same port appears in both.
                expandRegionHelper.PortPropertiesToModify =
                    portPropertiesToModify.Concat(portPropertiesToArrangeLocks).ToDictionary(p => p.Key, p => p.Value);
                expandRegionHelper.PortsToDelete = portsToAdd;
                expandRegionHelper.PortsToDisable = portsToDisable;

                // Handlers of this event fill CoveredPorts with ports another ring protection
                // protocol handles, so the element can treat them differently.
                DomainEvents.MSTPGetPortsUsedByOtherRingProtectionProtocolsDomainEvent domainEvent =
                    new DomainEvents.MSTPGetPortsUsedByOtherRingProtectionProtocolsDomainEvent();
                BELROBEX.Common.DomainEvents.Raise(domainEvent);
                expandRegionHelper.PortsCoveredByOtherRingProtectionProtocols = domainEvent.CoveredPorts;

                scenario.Combine(mstpElement.ModifyMstp(expandRegionHelper));

                return scenario;
            }

            return new Scenario();
        }

        /// <summary>
        /// Only a CIST with actual changes sends instance-level settings to the element; in every
        /// other case an empty scenario is returned. Each changed name has "Property" removed and
        /// the same-named property is copied from this instance to the helper by reflection. For
        /// example, "MaxAgingProperty" becomes "MaxAging", so this.MaxAging is copied into
        /// helper.MaxAging.
        /// </summary>
        public override Scenario GetModifyNCElementScenarios(ILoadableElementNC element, ICollection<string> changedProperties, IMeasuredModel measuredModel)
        {
            if (!CIST || !changedProperties.Any())
            {
                return new Scenario(element.Address, true);
            }
            if (element is IMstpEnabledElement)
            {
                var modifyMstpHelper = new ModifyMstpHelper();
                
                foreach (string propertyName in changedProperties)
                {
                    var propName = propertyName.Replace("Property", String.Empty);
                    // The Contains checks allow partial name matches, but GetProperty needs the
                    // exact name. When a name only partially matches, GetProperty returns null,
                    // the ?. skips it, and nothing is copied.
                    if (modifyMstpHelper.GetType().GetProperties().Any(p => p.Name.Contains(propName))
                        && GetType().GetProperties().Any(p => p.Name.Contains(propName)))
                    {
                        modifyMstpHelper.GetType().GetProperty(propName)?.SetValue(modifyMstpHelper, GetType().GetProperty(propName)?.GetValue(this));
                    }
                }
                return (element as IMstpEnabledElement).ModifyMstp(modifyMstpHelper);
            }

            return new Scenario(element.Address, true);
        }

        /// <summary>
        /// Collects what the element must remove for this instance (id, VLAN services, VRF ports,
        /// ports covered by other ring protocols) into a DeleteMstpHelper and lets the element
        /// build the unload scenario.
        /// </summary>
        protected internal override Scenario GetUnloadNCElementScenarios(ILoadableElementNC element, IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            var scenario = new Scenario(element.Address, true);

            var mstpElement = element as IMstpEnabledElement;
            if (mstpElement != null)
            {
                var unloadHelper = new DeleteMstpHelper();

                unloadHelper.InstanceId = InstanceId;
                unloadHelper.VlanServices.AddRange(VlanServices);

                // Don't reset if the element still has elements from another MSTP instance in the same region 
                if (!GetInstancesInSameRegion(nc, RegionName).Any(p => p.DependentElements.Any(pde => pde.NetworkElements.Any(e => e == element))))
                {
                    // Only revert the protocol if the MSTP instance had more elements than it did after the PDE was unloaded (Not when loading the whole network)
                    var sharedDependentElements = DependentElements.Where(e => e.Shared).ToList();
                    // ResetMstp is left at its default unless no instance of the region still
                    // depends on the element and this instance has shared dependencies. The shared
                    // dependency with the longest protocol list then decides, through
                    // IsOnlyProtocolForSharedElement.
                    if (sharedDependentElements.Any())
                    {
                        IProtocolDependentElement latestDependentElement = sharedDependentElements.MaxBy(e => e.ProtocolList.Count);
                        unloadHelper.ResetMstp = IsOnlyProtocolForSharedElement(latestDependentElement);
                    }
                }

                unloadHelper.VrfPorts = GetVrfPorts();

                var domainEvent = new DomainEvents.MSTPGetPortsUsedByOtherRingProtectionProtocolsDomainEvent();
                BELROBEX.Common.DomainEvents.Raise(domainEvent);
                unloadHelper.PortsCoveredByOtherRingProtectionProtocols = domainEvent.CoveredPorts;

                scenario.Combine(mstpElement.UnloadMstp(unloadHelper));
            }

            return scenario;
        }

        #endregion

        /// <summary>
        /// Builds the monitoring snapshot: instance header data and services, one module entry per
        /// MSTP-enabled card, each VLAN service address, and one entry per MSTP port whose load
        /// owner is MSTP-enabled. Bridge priority, regional root, port state, role, path cost and
        /// port priority are queried per InstanceId; the other values are per card or per port
        /// only.
        /// </summary>
        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            var monitoringData = new MstpMonitoringData(InstanceId, Address)
            {
                InstanceName = Name,
                RegionName = RegionName,
                RegionRevision = RegionRevision,
                Services = ProtocolServices.ToAddressList()
            };

            var mstpHandler = new MstpMonitoringDataHandler(monitoringData);

            foreach (var card in InterfaceModules)
            {
                var monitoringModule = card as IMstpEnabledElement;

                if (monitoringModule != null)
                {
                    var forwardTimeProperty = monitoringModule.GetNetworkElementForwardTimeMonitoringProperty();
                    var maxAgingProperty = monitoringModule.GetNetworkElementMaxAgingMonitoringProperty();

                    var regionNameProperty = monitoringModule.GetNetworkElementRegionMonitoringProperty();
                    var revisionProperty = monitoringModule.GetNetworkElementRevisionMonitoringProperty();

                    var bridgePriorityProperty = monitoringModule.GetNetworkElementBridgePriorityMonitoringProperty(InstanceId);
                    var macAddressProperty = monitoringModule.GetNetworkElementMacAddressMonitoringProperty();

                    var cistRootAddressProperty = monitoringModule.GetNetworkElementCSTRootAddressMonitoringProperty();

                    var bridgeRegionalRootProperty = monitoringModule.GetNetworkElementBridgeRegionalRootMonitoringProperty(InstanceId);

                    mstpHandler.AddModule(monitoringModule.Address, forwardTimeProperty, maxAgingProperty, regionNameProperty, revisionProperty, 
                        bridgePriorityProperty, macAddressProperty, bridgeRegionalRootProperty, cistRootAddressProperty);
                }
            }

            foreach (var service in VlanServices)
            {
                mstpHandler.AddVlanService(service.Address);
            }

            foreach (var mstpPort in MstpPorts)
            {
                var monitoringModule = mstpPort.LoadOwner as IMstpEnabledElement;

                if (monitoringModule != null)
                {
                    var stateProperty = monitoringModule.GetPortStateMonitoringProperty(mstpPort, InstanceId);
                    var roleProperty = monitoringModule.GetPortRoleMonitoringProperty(mstpPort, InstanceId);
                    var pathCostProperty = monitoringModule.GetPortPathCostMonitoringProperty(mstpPort, InstanceId);
                    var portPriorityProperty = monitoringModule.GetPortPriorityMonitoringProperty(mstpPort, InstanceId);
                    var linkTypeProperty = monitoringModule.GetPortLinkTypeMonitoringProperty(mstpPort);
                    var rootGuardProperty = monitoringModule.GetPortRootGuardMonitoringProperty(mstpPort);
                    var bpduGuardProperty = monitoringModule.GetPortBpduGuardMonitoringProperty(mstpPort);
                    var bpduTransmitProperty = monitoringModule.GetPortBpduTransmitMonitoringProperty(mstpPort);
                    var bpduReceiveProperty = monitoringModule.GetPortBpduReceiveMonitoringProperty(mstpPort);
                    var helloTimeProperty = monitoringModule.GetPortHelloTimeMonitoringProperty(mstpPort);
                    var portFastProperty = monitoringModule.GetPortFastMonitoringProperty(mstpPort);

                    mstpHandler.AddPort(mstpPort.Address, stateProperty, roleProperty, pathCostProperty, portPriorityProperty, linkTypeProperty,
                                        rootGuardProperty, bpduGuardProperty, bpduTransmitProperty, bpduReceiveProperty,
                                        helloTimeProperty, portFastProperty);
                }
            }

            return monitoringData;
        }

        public bool Handle(UpdateAvailableMstpPortsDomainEvent domainEvent)
        {
            if (CIST)
            {
                MethodResult result = MethodResult.OK;
                // Load available ports
                foreach (IMstpPort mstpPort in domainEvent.AvailablePorts.Where(p => InterfaceModules.Contains(p.LoadOwner as ICard)).OfType<IMstpPort>().Except(MstpPorts).ToList())
                {
                    // CIST only: available MSTP ports on this instance's cards that are not yet
                    // members are added. The source is materialized with ToList first because
                    // AddMstpPort changes MstpPorts while the loop runs.
                    AddMstpPort(mstpPort, ref result);
                }
                // Unload excluded ports
                foreach (IMstpPort mstpPort in domainEvent.ExcludedPorts.Where(p => MstpPorts.Contains(p)).OfType<IMstpPort>().ToList())
                {
                    // Excluded ports that are currently MSTP ports are removed. Errors from both
                    // loops are gathered in one result and copied to the event.
                    RemoveElementFromProtocol(mstpPort, ref result);
                }
                domainEvent.Result.AddErrorCodes(result);
            }
            return true;
        }

        /// <summary>
        /// Runs only in a non-CIST instance that contains the event's service, and checks that
        /// every card involved in this instance still carries all of its VLANs. Where a card lacks
        /// a port for a VLAN, it inserts the needed backend and virtual ports into the service
        /// wizard data, and it records errors for cards that cannot be fixed.
        /// </summary>
        public bool Handle(MSTPServiceCheckIncompleteVlansDomainEvent domainEvent)
        {
            if (!CIST && ProtocolServices.Contains(domainEvent.Service))
            {
                MethodResult result = MethodResult.OK;

                // cardCollection holds the cards that are both in this instance and involved in
                // the service; selectedCards holds cards the wizard assigned to this region
                // (region compared ignoring case). An address that cannot be found records
                // elementNotFound.
                var cardCollection = InterfaceModules.Intersect(domainEvent.Service.AllInvolvedCards).ToList();
                var selectedCards = new List<ICard>();
                var portVlanList = new Dictionary<INCPort, List<int>>();
                
                foreach (var mstpModification in domainEvent.ServiceDatahandler.MstpModifications)
                {
                    if (mstpModification.SelectedRegion.EqualsIgnoreCase(RegionName) &&
                        mstpModification.ElementAddress.AddressType == AddressType.CardAddress)
                    {
                        var selectedCard = Owner.FindElement<ICard>(mstpModification.ElementAddress);
                        if (selectedCard == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, mstpModification.ElementAddress));
                        }
                        else
                        {
                            selectedCards.Add(selectedCard);
                        }
                    }
                }

                if (result.Success)
                {
                    portVlanList = GetPortVlanListFromServiceDatahandler(domainEvent.ServiceDatahandler, ref result);
                }

                var requiredCards = cardCollection.Concat(selectedCards).Distinct().ToList();
                var backendPorts = portVlanList.Keys.Where(p => p.IsBackEndPort).ToList();

                if (result.Success)
                {
                    // A card of this instance that the wizard did not select needs a backend port
                    // of its own among the wizard's ports, unless the service is local. Otherwise
                    // MstpInvalidConfigurationNotAllIfmsContainAllVlanIds is recorded.
                    foreach(var card in requiredCards.Except(selectedCards))
                    {
                        if (!domainEvent.Service.IsLocalService && !backendPorts.Any(p => p.Parent == card))
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpInvalidConfigurationNotAllIfmsContainAllVlanIds, card.Address, domainEvent.Service.Address, RegionName));
                        }
                    }
                }
                
                if (result.Success)
                {
                    foreach (var vlanService in VlanServices)
                    {
                        // For each VLAN service, portList holds the wizard ports carrying its
                        // default VLAN. Cards without such a port get their backend port and
                        // virtual port proposed.
                        var portList = portVlanList.Where(kvp => kvp.Value.Contains(vlanService.DefaultVlan)).Select(kvp => kvp.Key).ToList();

                        var missingPorts = FindPortsToAddToVlanServiceToFixMissingVlansOnCards(vlanService, requiredCards, portList, backendPorts, ref result);
                        
                        foreach (var port in missingPorts)
                        {
                            if (!domainEvent.ServiceDatahandler.InsertedPorts.Contains(port.Address))
                            {
                                domainEvent.ServiceDatahandler.InsertPort(port.Address);
                            }
                            // Backend ports are only inserted into the wizard data. Virtual ports
                            // are also selected as VRF ports, added to the VLAN, and recorded in
                            // portVlanList, so only they count in the final check.
                            if (port.IsVirtualPort)
                            {
                                domainEvent.ServiceDatahandler.SelectedVrfPorts.AddIfNotInList(port.Address);
                                domainEvent.ServiceDatahandler.AddPortToVlan(port.Address, vlanService.DefaultVlan, ref result);
                                if (!portVlanList.ContainsKey(port))
                                {
                                    portVlanList.Add(port, new List<int>());
                                }
                                portVlanList[port].AddIfNotInList(vlanService.DefaultVlan);
                            }
                        }
                    }
                }

                if (result.Success)
                {
                    foreach (var vlanService in VlanServices)
                    {
                        foreach (ICard card in cardCollection)
                        {
                            // Final check: every card of the instance involved in the service must
                            // have at least one port carrying each VLAN service's default VLAN.
                            if (portVlanList.Where(kvp => kvp.Key.LoadOwner == card && kvp.Value.Contains(vlanService.DefaultVlan)).ToList().Count == 0)
                            {
                                result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpInvalidConfigurationNotAllIfmsContainAllVlanIds, Address, card.Address, vlanService.Address));
                            }
                        }
                    }
                }
                domainEvent.Result.AddErrorCodes(result);
            }
            return true;
        }

        /// <summary>
        /// Runs for any instance that contains the modified service. It first makes sure the event
        /// lists the MSTP elements the change brings in. When every one of them has a resolved
        /// region choice, elements resolved to this region are added through ExpandMstpRegion.
        /// Otherwise CIST instances offer their regions and a single error is raised.
        /// </summary>
        public bool Handle(VlanServiceMstpModificationDomainEvent domainEvent)
        {
            MethodResult furtherDomainEventResult = MethodResult.OK;
            if (ProtocolServices.Contains(domainEvent.Service))
            {
                var cistProtocols = base.Owner.ProtocolList.OfType<MSTP>().Where(p => p.CIST);
                var interfaceModules = cistProtocols.SelectMany(p => p.InterfaceModules).Distinct().ToList();
                // The list lives on the event, so the first instance that handles it with an empty
                // list fills it and later handlers see it already filled. It gets MSTP-enabled
                // cards of the added ports that no CIST covers yet.
                if (domainEvent.AddedMstpElements.Count == 0)
                {
                    var ifms = domainEvent.AddedPortVlanIdList.Keys.Select(p => p.GetParent<ICard>()).Select(c => c.LoadOwner)
                                          .Distinct().OfType<ICard>().Where(ifm => ifm is IMstpEnabledElement && !interfaceModules.Contains(ifm))
                                          .ToList();
                    domainEvent.AddedMstpElements.AddRange(ifms);

                    // Add missing l2 ports as well
                    if (!domainEvent.Service.IsVlanBased)
                    {
                        // For a service that is not VLAN-based, added ports whose parent takes
                        // part in MSTP without being MSTP-enabled are listed as well.
                        var l2Ports = domainEvent.AddedPorts
                                                 .Where(p => p.Parent is IMstpParticipatingElement && !(p.Parent is IMstpEnabledElement))
                                                 .ToList();
                        domainEvent.AddedMstpElements.AddRange(l2Ports);
                    }
                }

                // All returns true for an empty list, so with no added elements every instance
                // whose region appears in the resolutions still expands, with an empty element
                // list.
                if (domainEvent.AddedMstpElements.All(e => domainEvent.Resolutions.Any(r => r.Element == e && r.IsResolved())))
                {
                    var resolvedMstpModifications = domainEvent.Resolutions.Where(r => r.SelectedRegion.EqualsIgnoreCase(RegionName)).ToList();
                    if (resolvedMstpModifications.Any())
                    {
                        var ifmsToAdd = resolvedMstpModifications.Select(r => r.Element).Where(e => domainEvent.AddedMstpElements.Contains(e)).ToList();

                        ExpandMstpRegion(ifmsToAdd, domainEvent.AddedPorts, domainEvent.AddedPortVlanIdList, ref furtherDomainEventResult);

                        domainEvent.Result.AddErrorCodes(furtherDomainEventResult);
                    }
                }
                else
                {
                    // Each CIST offers its region. The error is added only while the event result
                    // is still successful, so with several CIST instances it is raised once.
                    if (CIST)
                    {
                        domainEvent.Regions.AddIfNotInList(RegionName);
                    }
                    if (domainEvent.Result.Success && domainEvent.Regions.Any())
                    {
                        domainEvent.Result.AddErrorCode(new NCMethodResult(NCErrorCode.serviceCannotBeUsedForRingProtection, domainEvent.AddedMstpElements.ToCommaSeparatedString()));
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// A non-null Protocol on the event means the ports became covered by another ring
        /// protection protocol; null means they were released.
        /// </summary>
        public bool Handle(MSTPHandlePortsUsedByOtherRingProtectionProtocolsDomainEvent domainEvent)
        {
            OverridePortPropertiesForPortsUsedByOtherRingProtectionProtocols(domainEvent.PortsHandledByOtherProtocol, domainEvent.Protocol != null);
            return true;
        }

        /// <summary>
        /// Only ports that are also MSTP ports of this instance are changed. Covered ports get BPDU
        /// transmit and receive off and PortFast on. Released ports get BPDUs back on and are then
        /// passed through OverrideDefaultPropertiesForBackendPort, which locks them again if they
        /// are backend ports of a VLAN-based child service.
        /// </summary>
        private void OverridePortPropertiesForPortsUsedByOtherRingProtectionProtocols(List<INCPort> portsHandledByOtherProtocol, bool coveredByOtherRingProtectionProtocol)
        {
            var affectedPorts = portsHandledByOtherProtocol.Intersect(MstpPorts).ToList();
            if (affectedPorts.Any())
            {
                foreach (var port in affectedPorts)
                {
                    MethodResult result = MethodResult.OK;

                    var portProperties = GetMstpPortProperties(port, ref result);
                    if(result.Success)
                    {
                        if (coveredByOtherRingProtectionProtocol)
                        {
                            portProperties.BpduTransmit = false;
                            portProperties.BpduReceive = false;
                            portProperties.PortFast = true;
                            portProperties.CoveredByOtherRingProtectionProtocol = true;
                        }
                        else
                        {
                            portProperties.BpduTransmit = true;
                            portProperties.BpduReceive = true;
                            portProperties.PortFast = true;
                            portProperties.CoveredByOtherRingProtectionProtocol = false;

                            var service = ProtocolServices.FirstOrDefault(s => s.PortList.OfType<IMstpPort>().Contains(port));
                            OverrideDefaultPropertiesForBackendPort(portProperties, port, service);
                        }

                        SetMstpPortProperties(port, portProperties, ref result);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the cards resolved to this region, together with their node and the node-side
        /// counterpart of the card's backend port taken from addedPorts. A CIST then takes every
        /// non-VRF MSTP port of each new card. A non-CIST instance takes only added ports on its
        /// cards that carry one of its VLANs. Ports passed on their own become plain L2CP ports.
        /// </summary>
        private void ExpandMstpRegion(List<INetworkElementElementNc> elementsToAdd,
            List<INCPort> addedPorts, Dictionary<INCPort, List<int>> addedPortVlanIdList, ref MethodResult result)
        {
            var newL2cpPorts = new List<IMstpPort>();

            var ifms = elementsToAdd.OfType<ICard>().ToList();
            var singlePorts = elementsToAdd.OfType<INCPort>().ToList();

            var ports = GetVrfPorts();
            foreach (var ifm in ifms)
            {
                // Cards already in the instance are skipped entirely, including their ports, in
                // the CIST branch.
                if (IsDependentElement(ifm))
                {
                    continue;
                }
                AddProtocolDependentElement(ifm, false);
                ifm.EnableProtocol(this, ref result);
                AddProtocolDependentElement(ifm.Node, false);

                // SingleOrDefault requires at most one backend port per card among addedPorts and
                // throws otherwise.
                var backendPort = addedPorts.OfType<IMstpPort>().SingleOrDefault(p => p.IsBackEndPort && p.LoadOwner == ifm);
                if (backendPort != null)
                {
                    var correspondingPort = ifm.Node.GetCorrespondingBackendPortOnNode(backendPort);
                    if (correspondingPort != null)
                    {
                        ClearCache();
                        AddProtocolDependentElement(correspondingPort, false);
                    }
                }

                if (CIST)
                {
                    foreach (var mstpPort in ifm.PortList.Except(ports).OfType<IMstpPort>().ToList())
                    {
                        newL2cpPorts.AddIfNotInList(mstpPort);
                    }
                }
            }


            if (CIST)
            {
                // Add discovered ports from a new card
                foreach (var port in newL2cpPorts)
                {
                    // Ports are added with VLAN service checking turned off, so only card
                    // membership is checked.
                    AddMstpPort(port, false, ref result);
                }

            }
            else
            {
                foreach (var portVlanIds in addedPortVlanIdList)
                {
                    var newPort = portVlanIds.Key as IMstpPort;
                    var vlanIds = portVlanIds.Value;

                    // For example, an added port mapped to VLANs [10, 20] on a card of this
                    // instance is added when one of the instance's VLAN services has default VLAN
                    // 10 or 20.
                    if (newPort != null 
                        && InterfaceModules.Contains(newPort.LoadOwner as ICard) 
                        && VlanServices.Any(s => vlanIds.Contains(s.DefaultVlan)))
                    {
                        AddMstpPort(newPort, false, ref result);
                    }
                }
            }

            foreach (var port in singlePorts)
            {
                ClearCache();
                AddL2CPPort(port, ref result);
            }
        }

        /// <summary>
        /// Public check that, for non-CIST instances, also requires a VLAN service of this instance
        /// to list the port.
        /// </summary>
        public bool IsPortAllowed(IMstpPort port)
        {
            return IsPortAllowed(port, true);
        }

        /// <summary>
        /// A port is allowed only when its load owner is a card of this instance. A CIST accepts
        /// any such port; a non-CIST instance additionally needs one of its VLAN services to list
        /// the port, unless verifyWithVlanServices is false. Null is never allowed.
        /// </summary>
        private bool IsPortAllowed(IMstpPort port, bool verifyWithVlanServices)
        {
            if (port == null)
            {
                return false;
            }
            return InterfaceModules.Contains(port.LoadOwner as ICard)
                && (CIST || !verifyWithVlanServices || VlanServices.Any(s => s.PortList.OfType<IMstpPort>().Contains(port)));
        }

        /// <summary>
        /// Adds the service and each of its involved nodes. The service's VLAN id stays -1, so it
        /// does not appear in VlanServices until AddVlanService is called for it.
        /// </summary>
        public void AddServiceToProtocol(IService service, ref MethodResult result)
        {
            if (service.CanBeUsedForMstp())
            {
                AddProtocolDependentElement(service, false);
                foreach (var node in service.AllInvolvedNodes)
                {
                    AddElementToProtocol(node, ref result);
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.ServiceCannotBeUsedForMstp, service.Address, Address));
            }
        }

        /// <summary>
        /// Removes a service together with the cards, ports (non-CIST only) and nodes that no other
        /// service of the instance uses. For example, with S1 on cards A and B and S2 on cards B
        /// and C, removing S1 removes card A only. The last service can never be removed.
        /// </summary>
        public void RemoveServiceFromProtocol(IService service, ref MethodResult result)
        {
            if (ProtocolServices.Contains(service) && ProtocolServices.Count == 1)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpCannotRemoveLastService, service.Address, Address, RegionName));
                return;
            }

            var mstpProtocolService = ProtocolServices.Except(new List<IService> { service });
        
            var affectedCards = mstpProtocolService.SelectMany(s => s.AllInvolvedCards).ToList();
            foreach (var card in service.AllInvolvedCards.Except(affectedCards))
            {
                // RemoveCard records an error instead of removing when the card is the instance's
                // last one, so the service itself may still be removed afterwards.
                RemoveCard(card, ref result);
            }

            var l2cpServicePorts = mstpProtocolService.SelectMany(s => s.AllInvolvedPorts).ToList();
            if (!CIST)
            {
                foreach (var port in service.AllInvolvedPorts.Except(l2cpServicePorts))
                {
                    RemoveElementFromProtocol(port, ref result);
                }
            }

            var l2cpServiceNodes = mstpProtocolService.SelectMany(s => s.AllInvolvedNodes).ToList();
            foreach (var node in service.AllInvolvedNodes.Except(l2cpServiceNodes))
            {
                RemoveElementFromProtocol(node, ref result);
            }


            // For a parent service that is not VLAN-based, its child VLAN services are taken out
            // of this instance's VLAN services first.
            if (!service.IsVlanBased && service.IsParentService)
            {
                foreach (var childService in service.ChildServices.OfType<IVlanService>())
                {
                    RemoveVlanService(childService, ref result);
                }
            }

            RemoveElementFromProtocol(service, ref result);
        }
        
        /// <summary>
        /// For added services that support L2CP, each backend port on this instance's cards brings
        /// in its node-side counterpart. A CIST also removes the counterparts for removed L2CP
        /// services, but only for backend ports that no remaining service of the instance involves.
        /// </summary>
        internal void SyncBackendPortsOnNodesForL2CP(List<IService> addedServices, List<IService> removedServices, ref MethodResult result)
        {
            foreach (var service in addedServices.Where(s => s.SupportsL2CP()).ToList())
            {
                foreach (var p in service.PortList.Where(p => p.IsBackEndPort && InterfaceModules.Contains(p.LoadOwner as ICard)))
                {
                    var correspondingNodePort = p.Node.GetCorrespondingBackendPortOnNode(p);
                    if (correspondingNodePort != null)
                    {
                        AddProtocolDependentElement(correspondingNodePort, false);
                    }
                }
            }
            if (CIST)
            {
                var l2cpPortList = ProtocolServices.Except(removedServices).SelectMany(s => s.AllInvolvedPorts).ToList();
                foreach (var service in removedServices.Where(s => s.SupportsL2CP()).ToList())
                {
                    foreach (var p in service.PortList.Except(l2cpPortList).Where(p => p.IsBackEndPort && InterfaceModules.Contains(p.LoadOwner as ICard)))
                    {
                        var correspondingNodePort = p.Node.GetCorrespondingBackendPortOnNode(p);
                        if (correspondingNodePort != null)
                        {
                            RemoveElementFromProtocol(correspondingNodePort, ref result);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// CIST only. Backend MSTP ports joining a VLAN-based child service are locked (BPDU
        /// receive and transmit off, editing off). Ports leaving are unlocked once no remaining
        /// VLAN-based child service lists them. The AllowEditing flag serves as the lock marker, so
        /// ports that are already locked or already unlocked are skipped.
        /// </summary>
        internal void SyncLockedPorts(List<IService> addedServices, List<IService> removedServices, ref MethodResult result)
        {
            if (CIST)
            {
                // The MSTP port list is taken once, before any property changes.
                var mstpPorts = MstpPorts;

                foreach (var service in addedServices)
                {
                    foreach (var port in service.PortList.Where(p => p.IsBackEndPort).Intersect(mstpPorts))
                    {
                        var portProperties = GetMstpPortProperties(port, ref result);
                        if (portProperties != null && !service.IsParentService && service.IsVlanBased && portProperties.AllowEditing)
                        {
                            portProperties.BpduReceive = false;
                            portProperties.BpduTransmit = false;
                            portProperties.AllowEditing = false;

                            SetMstpPortProperties(port, portProperties, ref result);
                        }
                    }
                }

                foreach (var service in removedServices)
                {
                    foreach (var port in service.PortList.Where(p => p.IsBackEndPort).Intersect(mstpPorts))
                    {
                        var portProperties = GetMstpPortProperties(port, ref result);
                        if (portProperties != null && !ProtocolServices.Any(s => s.PortList.Contains(port)  && !s.IsParentService && s.IsVlanBased) && !portProperties.AllowEditing)
                        {
                            portProperties.BpduReceive = true;
                            portProperties.BpduTransmit = true;
                            portProperties.AllowEditing = true;

                            SetMstpPortProperties(port, portProperties, ref result);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only VLAN-based services are accepted. Writing the default VLAN as the service's VLAN id
        /// is what makes it appear in VlanServices. When another instance (normally the region's
        /// CIST) is given and holds the service, it is removed there, which moves the service
        /// between instances.
        /// </summary>
        public void AddVlanService(IVlanService vlanService, ref MethodResult result, MSTP istInstance = null)
        {
            if (vlanService.IsVlanBased)
            {
                AddProtocolDependentElement(vlanService, false);
                SetPropertyValue(vlanService, typeof(VlanIdProperty).Name, vlanService.DefaultVlan, ref result, false);
                if (result.Success && istInstance != null && !ReferenceEquals(istInstance, this) && istInstance.VlanServices.Contains(vlanService))
                {
                    istInstance.RemoveVlanService(vlanService, ref result);
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.CannotAddNonVlanBasedServiceToMstpInstance, vlanService.Address, Address));
            }
        }

        /// <summary>
        /// Returns the VLAN services into which ports have been inserted
        /// </summary>
        internal List<IVlanService> CheckVlansForInsertedPorts(ref MethodResult result)
        {
            var vlanServices = new List<IVlanService>();
            // Only non-CIST instances are checked; the CIST always returns an empty list.
            if (!CIST)
            {
                var ifmsInThisProtocol = InterfaceModules;
                MSTP istInProtocolRegion = GetIstInstance(base.Owner, RegionName);
                // The service list is copied first because AddVlanService below can change
                // VlanServices during the loop.
                foreach (IVlanService vlanService in VlanServices.ToList())
                {
                    if (istInProtocolRegion != null)
                    {
                        // CIST VLAN services with the same default VLAN as one of this instance's
                        // services are moved into this instance. Their ports on this instance's
                        // cards are added without VLAN service checking.
                        var instancesInRegionWithSameVlanService = istInProtocolRegion.VlanServices.Where(s => s.DefaultVlan == vlanService.DefaultVlan).ToList();

                        if (instancesInRegionWithSameVlanService.Any())
                        {
                            foreach (var sameVlanService in instancesInRegionWithSameVlanService)
                            {
                                AddVlanService(sameVlanService, ref result, istInProtocolRegion);

                                foreach (var mstpPort in sameVlanService.AllInvolvedPorts.OfType<IMstpPort>().Where(p => ifmsInThisProtocol.Contains(p.LoadOwner as ICard)).ToList())
                                {
                                    AddMstpPort(mstpPort, false, ref result);
                                }
                            }
                        }
                    }

                    // vlanPorts collects the inserted ports of every service here sharing the
                    // VLAN. backendPorts is null when the service has no parent, and then every
                    // card lacking a port for the VLAN records an error in
                    // FindPortsToAddToVlanServiceToFixMissingVlansOnCards.
                    var vlanPorts = VlanServices.Where(s => s.DefaultVlan == vlanService.DefaultVlan).SelectMany(s => s.InsertedPorts).Distinct().ToList();
                    var backendPorts = vlanService.ParentService?.AllInvolvedPorts.Where(p => p.IsBackEndPort).ToList();

                    // Each proposed backend or virtual port is inserted into the VLAN service, and
                    // a virtual port also into the parent of a child service when missing there.
                    // The returned list names each VLAN service that received ports.
                    foreach (var port in FindPortsToAddToVlanServiceToFixMissingVlansOnCards(vlanService, ifmsInThisProtocol, vlanPorts, backendPorts, ref result))
                    {
                        vlanServices.AddIfNotInList(vlanService);
                        if (port.IsBackEndPort)
                        {
                            vlanService.InsertPort(port, true, ref result);
                        }
                        if (port.IsVirtualPort)
                        {
                            vlanService.InsertPort(port, true, ref result);
                            if (vlanService.IsChildService && vlanService.ParentService != null && !vlanService.ParentService.InsertedPorts.Contains(port))
                            {
                                vlanService.ParentService.InsertPort(port, true, ref result);
                            }
                        }
                    }
                }
            }
            return vlanServices;
        }
        /// <summary>
        /// Does nothing for a service that is not a VLAN service here, and a non-CIST instance
        /// keeps at least one. A service that is also a protocol service only gets its VLAN id
        /// reset to -1, so it stays a dependency; otherwise it is removed. A non-CIST instance then
        /// drops non-backend MSTP ports no longer used by any remaining VLAN service and, when
        /// given, hands the service to istInstance.
        /// </summary>
        public void RemoveVlanService(IVlanService vlanService, ref MethodResult result, MSTP istInstance = null)
        {
            if (!VlanServices.Contains(vlanService))
            {
                return;
            }

            if (!CIST && VlanServices.Count == 1)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpCannotRemoveLastVlanService, vlanService.Address, RegionName, Address));
                return;
            }

            if (ProtocolServices.Contains(vlanService))
            {
                SetPropertyValue(vlanService, typeof(VlanIdProperty).Name, -1, ref result, false);
            }
            else
            {
                RemoveElementFromProtocol(vlanService, ref result);
            }

            if (!CIST)
            {
                var vlanServiceInvolvedPorts = VlanServices.SelectMany(s => s.AllInvolvedPorts.OfType<IMstpPort>()).ToList();

                foreach (var port in MstpPorts.Except(vlanServiceInvolvedPorts).Where(p => !p.IsBackEndPort).ToList())
                {
                    RemoveElementFromProtocol(port, ref result);
                }

                if (istInstance != null)
                {
                    istInstance.AddVlanService(vlanService, ref result);
                }
            }
        }

        /// <summary>
        /// A card is accepted only if it is the load owner of a card involved in one of the
        /// instance's services.
        /// </summary>
        public void AddCard(ICard card, ref MethodResult result)
        {
            if (!ProtocolServices.SelectMany(s => s.AllInvolvedCards).Select(c => c.LoadOwner).OfType<ICard>().ToList().Contains(card))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotAddElementToProtocol, card.Address));
                return;
            }

            AddProtocolDependentElement(card, false);
        }

        public void RemoveCard(ICard card, ref MethodResult result)
        {
            // The last card is kept, and MstpCannotRemoveLastInterfaceModule is recorded instead.
            if (InterfaceModules.Contains(card) && InterfaceModules.Count == 1)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpCannotRemoveLastInterfaceModule, card.Address, Address, RegionName));
                return;
            }

            // Might not be an element in the protocol, which will crash in the call to GetCorrespondingBackendPortOnNode (which will do nothing if not in the protocol)
            foreach (var backendPort in card.PortList.Intersect(ProtocolServices.SelectMany(s => s.AllInvolvedPorts)))
            {
                // Service ports on the card are removed, backend ones together with their
                // node-side counterpart, before the card itself.
                if (backendPort.IsBackEndPort)
                {
                    var correspondingNodePort = card.Node.GetCorrespondingBackendPortOnNode(backendPort);
                    if (correspondingNodePort != null)
                    {
                        RemoveElementFromProtocol(correspondingNodePort, ref result);
                    }
                }
                RemoveElementFromProtocol(backendPort, ref result);
            }

            RemoveElementFromProtocol(card, ref result);
        }

        /// <summary>
        /// Works only on the given cards that are already in this instance. It adds each allowed,
        /// non-VRF, non-excluded MSTP port, then marks ports covered by other ring protection
        /// protocols. The returned list holds every candidate port, whatever each individual
        /// AddMstpPort reported.
        /// </summary>
        public List<IMstpPort> AddPortsFromInterfaceModules(List<ICard> interfaceModules, List<Address> excludedPortAddresses, ref MethodResult result)
        {
            var cardsToAdd = interfaceModules.Intersect(InterfaceModules).ToList();
            if (!cardsToAdd.Any())
            {
                return new List<IMstpPort>();
            }
            
            var vrfPorts = GetVrfPorts();
            var newMstpPorts = cardsToAdd.SelectMany(ifm => ifm.PortList).Except(vrfPorts).OfType<IMstpPort>()
                .Where(p => IsPortAllowed(p) && (excludedPortAddresses == null || !excludedPortAddresses.Contains(p.Address))).ToList();

            foreach (IMstpPort port in newMstpPorts)
            {
                AddMstpPort(port, ref result);
            }

            DomainEvents.MSTPGetPortsUsedByOtherRingProtectionProtocolsDomainEvent domainEvent =
                new DomainEvents.MSTPGetPortsUsedByOtherRingProtectionProtocolsDomainEvent();
            BELROBEX.Common.DomainEvents.Raise(domainEvent);
            
            OverridePortPropertiesForPortsUsedByOtherRingProtectionProtocols(domainEvent.CoveredPorts, true);

            return newMstpPorts;
        }
        /// <summary>
        /// Adds with full VLAN service checking and the port's current properties, with path cost
        /// replaced by its default.
        /// </summary>
        public void AddMstpPort(IMstpPort port, ref MethodResult result)
        {
            AddMstpPort(port, true, ref result);
        }

        /// <summary>
        /// Adds with full checking and applies the caller's properties as given, including their
        /// path cost.
        /// </summary>
        public void AddMstpPort(IMstpPort port, MstpPortProperties properties, ref MethodResult result)
        {
            AddMstpPort(port, true, ref result, properties);
        }

        /// <summary>
        /// Rejects ports IsPortAllowed refuses. A backend port in an L2CP service first pulls in
        /// the node-side counterpart. The port is then added as two dependencies (false and true),
        /// and its properties and protocol enablement follow only when both additions return an
        /// element.
        /// </summary>
        private void AddMstpPort(IMstpPort port, bool verifyWithVlanServices, ref MethodResult result, MstpPortProperties properties = null)
        {
            if (!IsPortAllowed(port, verifyWithVlanServices))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotAddElementToProtocol, port.Address));
                return;
            }
            
            if (port.IsBackEndPort && ProtocolServices.Any(s => s.PortList.Contains(port) && s.SupportsL2CP()))
            {
                IBackendPort correspondingNodePort = port.Node.GetCorrespondingBackendPortOnNode(port);
                if (correspondingNodePort != null)
                {
                    AddElementToProtocol(correspondingNodePort, ref result);
                }
            }

            var protocolDependentElement = AddProtocolDependentElement(port, false);
            var protocolDependentPort = AddProtocolDependentElement(port, true);

            if (protocolDependentElement != null && protocolDependentPort != null)
            {
                // addDefaultProperties is true when the caller supplied properties; only when none
                // were given are the current values read and the path cost replaced by the port's
                // default for its service.
                var addDefaultProperties = properties != null;
                if (!addDefaultProperties)
                {
                    properties = GetMstpPortProperties(port, ref result);
                }

                if (result.Success)
                {
                    IService l2cpService = ProtocolServices.FirstOrDefault(s => s.PortList.OfType<IMstpPort>().Contains(port));

                    if (!addDefaultProperties)
                    {
                        var pathCost = port.GetDefaultPathCost(l2cpService);
                        properties.PathCost = pathCost;
                    }
                    
                    // The backend override runs on both paths, so caller-supplied properties for a
                    // backend port are also changed by it.
                    OverrideDefaultPropertiesForBackendPort(properties, port, l2cpService);

                    SetMstpPortProperties(port, properties, ref result);

                    // A non-CIST instance copies a backend port's path cost to the region's CIST
                    // when the CIST also holds the port, so both instances use the same cost.
                    if (result.Success && port.IsBackEndPort && !CIST)
                    {
                        var istInstance = GetIstInstance(base.Owner, RegionName);
                        if (istInstance != null && istInstance.MstpPorts.Contains(port))
                        {
                            istInstance.SetPropertyValue(port, typeof(PathCostProperty).Name, properties.PathCost, ref result, false);
                        }
                    }
                }
                // The port enables this protocol even when setting its properties failed.
                port.EnableProtocol(this, ref result);
            }
        }

        /// <summary>
        /// Backend ports inside a VLAN service should have their bpdu transmit and bpdu receive disabled by default
        /// </summary>
        public static void OverrideDefaultPropertiesForBackendPort(MstpPortProperties properties, INCPort port, IService service)
        {
            // Every backend port gets BPDU guard off, a shared link type and PortFast off. Inside
            // a VLAN-based child (non-parent) service, PortFast is turned on and editing is locked
            // as well.
            if (port.IsBackEndPort)
            {
                properties.BpduGuard = false;
                properties.LinkType = MstpLinkType.Shared;
                properties.PortFast = false;

                if (service != null && !service.IsParentService && service.IsVlanBased)
                {
                    properties.PortFast = true;
                    properties.BpduReceive = false;
                    properties.BpduTransmit = false;
                    properties.AllowEditing = false;
                }
            }
        }

        /// <summary>
        /// Adds a port as a plain L2CP dependency; MSTP ports and ports of a VLAN-based service
        /// record cannotAddElementToProtocol in result.
        /// </summary>
        public void AddL2CPPort(INCPort port, ref MethodResult result)
        {
            if (port is IMstpPort || port.Services.Any(s => s.IsVlanBased))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotAddElementToProtocol, port.Address));
            }
            AddElementToProtocol(port, ref result);
        }

        /// <summary>
        /// Writes every field. The seven port-level settings use the true flag, matching how
        /// GetMstpPortProperties reads them from the port dependency; priority, path cost, editing
        /// and the coverage flag use false.
        /// </summary>
        public void SetMstpPortProperties(INCPort port, MstpPortProperties properties, ref MethodResult result)
        {
            SetPropertyValue(port, typeof(PortPriorityProperty).Name, properties.PortPriority, ref result, false);

            SetPropertyValue(port, typeof(LinkTypeProperty).Name, properties.LinkTypeValue, ref result, true);
            SetPropertyValue(port, typeof(PortFastProperty).Name, properties.PortFast, ref result, true);
            SetPropertyValue(port, typeof(PortRootGuardProperty).Name, properties.RootGuard, ref result, true);
            SetPropertyValue(port, typeof(PortBpduGuardProperty).Name, properties.BpduGuard, ref result, true);
            SetPropertyValue(port, typeof(PortBpduTransmitProperty).Name, properties.BpduTransmit, ref result, true);
            SetPropertyValue(port, typeof(PortBpduReceiveProperty).Name, properties.BpduReceive, ref result, true);
            SetPropertyValue(port, typeof(PortHelloTimeProperty).Name, properties.HelloTime, ref result, true);
            SetPropertyValue(port, typeof(PathCostProperty).Name, properties.PathCost, ref result, false);
            SetPropertyValue(port, typeof(AllowEditingPortProperties).Name, properties.AllowEditing, ref result, false);
            SetPropertyValue(port, typeof(CoveredByOtherRingProtectionProtocolProperty).Name, properties.CoveredByOtherRingProtectionProtocol, ref result, false);
        }

        /// <summary>
        /// Returns null for a null port or when any read fails, so callers must check for null or
        /// check result. The link type is stored as an int and cast back to MstpLinkType.
        /// </summary>
        public MstpPortProperties GetMstpPortProperties(INCPort port, ref MethodResult result)
        {
            if (port != null)
            {
                var pde = GetProtocolDependentElement(new List<IElementNc> { port }, ref result, true);
                if (result.Success)
                {
                    MstpPortProperties portProperties = new MstpPortProperties
                    {
                        PortPriority = GetPropertyValue<int>(port, typeof(PortPriorityProperty).Name, ref result, false),
                        LinkType = (MstpLinkType)pde.GetPropertyValue<int>(typeof(LinkTypeProperty).Name, ref result),
                        PortFast = pde.GetPropertyValue<bool>(typeof(PortFastProperty).Name, ref result),
                        RootGuard = pde.GetPropertyValue<bool>(typeof(PortRootGuardProperty).Name, ref result),
                        BpduGuard = pde.GetPropertyValue<bool>(typeof(PortBpduGuardProperty).Name, ref result),
                        BpduTransmit = pde.GetPropertyValue<bool>(typeof(PortBpduTransmitProperty).Name, ref result),
                        BpduReceive = pde.GetPropertyValue<bool>(typeof(PortBpduReceiveProperty).Name, ref result),
                        HelloTime = pde.GetPropertyValue<int>(typeof(PortHelloTimeProperty).Name, ref result),
                        PathCost = GetPropertyValue<int>(port, typeof(PathCostProperty).Name, ref result, false),
                        AllowEditing = GetPropertyValue<bool>(port, typeof(AllowEditingPortProperties).Name, ref result, false),
                        CoveredByOtherRingProtectionProtocol = GetPropertyValue<bool>(port, typeof(CoveredByOtherRingProtectionProtocolProperty).Name, ref result, false)
                    };

                    if (result.Success)
                    {
                        return portProperties;
                    }
                }
            }
            return null;
        }

        public void SetMstpBridgePriority(ICard card, int priority, ref MethodResult result)
        {
            SetPropertyValue(card, typeof(BridgePriorityProperty).Name, priority, ref result, false);
        }
        /// <summary>
        /// Returns -1 for a null element, with result left untouched.
        /// </summary>
        public int GetMstpBridgePriority(IMstpEnabledElement mstpElement, ref MethodResult result)
        {
            if (mstpElement != null)
            {
                return GetPropertyValue<int>(mstpElement, typeof(BridgePriorityProperty).Name, ref result, false);
            }
            return -1;
        }

        /// <summary>
        /// Matches region names with a case-sensitive Equals, while the domain event handlers
        /// compare selected regions ignoring case.
        /// </summary>
        public static List<MSTP> GetInstancesInSameRegion(INetworkElementContainer networkConfigurator, string regionName)
        {
            return GetInstancesInSameRegion(networkConfigurator.ProtocolList.OfType<MSTP>().ToList(), regionName);
        }

        public static List<MSTP> GetInstancesInSameRegion(List<MSTP> protocols, string regionName)
        {
            return protocols.Where(p => p.RegionName.Equals(regionName)).ToList();
        }

        /// <summary>
        /// Only a backend port in an L2CP service whose node-side counterpart exists gets a
        /// bandwidth-based cost; every other port keeps defaultPathCost. A child service uses its
        /// parent's bandwidths. When the node port has no entry, the first backend key with a
        /// corresponding card port is used. For example, a CIR of 100000 gives 100000 / 1000 = 100
        /// and a cost of 20000000 / 100 = 200000. A CIR below 1000 divides to 0, so the default is
        /// kept.
        /// </summary>
        public static int CalculatePathCostForPortBasedOnServiceBandwidth(IMstpPort port, int defaultPathCost, IService service)
        {
            var pathCost = defaultPathCost;
            if (port.IsBackEndPort && service != null && service.SupportsL2CP())
            {
                IBackendPort correspondingNodePort = port.Node.GetCorrespondingBackendPortOnNode(port);
                if (correspondingNodePort != null)
                {
                    var portAcBandwidths = service.IsChildService ? service.ParentService.PortAcBandwidths : service.PortAcBandwidths;

                    IBackendPort correspondingCardPort = correspondingNodePort;
                    if (!portAcBandwidths.ContainsKey(correspondingNodePort))
                    {
                        correspondingCardPort = portAcBandwidths.Keys.OfType<IBackendPort>().FirstOrDefault(p => p.IsBackEndPort && p.HasCorrespondingPortOnCard);
                    }

                    if (correspondingCardPort != null)
                    {
                        int cir = portAcBandwidths[correspondingCardPort].Cir;
                        if (cir / 1000 > 0)
                        {
                            pathCost = (20000000 / (cir / 1000));
                        }
                    }
                }
            }

            return pathCost;
        }

        /// <summary>
        /// Returns null when the region has no CIST and throws when it has more than one, so each
        /// region must hold at most one CIST.
        /// </summary>
        public static MSTP GetIstInstance(INetworkElementContainer networkConfigurator, string regionName)
        {
            return GetInstancesInSameRegion(networkConfigurator.ProtocolList.OfType<MSTP>().ToList(), regionName).SingleOrDefault(p => p.CIST);
        }

        /// <summary>
        /// Router ports of every VirtualRouter protocol in the owner, without duplicates. These
        /// ports are excluded when MSTP ports are taken from whole cards.
        /// </summary>
        internal List<INCPort> GetVrfPorts()
        {
            return base.Owner.ProtocolList.OfType<VirtualRouter>().ToList()
                       .SelectMany(vrf => vrf.RouterPorts).OfType<INCPort>().Distinct().ToList();
        }
        
        /// <summary>
        /// Maps each inserted wizard port to its VLANs. A VLAN-based non-parent service gives every
        /// port its default VLAN. Otherwise each port gets its own list from GetPortVlanIdList, or
        /// an empty list when it has no entry, which is detected by comparing with the default
        /// KeyValuePair.
        /// </summary>
        private Dictionary<INCPort, List<int>> GetPortVlanListFromServiceDatahandler(IDatahandlerServiceWizardEthernet serviceDatahandler, ref MethodResult result)
        {
            var portVlanList = new Dictionary<INCPort, List<int>>();
            if (result.Success)
            {
                var ports = base.Owner.FindElements<INCPort>(serviceDatahandler.InsertedPorts, ref result);
                var portVlanIdList = serviceDatahandler.GetPortVlanIdList();
                foreach (var port in ports)
                {
                    if (!serviceDatahandler.IsParentService && serviceDatahandler.VlanBased)
                    {

                        portVlanList.Add(port, new List<int> { serviceDatahandler.DefaultVlan });
                    }
                    else
                    {
                        var portVlanIds = portVlanIdList.SingleOrDefault(kvp => port.Address.Equals(kvp.Key));
                        if (portVlanIds.Equals(default(KeyValuePair<Address, List<int>>)))
                        {
                            portVlanList.Add(port, new List<int>());
                        }
                        else
                        {
                            portVlanList.Add(port, portVlanIds.Value);
                        }
                    }
                }
            }
            return portVlanList;
        }

        /// <summary>
        /// Returns the ports needed so that each given card has a port in vlanPorts. A card without
        /// one gets its backend port from backendPorts, plus its virtual port. If no backend port
        /// is found, the error is recorded against the parent service when there is one, otherwise
        /// against the service itself.
        /// </summary>
        private List<INCPort> FindPortsToAddToVlanServiceToFixMissingVlansOnCards(IVlanService vlanService, List<ICard> interfaceModules, List<INCPort> vlanPorts, List<INCPort> backendPorts, ref MethodResult result)
        {
            List<INCPort> portsToBeAdded = new List<INCPort>();
            foreach (var card in interfaceModules)
            {
                if (card.PortList.Intersect(vlanPorts).ToList().Count == 0)
                {
                    // SingleOrDefault expects at most one backend port per card. The card's
                    // virtual port is added with it when the card has one.
                    var bp = backendPorts?.SingleOrDefault(p => p.IsBackEndPort && p.LoadOwner == card);

                    if (bp != null)
                    {
                        portsToBeAdded.AddIfNotInList(bp);
                        var vp = card.PortList.SingleOrDefault(p => p.IsVirtualPort);
                        if (vp != null)
                        {
                            portsToBeAdded.AddIfNotInList(vp);
                        }
                    }
                    else
                    {
                        var vlanServiceToThrowErrorOn = vlanService.ParentService ?? vlanService;
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.MstpInvalidConfigurationNotAllIfmsContainAllVlanIds, vlanServiceToThrowErrorOn.Address));
                    }
                }
            }
            return portsToBeAdded;
        }
    }
}
