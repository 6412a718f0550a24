/*
 * Models IGMP snooping on a VLAN service as a protocol whose settings live on protocol dependent
 * elements (PDEs): one for the service, a shared and an unshared one for each card implementing
 * IIGMPSnoopingEnabledElement (IGMP-capable), and the same pair for each port owned by such a
 * card. Attaching a service adds its PDE and then, through InitializeService, the PDEs of its
 * involved cards and ports, while the child-added and child-removed notifications keep port and
 * card PDEs in step as ports join or leave the service. The typed properties read and write PDE
 * values keyed by the names of the nested property classes, and PortProperties and CardProperties
 * merge each element's shared and unshared PDE into one object. The scenario methods turn these
 * values into IgmpSnoopingLoadHelper instances that are handed to the card's own load, modify and
 * unload scenarios. GetMonitoringProperties collects per-card statistics identifiers and
 * forwarding entries for the service's VLAN.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;


using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    public class IGMPSnooping : NCProtocol, IIgmpSnoopingProtocol
    {
        #region defaults

        /// <summary>
        /// The DEFAULT_* values are what the nested property classes return from GetDefaultValue;
        /// integer settings are stored as ints and cast to their enums by the readers below, so
        /// changing a number here changes which enum member a fresh element reports.
        /// </summary>
        private const int DEFAULT_LEAVE_MODE = 3;
        private const int DEFAULT_MAXIMUM_RESPONSE_TIME = 0;
        private const int DEFAULT_OPERATIONAL_VERSION = 3;
        private const int DEFAULT_REPORT_PROCESS_CONFIG_LEVEL = 1;
        private const int DEFAULT_SNOOPING_MODE = (int)IGMPSnoopingMode.Passive;
        private const int DEFAULT_QUERY_INTERVAL = 125;
        private const int DEFAULT_REPORT_FORWARD_ON_ALL_PORTS = 2;
        private const int DEFAULT_QUERY_FORWARD_ON_ALL_PORTS = 2;
        private const bool DEFAULT_STATIC_ROUTER_PORT = false;
        private const bool DEFAULT_BLOCK_MULTICAST = false;
        private const int DEFAULT_PROXY_STATUS = 2;
        private const int DEFAULT_PROXYREPORTING_STATUS = 2;
        private const int DEFAULT_QUERIER_STATUS = 2;
        private const int DEFAULT_GLOBAL_LEAVE_MODE = 2;
        private const int DEFAULT_SPARSE_MODE = 1;
        private const bool DEFAULT_DISABLE_ROUTER_PORT_LEARNING = false;
        private const int DEFAULT_IGMPSNOOPINGVLAN_STATUS = 1;

        #endregion

        /// <summary>
        /// Each nested property class serves two purposes: its type name, taken with
        /// typeof(...).Name, is the key under which the value is stored on a PDE, and its
        /// GetDefaultValue supplies the initial value. Renaming a class therefore renames the
        /// stored property, and the literal "IGMPSnoopingVLANStatus" used further down must stay in
        /// step with the IGMPSnoopingVLANStatus class. ReportProcessConfigLevel sits on the shared
        /// card PDE.
        /// </summary>
        public class ReportProcessConfigLevel : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_REPORT_PROCESS_CONFIG_LEVEL;
            }
        }

        /// <summary>
        /// Placed on the shared card or node PDE together with SparseMode by
        /// CreatePropertiesForDependentElement.
        /// </summary>
        public class GlobalLeaveConfigLevel : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_GLOBAL_LEAVE_MODE;
            }
        }

        public class SparseMode : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_SPARSE_MODE;
            }
        }

        /// <summary>
        /// Read back as IGMPSnoopingReportFwdOnAllPorts, while QueryFwdOnAllPorts is read as
        /// IGMPSnoopingQueryFwdOnAllPorts; both are shared card settings.
        /// </summary>
        public class ReportFwdOnAllPorts : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_REPORT_FORWARD_ON_ALL_PORTS;
            }
        }

        public class QueryFwdOnAllPorts : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_QUERY_FORWARD_ON_ALL_PORTS;
            }
        }

        /// <summary>
        /// MaximumResponseTimeProperty, Queryinterval and OperationalVersionProperty are the three
        /// settings on the service PDE, exposed through the matching public properties.
        /// </summary>
        public class MaximumResponseTimeProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_MAXIMUM_RESPONSE_TIME;
            }
        }

        public class Queryinterval : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_QUERY_INTERVAL;
            }
        }

        public class OperationalVersionProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_OPERATIONAL_VERSION;
            }
        }

        /// <summary>
        /// BlockMulticast, DisableRouterPortLearning and StaticRouterPort live on the unshared port
        /// PDE, while LeaveMode lives on the shared one.
        /// </summary>
        public class BlockMulticast : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_BLOCK_MULTICAST;
            }
        }

        public class DisableRouterPortLearning : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_DISABLE_ROUTER_PORT_LEARNING;
            }
        }

        public class StaticRouterPort : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_STATIC_ROUTER_PORT;
            }
        }

        /// <summary>
        /// Stored as an int and turned into IGMPSnoopingLeaveMode with Enum.Parse in
        /// PortProperties.
        /// </summary>
        public class LeaveMode : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_LEAVE_MODE;
            }
        }

        /// <summary>
        /// Shared card setting; CardProperties casts it to IGMPSnoopingMode.
        /// </summary>
        public class SnoopingMode : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_SNOOPING_MODE;
            }
        }

        /// <summary>
        /// Exposes the default snooping mode as the enum, casting back the int that
        /// DEFAULT_SNOOPING_MODE holds so it can serve as an int property default.
        /// </summary>
        public static IGMPSnoopingMode DefaultSnoopingMode => (IGMPSnoopingMode) DEFAULT_SNOOPING_MODE;

        /// <summary>
        /// Unshared card setting acting as the card's on/off switch: CardProperties reports Enabled
        /// only when it equals TruthValueEnum.True, and InitializeService sets it to True for each
        /// card it adds.
        /// </summary>
        public class IGMPSnoopingVLANStatus : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_IGMPSNOOPINGVLAN_STATUS;
            }
        }

        public class IGMPSnoopingProxyStatus : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_PROXY_STATUS;
            }
        }

        public class IGMPSnoopingProxyReportingStatus : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_PROXYREPORTING_STATUS;
            }
        }

        public class IGMPSnoopingQuerierStatus : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_QUERIER_STATUS;
            }
        }

        /// <summary>
        /// Builds a protocol bound to one service. With a null service only the base constructor
        /// runs; otherwise AddElementAndInitialize attaches the service together with its cards and
        /// ports and reports errors through result.
        /// </summary>
        public IGMPSnooping(INetworkElementContainer nc, BELROBEX.NetworkConfigurator.Service.IService service, ref MethodResult result) : base(nc, service, ProtocolTypeName, ref result, true)
        {
            if (service != null)
            {
                AddElementAndInitialize(service, ref result);
            }
        }

        /// <summary>
        /// The protocol's element is its service, which is null unless exactly one service is
        /// attached.
        /// </summary>
        protected override IElementNc GetElementForProtocolName()
        {
            return Service;
        }

        /// <summary>
        /// These constructors attach no element; they only mark the protocol as configured.
        /// </summary>
        public IGMPSnooping(INetworkElementContainer nc, int databaseId) : base(nc, databaseId)
        {
            ConfiguringState = Protocol.ConfiguringState.Done;
        }

        public IGMPSnooping(INetworkElementContainer nc, string name, Guid guid) : base(nc, name, ProtocolTypeName,
            guid)
        {
            ConfiguringState = Protocol.ConfiguringState.Done;
        }

        /// <summary>
        /// Resets result, then attaches the service and initializes its cards and ports; each step
        /// runs only if the earlier ones succeeded, and ConfiguringState becomes Done only on full
        /// success. Because InitializeService skips elements that are already dependent, running
        /// Initialize after AddElementToProtocol has already initialized them adds nothing twice.
        /// </summary>
        public virtual void AddElementAndInitialize(IService service, ref MethodResult result)
        {
            result = MethodResult.OK;
            AddElementToProtocol(service, ref result);
            if (result.Success)
            {
                Initialize(ref result);
            }

            if (result.Success)
            {
                ConfiguringState = Protocol.ConfiguringState.Done;
            }
        }

        /// <summary>
        /// The class name "IGMPSnooping" serves as the protocol type name passed to the base
        /// constructor.
        /// </summary>
        public static string ProtocolTypeName => typeof(IGMPSnooping).Name;

        /// <summary>
        /// Requires ProtocolTypeHandler to be an IGMPSnoopingType; the as-cast otherwise yields
        /// null.
        /// </summary>
        public IGMPMulticastForwardModeProperty.Values ForwardingMode =>
            (this.ProtocolTypeHandler as IGMPSnoopingType).MulticastForwardMode;

        public IVlanService Service
        {
            get
            {
                // Looks up the dependent service elements on every read; zero or several matches
                // give null, so callers that dereference Service need exactly one attached
                // service.
                var list = GetDependentNetworkElements<IVlanService>(AddressType.ServiceAddress);
                if (list.Count == 1)
                {
                    return list[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Stored on the service PDE, so the getter and setter look that PDE up by Service.Address
        /// on every access and both need a single attached service. The MethodResult is local to
        /// each accessor and is not passed back to the caller.
        /// </summary>
        public int MaximumResponseTime
        {
            get
            {
                var result = MethodResult.OK;
                var dependentElement = GetProtocolDependentElement(Service.Address, ref result);
                return
                    dependentElement.GetPropertyValue<int>(typeof(MaximumResponseTimeProperty).Name,
                        ref result);
            }

            set
            {
                var result = MethodResult.OK;
                var dependentElement = GetProtocolDependentElement(Service.Address, ref result);
                dependentElement.SetPropertyValue<int>(typeof(MaximumResponseTimeProperty).Name, value,
                    ref result);
            }
        }


        /// <summary>
        /// Same pattern as MaximumResponseTime, keyed by the Queryinterval class name.
        /// </summary>
        public int QueryInterval
        {
            get
            {
                var result = MethodResult.OK;
                var dependentElement = GetProtocolDependentElement(Service.Address, ref result);
                return
                    dependentElement.GetPropertyValue<int>(typeof(Queryinterval).Name, ref result);
            }

            set
            {
                var result = MethodResult.OK;
                var dependentElement = GetProtocolDependentElement(Service.Address, ref result);
                dependentElement.SetPropertyValue<int>(typeof(Queryinterval).Name, value, ref result);
            }
        }

        /// <summary>
        /// Same pattern, keyed by OperationalVersionProperty; GetLoadNCElementScenarios copies all
        /// three service values into the load helper.
        /// </summary>
        public int OperationalVersion
        {
            get
            {
                var result = MethodResult.OK;
                var dependentElement = GetProtocolDependentElement(Service.Address, ref result);
                return
                    dependentElement.GetPropertyValue<int>(typeof(OperationalVersionProperty).Name, ref result);
            }

            set
            {
                var result = MethodResult.OK;
                var dependentElement = GetProtocolDependentElement(Service.Address, ref result);
                dependentElement.SetPropertyValue<int>(typeof(OperationalVersionProperty).Name, value,
                    ref result);
            }
        }

        /// <summary>
        /// Rebuilt from the PDEs on every read. Each port has a shared PDE holding LeaveMode and an
        /// unshared one holding the three flags, and both are merged into one
        /// IGMPSnoopingPortProperty per port address; whichever PDE comes first creates the entry
        /// with placeholder values, which the other PDE then overwrites.
        /// </summary>
        public Dictionary<Address, IGMPSnoopingPortProperty> PortProperties
        {
            get
            {
                Dictionary<Address, IGMPSnoopingPortProperty> ret =
                    new Dictionary<Address, IGMPSnoopingPortProperty>();
                var result = MethodResult.OK;
                foreach (IProtocolDependentElement pde in GetDependentElements(AddressType.PortAddress))
                {
                    if (pde.NcElement is INCPort port)
                    {
                        if (pde.Shared)
                        {
                            // The stored int goes through its string form into Enum.Parse; for
                            // example a stored 3 becomes the IGMPSnoopingLeaveMode member whose
                            // value is 3.
                            var enumValue = (IGMPSnoopingLeaveMode)Enum.Parse(
                                typeof(IGMPSnoopingLeaveMode),
                                pde.GetPropertyValue<int>(typeof(LeaveMode).Name, ref result).ToString());
                            if (!ret.ContainsKey(port.Address))
                            {
                                // The flags start as false here and are filled in when the port's
                                // unshared PDE is visited.
                                ret.Add(port.Address, new IGMPSnoopingPortProperty(port.Address, false, false,
                                    false, enumValue, port.IsVirtualPort));
                            }
                            else
                            {
                                // A shared PDE visited after the unshared one only updates the
                                // leave mode, keeping the flags already set.
                                ret[port.Address].IGMPLeaveMode = enumValue;
                            }
                        }

                        else
                        {
                            bool blockMulticast =
                                pde.GetPropertyValue<bool>(typeof(BlockMulticast).Name, ref result);
                            bool disableRouterPortLearning = pde.GetPropertyValue<bool>(
                                typeof(DisableRouterPortLearning).Name, ref result);
                            bool staticRouterPort =
                                pde.GetPropertyValue<bool>(typeof(StaticRouterPort).Name, ref result);
                            if (!ret.ContainsKey(port.Address))
                            {
                                // Created with IGMPSnoopingLeaveMode.Normal, which the shared PDE
                                // overwrites if it is visited later.
                                ret.Add(port.Address, new IGMPSnoopingPortProperty(port.Address, false, false,
                                    false, IGMPSnoopingLeaveMode.Normal, port.IsVirtualPort));
                            }

                            ret[port.Address].BlockMulticast = blockMulticast;
                            ret[port.Address].StaticRouterPort = staticRouterPort;
                            ret[port.Address].RouterPortLearningDisabled = disableRouterPortLearning;
                        }
                    }
                }

                return ret;
            }

            // Writes each entry to the port found by the value's Address, not by the dictionary
            // key. The three flags go to the unshared PDE, and LeaveMode is written with the
            // trailing true argument, the same form used for the shared card settings, matching
            // the PDE on which CreatePropertiesForDependentElement puts it. One result is shared
            // by the four writes of a port.
            set
            {
                foreach (KeyValuePair<Address, IGMPSnoopingPortProperty> keyValuePair in value)
                {
                    INCPort port = Owner.FindElement<INCPort>(keyValuePair.Value.Address);
                    MethodResult result = MethodResult.OK;
                    SetPropertyValue(port, typeof(DisableRouterPortLearning).Name,
                        keyValuePair.Value.RouterPortLearningDisabled, ref result);
                    SetPropertyValue(port, typeof(BlockMulticast).Name, keyValuePair.Value.BlockMulticast,
                        ref result);
                    SetPropertyValue(port, typeof(StaticRouterPort).Name, keyValuePair.Value.StaticRouterPort,
                        ref result);
                    SetPropertyValue(port, typeof(LeaveMode).Name, (int)keyValuePair.Value.IGMPLeaveMode,
                        ref result, true);
                }
            }
        }

        /// <summary>
        /// Filters PortProperties to ports whose parent address equals cardAddress; every call
        /// rebuilds the full port dictionary first. A card with no dependent ports gives an empty
        /// dictionary.
        /// </summary>
        public Dictionary<Address, IGMPSnoopingPortProperty> GetPortPropertiesForCard(Address cardAddress)
        {
            Dictionary<Address, IGMPSnoopingPortProperty> ret =
                new Dictionary<Address, IGMPSnoopingPortProperty>();
            foreach (KeyValuePair<Address, IGMPSnoopingPortProperty> property in this.PortProperties)
            {
                if (property.Value.Address.ParentAddress.Equals(cardAddress))
                {
                    ret.Add(property.Key, property.Value);
                }
            }

            return ret;
        }

        /// <summary>
        /// Merges each card's shared PDE (snooping mode and the three report and query settings)
        /// and unshared PDE (VLAN status) into one IGMPSnoopingCardProperty per card address. An
        /// entry created from the shared PDE starts as enabled, and one created from the unshared
        /// PDE starts with Passive, NonRouterPorts, RouterPorts and NonRouterPorts; the PDE visited
        /// second overwrites only its own fields, so the merged result doesn't depend on visiting
        /// order.
        /// </summary>
        public Dictionary<Address, IGMPSnoopingCardProperty> CardProperties
        {
            get
            {
                Dictionary<Address, IGMPSnoopingCardProperty> ret =
                    new Dictionary<Address, IGMPSnoopingCardProperty>();
                var result = MethodResult.OK;
                foreach (IProtocolDependentElement pde in GetDependentElements(AddressType.CardAddress))
                {
                    Address address = pde.NcElement.Address;
                    if (pde.Shared)
                    {
                        IGMPSnoopingMode igmpSnoopingMode =
                            (IGMPSnoopingMode)pde.GetPropertyValue<int>(typeof(SnoopingMode).Name, ref result);
                        IGMPSnoopingReportProcessConfigLevel reportProcessConfigLevel =
                            (IGMPSnoopingReportProcessConfigLevel)pde.GetPropertyValue<int>(
                                typeof(ReportProcessConfigLevel).Name, ref result);
                        IGMPSnoopingReportFwdOnAllPorts reportFwdOnAllPorts =
                            (IGMPSnoopingReportFwdOnAllPorts)pde.GetPropertyValue<int>(
                                typeof(ReportFwdOnAllPorts).Name, ref result);
                        IGMPSnoopingQueryFwdOnAllPorts queryFwdOnAllPorts =
                            (IGMPSnoopingQueryFwdOnAllPorts)pde.GetPropertyValue<int>(
                                typeof(QueryFwdOnAllPorts).Name, ref result);
                        if (ret.ContainsKey(address))
                        {
                            ret[address].IGMPSnoopingMode = igmpSnoopingMode;
                            ret[address].IGMPSnoopingReportProcessConfigLevel = reportProcessConfigLevel;
                            ret[address].IGMPSnoopingReportFwdOnAllPorts = reportFwdOnAllPorts;
                            ret[address].IGMPSnoopingQueryFwdOnAllPorts = queryFwdOnAllPorts;
                        }
                        else
                        {
                            ret.Add(pde.NcElement.Address, new IGMPSnoopingCardProperty(address,
                                igmpSnoopingMode, true, reportProcessConfigLevel, reportFwdOnAllPorts,
                                queryFwdOnAllPorts));
                        }
                    }
                    else
                    {
                        // Enabled is true only when the stored status equals TruthValueEnum.True;
                        // any other stored value counts as disabled.
                        bool enabled = pde.GetPropertyValue<int>("IGMPSnoopingVLANStatus", ref result) ==
                                       (int)TruthValueEnum.True;
                        if (ret.ContainsKey(address))
                        {
                            ret[address].Enabled = enabled;
                        }
                        else
                        {
                            ret.Add(pde.NcElement.Address, new IGMPSnoopingCardProperty(address,
                                IGMPSnoopingMode.Passive, enabled, IGMPSnoopingReportProcessConfigLevel.NonRouterPorts,
                                IGMPSnoopingReportFwdOnAllPorts.RouterPorts,
                                IGMPSnoopingQueryFwdOnAllPorts.NonRouterPorts));
                        }
                    }
                }

                return ret;
            }

            // Looks up each card by the value's Address, writes the VLAN status to the unshared
            // PDE and writes the four mode and forwarding settings, with the trailing true
            // argument, to the shared one. GlobalLeaveConfigLevel and SparseMode are not written
            // here.
            set
            {
                foreach (KeyValuePair<Address, IGMPSnoopingCardProperty> keyValuePair in value)
                {
                    var card = Owner.FindElement<ICard>(keyValuePair.Value.Address);
                    var result = MethodResult.OK;
                    SetPropertyValue(card as IElementNc, typeof(IGMPSnoopingVLANStatus).Name,
                        keyValuePair.Value.Enabled ? (int)TruthValueEnum.True : (int)TruthValueEnum.False, ref result);
                    SetPropertyValue(card as IElementNc, typeof(SnoopingMode).Name,
                        (int)keyValuePair.Value.IGMPSnoopingMode, ref result, true);
                    SetPropertyValue(card as IElementNc, typeof(ReportFwdOnAllPorts).Name,
                        (int)keyValuePair.Value.IGMPSnoopingReportFwdOnAllPorts, ref result, true);
                    SetPropertyValue(card as IElementNc, typeof(ReportProcessConfigLevel).Name,
                        (int)keyValuePair.Value.IGMPSnoopingReportProcessConfigLevel, ref result, true);
                    SetPropertyValue(card as IElementNc, typeof(QueryFwdOnAllPorts).Name,
                        (int)keyValuePair.Value.IGMPSnoopingQueryFwdOnAllPorts, ref result, true);
                }
            }
        }

        /// <summary>
        /// Cards currently holding PDEs of this protocol; GetMonitoringProperties uses this list to
        /// select ports and modules.
        /// </summary>
        public List<ICard> InterfaceModules => GetDependentNetworkElements<ICard>(AddressType.CardAddress).ToList();

        /// <summary>
        /// Runs InitializeService for the currently attached service, so Service must be non-null.
        /// </summary>
        internal void Initialize(ref MethodResult result)
        {
            InitializeService(this.Service, ref result);
        }

        /// <summary>
        /// Adds PDEs for the service's IGMP-capable cards, then for its ports whose load owner is
        /// IGMP-capable. Already dependent cards and ports are skipped, which keeps a second call
        /// from duplicating PDEs. The card phase runs only if result is successful on entry, and
        /// the port phase only if it is still successful after the card phase.
        /// </summary>
        private void InitializeService(IService service, ref MethodResult result)
        {
            if (result.Success)
            {
                // add the cards
                foreach (var card in service.AllInvolvedCards)
                {
                    // dont try to address the same card twice
                    if (!IsDependentElement(card))
                    {
                        if (card is IIGMPSnoopingEnabledElement)
                        {
                            // A card gets both a shared and an unshared PDE, and its VLAN status
                            // is set to True so it starts enabled.
                            AddProtocolDependentElement(card, true);
                            AddProtocolDependentElement(card, false);
                            SetPropertyValue(card, typeof(IGMPSnoopingVLANStatus).Name, (int)TruthValueEnum.True,
                                ref result);
                            // Each shared setting is read and written back with the same value, so
                            // the PDE holds an explicitly set value equal to what it reported at
                            // this point.
                            int mode = GetPropertyValue<int>(card, typeof(SnoopingMode).Name, ref result, true);
                            SetPropertyValue(card, typeof(SnoopingMode).Name, mode, ref result, true);
                            int level = GetPropertyValue<int>(card, typeof(ReportProcessConfigLevel).Name,
                                ref result, true);
                            SetPropertyValue(card, typeof(ReportProcessConfigLevel).Name, level, ref result, true);
                            int reportForwardOnAllPorts =
                                GetPropertyValue<int>(card, typeof(ReportFwdOnAllPorts).Name, ref result, true);
                            SetPropertyValue(card, typeof(ReportFwdOnAllPorts).Name, reportForwardOnAllPorts,
                                ref result, true);
                            int queryForwardOnAllPorts = GetPropertyValue<int>(card,
                                typeof(QueryFwdOnAllPorts).Name,
                                ref result, true);
                            SetPropertyValue(card, typeof(QueryFwdOnAllPorts).Name, queryForwardOnAllPorts,
                                ref result, true);
                        }
                    }
                }
            }

            if (result.Success)
            {
                // Ports are filtered by their load owner rather than by their own type, and only
                // INCPort instances get the unshared and shared PDE pair.
                foreach (var port in service.AllInvolvedPorts.Where(p => p.LoadOwner is IIGMPSnoopingEnabledElement))
                {
                    if (!IsDependentElement(port))
                    {
                        if (port is INCPort igmpPort)
                        {
                            AddProtocolDependentElement(igmpPort, false);
                            AddProtocolDependentElement(igmpPort, true);
                        }

                        if (!result.Success)
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only a service can be attached directly; cards and ports follow from it. A service that
        /// is already dependent is rejected with elementIsAlreadyDependingOnProtocol. The service
        /// PDE is added unshared, and its cards and ports are initialized at once only when
        /// ConfiguringState differs from its default value; otherwise Initialize, as called by
        /// AddElementAndInitialize, does it. For any other element type the error is appended to
        /// the incoming result without resetting it.
        /// </summary>
        public override void AddElementToProtocol(IElementNc element, ref MethodResult result)
        {
            if (element.AddressType == AddressType.ServiceAddress)
            {
                var service = element as IService;
                result = MethodResult.OK;
                if (IsDependentElement(service))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementIsAlreadyDependingOnProtocol, service));
                }

                if (result.Success)
                {
                    AddProtocolDependentElement(service, false);
                    if (ConfiguringState != default(Protocol.ConfiguringState))
                    {
                        InitializeService(service, ref result);
                    }
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotAddElementToProtocol, element));
            }
        }

        /// <summary>
        /// Defines which properties a new PDE carries, chosen by the element's address type and by
        /// shared. The service PDE carries the three query settings whatever shared is; ports split
        /// LeaveMode (shared) from the three flags (unshared); cards and nodes split the six mode
        /// settings (shared) from IGMPSnoopingVLANStatus (unshared). A list with more or fewer than
        /// one element, or any other address type, gets no properties.
        /// </summary>
        public override List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList,
            bool shared)
        {
            List<IProperty> ret = new List<IProperty>();
            if (elementList.Count == 1)
            {
                AddressType addressType = elementList[0].AddressType;
                if (addressType == AddressType.ServiceAddress)
                {
                    ret.Add(
                        new GenericNCProperty<int>(null, new MaximumResponseTimeProperty()));
                    ret.Add(
                        new GenericNCProperty<int>(null, new Queryinterval()));
                    ret.Add(
                        new GenericNCProperty<int>(null, new OperationalVersionProperty()));
                }
                else if (addressType == AddressType.PortAddress)
                {
                    if (shared)
                    {
                        ret.Add(new GenericNCProperty<int>(null, new LeaveMode()));
                    }
                    else
                    {
                        ret.Add(
                            new GenericNCProperty<bool>(null, new BlockMulticast()));
                        ret.Add(
                            new GenericNCProperty<bool>(null, new DisableRouterPortLearning()));
                        ret.Add(
                            new GenericNCProperty<bool>(null, new StaticRouterPort()));
                    }
                }

                else if (addressType == AddressType.NodeAddress || addressType == AddressType.CardAddress)
                {
                    if (shared)
                    {
                        ret.Add(
                            new GenericNCProperty<int>(null, new SnoopingMode()));
                        ret.Add(
                            new GenericNCProperty<int>(null,
                                new ReportProcessConfigLevel()));
                        ret.Add(
                            new GenericNCProperty<int>(null, new ReportFwdOnAllPorts()));
                        ret.Add(
                            new GenericNCProperty<int>(null, new QueryFwdOnAllPorts()));
                        ret.Add(
                            new GenericNCProperty<int>(null, new GlobalLeaveConfigLevel()));
                        ret.Add(
                            new GenericNCProperty<int>(null, new SparseMode()));
                    }
                    else
                    {
                        ret.Add(
                            new GenericNCProperty<int>(null, new IGMPSnoopingVLANStatus()));
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns true as soon as any card reports the given mode; with no cards it returns false.
        /// </summary>
        internal bool HasCardsWithMode(IGMPSnoopingMode igmpSnoopingMode)
        {
            foreach (var property in this.CardProperties)
            {
                if (property.Value.IGMPSnoopingMode == igmpSnoopingMode)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a scenario on element that loads the port's PDE, shared or unshared as requested,
        /// and then sets one boolean property on it, both through DDMibFactoryProtocolHelper and
        /// combined in that order.
        /// </summary>
        internal Scenario SetPortProperty(ILoadableElementNC element, INCPort port, string propertyName,
            bool value, bool shared)
        {
            Address address = port.Address;
            var result = MethodResult.OK;
            IProtocolDependentElement pd = GetProtocolDependentElement(address, ref result, shared);
            Scenario s = new Scenario(element.Address, true);
            s.Combine(
                DDMibFactoryProtocolHelper<IGMPSnooping>.LoadProtocolDependentElement(element, pd, this));
            s.Combine(
                DDMibFactoryProtocolHelper<IGMPSnooping>.SetProtocolDependentProperty(element, pd, propertyName,
                    value));
            return s;
        }

        /// <summary>
        /// For IGMP-capable elements the limit comes from the IgmpSnoopingMaxNumberOfProtocols
        /// application setting; all other elements get int.MaxValue, which sets no practical limit.
        /// </summary>
        public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element)
        {
            if (element is IIGMPSnoopingEnabledElement)
            {
                return NetworkConfigurator.GetAppSetting<int>("IgmpSnoopingMaxNumberOfProtocols");
            }
            else
            {
                return int.MaxValue;
            }
        }

        /// <summary>
        /// Only a service can be removed; for other elements result stays OK and nothing changes.
        /// The card and port PDEs are deleted before the service PDE, and the protocol is then
        /// disabled on the service element itself.
        /// </summary>
        public override void RemoveElementFromProtocol(IElementNc element, ref MethodResult result)
        {
            result = MethodResult.OK;
            if (element.AddressType == AddressType.ServiceAddress)
            {
                IService service = element as IService;
                RemoveCardsAndPortsOfService(service);
                DeleteProtocolDependentElement(element);
                element.DisableProtocol(this);
            }
        }

        /// <summary>
        /// Deletes PDEs for every port and card the service involves, without checking whether each
        /// one is dependent on this protocol.
        /// </summary>
        private void RemoveCardsAndPortsOfService(IService service)
        {
            foreach (var port in service.AllInvolvedPorts)
            {
                DeleteProtocolDependentElement(port);
            }

            foreach (var card in service.AllInvolvedCards)
            {
                DeleteProtocolDependentElement(card);
            }
        }

        /// <summary>
        /// Reports no protocol specific DDMib property names.
        /// </summary>
        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>();
        }

        /// <summary>
        /// Every DDMib default is the type's default value, such as 0 for int or false for bool,
        /// whatever the property name or version.
        /// </summary>
        public override T GetDefaultDDMibPropertyValue<T>(IProtocolDependentElement pde, string propertyName,
            int ddmibVersion)
        {
            return default(T);
        }

        /// <summary>
        /// Never allows automatic removal: it records deleteFailedRemoveEnabledProtocolsFirst for
        /// the element and returns false.
        /// </summary>
        public override bool CanBeAutoRemoved(IElementNc elementNc, ref MethodResult result)
        {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.deleteFailedRemoveEnabledProtocolsFirst, elementNc, this));
            return false;
        }

        /// <summary>
        /// Whether deletion is allowed is decided by the handlers of DeleteIgmpSnoopingDomainEvent,
        /// which receive result and this protocol; the method returns result.Success afterwards.
        /// </summary>
        public override bool DeleteAllowed(ref MethodResult result)
        {
            BELROBEX.Common.DomainEvents.Raise(new DeleteIgmpSnoopingDomainEvent()
            {
                Result = result, IGMPSnoopingProtocol = this
            });
            return result.Success;
        }

        /// <summary>
        /// When a port joins a dependent service and isn't yet dependent, it gets both PDEs and the
        /// protocol is enabled on it, but only if its load owner is IGMP-capable. The first such
        /// port on a card also pulls in the card: the card's shared and unshared PDEs are added and
        /// the protocol is enabled on it. Errors from enabling go into a local result that is not
        /// returned.
        /// </summary>
        public override void NotifyDependentElementChildAdded(IElementNc dependentElement, IElementNc addedChild)
        {
            var result = MethodResult.OK;
            base.NotifyDependentElementChildAdded(dependentElement, addedChild);
            if (dependentElement is IService &&
                addedChild.AddressType == AddressType.PortAddress &&
                !IsDependentElement(addedChild))
            {
                if (addedChild is INCPort port && port.LoadOwner is IIGMPSnoopingEnabledElement)
                {
                    AddProtocolDependentElement(addedChild, false);
                    AddProtocolDependentElement(addedChild, true);
                    addedChild.EnableProtocol(this, ref result);
                    if (!IsDependentElement(port.LoadOwner))
                    {
                        AddProtocolDependentElement(port.LoadOwner, true);
                        AddProtocolDependentElement(port.LoadOwner, false);
                        port.LoadOwner.EnableProtocol(this, ref result);
                    }
                }
            }
        }

        /// <summary>
        /// The protocol is disabled on every removed child, whatever its type. For a port leaving a
        /// dependent service, the port PDE is deleted first so that HasLoadOwnerPdePorts no longer
        /// counts it; if no PDE ports then remain on its IGMP-capable, dependent load owner, the
        /// load owner's PDE is deleted and the protocol is disabled on it too.
        /// </summary>
        public override void NotifyDependentElementChildRemoved(IElementNc dependentElement, IElementNc removedChild)
        {
            base.NotifyDependentElementChildRemoved(dependentElement, removedChild);
            removedChild.DisableProtocol(this);
            if (dependentElement is IService && removedChild.AddressType == AddressType.PortAddress)
            {
                // delete the pde itself
                if (IsDependentElement(removedChild))
                {
                    DeleteProtocolDependentElement(removedChild);
                }

                INCPort port = removedChild as INCPort;
                if (port != null && port.LoadOwner != null &&
                    port.LoadOwner is IIGMPSnoopingEnabledElement && IsDependentElement(port.LoadOwner) &&
                    !HasLoadOwnerPdePorts(port.LoadOwner))
                {
                    DeleteProtocolDependentElement(port.LoadOwner);
                    port.LoadOwner.DisableProtocol(this);
                }
            }
        }

        /// <summary>
        /// Produces a load scenario only for an IGMP-capable element whose CardProperties entry is
        /// enabled; otherwise the returned scenario is empty. CardProperties is indexed by the
        /// element's address, so the element must be a dependent card or the dictionary lookup
        /// throws. The helper combines the card settings with the service's VLAN and query values.
        /// </summary>
        public override Scenario GetLoadNCElementScenarios(ILoadableElementNC element)
        {
            var scenario = new Scenario(element.Address, true);
            IIGMPSnoopingEnabledElement ice = element as IIGMPSnoopingEnabledElement;
            if (ice != null)
            {
                var result = MethodResult.OK;
                IGMPSnoopingCardProperty cProp = CardProperties[ice.Address];
                if (cProp != null && cProp.Enabled)
                {
                    IgmpSnoopingLoadHelper load = new IgmpSnoopingLoadHelper();
                    load.VlanId = Service.DefaultVlan;
                    load.SnoopingMode = cProp.IGMPSnoopingMode;
                    load.ReportProcessConfigLevel = cProp.IGMPSnoopingReportProcessConfigLevel;
                    load.ReportForwardOnAllPorts = cProp.IGMPSnoopingReportFwdOnAllPorts;
                    load.QueryForwardOnAllPorts = cProp.IGMPSnoopingQueryFwdOnAllPorts;
                    load.OperationalVersion = OperationalVersion;
                    load.QueryInterval = QueryInterval;
                    load.MaximumResponseTime = MaximumResponseTime;
                    // The shared card PDE can serve several IGMP snooping protocols; only the one
                    // recorded as its OwnerProtocol marks itself the first instance and loads the
                    // element through ProtocolTypeHandler before the card's own snooping load
                    // scenario is added.
                    var pd = GetProtocolDependentElement(element.Address, ref result, true);
                    if (pd != null && pd.OwnerProtocol == this)
                    {
                        load.IsFirstIgmpSnoopingInstance = true;
                    }

                    if (load.IsFirstIgmpSnoopingInstance)
                    {
                        scenario.Combine(ProtocolTypeHandler.LoadElement(ice));
                    }

                    scenario.Combine(ice.GetIgmpSnoopingLoadScenario(load));
                }
            }

            return scenario;
        }

        /// <summary>
        /// The new element (card or port) is compared with the actual one. If the change doesn't include the IGMPSnooping activation gets the scenario for the element to be unloaded and the scenario of the new element to be loaded. If the change includes the IGMPSnooping activation the actual element is unloaded and the new element is loaded. If the IGMPSnooping is already activated and the element is not affected by an IGMPSnooping change, the scenario of the element to be loaded alone is returned.
        /// </summary>
        /// <param name="element">Card or port to be loaded.</param>
        /// <param name="pdesToLoad">PDEs the protocol dependent elements which should be loaded.</param>
        /// <param name="pdesToUnload">pdesToUnload PDEs the protocol dependent elements which should be unloaded.</param>
        /// <param name="pdesToModify">pdesToModify PDEs the protocol dependent elements where the properties should be modified.</param>
        /// <param name="measuredModel">measuredModel Measured device.</param>
        public override Scenario GetPDEModificationScenarios(ILoadableElementNC element,
            ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload,
            ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
        {
            Scenario s = new Scenario(element.Address, true);
            IIGMPSnoopingEnabledElement ie = element as IIGMPSnoopingEnabledElement;
            if (ie != null)
            {
                // The measured copy of this protocol is found by Guid; if there is none, both
                // enabled flags stay false and the code falls through to the ordinary modification
                // path.
                IGMPSnooping igmp =
                    ((INetworkElementContainer)measuredModel).ProtocolList.OfType<IGMPSnooping>().ToList()
                    .SingleOrDefault(p => p.Guid == Guid);
                bool isCardEnabledInMeasured = false;
                bool isCardEnabledInConfigured = false;
                if (igmp != null)
                {
                    // Both lookups index CardProperties by the element's address, so the element
                    // must be a card known to both the measured and the configured protocol.
                    isCardEnabledInMeasured = igmp.CardProperties[element.Address].Enabled;
                    isCardEnabledInConfigured = CardProperties[element.Address].Enabled;
                }

                // A change of the enabled state replaces the whole configuration: enabling loads
                // the element and then sends a modify scenario listing every port, while disabling
                // unloads it.
                if (isCardEnabledInMeasured != isCardEnabledInConfigured)
                {
                    if (isCardEnabledInConfigured)
                    {
                        // This helper gets the VLAN and all ports through addAllPorts, while
                        // GetLoadNCElementScenarios builds its own helper for the load part.
                        IgmpSnoopingLoadHelper load = new IgmpSnoopingLoadHelper();
                        load.VlanId = Service.DefaultVlan;
                        AddPortPropertiesToLoadHelper(load, ie, true);
                        s.Combine(GetLoadNCElementScenarios(element));
                        s.Combine(ie.GetIgmpSnoopingModifyScenario(load));
                    }
                    else
                    {
                        s.Combine(GetUnloadNCElementScenarios(element, measuredModel,
                            this.Owner as INetworkConfigurator));
                    }
                }
                else
                {
                    // if the protocol is not activated the modification can be ignored
                    if (!CardProperties[element.Address].Enabled)
                    {
                        return s;
                    }

                    // With the enabled state unchanged, only differences are sent: ports from
                    // pdesToLoad become AddedPorts, ports from pdesToUnload become DeletedPorts,
                    // and modified card or port PDEs update the card settings or ModifiedPorts.
                    IgmpSnoopingLoadHelper load = new IgmpSnoopingLoadHelper();
                    load.VlanId = Service.DefaultVlan;
                    foreach (IProtocolDependentElement pde in pdesToLoad)
                    {
                        // Loading a PDE that belongs to this element and is owned by this protocol
                        // marks the helper as the first instance.
                        if (pde.NcElement == element && pde.OwnerProtocol == this)
                        {
                            load.IsFirstIgmpSnoopingInstance = true;
                        }

                        if (pde.NcElement is INCPort port && !port.IsVirtualPort && port.LoadOwner == element)
                        {
                            load.AddedPorts.AddIfNotExists(port, PortProperties[port.Address]);
                        }
                    }

                    // Unlike the load and modify loops, unloaded ports are not filtered by load
                    // owner or by IsVirtualPort.
                    foreach (IProtocolDependentElement pde in pdesToUnload)
                    {
                        INCPort port = pde.NcElement as INCPort;
                        if (port != null)
                        {
                            load.DeletedPorts.AddIfNotInList(port);
                        }
                    }

                    foreach (PDEModificationInfo modificationInfo in pdesToModify)
                    {
                        IProtocolDependentElement pde = modificationInfo.ExpectedPDE;
                        // A modified card PDE whose LoadOwner is the element copies all four card
                        // settings from CardProperties and sets IsCardModified.
                        if (pde.NcElement is ICard card && card.LoadOwner == element)
                        {
                            IGMPSnoopingCardProperty cProp = CardProperties[card.Address];
                            load.SnoopingMode = cProp.IGMPSnoopingMode;
                            load.ReportProcessConfigLevel = cProp.IGMPSnoopingReportProcessConfigLevel;
                            load.ReportForwardOnAllPorts = cProp.IGMPSnoopingReportFwdOnAllPorts;
                            load.QueryForwardOnAllPorts = cProp.IGMPSnoopingQueryFwdOnAllPorts;
                            load.IsCardModified = true;
                        }

                        INCPort port1 = pde.NcElement as INCPort;
                        if (port1 != null && !port1.IsVirtualPort && port1.LoadOwner == element)
                        {
                            load.ModifiedPorts.AddIfNotExists(port1, PortProperties[port1.Address]);
                        }
                    }

                    // The port bit sets are filled from all dependent ports of the element, not
                    // only the changed ones.
                    this.AddPortPropertiesToLoadHelper(load, ie);
                    s.Combine(ie.GetIgmpSnoopingModifyScenario(load));
                }
            }

            return s;
        }

        /// <summary>
        /// Adds port-based properties to the load helper.
        /// </summary>
        /// <param name="helper">Load helper.</param>
        /// <param name="element">Card head for the ports.</param>
        private void AddPortPropertiesToLoadHelper(IgmpSnoopingLoadHelper helper, IIGMPSnoopingEnabledElement element,
            bool addAllPorts
                = false)
        {
            // addAllPorts also lists every port as added, which GetPDEModificationScenarios uses
            // when snooping becomes enabled on the card. For each dependent, non-virtual port
            // owned by the element, the three flags are passed to SetBit with the port's
            // HardwarePortNumber; for example a port with hardware number 5 and BlockMulticast
            // true calls BlockedMultiCastPorts.SetBit(5, true).
            foreach (var port in
                GetDependentNetworkElements<INCPort>(BELROBEX.Common.AddressType.PortAddress)
                    .Where(p => p.LoadOwner == element && !p.IsVirtualPort).ToList())
            {
                var prop = PortProperties[port.Address];
                if (addAllPorts)
                {
                    helper.AddedPorts.AddIfNotExists(port, prop);
                }

                helper.BlockedMultiCastPorts.SetBit(port.HardwarePortNumber, prop.BlockMulticast);
                helper.StaticRouterPorts.SetBit(port.HardwarePortNumber, prop.StaticRouterPort);
                helper.LearningDisabledRouterPorts.SetBit(port.HardwarePortNumber, prop.RouterPortLearningDisabled);
            }
        }

        /// <summary>
        /// Property changes produce no device action here; the scenario for the element is returned
        /// empty.
        /// </summary>
        public override BELROBEX.Scenario GetModifyNCElementScenarios(ILoadableElementNC element,
            System.Collections.Generic.ICollection<string> changedProperties, IMeasuredModel measuredModel)
        {
            return new Scenario(element.Address, true);
        }

        /// <summary>
        /// Builds an unload scenario for an IGMP-capable element that lists in DeletedPorts only
        /// the ports whose snooping configuration no other instance still relies on.
        /// </summary>
        protected internal override Scenario GetUnloadNCElementScenarios(ILoadableElementNC element, IMeasuredModel measuredModel,
            INetworkConfigurator nc)
        {
            var scenario = new Scenario(element.Address, true);
            var ice = element as IIGMPSnoopingEnabledElement;
            if (ice != null)
            {
                // if there are other IGMPSnooping instances, unloading anything is risky since it may also attempt to remove the IGMP Snooping table
                // let us check if the element about to be unloaded can be part of another snooping instance or not
                var cards = GetAllInvolvedCards();
                // No protocol is excluded by this filter, so this instance is part of list
                // whenever it appears in Owner.ProtocolList.
                List<IGMPSnooping> list = Owner.ProtocolList.OfType<IGMPSnooping>()
                    .Where(p => p.GetAllInvolvedCards().Intersect(cards).Any()).ToList();
                IgmpSnoopingLoadHelper load = new IgmpSnoopingLoadHelper();
                load.VlanId = Service.DefaultVlan;
                foreach (INCPort port in GetDependentNetworkElements<INCPort>(AddressType.PortAddress)
                    .Where(p => p.LoadOwner == element && !p.IsVirtualPort).ToList())
                {
                    // Among the shared PDEs of the port, the one with the most protocols is taken
                    // as representative.
                    IProtocolDependentElement pport =
                        DependentElements.Where(e => e.NcElement == port && e.Shared).MaxBy(e => e.ProtocolList.Count);
                    if (port.LoadOwner is ICard card)
                    {
                        // On a measured model a disabled card contributes no deleted ports; on a
                        // configured model the enabled state is not checked.
                        if (!IsMeasured || CardProperties[card.Address].Enabled)
                        {
                            bool deletePortPdes = false;
                            // Ports are deleted together only if every protocol in list has this
                            // card disabled and IsLastProtocolInListForSharedElement holds for the
                            // card's shared PDE; otherwise a port is deleted only when this
                            // protocol is the sole user of its shared PDE. For example, with two
                            // instances on the card and one still enabled, a port whose shared PDE
                            // also serves the other instance is kept.
                            if (list.All(p => !p.CardProperties[card.Address].Enabled))
                            {
                                IProtocolDependentElement cardPde =
                                    DependentElements.Where(e => e.NcElement == card && e.Shared)
                                        .MaxBy(e => e.ProtocolList.Count);
                                deletePortPdes = IsLastProtocolInListForSharedElement(cardPde);
                            }

                            if (IsOnlyProtocolForSharedElement(pport) || deletePortPdes)
                            {
                                load.DeletedPorts.AddIfNotInList(port);
                            }
                        }
                    }
                }

                // The card's unload scenario is combined even when no port was added to
                // DeletedPorts.
                scenario.Combine(ice.GetIgmpSnoopingUnloadScenario(load));
            }

            return scenario;
        }

        /// <summary>
        /// Collects monitoring data: the forwarding mode always and, with a single attached
        /// service, the service address, each involved port located on a dependent card together
        /// with its static router flag, and per IGMP-capable card the statistics identifiers and
        /// multicast forwarding entries for the service's default VLAN.
        /// </summary>
        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            var interfaceModules = InterfaceModules;
            IgmpSnoopingMonitoringData igmpSnoopingMonitoringData = new IgmpSnoopingMonitoringData();
            IgmpSnoopingMonitoringDataHandler monitoringDataHandler =
                new IgmpSnoopingMonitoringDataHandler(igmpSnoopingMonitoringData);

            monitoringDataHandler.SetForwardMode((int)ForwardingMode);
            if (Service != null)
            {
                monitoringDataHandler.SetVlanService(Service.Address);
                foreach (var port in ((IService)Service).AllInvolvedPorts.Where(p =>
                             interfaceModules.Contains(p.Parent)))
                {
                    monitoringDataHandler.AddPort(port.Address, port.HardwarePortNumber,
                        PortProperties[port.Address].StaticRouterPort);
                }
            }
            else
            {
                // Without a single service only the forwarding mode is reported.
                return igmpSnoopingMonitoringData;
            }

            // The VLAN id is read only once a single service is known to be attached.
            int vlanId = Service.DefaultVlan;
            foreach (ICard interfaceModule in interfaceModules)
            {
                if (interfaceModule is IIGMPSnoopingEnabledElement igmpSnoopingEnabledElement)
                {
                    // Twenty property identifiers are requested per card for the VLAN: received
                    // and transmitted query, report and leave counters, dropped packets, join and
                    // group counts, and the two router port lists.
                    FullPropertyIdentifier snoopStatRxGenQuery =
                        igmpSnoopingEnabledElement.GetSnoopStatRxGenQueryMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopStatRxGrpQuery =
                        igmpSnoopingEnabledElement.GetSnoopStatRxGrpQueryMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopStatRxGrpAndSrcQuery =
                        igmpSnoopingEnabledElement.GetSnoopStatRxGrpAndSrcQueryMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopStatRxAsmReports =
                        igmpSnoopingEnabledElement.GetSnoopStatRxAsmReportsMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopStatRxSsmReport =
                        igmpSnoopingEnabledElement.GetSnoopStatRxSsmReportMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopStatRxSsmAllowMsgs =
                        igmpSnoopingEnabledElement.GetSnoopStatRxSsmAllowMsgsMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopStatRxSsmBlockMsgs =
                        igmpSnoopingEnabledElement.GetSnoopStatRxSsmBlockMsgsMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopStatRxAsmLeaves =
                        igmpSnoopingEnabledElement.GetSnoopStatRxAsmLeavesMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopStatTxGenQuery =
                        igmpSnoopingEnabledElement.GetSnoopStatTxGenQueryMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopStatTxGrpQuery =
                        igmpSnoopingEnabledElement.GetSnoopStatTxGrpQueryMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopStatTxGrpAndSrcQuery =
                        igmpSnoopingEnabledElement.GetSnoopStatTxGrpAndSrcQueryMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopStatTxAsmReport =
                        igmpSnoopingEnabledElement.GetSnoopStatTxAsmReportMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopStatTxSsmReports =
                        igmpSnoopingEnabledElement.GetSnoopStatTxSsmReportsMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopStatTxAsmLeaves =
                        igmpSnoopingEnabledElement.GetSnoopStatTxAsmLeavesMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopStatDroppedPkts =
                        igmpSnoopingEnabledElement.GetSnoopStatDroppedPktsMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopStatUnsuccessfulJoins =
                        igmpSnoopingEnabledElement.GetSnoopStatUnsuccessfulJoinsMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopStatActiveJoins =
                        igmpSnoopingEnabledElement.GetSnoopStatActiveJoinsMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopStatActiveGroups =
                        igmpSnoopingEnabledElement.GetSnoopStatActiveGroupsMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopVlanRtrLocalPortList =
                        igmpSnoopingEnabledElement.GetSnoopVlanRtrLocalPortListMonitoringProperty(vlanId);
                    FullPropertyIdentifier snoopVlanBlkRtrLocalPortList =
                        igmpSnoopingEnabledElement.GetSnoopVlanBlkRtrLocalPortListMonitoringProperty(vlanId);
                    // AddModule takes these in its own parameter order, in which
                    // snoopStatDroppedPkts follows snoopStatActiveGroups, so the argument list
                    // must follow that signature rather than the order of the calls above.
                    monitoringDataHandler.AddModule(igmpSnoopingEnabledElement.Address, snoopStatRxGenQuery,
                        snoopStatRxGrpQuery, snoopStatRxGrpAndSrcQuery, snoopStatRxAsmReports, snoopStatRxSsmReport,
                        snoopStatRxSsmAllowMsgs, snoopStatRxSsmBlockMsgs, snoopStatRxAsmLeaves, snoopStatTxGenQuery,
                        snoopStatTxGrpQuery, snoopStatTxGrpAndSrcQuery, snoopStatTxAsmReport, snoopStatTxSsmReports,
                        snoopStatTxAsmLeaves, snoopStatUnsuccessfulJoins, snoopStatActiveJoins, snoopStatActiveGroups,
                        snoopStatDroppedPkts, snoopVlanRtrLocalPortList, snoopVlanBlkRtrLocalPortList);
                    // Forwarding entries are fetched for the VLAN and the forwarding mode, and any
                    // errors go into the caller's result.
                    foreach (var ipFwdEntry in igmpSnoopingEnabledElement.GetAllIgmpSnoopingVlanMCastIpFwdEntries(
                                 vlanId, ForwardingMode, ref result))
                    {
                        monitoringDataHandler.AddMulticastForwardEntry(ipFwdEntry);
                    }
                }
            }

            return igmpSnoopingMonitoringData;
        }

        /// <summary>
        /// Reads IGMPSnoopingVLANStatus from the card PDE matched by reference and returns true
        /// only when the read succeeds and the value equals TruthValueEnum.True; with no matching
        /// PDE it returns false.
        /// </summary>
        private bool IsCardEnabled(ICard card)
        {
            IProtocolDependentElement cardPde =
                GetDependentElements(AddressType.CardAddress).SingleOrDefault(pde =>
                    ReferenceEquals(pde.NcElement, card));
            if (cardPde != null)
            {
                var result = MethodResult.OK;
                int enabled = cardPde.GetPropertyValue<int>("IGMPSnoopingVLANStatus", ref result);
                if (result.Success)
                {
                    return enabled == (int)TruthValueEnum.True;
                }
            }

            return false;
        }

        /// <summary>
        /// Lists the card's ports on which this protocol is among the enabled protocols.
        /// </summary>
        private List<INCPort> GetPortsForCard(ICard card)
        {
            return card.PortList
                .Where(p => p.GetAllEnabledProtocols().Contains(this)).ToList();
        }
    }
}
