/*
 * Models one VRRP protocol instance in the network configurator, with a single instance-wide id
 * and per-interface settings kept on its dependent elements. The VRRPDetails property is the main
 * read and write path. Reading turns port-addressed and service-addressed dependent elements into
 * VRRPDetail objects through AddToList. Writing creates or reuses dependent elements, stores the
 * settings, reserves the id on the VRF's load owner and deletes every element not mentioned. Load,
 * unload and modify requests become Scenario objects built by helper classes, using per-interface
 * table indexes from GetTableIndex. Non-measured instances register for domain events, answer
 * other protocols through the Handle overloads and unregister in DisableProtocol.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.GuiRD;

namespace BELROBEX.NetworkConfigurator.VRRP
{
    /// <summary>
    /// Each instance stands for one VRRP id shared by all of its dependent elements. The interval,
    /// address, priority and other per-interface values live on those elements, not on the
    /// instance.
    /// </summary>
    public class VRRP : NCProtocol, IVRRP
    {
        /// <summary>
        /// Name-based constructor for a new instance: it registers for domain events unless it is a
        /// measured-model copy, adds the id property, then sets the configuring state to Creation.
        /// Initialize writes into a local variable, so the caller's result reflects only the base
        /// constructor.
        /// </summary>
        public VRRP(INetworkElementContainer nc, string name, ref MethodResult result)
            : base(nc, name, ProtocolTypeName, ref result)
        {
            // Measured-model copies stay unregistered, so only the configured model's instances
            // are wired to the Handle methods through registration.
            if (!MeasuredModel)
            {
                BELROBEX.Common.DomainEvents.Register(this);
            }

            var res = MethodResult.OK;
            InitProperties();
            Initialize(ref res);
        }

        /// <summary>
        /// Constructor for an instance loaded by database id; unlike the name-based constructor it
        /// does not call Initialize, so the configuring state stays as the base constructor leaves
        /// it.
        /// </summary>
        public VRRP(INetworkElementContainer nc, int databaseId)
            : base(nc, databaseId)
        {
            if (!MeasuredModel)
            {
                BELROBEX.Common.DomainEvents.Register(this);
            }
            InitProperties();

        }

        /// <summary>
        /// Constructor taking an explicit Guid; it registers and adds the id property like the
        /// others and also skips Initialize.
        /// </summary>
        public VRRP(INetworkElementContainer nc, string name, Guid guid)
            : base(nc, name, ProtocolTypeName, guid)
        {
            if (!MeasuredModel)
            {
                BELROBEX.Common.DomainEvents.Register(this);
            }

            InitProperties();
        }

        /// <summary>
        /// Adds only the instance-level id property; the seven per-interface properties are created
        /// per dependent element by CreatePropertiesForDependentElement.
        /// </summary>
        private void InitProperties()
        {
            var methodResult = MethodResult.OK;

            AddProperty(new GenericNCProperty<int>(this, new IdProperty()));
        }

        /// <summary>
        /// Puts a freshly created instance into the Creation configuring state and always reports
        /// OK.
        /// </summary>
        internal void Initialize(ref MethodResult result)
        {
            result = MethodResult.OK;
            ConfiguringState = Protocol.ConfiguringState.Creation;
        }

        /// <summary>
        /// Type key passed to the base constructors; it evaluates to the class name, "VRRP".
        /// </summary>
        public static string ProtocolTypeName { get { return typeof(VRRP).Name; } }

        #region Properties

        /// <summary>
        /// VRRP id of this instance, stored in IdProperty with default DEFAULT_PROPNAME_ID (1).
        /// Errors from the property store are not passed out of either accessor.
        /// </summary>
        public int VRRPId
        {
            get
            {
                var res = MethodResult.OK;
                return GetPropertyValue<int>(typeof(IdProperty).Name, ref res);
            }
            set
            {
                var res = MethodResult.OK;
                SetPropertyValue(typeof(IdProperty).Name, value, ref res);
            }
        }

        #endregion

        #region VRRP details

        /// <summary>
        /// Published limit of 24 selected interfaces per element, for use by other code.
        /// </summary>
        public const int MaxNumberSelectedInterfacesPerElement = 24;
        /// <summary>
        /// Port-addressed entries are read first and service-addressed ones second, so the returned
        /// order follows address type. Each read builds new VRRPDetail objects, so editing a
        /// returned detail changes nothing until the list is assigned back.
        /// </summary>
        public List<VRRPDetail> VRRPDetails
        {
            get
            {
                var vrrpDetails = new List<VRRPDetail>();

                foreach (var dependentElement in GetDependentElements(AddressType.PortAddress))
                {
                    AddToList(vrrpDetails, dependentElement);
                }

                foreach (var dependentElement in GetDependentElements(AddressType.ServiceAddress))
                {
                    AddToList(vrrpDetails, dependentElement);
                }
                return vrrpDetails;
            }
            set
            {
                // Reconciles the dependent elements with the given list. Each detail ensures three
                // elements: a pair (VRF protocol, interface), one for the VRF alone, and one for
                // the VRF's load owner. Every element in DependentElements not collected here has
                // its id unreserved and is deleted, so assigning an empty list removes all of
                // them.
                var dependentElementsInUse = new List<IProtocolDependentElement>();
                var res = MethodResult.OK;

                foreach (var vrrpDetail in value)
                {
                    // Pair key: the VRF protocol found at ProtocolAddress first, then the port or
                    // service interface found at Address.
                    var vrrpIf = new List<IElementNc>
                    {
                        Owner.FindElement<INCProtocol>(vrrpDetail.ProtocolAddress),
                        Owner.FindElement<IElementNc>(vrrpDetail.Address)
                    };
                    // An existing pair element is reused, so assigning the same details again only
                    // overwrites its properties instead of adding duplicates.
                    var pde = GetProtocolDependentElement(vrrpIf, ref res, false);
                    if (pde == null)
                    {
                        pde = AddProtocolDependentElement(vrrpIf);
                    }
                    dependentElementsInUse.Add(pde);
                    // Stores all values of the detail and forces Selected to true on the pair
                    // element.
                    SetVRRPDetailsProperties(vrrpDetail, pde);

                    // A second element keyed by the VRF address alone makes the VRF itself a
                    // dependent of this protocol.
                    var vrifPde = GetProtocolDependentElement(vrrpDetail.ProtocolAddress, ref res);
                    if (vrifPde == null)
                    {
                        var vrif = Owner.FindElement<IElementNc>(vrrpDetail.ProtocolAddress);
                        // The key list is reused for the single-element lookup after the pair
                        // element has already been stored.
                        vrrpIf.Clear();
                        vrrpIf.Add(vrif);
                        vrifPde = AddProtocolDependentElement(vrrpIf);
                    }
                    dependentElementsInUse.Add(vrifPde);

                    // The VRF's load owner is added as a dependent too and its VRRP id is reserved
                    // on it.
                    var vrfElement = ((IVirtualRouter)vrifPde.NcElement).LoadOwner;
                    AddProtocolDependentElement(vrfElement);
                    ((IVRRPEnabledElement)vrfElement).ReserveVRRPId(VRRPId, ref res);

                    // The load owner's element is looked up by address so that it counts as in
                    // use. The Contains check keeps it from being added twice when several details
                    // share one load owner.
                    var pdeInVRF = GetProtocolDependentElement(vrfElement.Address, ref res);

                    if (!dependentElementsInUse.Contains(pdeInVRF))
                    {
                        dependentElementsInUse.Add(pdeInVRF);
                    }

                }

                // Cleanup pass: anything not marked in use by the loop above is released and
                // deleted.
                foreach (var dependentElement in DependentElements)
                {
                    if (!dependentElementsInUse.Contains(dependentElement))
                    {
                        // Only members that can hold VRRP ids give the id back before the element
                        // is deleted.
                        foreach (var element in dependentElement.NetworkElements.OfType<IVRRPEnabledElement>())
                        {
                            element.UnReserveVRRPId(VRRPId, ref res);
                        }

                        DeleteProtocolDependentElement(dependentElement);
                    }
                }
            }
        }

        /// <summary>
        /// Lists only pair elements whose Selected flag is true. Unlike VRRPDetails,
        /// service-addressed elements come before port-addressed ones.
        /// </summary>
        public List<SelectedInterface> SelectedInterfaces
        {
            get
            {
                var selectedInterfaces = new List<SelectedInterface>();
                foreach (var pde in GetDependentElements(AddressType.ServiceAddress))
                {
                    var methodResult = MethodResult.OK;
                    var selected = ((INCPropertyContainer)pde).GetPropertyValue<bool>(typeof(SelectedProperty).Name, ref methodResult);
                    var groupId = ((INCPropertyContainer)pde).GetPropertyValue<int>(typeof(GroupIdProperty).Name, ref methodResult);
                    if (selected)
                    {
                        // Each entry pairs the VRF protocol's address with the interface address
                        // and carries the stored group id.
                        selectedInterfaces.Add(new SelectedInterface(pde.GetNetWorkElement<INCProtocol>().Address, VirtualRouter.GetInterfaceAddress(pde), groupId));
                    }
                }

                foreach (var pde in GetDependentElements(AddressType.PortAddress))
                {
                    var methodResult = MethodResult.OK;
                    var selected = ((INCPropertyContainer)pde).GetPropertyValue<bool>(typeof(SelectedProperty).Name, ref methodResult);
                    var groupId = ((INCPropertyContainer)pde).GetPropertyValue<int>(typeof(GroupIdProperty).Name, ref methodResult);
                    if (selected)
                    {
                        selectedInterfaces.Add(new SelectedInterface(pde.GetNetWorkElement<INCProtocol>().Address, VirtualRouter.GetInterfaceAddress(pde), groupId));
                    }
                }

                return selectedInterfaces;
            }
        }

        /// <summary>
        /// Reads the seven stored settings from a pair element and appends one VRRPDetail, passing
        /// string.Empty in the slot before the group id. When a measured counterpart is given, its
        /// IPv4 is copied into OldIPv4, so the configured and measured virtual addresses travel
        /// together.
        /// </summary>
        public static void AddToList(List<VRRPDetail> vrrpDetails, IProtocolDependentElement pde, IProtocolDependentElement measuredPde = null)
        {
            var methodResult = MethodResult.OK;
            var interval = ((INCPropertyContainer)pde).GetPropertyValue<int>(typeof(IntervalProperty).Name, ref methodResult);
            var preempt = ((INCPropertyContainer)pde).GetPropertyValue<bool>(typeof(PreemptProperty).Name, ref methodResult);
            var authkey = ((INCPropertyContainer)pde).GetPropertyValue<string>(typeof(TextAuthentication).Name, ref methodResult);
            var ipv4 = ((INCPropertyContainer)pde).GetPropertyValue<string>(typeof(IPV4Property).Name, ref methodResult);
            var priority = ((INCPropertyContainer)pde).GetPropertyValue<int>(typeof(PriorityProperty).Name, ref methodResult);
            var groupId = ((INCPropertyContainer)pde).GetPropertyValue<int>(typeof(GroupIdProperty).Name, ref methodResult);
            // The protocol address comes from the protocol member of the pair; the interface
            // address comes from VirtualRouter.GetInterfaceAddress.
            var vrrpDetail = new VRRPDetail(pde.GetNetWorkElement<INCProtocol>().Address, VirtualRouter.GetInterfaceAddress(pde),
                                          ipv4, interval, priority, preempt, authkey, string.Empty,groupId);
            if (measuredPde != null)
            {
                vrrpDetail.OldIPv4 = ((INCPropertyContainer)measuredPde).GetPropertyValue<string>(typeof(IPV4Property).Name, ref methodResult);
            }

            vrrpDetails.Add(vrrpDetail);
        }

        /// <summary>
        /// Writes a VRRPDetail into a pair element's properties. Selected is always set to true,
        /// and the detail's OldIPv4 is not stored.
        /// </summary>
        private static void SetVRRPDetailsProperties(VRRPDetail vrrpDetail, IProtocolDependentElement pde)
        {
            var result = MethodResult.OK;
            ((INCPropertyContainer)pde).SetPropertyValue(typeof(SelectedProperty).Name, true, ref result);
            ((INCPropertyContainer)pde).SetPropertyValue(typeof(IntervalProperty).Name, vrrpDetail.Interval, ref result);
            ((INCPropertyContainer)pde).SetPropertyValue(typeof(PreemptProperty).Name, vrrpDetail.Preempt, ref result);
            ((INCPropertyContainer)pde).SetPropertyValue(typeof(TextAuthentication).Name, vrrpDetail.TextAuthentication, ref result);
            ((INCPropertyContainer)pde).SetPropertyValue(typeof(IPV4Property).Name, vrrpDetail.IPv4, ref result);
            ((INCPropertyContainer)pde).SetPropertyValue(typeof(PriorityProperty).Name, vrrpDetail.Priority, ref result);
            ((INCPropertyContainer)pde).SetPropertyValue(typeof(GroupIdProperty).Name, vrrpDetail.GroupId, ref result);
        }
        #endregion

        #region IVRRP interface

        /// <summary>
        /// Only dependents of exactly two elements, where either one is a port or service address,
        /// get the seven per-interface properties, each created with a null owner. Example: a (VRF,
        /// VLAN) pair gets seven properties, while a single-element dependent such as the VRF or
        /// its load owner gets an empty list.
        /// </summary>
        public override List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared)
        {
            var properties = new List<IProperty>();

            if (elementList.Count == 2)
            {
                var firstElement = elementList[0];
                var secondElement = elementList[1];

                if (firstElement.AddressType == AddressType.ServiceAddress ||
                    firstElement.AddressType == AddressType.PortAddress ||
                    secondElement.AddressType == AddressType.ServiceAddress ||
                    secondElement.AddressType == AddressType.PortAddress)
                {
                    properties.Add(new GenericNCProperty<int>(null, new IntervalProperty()));
                    properties.Add(new GenericNCProperty<string>(null, new IPV4Property()));
                    properties.Add(new GenericNCProperty<bool>(null, new SelectedProperty()));
                    properties.Add(new GenericNCProperty<bool>(null, new PreemptProperty()));
                    properties.Add(new GenericNCProperty<int>(null, new PriorityProperty()));
                    properties.Add(new GenericNCProperty<int>(null, new GroupIdProperty()));
                    properties.Add(new GenericNCProperty<string>(null, new TextAuthentication()));
                }
            }

            return properties;
        }

        #endregion

        /// <summary>
        /// A VRRP-enabled element reports its own instance limit, a virtual router reports its
        /// per-VRF limit, and any other element is unlimited (int.MaxValue). The VRRP-enabled check
        /// runs first, so an element implementing both interfaces uses MaxNumberVRRPInstances.
        /// </summary>
        public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element)
        {
            var vrrpElement = element as IVRRPEnabledElement;
            if (vrrpElement != null) return vrrpElement.MaxNumberVRRPInstances;
            var ncElement = element as IVirtualRouter;
            return ncElement != null ? ((IVirtualRouter)ncElement).MaxNumberVRRPInstancesPerVRF : int.MaxValue;
        }

        /// <summary>
        /// Adds the element as a single-element dependent and sets result to OK, replacing any
        /// incoming value.
        /// </summary>
        public override void AddElementToProtocol(IElementNc element, ref MethodResult result)
        {
            AddProtocolDependentElement(element);
            result = MethodResult.OK;
        }

        /// <summary>
        /// Deletes the dependent element for this element and sets result to OK, replacing any
        /// incoming value.
        /// </summary>
        public override void RemoveElementFromProtocol(IElementNc element, ref MethodResult result)
        {
            DeleteProtocolDependentElement(element);
            result = MethodResult.OK;
        }

        /// <summary>
        /// Bounds of a VRRP id: 1 through 255.
        /// </summary>
        public const int MinVRRPId = 1;
        public const int MaxVRRPId = 255;
        /// <summary>
        /// After the base class loads the instance, the id reservation on every involved
        /// VRRP-enabled load owner is handed to result.ExecuteIfSucces. This mirrors the
        /// UnReserveVRRPId calls in Unserialize.
        /// </summary>
        public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            base.Deserialize(database, ref result, deserializationInfo);
            result.ExecuteIfSucces(() => ReserveVRRPIdsForAllLoadableCards());
        }

        /// <summary>
        /// Reservation errors collect in a local result that is not returned to the caller.
        /// </summary>
        private void ReserveVRRPIdsForAllLoadableCards()
        {
            var res = MethodResult.OK;
            foreach (var loadOwner in GetAllInvolvedLoadOwners().OfType<IVRRPEnabledElement>())
            {
                loadOwner.ReserveVRRPId(VRRPId, ref res);
            }
        }

        /// <summary>
        /// Names exported to the DDMib model: the instance id, the seven per-interface settings and
        /// the protocol name.
        /// </summary>
        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>
            {
                typeof(IdProperty).Name,
                typeof(IntervalProperty).Name,
                typeof(IPV4Property).Name,
                typeof(PreemptProperty).Name,
                typeof(PriorityProperty).Name,
                typeof(ProtocolNameProperty).Name,
                typeof(SelectedProperty).Name,
                typeof(TextAuthentication).Name,
                typeof(GroupIdProperty).Name
            };
        }

        /// <summary>
        /// Maps a property name to its default value converted to T with Convert.ChangeType. At
        /// most one branch matches, and an unlisted name, including ProtocolNameProperty, yields
        /// default(T). Example: IntervalProperty as int gives 1000; SelectedProperty as bool gives
        /// false. The id default is the literal 1, the same value as DEFAULT_PROPNAME_ID.
        /// </summary>
        public override T GetDefaultDDMibPropertyValue<T>(IProtocolDependentElement pde, string propertyName, int ddmibVersion)
        {
            var result = default(T);

            if (propertyName.Equals(typeof(IdProperty).Name))
            {
                result = (T)Convert.ChangeType(1, typeof(T));
            }

            if (propertyName.Equals(typeof(IntervalProperty).Name))
            {
                result = (T)Convert.ChangeType(DEFAULT_PROPNAME_INTERVAL, typeof(T));
            }

            if (propertyName.Equals(typeof(IPV4Property).Name))
            {
                result = (T)Convert.ChangeType(DEFAULT_PROPNAME_IPV4, typeof(T));
            }

            if (propertyName.Equals(typeof(PreemptProperty).Name))
            {
                result = (T)Convert.ChangeType(DEFAULT_PROPNAME_PREEMPT, typeof(T));
            }

            if (propertyName.Equals(typeof(PriorityProperty).Name))
            {
                result = (T)Convert.ChangeType(DEFAULT_PROPNAME_PRIORITY, typeof(T));
            }

            if (propertyName.Equals(typeof(GroupIdProperty).Name))
            {
                result = (T)Convert.ChangeType(DEFAULT_PROPNAME_GROUPID, typeof(T));
            }


            if (propertyName.Equals(typeof(SelectedProperty).Name))
            {
                result = (T)Convert.ChangeType(DEFAULT_PROPNAME_SELECTED, typeof(T));
            }

            if (propertyName.Equals(typeof(TextAuthentication).Name))
            {
                result = (T)Convert.ChangeType(DEFAULT_PROPNAME_TEXTAUTHENTICATION, typeof(T));
            }

            return result;
        }

        /// <summary>
        /// Never allows automatic removal. It records an error naming the element and this protocol
        /// that asks for the enabled protocols to be removed first.
        /// </summary>
        public override bool CanBeAutoRemoved(IElementNc elementNc, ref MethodResult result)
        {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.deleteFailedRemoveEnabledProtocolsFirst, elementNc, this));
            return false;
        }

        #region handle loadunload


        /// <summary>
        /// Filters VRRPDetails down to the entries that touch the given element. A port entry
        /// matches when the port's parent address is the element. A service entry matches when the
        /// element is among the AllInvolvedCards of the interface at that address.
        /// </summary>
        public List<VRRPDetail> GetVRRPDetailsForElement(Address elementAddress)
        {
            var vrrpDetailsElement = new List<VRRPDetail>();

            foreach (var vrrpDetail in VRRPDetails)
            {
                //add all PDEs which are direct children from element
                if (vrrpDetail.Address.AddressType == (AddressType.PortAddress))
                {
                    var loadableElementAddr = vrrpDetail.Address;

                    if (elementAddress.Equals(loadableElementAddr.ParentAddress)) vrrpDetailsElement.Add(vrrpDetail);
                }
                //add PDEs whose interfaces involve the element
                else if (vrrpDetail.Address.AddressType == (AddressType.ServiceAddress))
                {
                    var interfaceAddr = vrrpDetail.Address;
                    // Precondition: every service address in the details must resolve to an
                    // IVrfEnabledInterface.
                    var loadOwners = Owner.FindElement<IVrfEnabledInterface>(interfaceAddr).AllInvolvedCards;
                    foreach (var loadOwno in loadOwners)
                    {
                        if (loadOwno.Address.Equals(elementAddress))
                        {
                            vrrpDetailsElement.Add(vrrpDetail);
                            break;
                        }
                    }
                }
            }
            return vrrpDetailsElement;
        }

        /// <summary>
        /// Index of a VLAN in the table of the VRF that is loaded on the given element and lists
        /// that VLAN. Returns -1 when the interface or such a VRF cannot be found.
        /// </summary>
        private int GetTableIndexForVLAN(Address address, IElementNc element)
        {
            var res = MethodResult.OK;
            var vlan = Owner.FindElement<IVrfEnabledInterface>(address);
            var vrf = Owner.ProtocolList.OfType<VirtualRouter>().FirstOrDefault(p => p.LoadOwner.Equals(element) && p.VlanList.Any(v => v.Address.Equals(address)));
            return vlan != null && vrf != null ? vrf.GetUsedInterfaceID(vlan, ref res) : -1;
        }

        /// <summary>
        /// A port's table index is its hardware port number, but only when the port's load owner
        /// equals the element's address; otherwise it is -1.
        /// </summary>
        private int GetTableIndexForPort(Address address, IElementNc element)
        {
            var port = Owner.FindElement<NCPort>(address);

            return port != null && port.LoadOwner.Equals(element.Address)
                       ? port.HardwarePortNumber
                       : -1;
        }

        /// <summary>
        /// Service addresses are indexed as VLANs; every other address type is indexed as a port.
        /// </summary>
        private int GetTableIndex(Address address, IElementNc element)
        {
            return address.AddressType == AddressType.ServiceAddress
                       ? GetTableIndexForVLAN(address, element)
                       : GetTableIndexForPort(address, element);
        }

        /// <summary>
        /// Fills the map keyed by the address string. Keys already present are kept, so when an
        /// address appears in several lists the first computed index wins. Entries of -1 are stored
        /// as well.
        /// </summary>
        public void SetTableIndexes(Dictionary<string, int> tableIndexes, List<VRRPDetail> vrrpDetails, IVRRPEnabledElement element)
        {
            foreach (var vrrpDetail in vrrpDetails)
            {
                if (!tableIndexes.ContainsKey(vrrpDetail.Address.ToString()))
                {
                    tableIndexes.Add(vrrpDetail.Address.ToString(), GetTableIndex(vrrpDetail.Address, element));
                }
            }
        }

        /// <summary>
        /// Collects the distinct address strings of the router ports and VLANs of every virtual
        /// router enabled on the element, listing each VRF's ports before its VLANs.
        /// </summary>
        private static List<string> GetVRFInterfaces(IVRRPEnabledElement element)
        {
            var enabledProtocols = ((IElementNc)element).GetAllEnabledProtocols();

            List<string> vrfInterfaces = new List<string>();
            foreach (var eachProtocol in enabledProtocols)
            {
                if (eachProtocol is IVirtualRouter)
                {
                    var thisInstance = eachProtocol as IVirtualRouter;
                    foreach (var port in thisInstance.RouterPorts)
                    {
                        if (!vrfInterfaces.Contains(port.Address.ToString()))
                        {
                            vrfInterfaces.Add(port.Address.ToString());
                        }
                    }

                    foreach (var vlan in thisInstance.VlanList)
                    {
                        if (!vrfInterfaces.Contains(vlan.Address.ToString()))
                        {
                            vrfInterfaces.Add(vlan.Address.ToString());
                        }
                    }
                }
            }
            return vrfInterfaces;
        }
        /// <summary>
        /// Loading needs no VRRP-specific steps, so this returns a scenario that carries only the
        /// element's address.
        /// </summary>
        public override Scenario GetLoadNCElementScenarios(ILoadableElementNC element)
        {
            return new Scenario(element.Address);
        }

        /// <summary>
        /// The helper receives this protocol, the details touching the element, table indexes,
        /// whether the measured element still has a VRRP protocol, and the VRF interfaces in use.
        /// The element's own unload scenario is then combined with the generic DDMib unload. An
        /// element that is not VRRP-enabled only logs a warning and gets the bare scenario.
        /// </summary>
        protected internal override Scenario GetUnloadNCElementScenarios(ILoadableElementNC element, IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            var scenario = new Scenario(element.Address);
            var loadableElement = element as IVRRPEnabledElement;
            // Precondition: the element must also exist in nc at the same address; the VRRP count
            // below is read from it.
            var measuredElement = nc.FindElement<ILoadableElementNC>(element.Address);
            var helper = new VRRPCreateHelper(element.Address);
            if (loadableElement == null)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning,"Element {0} should be of type IVRRPEnabledElement", element.Address);
                return scenario;
            }

            helper.Protocol = this;
            helper.VRRPDetails = GetVRRPDetailsForElement(element.Address);

            // Indexes are computed for every detail of this instance, not only those in
            // helper.VRRPDetails. Details on other elements get -1: ports owned elsewhere, or
            // VLANs without a matching VRF on this element.
            SetTableIndexes(helper.TableIndexes, VRRPDetails, loadableElement);
            // IsLastVrrpInstance is true when the measured element's enabled protocols contain no
            // VRRP at all.
            var otherProtocolsInLoadowner = measuredElement.GetAllEnabledProtocols().Where(p => p is VRRP);
            helper.IsLastVrrpInstance = !otherProtocolsInLoadowner.Any();
            helper.UsedVRFInterfaces = GetVRFInterfaces(loadableElement);

            scenario.Combine(loadableElement.GenerateUnloadScenario(helper));
            scenario.Combine(DDMibFactoryProtocolHelper<VRRP>.UnloadProtocol(element, this));

            return scenario;
        }

        public override Scenario GetModifyNCElementScenarios(ILoadableElementNC element, ICollection<string> changedProperties, IMeasuredModel measuredModel)
        {
            return new Scenario(element.Address);
        }

        /// <summary>
        /// Hands the loaded, unloaded and modified dependent elements to a VRRPModifyHelper.
        /// DoPreparations must run before the three SetTableIndexes calls, because they read the
        /// add, delete and update lists it fills. Precondition: the element must be an
        /// IVRRPEnabledElement.
        /// </summary>
        public override Scenario GetPDEModificationScenarios(ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
        {
            var loadableElement = element as IVRRPEnabledElement;
            var helper = new VRRPModifyHelper();
            helper.ElementAddress = loadableElement.Address;
            helper.VrId = VRRPId;
            helper.PdesToLoad = pdesToLoad;
            helper.PdesToUnload = pdesToUnload;
            helper.PdesToModify = pdesToModify;
            helper.UsedVRFInterfaces = GetVRFInterfaces(loadableElement);
            helper.NetworkConfigurator = Owner as INetworkConfigurator;
            helper.DoPreparations();
            SetTableIndexes(helper.TableIndexes, helper.VrrpDetailsToAdd, loadableElement);
            SetTableIndexes(helper.TableIndexes, helper.VrrpDetailsToDelete, loadableElement);
            SetTableIndexes(helper.TableIndexes, helper.VrrpDetailsToUpdate, loadableElement);

            return loadableElement.GenerateScenario(helper);
        }

        /// <summary>
        /// Acts only when a virtual router's scenarios are being prepared and this live instance
        /// has a measured copy. For each unloaded dependent that is a VRF-enabled interface
        /// selected on that VRF, it adds one removal step per matching measured detail. It then
        /// sets the scenario on the event and returns true.
        /// </summary>
        public bool Handle(ILoadPreScenarios domainEvent)
        {
            if (!(domainEvent.Protocol is VirtualRouter))
            {
                return false;
            }
            // The measured copy is found by this instance's Guid; selected interfaces, details,
            // the VRRP id and table indexes are all read from that copy.
            var pdeProtocol = domainEvent.MeasuredModel.FindNetworkElement<VRRP>(Guid);
            if (pdeProtocol == null || MeasuredModel)
            {
                return false;
            }

            var scenario = new Scenario(domainEvent.Element.Address);

            foreach (var pde in domainEvent.PdesToUnload)
            {
                var ncElement = pde.NcElement;
                if (ncElement != null && ncElement is IVrfEnabledInterface)
                {
                    var si = new SelectedInterface(domainEvent.Protocol.Address, ncElement.Address);
                    foreach (var selectInf in pdeProtocol.SelectedInterfaces)
                    {
                        if (selectInf.InterfaceAddress.Equals(si.InterfaceAddress) && selectInf.ProtocolAddress.Equals(si.ProtocolAddress))
                        {
                            foreach (var vrrpDetail in pdeProtocol.VRRPDetails)
                            {
                                if (vrrpDetail.Address.Equals(si.InterfaceAddress))
                                {
                                    var index = pdeProtocol.GetTableIndex(vrrpDetail.Address, domainEvent.Element);
                                    // An index of -1 means the interface has no table slot on this
                                    // element, so no removal step is added for that detail.
                                    if (index > -1)
                                        scenario.Combine(((IVRRPEnabledElement)domainEvent.Element).RemoveVrrpDetailScenario(pdeProtocol.VRRPId, index, vrrpDetail));
                                }
                            }
                        }
                    }
                }
            }

            domainEvent.Scenario = scenario;
            return true;
        }

        public bool Handle(IDoesInterfaceIpAddressConflictsWithOtherProtocol domainEvent)
        {
            foreach (var selInterface in SelectedInterfaces)
            {
                if (domainEvent.Vlan != null)
                {
                    if (selInterface.InterfaceAddress.Equals(domainEvent.Vlan.Address))
                    {
                        foreach (var vrrpDetail in VRRPDetails)
                        {
                            if (domainEvent.IpAddress.StartsWith(vrrpDetail.IPv4 + "/"))
                            {
                                domainEvent.IsConflicted = true;
                                return true;
                            }
                        }
                    }
                }
                else if (domainEvent.Port != null && selInterface.InterfaceAddress.AddressType == AddressType.PortAddress)
                {
                    var loadablePort = Owner.FindElement<INCPort>(selInterface.InterfaceAddress);
                    // Only selected ports with exactly one connection are compared, and they are
                    // matched against the first connection of the event's port. Precondition: the
                    // event's port has at least one connection.
                    if (loadablePort.Connections.Count == 1 && loadablePort.Connections[0].Address.Equals(domainEvent.Port.Connections[0].Address))
                    {
                        foreach (var vrrpDetail in VRRPDetails)
                        {
                            if (domainEvent.IpAddress.StartsWith(vrrpDetail.IPv4 + "/"))
                            {
                                domainEvent.IsConflicted = true;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false without adding anything when the affected VRF is itself enabled on this
        /// protocol. Otherwise it builds one translated line for each removed interface this
        /// protocol still depends on and records the text under this protocol's address.
        /// </summary>
        public bool Handle(IDoesVRFInterfaceRemoveAffectOtherProtocols domainEvent)
        {
            if (GetEnabledProtocols<IVirtualRouter>().Contains(domainEvent.VrfInstance))
            {
                return false;
            }

            var messageText = string.Empty;
            foreach (var nc in domainEvent.Interfaces)
            {
                // Each interface is checked against the network elements of all dependent elements
                // together.
                if (DependentElements.SelectMany(e => e.NetworkElements).Contains(nc))
                {
                    messageText += Environment.NewLine;
                    messageText += string.Format(GuiTranslation.Translate("InterfaceUsedInProtocol"), nc, Name);
                }
            }

            if (!string.IsNullOrEmpty(messageText))
            {
                domainEvent.AffectedProtocols.AddIfNotExists(Address.ToString(), messageText);
            }

            return true;
        }

        public bool Handle(IGetProtocolIPAddressesForService domainEvent)
        {
            var res = MethodResult.OK;
            if (!VRRPDetails.Any(d => d.Address.Equals(domainEvent.ServiceAddress)))
            {
                return true;
            }

            var vrrpDetail = VRRPDetails.First(d => d.Address.Equals(domainEvent.ServiceAddress));
            var subnetmask = IPAddressHelper.FromString(Owner.FindElement<IVirtualRouter>(vrrpDetail.ProtocolAddress).VlanIPAddresses.First(v => v.Key.Address.Equals(domainEvent.ServiceAddress)).Value, ref res);
            var vrrpIPAddress = IPAddressHelper.FromIPAddress(IPAddressHelper.FromStringNoSuffix(vrrpDetail.IPv4, ref res).IP, subnetmask.SubnetMask, ref res);
            domainEvent.DependentProtocols.Add(Address, vrrpIPAddress.ToString());
            return true;
        }

        public bool Handle(IModifyProtocolIPAddressesForService domainEvent)
        {
            if (!domainEvent.DependentProtocols.Any(p => p.Key.Equals(Address)))
            {
                return true;
            }

            var newDetails = new List<VRRPDetail>();
            // VRRPDetails builds fresh objects on every read, so the edits persist only through
            // the assignment at the end. That assignment rewrites the dependent elements and
            // reserves the id again.
            newDetails.AddRange(VRRPDetails);
            foreach (var detail in newDetails.Where(d => d.Address.Equals(domainEvent.ServiceAddress)))
            {
                var newAddress = domainEvent.DependentProtocols[Address].Split('/')[0];
                if (!detail.IPv4.Equals(newAddress))
                {
                    detail.IPv4 = domainEvent.DependentProtocols[Address].Split('/')[0];
                    UpdateGuid();
                }
            }
            VRRPDetails = newDetails;
            return true;
        }

        #endregion


        /// <summary>
        /// This protocol requires the L3 license type.
        /// </summary>
        protected override LicenseType? UsedLicenseType { get { return LicenseType.L3; } }


        /// <summary>
        /// When a virtual router loses a child interface, the pair element (VRF, child) is deleted
        /// if it exists. The protocol is then enabled on the VRF again, once for each selected
        /// interface that still belongs to it.
        /// </summary>
        public override void NotifyDependentElementChildRemoved(IElementNc dependentElement, IElementNc removedChild)
        {
            if (dependentElement is IVirtualRouter)
            {
                var nclist = new List<IElementNc>();
                // The virtual router is looked up as a protocol because pair keys hold the VRF
                // protocol first and the interface second, as in the VRRPDetails setter.
                var parentCard = Owner.FindElement<INCProtocol>(dependentElement.Address);
                nclist.Add(parentCard);
                nclist.Add(Owner.FindElement<IElementNc>(removedChild.Address));
                var methodResult = MethodResult.OK;
                var pde = GetProtocolDependentElement(nclist, ref methodResult, false);
                if (pde != null)
                {
                    DeleteProtocolDependentElement(pde);
                    var selInterfaces = SelectedInterfaces;
                    foreach (var selInterf in selInterfaces)
                    {
                        if (selInterf.ProtocolAddress.Equals(parentCard.Address))
                        {
                            var result = MethodResult.OK;
                            dependentElement.EnableProtocol(this, ref result);
                        }
                    }
                }


            }
        }

        /// <summary>
        /// Unregisters from domain events, disables this protocol on every network element of each
        /// dependent element, detaches each dependent element, and then releases the licenses.
        /// </summary>
        protected internal override void DisableProtocol()
        {
            BELROBEX.Common.DomainEvents.Unregister(this);
            foreach (var pde in DependentElements)
            {
                foreach (var nc in pde.NetworkElements)
                {
                    nc.DisableProtocol(this);
                }

                pde.RemoveProtocol(this);
            }

            DisableLicenses();
        }

        /// <summary>
        /// Releases the VRRP id on each involved VRRP-enabled load owner before the base class
        /// removes the instance. This is the counterpart of Deserialize, which reserves the id
        /// after loading; errors accumulate in result.
        /// </summary>
        public override void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            foreach (var loadOwner in GetAllInvolvedLoadOwners().OfType<IVRRPEnabledElement>())
            {
                loadOwner.UnReserveVRRPId(VRRPId, ref result);
            }
            base.Unserialize(database, transactionId, ref result);
        }

        /// <summary>
        /// For each involved card, table indexes are computed for all details. Each detail whose
        /// VRF is loaded on that card adds one interface with seven monitored values. The method
        /// returns null as soon as any involved card is not VRRP-enabled, even after earlier cards
        /// were processed.
        /// </summary>
        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            var monitoringData = new VRRPMonitoringData();
            var monitoringDataHandler = new VRRPMonitoringDataHandler(monitoringData);

            foreach (var card in GetAllInvolvedCards())
            {
                var vrrpEnabledElement = card as IVRRPEnabledElement;
                if (vrrpEnabledElement == null)
                {
                    return null;
                }

                var tableIndexes = new Dictionary<string, int>();
                SetTableIndexes(tableIndexes, VRRPDetails, vrrpEnabledElement);

                foreach (var vrrpDetail in this.VRRPDetails)
                {

                    var vrf = Owner.FindElement<VirtualRouter>(vrrpDetail.ProtocolAddress);

                    if (vrf.LoadOwner.Address.Equals(vrrpEnabledElement.Address))
                    {
                        // Port details use offset 0, and VLAN details use their VRF table index
                        // plus L3_Vlan0Index. Example: a VLAN at table index 2 gets offset 39.
                        var offset = 0;
                        if (vrrpDetail.Address.AddressType == AddressType.ServiceAddress)
                        {
                            offset = tableIndexes[vrrpDetail.Address.ToString()] + L3_Vlan0Index;
                        }
                        var stateProperty = vrrpEnabledElement.GetInterfaceStateMonitoringProperty(vrrpDetail.Address, offset, VRRPId);
                        var becomeMasterStatsProperty = vrrpEnabledElement.GetInterfaceStatsBecomeMasterMonitoringProperty(vrrpDetail.Address, offset, VRRPId);
                        var advertiseRcvdStatsProperty = vrrpEnabledElement.GetInterfaceStatsAdvertiseRcvdMonitoringProperty(vrrpDetail.Address, offset, VRRPId);
                        var advertiseintervalErrorsStatsProperty = vrrpEnabledElement.GetInterfaceStatsAdvertiseIntervalErrorsMonitoringProperty(vrrpDetail.Address, offset, VRRPId);
                        var authFailuresStatsProperty = vrrpEnabledElement.GetInterfaceStatsAuthFailuresMonitoringProperty(vrrpDetail.Address, offset, VRRPId);
                        var authTypemismatchStatsProperty = vrrpEnabledElement.GetInterfaceStatsAuthTypeMismatchMonitoringProperty(vrrpDetail.Address, offset, VRRPId);
                        var virtualMacAddressStatsProperty = vrrpEnabledElement.GetInterfaceVirtualMacAddressMonitoringProperty(vrrpDetail.Address, offset, VRRPId);

                        monitoringDataHandler.AddInterface(vrrpEnabledElement.Address, vrrpDetail.ProtocolAddress, vrrpDetail.Address,
                                                           vrrpDetail.IPv4, vrrpDetail.GroupId,
                                                           stateProperty, becomeMasterStatsProperty, advertiseRcvdStatsProperty,
                                                           advertiseintervalErrorsStatsProperty,
                                                           authFailuresStatsProperty,
                                                           authTypemismatchStatsProperty,
                                                           virtualMacAddressStatsProperty);
                    }
                }
            }

            return monitoringData;
        }

        /// <summary>
        /// Added to a VLAN's table index to form the monitoring offset; ports use 0.
        /// </summary>
        public static readonly int L3_Vlan0Index = 37;

        #region property implementations

        /// <summary>
        /// Per-interface interval setting on a pair element; it defaults to
        /// DEFAULT_PROPNAME_INTERVAL.
        /// </summary>
        private class IntervalProperty :NCPropertyImplementation<int>
        {

            public override int GetDefaultValue()
            {
                return DEFAULT_PROPNAME_INTERVAL;
            }
        }

        /// <summary>
        /// Also returned by GetDefaultDDMibPropertyValue for the interval.
        /// </summary>
        public const int DEFAULT_PROPNAME_INTERVAL = 1000;

        /// <summary>
        /// Instance-level property backing VRRPId; the DDMib default for it is the literal 1, which
        /// matches this value.
        /// </summary>
        private class IdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_PROPNAME_ID;
            }
        }

		public const int DEFAULT_PROPNAME_ID = 1;

        /// <summary>
        /// Per-pair flag that starts false. The VRRPDetails setter always sets it to true, so pairs
        /// written through that setter appear in SelectedInterfaces.
        /// </summary>
        private class SelectedProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_PROPNAME_SELECTED;
            }
        }

		public const bool DEFAULT_PROPNAME_SELECTED = false;

        /// <summary>
        /// Per-pair preempt setting, true by default.
        /// </summary>
        private class PreemptProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_PROPNAME_PREEMPT;
            }
        }

		public const bool DEFAULT_PROPNAME_PREEMPT = true;

        /// <summary>
        /// Per-pair text authentication key, stored as a string and returned in
        /// VRRPDetail.TextAuthentication.
        /// </summary>
        private class TextAuthentication : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return DEFAULT_PROPNAME_TEXTAUTHENTICATION;
            }
        }

		public const string DEFAULT_PROPNAME_TEXTAUTHENTICATION = "";

        /// <summary>
        /// Virtual IPv4 address kept as text without a prefix length; the modify handler strips
        /// anything after '/' before storing it.
        /// </summary>
        private class IPV4Property : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return DEFAULT_PROPNAME_IPV4;
            }
        }

		public const string DEFAULT_PROPNAME_IPV4 = "";


        /// <summary>
        /// Per-pair priority, 100 by default.
        /// </summary>
        private class PriorityProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_PROPNAME_PRIORITY;
            }
        }

		public const int DEFAULT_PROPNAME_PRIORITY = 100;

        /// <summary>
        /// Per-pair group id, also 100 by default; it is passed on to SelectedInterface and to the
        /// monitoring data.
        /// </summary>
        private class GroupIdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_PROPNAME_GROUPID;
            }
        }

		public const int DEFAULT_PROPNAME_GROUPID = 100;

        #endregion
    }
}
