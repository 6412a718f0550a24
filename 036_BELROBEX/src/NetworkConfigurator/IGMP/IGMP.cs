/*
 * Models one IGMP protocol instance that is tied to a single service and to a set of virtual
 * routers, and stores six tunable settings as named properties with constant fallbacks. Virtual
 * routers and their load owners are kept as protocol-dependent elements.
 * LoadSelectedVirtualRouters reconciles them against a selection, and
 * NotifyDependentElementChildRemoved prunes them. Unload, modify and PDE-change scenarios are
 * built the same way: find the instance with the same Guid in the measured model, fill a helper,
 * and let the IGMP-enabled element generate the scenario. Once enabled outside a measured model,
 * the instance listens for domain events and vetoes removing its service from a selected router.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.DomainEvents;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.IGMP
{
    /// <summary>
    /// The domain-event handler interface lets this instance block VLAN service removal; it is only
    /// registered from EnableProtocol.
    /// </summary>
    public class IGMP : NCProtocol, IIGMP, IDomainEventHandler<ICanRemoveVlanServiceFromVirtualRouterDomainEvent>
    {
        #region Defined attributes

        /// <summary>
        /// Each nested property class supplies its default by returning the matching constant. Its
        /// class name, read via typeof(...).Name, is the key used by the typed accessors and by
        /// GetSpecificDDMibPropertyNames.
        /// </summary>
        public class ImmediateProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_PROPNAME_IMMEDIATE;
            }
        }

        /// <summary>
        /// The accessor getters also return these constants whenever reading the stored value
        /// fails.
        /// </summary>
        public const bool DEFAULT_PROPNAME_IMMEDIATE = false;

        public class LastMemberQueryIntervalProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_PROPNAME_LAST_MEMBER_QUERY_INTERVAL;
            }
        }

        public const int DEFAULT_PROPNAME_LAST_MEMBER_QUERY_INTERVAL = 10;

        public class QueryIntervalProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_PROPNAME_QUERY_INTERVAL;
            }
        }

        public const int DEFAULT_PROPNAME_QUERY_INTERVAL = 125;

        public class QueryMaxRespTimeProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_PROPNAME_QUERY_MAX_RESP_TIME;
            }
        }

        public const int DEFAULT_PROPNAME_QUERY_MAX_RESP_TIME = 100;

        public class RobustnessProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_PROPNAME_ROBUSTNESS;
            }
        }

        public const int DEFAULT_PROPNAME_ROBUSTNESS = 2;

        public class VersionProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_PROPNAME_VERSION;
            }
        }

        public const int DEFAULT_PROPNAME_VERSION = 2;

        #endregion Defined attributes

        #region constructors
        
        /// <summary>
        /// Creation path: the state is set to Creation, the six properties are registered, and the
        /// service is added as a dependent element with the flag false. That dependent entry is how
        /// the Service property finds it again.
        /// </summary>
        public IGMP(INetworkElementContainer nc, IService service, ref MethodResult result)
            : base(nc, service, ProtocolTypeName, ref result, true)
        {
            Initialize(ref result);
            InitProperties();
            AddProtocolDependentElement(service, false);
        }

        /// <summary>
        /// Loading by database id only registers the properties; the state and the service
        /// dependency are not touched here.
        /// </summary>
        public IGMP(INetworkElementContainer nc, int databaseId)
            : base(nc, databaseId)
        {
            InitProperties();
        }

        /// <summary>
        /// Same as the database path: only the properties are registered, and no service dependency
        /// is added.
        /// </summary>
        public IGMP(INetworkElementContainer nc, string name, Guid guid)
            : base(nc, name, ProtocolTypeName, guid)
        {
            InitProperties();
        }

        #endregion

        #region properties

        /// <summary>
        /// Only sets ConfiguringState to Creation; the result argument is neither read nor changed.
        /// </summary>
        internal void Initialize(ref MethodResult result)
        {
            ConfiguringState = Protocol.ConfiguringState.Creation;
        }

        /// <summary>
        /// Each property is wrapped with this instance as owner and the flag false. The accessors
        /// below can only succeed for names registered here.
        /// </summary>
        private void InitProperties()
        {
            AddProperty(new GenericNCProperty<bool>(this, new ImmediateProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new LastMemberQueryIntervalProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new QueryIntervalProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new QueryMaxRespTimeProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new RobustnessProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new VersionProperty(), false));
        }

        /// <summary>
        /// dependency -> IService
        /// </summary>
        public IService Service
        {
            get
            {
                // A service is returned only when exactly one dependent service exists; zero or
                // several give null.
                var services = GetDependentNetworkElements<IService>(AddressType.ServiceAddress);
                return services.Count == 1 ? services[0] : null;
            }
        }

        public static string ProtocolTypeName
        {
            get
            {
                return typeof (IGMP).Name;
            }
        }

        /// <summary>
        /// Reconciles the dependent routers with the given addresses in two passes. The first pass
        /// removes each dependent router that is not selected. Its load owner is also removed when
        /// it is still dependent and no selected router shares it. For example, with routers A and
        /// B on owner X and selection {B}, A is removed but X stays. The second pass adds each
        /// selected router that is not yet dependent, plus its load owner.
        /// </summary>
        public void LoadSelectedVirtualRouters(List<Address> selectedVirtualRouterAddresses)
        {
            var result = MethodResult.OK;

            var enabledVrIGMP = GetDependentNetworkElements<IVirtualRouter>(AddressType.ProtocolAddress);
            var selectedVR = Owner.FindElements<IVirtualRouter>(selectedVirtualRouterAddresses, ref result);
            foreach (var vr in enabledVrIGMP)
            {
                if (!selectedVR.Contains(vr))
                {
                    RemoveElementFromProtocol(vr, ref result);

                    var loadOwner = vr.LoadOwner;
                    if (IsDependentElement(loadOwner) && !selectedVR.Any(vrf => vrf.LoadOwner == loadOwner))
                    {
                        RemoveElementFromProtocol(loadOwner, ref result);
                    }
                }
            }

            foreach (var vr in selectedVR)
            {
                if (!IsDependentElement(vr))
                {
                    // Router and load owner are each added twice, once with false and once with
                    // true; the unload scenario later looks up the entries flagged Shared.
                    AddProtocolDependentElement(vr, false);
                    AddProtocolDependentElement(vr, true);
                    AddProtocolDependentElement(vr.LoadOwner, false);
                    AddProtocolDependentElement(vr.LoadOwner, true);
                }
            }
        }

        /// <summary>
        /// The selection is just the routers currently registered under protocol addresses, so it
        /// reflects the last LoadSelectedVirtualRouters or removal.
        /// </summary>
        public List<IVirtualRouter> SelectedVirtualRouters
        {
            get { return GetDependentNetworkElements<IVirtualRouter>(AddressType.ProtocolAddress); }
        }

        /// <summary>
        /// Each accessor follows the same pattern. The getter returns the stored value when
        /// GetPropertyValue succeeds, else the default constant; the setter discards its
        /// MethodResult, so a failed write is not reported to the caller.
        /// </summary>
        public bool ImmediateLeave
        {
            get
            {
                var result = MethodResult.OK;
                var immediate = GetPropertyValue<bool>(typeof(ImmediateProperty).Name, ref result);
                return result.Success ? immediate : DEFAULT_PROPNAME_IMMEDIATE;
            }
            set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(ImmediateProperty).Name, value, ref result);
            }
        }

        public int LastMemberQueryInterval
        {
            get
            {
                var result = MethodResult.OK;
                var lastMemberQueryInterval = GetPropertyValue<int>(typeof(LastMemberQueryIntervalProperty).Name, ref result);
                return result.Success ? lastMemberQueryInterval : DEFAULT_PROPNAME_LAST_MEMBER_QUERY_INTERVAL;
            }
            set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(LastMemberQueryIntervalProperty).Name, value, ref result);
            }
        }

        public int QueryInterval
        {
            get
            {
                var result = MethodResult.OK;
                var queryInterval = GetPropertyValue<int>(typeof(QueryIntervalProperty).Name, ref result);
                return result.Success ? queryInterval : DEFAULT_PROPNAME_QUERY_INTERVAL;
            }
            set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(QueryIntervalProperty).Name, value, ref result);
            }
        }

        public int QueryMaxRespTime
        {
            get
            {
                var result = MethodResult.OK;
                var queryMaxRespTime = GetPropertyValue<int>(typeof(QueryMaxRespTimeProperty).Name, ref result);
                return result.Success ? queryMaxRespTime : DEFAULT_PROPNAME_QUERY_MAX_RESP_TIME;
            }
            set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(QueryMaxRespTimeProperty).Name, value, ref result);
            }
        }

        public int Robustness
        {
            get
            {
                var result = MethodResult.OK;
                var robustness = GetPropertyValue<int>(typeof(RobustnessProperty).Name, ref result);
                return result.Success ? robustness : DEFAULT_PROPNAME_ROBUSTNESS;
            }
            set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(RobustnessProperty).Name, value, ref result);
            }
        }

        public int Version
        {
            get
            {
                var result = MethodResult.OK;
                var version = GetPropertyValue<int>(typeof(VersionProperty).Name, ref result);
                return result.Success ? version : DEFAULT_PROPNAME_VERSION;
            }
            set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(VersionProperty).Name, value, ref result);

            }
        }
        #endregion properties

        #region INCProtocol

        /// <summary>
        /// IGMP attaches no per-element properties to dependent elements, so an empty list is
        /// returned for any input.
        /// </summary>
        public override List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared)
        {
            return new List<IProperty>();
        }

        /// <summary>
        /// IGMP-enabled elements are capped by the MaxNumberIGMPInstancesPerL3Card app setting; any
        /// other element type gets Int32.MaxValue, i.e. no practical limit.
        /// </summary>
        public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element)
        {
            if (element is IIgmpEnabledElement)
            {
                return NetworkConfigurator.GetAppSetting<int>("MaxNumberIGMPInstancesPerL3Card");
            }
            return Int32.MaxValue;
        }

        /// <summary>
        /// Elements added this way always use the flag false, and the result is left unchanged.
        /// </summary>
        public override void AddElementToProtocol(IElementNc element, ref MethodResult result)
        {
            AddProtocolDependentElement(element, false);
        }

        /// <summary>
        /// Deletion goes straight to DeleteProtocolDependentElement; the result is left unchanged.
        /// </summary>
        public override void RemoveElementFromProtocol(IElementNc element, ref MethodResult result)
        {
            DeleteProtocolDependentElement(element);
        }

        /// <summary>
        /// The returned names must match the property class names used as keys in InitProperties.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>
            {
                typeof (ImmediateProperty).Name,
                typeof (LastMemberQueryIntervalProperty).Name,
                typeof (QueryIntervalProperty).Name,
                typeof (QueryMaxRespTimeProperty).Name,
                typeof (RobustnessProperty).Name,
                typeof (VersionProperty).Name
            };
        }

        /// <summary>
        /// Auto removal is always refused: an error telling the caller to remove enabled protocols
        /// first is added, and false is returned.
        /// </summary>
        public override bool CanBeAutoRemoved(IElementNc networkElement, ref MethodResult result)
        {
            result.AddErrorCode(new NCMethodResult( NCErrorCode.deleteFailedRemoveEnabledProtocolsFirst, networkElement, this));
            return false;
        }
        
        /// <summary>
        /// The base enable runs first. Registration for domain events is skipped for measured-model
        /// copies, so only the configured instance vetoes service removal.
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
        /// Loading needs no IGMP-specific steps: an empty scenario for the element address is
        /// returned.
        /// </summary>
        public override BELROBEX.Scenario GetLoadNCElementScenarios(ILoadableElementNC element)
        {
            return new BELROBEX.Scenario(element.Address, true);
        }

        /// <summary>
        /// Finds this protocol's counterpart in the measured model by Guid, then the selected
        /// router whose load owner is the element. It returns an empty scenario for the address
        /// when the counterpart is missing, no router matches, or the interface id lookup fails.
        /// Otherwise it combines the element's unload scenario with the DDMib protocol unload.
        /// </summary>
        protected internal override BELROBEX.Scenario GetUnloadNCElementScenarios(ILoadableElementNC element, IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            var result = MethodResult.OK;
            var igmpCapEl = element as IIgmpEnabledElement;
            var scenario = new BELROBEX.Scenario(igmpCapEl.Address, true);

            // The element address becomes the helper's node address; the remaining helper fields
            // are filled below only if all lookups succeed.
            var helper = new IgmpCreateHelper(igmpCapEl.Address);

            var igmpInstance = measuredModel.ProtocolList
                .Where(p => p.Guid == Guid)
                .OfType<IIGMP>()
                .FirstOrDefault();

            if (igmpInstance == null)
            {
                return scenario;
            }

            var vr = igmpInstance.SelectedVirtualRouters.FirstOrDefault(r => r.LoadOwner.Equals(element));
            if (vr == null)
            {
                return scenario;
            }
            
            // The interface id is resolved against the measured instance's service, cast to a
            // VRF-enabled interface.
            helper.InterfaceId = vr.GetUsedInterfaceID(igmpInstance.Service as IVrfEnabledInterface, ref result);
            if (!result.Success)
            {
                return scenario;
            }
            helper.VRFId = vr.VRFId;

            // First throws if no Shared entry exists for the router; the same holds for the load
            // owner below. Both entries are added by LoadSelectedVirtualRouters.
            var pdeVRF =
                igmpInstance.DependentElements.First(e => e.NcElement == vr && e.Shared);
            // The two flags tell the element whether this IGMP is the only protocol using the
            // shared router entry and the shared load-owner entry.
            helper.IsLastIgmpInstanceOnVrf = IsOnlyProtocolForSharedElement(pdeVRF);

            var pdeLoadOwner =
                igmpInstance.DependentElements.First(e => e.NcElement == vr.LoadOwner && e.Shared);
            helper.IsLastIgmpInstanceOnVrfOwner = IsOnlyProtocolForSharedElement(pdeLoadOwner);

            scenario.Combine(igmpCapEl.GenerateUnloadScenario(helper));
            scenario.Combine(DDMibFactoryProtocolHelper<IGMP>.UnloadProtocol(element, this));
            return scenario;
        }

        /// <summary>
        /// Returns an empty scenario for the address when the element is not IGMP-enabled or
        /// nothing changed. The measured counterpart is optional and is only set when one with the
        /// same Guid exists.
        /// </summary>
        public override BELROBEX.Scenario GetModifyNCElementScenarios(ILoadableElementNC element, ICollection<string> changedProperties, IMeasuredModel measuredModel)
        {
            var scenario = new BELROBEX.Scenario(element.Address, true);
            var igmpCapEl = element as IIgmpEnabledElement;

            if (igmpCapEl == null || !changedProperties.Any())
            {
                return scenario;
            }

            var modifyHelper = new IgmpModifyHelper();
            modifyHelper.LoadableElementNC = element;
            modifyHelper.Protocol = this;
            var igmpModels = measuredModel.ProtocolList.Where(p => p.Guid == Guid).ToList();
            if (igmpModels.Any())
            {
                modifyHelper.MeasuredModel = igmpModels.First() as IIGMP;
            }
            modifyHelper.DoPreparations();

            // An InterfaceId of 0 after preparation yields a bare Scenario() rather than one bound
            // to the element address.
            if (modifyHelper.InterfaceId == 0)
            {
                return new BELROBEX.Scenario();
            }

            return igmpCapEl.GenerateScenario(modifyHelper);        
        }

        /// <summary>
        /// Same flow as the modify path, but the helper also receives the dependent elements to
        /// load, unload and modify. It exits early only when all three collections are empty.
        /// </summary>
        public override BELROBEX.Scenario GetPDEModificationScenarios(ILoadableElementNC element,
            ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload,
            ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
        {
            var scenario = new BELROBEX.Scenario(element.Address, true);
            var igmpCapEl = element as IIgmpEnabledElement;

            if (igmpCapEl == null || (!pdesToLoad.Any() && !pdesToUnload.Any() && !pdesToModify.Any()))
            {
                return scenario;
            }

            var modifyHelper = new IgmpModifyHelper();
            modifyHelper.LoadableElementNC = element;
            modifyHelper.Protocol = this;
            var igmpModels = measuredModel.ProtocolList.Where(p => p.Guid.Equals(Guid)).ToList();
            if (igmpModels.Any())
            {
                modifyHelper.MeasuredModel = igmpModels.First() as IIGMP;
            }
            modifyHelper.PdesToLoad = pdesToLoad;
            modifyHelper.PdesToUnload = pdesToUnload;
            modifyHelper.PdesToModify = pdesToModify;
            modifyHelper.DoPreparations();            

            // The element's generated scenario replaces the initial address-bound scenario
            // entirely.
            var igmpElementScenario = igmpCapEl.GenerateScenario(modifyHelper);

            scenario = igmpElementScenario;

            return scenario;
        }

        /// <summary>
        /// The protocol name is derived from the service, which can be null when the service
        /// dependency is missing or ambiguous.
        /// </summary>
        protected override IElementNc GetElementForProtocolName()
        {
            return Service;
        }

        /// <summary>
        /// For each dependent entry, every network element in it disables this protocol before the
        /// entry drops the protocol; licenses are released only after all entries are processed.
        /// </summary>
        protected internal override void DisableProtocol()
        {
            foreach (var dependentElement in DependentElements)
            {
                foreach (var element in dependentElement.NetworkElements)
                {
                    element.DisableProtocol(this);
                }
                dependentElement.RemoveProtocol(this);
            }
            DisableLicenses();
        }

        /// <summary>
        /// When a router loses this protocol's service as a child, the router and its load owner
        /// are removed. Independently of that, once no router remains, the protocol asks the owning
        /// configurator to delete it.
        /// </summary>
        public override void NotifyDependentElementChildRemoved(IElementNc dependentElement, IElementNc removedChild)
        {
            if (dependentElement is VirtualRouter && removedChild.Equals(Service))
            {
                DeleteProtocolDependentElement(dependentElement);
                DeleteProtocolDependentElement(((VirtualRouter)dependentElement).LoadOwner);
            }

            if (SelectedVirtualRouters.Count == 0)
            {
                var result = MethodResult.OK;
                (Owner as INetworkConfigurator).DeleteProtocol(this, ref result);
            }
        }

        /// <summary>
        /// IGMP consumes an L3 license, which DisableProtocol releases via DisableLicenses.
        /// </summary>
        protected override LicenseType? UsedLicenseType
        {
            get
            {
                return LicenseType.L3;
            }
        }

        #endregion INCProtocol

        #region IGMP compatibility

        /// <summary>
        /// Adds a blocking error only when the event removes this instance's service from one of
        /// its selected routers; true is returned in every case.
        /// </summary>
        public bool Handle(ICanRemoveVlanServiceFromVirtualRouterDomainEvent domainEvent)
        {
            if(Service == domainEvent.RemovedService && SelectedVirtualRouters.Contains(domainEvent.VirtualRouter))
            {
                domainEvent.Result.AddErrorCode(new NCMethodResult(NCErrorCode.deleteFailedRemoveEnabledProtocolsFirst, Service, this));
            }
            return true;
        }
        #endregion IGMP compatibility

        #region Data helper
        
        /// <summary>
        /// For each selected router whose load owner is IGMP-enabled, the interface id is resolved
        /// and fifteen per-interface table properties are read and added as one card. The same
        /// result is shared across iterations, so its success decides whether later routers are
        /// added.
        /// </summary>
        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            var data = new IgmpMonitoringData();
            var helper = new IgmpMonitoringDataHandler(data);
            foreach (var vr in SelectedVirtualRouters)
            {
                var igmpInstance = vr.LoadOwner as IIgmpEnabledElement;
                var interfaceId = vr.GetUsedInterfaceID(Service as IVrfEnabledInterface, ref result);
                if (igmpInstance != null && result.Success)
                {
                    var rxGenQueriesProperty = igmpInstance.GetIgmpInterfaceRxGenQueriesTableProp(interfaceId);
                    var rxGrpQueriesProperty = igmpInstance.GetIgmpInterfaceRxGrpQueriesTableProp(interfaceId);
                    var rxGrpAndSrcQueriesProperty = igmpInstance.GetIgmpInterfaceRxGrpAndSrcQueriesTableProp(interfaceId);
                    var rxV1v2QueriesProperty = igmpInstance.GetIgmpInterfaceRxv1v2QueriesTableProp(interfaceId);
                    var rxV3ReportsProperty = igmpInstance.GetIgmpInterfaceRxv3ReportsTableProp(interfaceId);
                    var txGenQueriesProperty = igmpInstance.GetIgmpInterfaceTxGenQueriesTableProp(interfaceId);
                    var txGrpQueriesProperty = igmpInstance.GetIgmpInterfaceTxGrpQueriesTableProp(interfaceId);
                    var txGrpAndSrcQueriesProperty = igmpInstance.GetIgmpInterfaceTxGrpAndSrcQueriesTableProp(interfaceId);
                    var fastLeaveStatusProperty = igmpInstance.GetIgmpInterfaceFastLeaveStatusTableProp(interfaceId);
                    var lastMembQueryIntvlProperty = igmpInstance.GetIgmpInterfaceLastMembQueryIntvlTableProp(interfaceId);
                    var queryIntervalProperty = igmpInstance.GetIgmpInterfaceQueryIntervalTableProp(interfaceId);
                    var queryMaxResponseTimeProperty = igmpInstance.GetIgmpInterfaceQueryMaxResponseTimeTableProp(interfaceId);
                    var robustnessIntvlProperty = igmpInstance.GetIgmpInterfaceRobustnessIntvlTableProp(interfaceId);
                    var versionProperty = igmpInstance.GetIgmpInterfaceVersionTableProp(interfaceId);
                    var querierProperty =igmpInstance.GetIgmpInterfaceQuerierTableProp(interfaceId);

                    helper.AddCard(
                        igmpInstance.Address,
                        rxGenQueriesProperty,
                        rxGrpQueriesProperty,
                        rxGrpAndSrcQueriesProperty,
                        rxV1v2QueriesProperty,
                        rxV3ReportsProperty,
                        txGenQueriesProperty,
                        txGrpQueriesProperty,
                        txGrpAndSrcQueriesProperty,
                        fastLeaveStatusProperty,
                        lastMembQueryIntvlProperty,
                        queryIntervalProperty,
                        queryMaxResponseTimeProperty,
                        robustnessIntvlProperty,
                        versionProperty,
                        querierProperty);
                }
            }
            return data;
        }
        #endregion Data helper
    }
}
