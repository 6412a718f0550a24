/*
 * Configures PIM multicast routing as a protocol element. Two protocol-level values, the component
 * number and a hold time, sit on the protocol. Per-interface settings sit on protocol dependent
 * elements (PDEs), each pairing a VRF with a VLAN service interface or a router port. The
 * Selected* properties rebuild dictionaries keyed by VRF plus interface address from those PDEs,
 * and LoadSelectedInterfaces writes edited dictionaries back, creating and deleting PDEs. Change
 * and removal notifications reload through the same path. Other overrides build load, unload and
 * modify scenarios through helpers, and read device tables for monitoring, matched by component
 * number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.PIM
{
    /// <summary>
    /// Implementation of the Network element for PIM
    /// </summary>
    public class PIM : NCProtocol, IPIM, IDomainEventHandler<IDoesVRFInterfaceRemoveAffectOtherProtocols>, IDomainEventHandler<DeleteIgmpSnoopingDomainEvent>, IDomainEventHandler<ChangeIGMPSnoopingForwardMode>
    {
        #region Constants

        /// <summary>
        /// Defaults for the property implementations at the end of the class and for resetting
        /// interface PDEs. DEFAULT_HOLDTIME is the default of the protocol-level
        /// RpPointSelectionHoldTimeProperty. DEFAULT_INTERFACE_HOLDTIME is 0, the same value the
        /// per-interface HoldTimeProperty returns.
        /// </summary>
        public const bool DEFAULT_SIMPLE_PROP = false;
        public const int DEFAULT_COMPONENTNUMBER = 2;
        public const int DEFAULT_HOLDTIME = 80;
        public const int DEFAULT_INTERFACE_MESSAGEINTERVAL = 60;
        public const int DEFAULT_INTERFACE_QUERYINTERVAL = 30;
        public const int DEFAULT_DR_PRIORITY = 1;
        public const int DEFAULT_INTERFACE_HOLDTIME = 0;
        public const string DEFAULT_INTERFACE_IPADDRESS = "";
        public const bool DEFAULT_RVPOINT_ENABLED = false;
        public const int DEFAULT_RVPOINT_PRIORITY = 192;
        public const string DEFAULT_RVPOINT_IPADDRESS = "";
        public const bool DEFAULT_BOOTSTRAP_ENABLED = false;
        public const int DEFAULT_BOOTSTRAP_PRIORITY = 1;
        public const string DEFAULT_BOOTSTRAP_IPADDRESS = "";

        /// <summary>
        /// GetMaximumAllowedProtocolsOfThisType multiplies the first two limits: 4 components times
        /// 16 interfaces gives 64. MIN_COMPONENT_NUMBER and MAX_COMPONENT_NUMBER bound
        /// IsValidComponentNumber.
        /// </summary>
        public const int MAX_NUMBER_OF_COMPONENTS_ON_NODE = 4;
        public const int MAX_NUMBER_OF_INTERFACES_FOREACH_COMPONENT = 16;
        public const int MIN_PRIORITY_VALUE = 1;
        public const int MIN_BOOSTRAP_PRIORITY_VALUE = 1;
        public const int MAX_PRIORITY_VALUE = 255;
        public const int MAX_NUMBER_OF_RVPOINT_RANGES = 20;
        public const int MIN_VALUE_HOLDTIME = 3;
        public const int MAX_VALUE_HOLDTIME = 255;
        public const int MAX_COMPONENT_NUMBER = 6;
        public const int MIN_COMPONENT_NUMBER = 2;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for new creation
        /// </summary>
        /// <param name="nc">Network configurator</param>
        /// <param name="name">Name of the protocol</param>
        /// <param name="result">Fills in error code if applicable</param>
        public PIM(INetworkElementContainer nc, string name, ref MethodResult result)
            : base(nc, name, ProtocolTypeName, ref result, true)
        {
            // Only a newly created protocol starts in the Creation state. The loading
            // constructors leave the state as the base class sets it.
            Initialize(ref result);
            // All three constructors register the same two protocol-level properties, so
            // ComponentNumber and HoldTime can be read however the instance was built.
            InitProperties();
        }


        /// <summary>
        /// Constructor to load a PIM protocol with a given databaseId
        /// </summary>
        /// <param name="nc"></param>
        /// <param name="databaseId"></param>
        public PIM(INetworkElementContainer nc, int databaseId) : base(nc, databaseId)
        {
            InitProperties();
        }

        /// <summary>
        /// Constructor to load a PIM protocol with a given guid.
        /// </summary>
        /// <param name="nc"></param>
        /// <param name="name">Name</param>
        /// <param name="guid">GUID</param>
        public PIM(INetworkElementContainer nc, string name, Guid guid)
            : base(nc, name, ProtocolTypeName, guid)
        {
            InitProperties();
        }

        /// <summary>
        /// Initializes properties
        /// </summary>
        private void InitProperties()
        {
            var result = MethodResult.OK;

            //ADD PROPERTIES
            AddProperty(new GenericNCProperty<int>(this, new ComponentNumberProperty(), false));
            // The value behind the public HoldTime property is stored under
            // RpPointSelectionHoldTimeProperty, not under the per-interface HoldTimeProperty that
            // interface PDEs carry.
            AddProperty(new GenericNCProperty<int>(this, new RpPointSelectionHoldTimeProperty(), false));
        }

        /// <summary>
        /// Sets the initial configuring state
        /// </summary>
        internal void Initialize(ref MethodResult result)
        {
            ConfiguringState = Protocol.ConfiguringState.Creation;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Uses the class name as the protocol type name passed to the base constructor, so
        /// renaming the class changes the stored type name.
        /// </summary>
        public static string ProtocolTypeName { get { return typeof(PIM).Name; } }

        /// <summary>
        /// number of PIM components
        /// </summary>
        public int ComponentNumber
        {
            // Any lookup error goes into a local result that is then dropped, so callers get only
            // the value.
            get
            {
                var result = new MethodResult();
                return GetPropertyValue<int>(typeof(ComponentNumberProperty).Name, ref result);
            }

            set
            {
                var result = new MethodResult();
                SetPropertyValue(typeof(ComponentNumberProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Hold time
        /// </summary>
        public int HoldTime
        {
            // GetPDEModificationScenarios compares this value with the measured protocol's
            // HoldTime when it decides whether a modify scenario is needed.
            get
            {
                var result = new MethodResult();
                return GetPropertyValue<int>(typeof(RpPointSelectionHoldTimeProperty).Name, ref result);
            }

            set
            {
                var result = new MethodResult();
                SetPropertyValue(typeof(RpPointSelectionHoldTimeProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// The VRF addresses of the level-2 routers that are associated to this PIM
        /// </summary>
        public List<Address> SelectedVrfs
        {
            // Builds a new list on every read from the PDEs whose element is a VirtualRouter, in
            // the order DependentElements yields them.
            get
            {
                List<Address> vrfAddresses = new List<Address>();
                foreach (IProtocolDependentElement pde in DependentElements)
                {
                    if (pde.NcElement is VirtualRouter)
                    {

                        var vr = pde.NcElement as IVirtualRouter;
                        vrfAddresses.Add(vr.Address);
                    }
                }

                return vrfAddresses;
            }
        }

        /// <summary>
        /// Loads the selected VRFs from a list of VRFs
        /// </summary>
        /// <param name="selectedVrFs">list of VRFs</param>
        public void LoadSelectedVRFs(List<Address> selectedVrFs)
        {
            MethodResult result = MethodResult.OK;

            foreach (IProtocolDependentElement pde in DependentElements)
            {
                if (pde.NcElement is VirtualRouter)
                {
                    var vr = pde.NcElement as IVirtualRouter;
                    SelectedVrfs.Add(vr.Address);
                }
            }
        }

        /// <summary>
        /// List of all selected PIM Interfaces
        /// </summary>
        public Dictionary<ProtocolAndInterfaceAddressKey, PIMInterface> SelectedInterfaces
        {
            // Rebuilds a snapshot on every read. Service-address (VLAN) PDEs are read first, then
            // port-address PDEs. Each entry's key is the VRF address plus the interface address,
            // and Dictionary.Add throws if two PDEs give the same key. Changes to the returned
            // objects reach the PDEs only when the dictionary is passed to LoadSelectedInterfaces.
            get
            {
                var result = MethodResult.OK;
                Dictionary<ProtocolAndInterfaceAddressKey, PIMInterface> selectedInterfaces =
                    new Dictionary<ProtocolAndInterfaceAddressKey, PIMInterface>();
                foreach (var pde in GetDependentElements(AddressType.ServiceAddress))
                {
                    Address vrfAddress = pde.GetNetWorkElement<INCProtocol>().Address;

                    Address vlanAddress = VirtualRouter.GetInterfaceAddress(pde);

                    PIMInterface interfc = new PIMInterface(vrfAddress, vlanAddress);
                    // Read errors build up in this getter's local result, which is never returned.
                    GetInterfaceProperties(interfc, pde, ref result);
                    selectedInterfaces.Add(new ProtocolAndInterfaceAddressKey(vrfAddress, vlanAddress), interfc);
                }

                foreach (var pde in GetDependentElements(AddressType.PortAddress))
                {
                    Address vrfAddress = pde.GetNetWorkElement<INCProtocol>().Address;

                    Address portAddress = VirtualRouter.GetInterfaceAddress(pde);

                    PIMInterface interfc = new PIMInterface(vrfAddress, portAddress);
                    GetInterfaceProperties(interfc, pde, ref result);
                    selectedInterfaces.Add(new ProtocolAndInterfaceAddressKey(vrfAddress, portAddress), interfc);
                }

                return selectedInterfaces;
            }
        }

        /// <summary>
        /// List of all selected PIM RvPoints
        /// </summary>
        public Dictionary<ProtocolAndInterfaceAddressKey, PIMRvPoint> SelectedRvPoints
        {
            // Walks the PDEs the same way as SelectedInterfaces but keeps only those whose
            // RPPointEnabledProperty is true. An interface with the flag off has no entry, and
            // SetInterfaceProperties relies on that absence to reset its RP values.
            get
            {
                var result = MethodResult.OK;
                Dictionary<ProtocolAndInterfaceAddressKey, PIMRvPoint> selectedRvPoints =
                    new Dictionary<ProtocolAndInterfaceAddressKey, PIMRvPoint>();
                foreach (var pde in GetDependentElements(AddressType.ServiceAddress))
                {
                    Address vrfAddress = pde.GetNetWorkElement<INCProtocol>().Address;

                    Address vlanAddress = VirtualRouter.GetInterfaceAddress(pde);

                    PIMRvPoint rvPoint = new PIMRvPoint(vrfAddress, vlanAddress);
                    if (pde.GetPropertyValue<bool>(typeof(RPPointEnabledProperty).Name, ref result))
                    {
                        // The result is shared across the whole loop, which matters because
                        // GetRvPointProperties reads nothing once the result has failed.
                        GetRvPointProperties(rvPoint, pde, ref result);
                        selectedRvPoints.Add(new ProtocolAndInterfaceAddressKey(vrfAddress, vlanAddress), rvPoint);
                    }
                }

                foreach (var pde in GetDependentElements(AddressType.PortAddress))
                {
                    Address vrfAddress = pde.GetNetWorkElement<INCProtocol>().Address;

                    Address portAddress = VirtualRouter.GetInterfaceAddress(pde);

                    PIMRvPoint rvPoint = new PIMRvPoint(vrfAddress, portAddress);
                    if (pde.GetPropertyValue<bool>(typeof(RPPointEnabledProperty).Name, ref result))
                    {
                        GetRvPointProperties(rvPoint, pde, ref result);
                        selectedRvPoints.Add(new ProtocolAndInterfaceAddressKey(vrfAddress, portAddress), rvPoint);
                    }
                }

                return selectedRvPoints;
            }
        }

        /// <summary>
        /// List of all selected PIM Bootstraps
        /// </summary>
        public Dictionary<ProtocolAndInterfaceAddressKey, PIMBootstrap> SelectedBootstraps
        {
            // Same walk again, filtered on BootstrapEnabledProperty. Only interfaces acting as
            // bootstrap candidates appear.
            get
            {
                var result = MethodResult.OK;
                Dictionary<ProtocolAndInterfaceAddressKey, PIMBootstrap> selectedBootstraps =
                    new Dictionary<ProtocolAndInterfaceAddressKey, PIMBootstrap>();
                foreach (var pde in GetDependentElements(AddressType.ServiceAddress))
                {
                    Address vrfAddress = pde.GetNetWorkElement<INCProtocol>().Address;

                    Address vlanAddress = VirtualRouter.GetInterfaceAddress(pde);

                    PIMBootstrap bootstrap = new PIMBootstrap(vrfAddress, vlanAddress);
                    if (pde.GetPropertyValue<bool>(typeof(BootstrapEnabledProperty).Name, ref result))
                    {
                        GetBootstrapProperties(bootstrap, pde, ref result);
                        selectedBootstraps.Add(new ProtocolAndInterfaceAddressKey(vrfAddress, vlanAddress), bootstrap);
                    }

                }

                foreach (var pde in GetDependentElements(AddressType.PortAddress))
                {
                    Address vrfAddress = pde.GetNetWorkElement<INCProtocol>().Address;

                    Address portAddress = VirtualRouter.GetInterfaceAddress(pde);

                    PIMBootstrap bootstrap = new PIMBootstrap(vrfAddress, portAddress);
                    if (pde.GetPropertyValue<bool>(typeof(BootstrapEnabledProperty).Name, ref result))
                    {
                        GetBootstrapProperties(bootstrap, pde, ref result);
                        selectedBootstraps.Add(new ProtocolAndInterfaceAddressKey(vrfAddress, portAddress), bootstrap);
                    }

                }

                return selectedBootstraps;
            }
        }

        /// <summary>
        /// Looks up the primary IP address of a specified interface
        /// </summary>
        /// <param name="key">The protocol and address of the interface</param>
        /// <returns>The IP address of the interface</returns>
        private string GetIPAddressForInterface(ProtocolAndInterfaceAddressKey key)
        {
            // Resolves the VRF by comparing the address of every INCProtocol the owner holds. If
            // no protocol matches, or the table has no entry for the interface, the result is an
            // empty string.
            IEnumerable<INCProtocol> containingVrfs = Owner.GetElements<INCProtocol>().Where(p => p.Address.Equals(key.VRFAddress));
            if (containingVrfs.Any())
            {
                var containingVrf = containingVrfs.First() as IVirtualRouter;

                // Service addresses are looked up in the VRF's VLAN address table and every other
                // address type in its router-port table. A matching stored value is parsed by
                // IPAddressHelper, and only its IP part is returned as text.
                if (key.InterfaceAddress.AddressType == AddressType.ServiceAddress)
                {
                    foreach (var ipAddress in containingVrf.VlanIPAddresses)
                    {
                        if (ipAddress.Key.Address.Equals(key.InterfaceAddress))
                        {
                            MethodResult result = MethodResult.OK;
                            return IPAddressHelper.FromString(ipAddress.Value, ref result).IP.ToString();
                        }
                    }
                }
                else
                {
                    foreach (var ipAddress in containingVrf.RouterPortIPAddresses)
                    {
                        if (ipAddress.Key.Address.Equals(key.InterfaceAddress))
                        {
                            MethodResult result = MethodResult.OK;
                            return IPAddressHelper.FromString(ipAddress.Value, ref result).IP.ToString();
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Sets all properties for an interface based on the pim interface properties and the pim rv point and bootstrap properties in case one is available for the interface
        /// </summary>
        /// <param name="item">The interface to set properties of</param>
        /// <param name="pde">The interface as a pde</param>
        /// <param name="selectedRvPoints">All pim rv point of the current pim, based on which the properties of the pde are also set</param>
        /// <param name="selectedBootstraps">All pim bootstraps of the current pim, based on which the properties of the pde are also set</param>
        /// <param name="result">Method result</param>
        private void SetInterfaceProperties(KeyValuePair<ProtocolAndInterfaceAddressKey, PIMInterface> item, IProtocolDependentElement pde, Dictionary<ProtocolAndInterfaceAddressKey, PIMRvPoint> selectedRvPoints, Dictionary<ProtocolAndInterfaceAddressKey, PIMBootstrap> selectedBootstraps, ref MethodResult result)
        {
            //Set PIMInterface properties
            pde.SetPropertyValue<int>(typeof(MessageIntervalProperty).Name, item.Value.MessageInterval, ref result);
            // Writes the four interval and priority values unchanged. Range checks against the
            // MIN_/MAX_ constants do not happen here.
            pde.SetPropertyValue<int>(typeof(QueryIntervalProperty).Name, item.Value.QueryInterval, ref result);
            pde.SetPropertyValue<int>(typeof(DrPriorityProperty).Name, item.Value.DrPriority, ref result);
            pde.SetPropertyValue<int>(typeof(HoldTimeProperty).Name, item.Value.HoldTime, ref result);
            // An empty IpAddress is replaced by the interface's own IP, looked up from its VRF, so
            // the PDE always gets the current interface address when one exists.
            if (item.Value.IpAddress == "")
            {
                pde.SetPropertyValue(typeof(IPAddressProperty).Name, GetIPAddressForInterface(item.Key), ref result);
            }
            else
            {
                pde.SetPropertyValue(typeof(IPAddressProperty).Name, item.Value.IpAddress, ref result);
            }

            //Set PIMRvPoint properties if available, otherwise set them to default values
            if (selectedRvPoints.ContainsKey(item.Key))
            {
                pde.SetPropertyValue(typeof (RPPointEnabledProperty).Name, true, ref result);
                if (selectedRvPoints[item.Key].IpAddress == "")
                {
                    // The looked-up IP is also written into the caller's PIMRvPoint, so the
                    // dictionary passed in changes as a side effect.
                    selectedRvPoints[item.Key].IpAddress = GetIPAddressForInterface(item.Key);
                }
                pde.SetPropertyValue(typeof(RPPointIPAddressProperty).Name, selectedRvPoints[item.Key].IpAddress, ref result);
                pde.SetPropertyValue<int>(typeof(RPPointPriorityProperty).Name, selectedRvPoints[item.Key].Priority, ref result);
                pde.SetPropertyValueList<string>(typeof(RangesProperty).Name, selectedRvPoints[item.Key].Ranges, ref result);
            }
            else
            {
                pde.SetPropertyValue(typeof(RPPointEnabledProperty).Name, false, ref result);
                pde.SetPropertyValue(typeof(RPPointIPAddressProperty).Name, "", ref result);
                pde.SetPropertyValue<int>(typeof(RPPointPriorityProperty).Name, PIM.DEFAULT_RVPOINT_PRIORITY, ref result);
                pde.SetPropertyValueList<string>(typeof(RangesProperty).Name, new List<string>(), ref result);
            }

            // Set PIMBootStrap properties if available, otherwise set them to the default values
            if (selectedBootstraps.ContainsKey(item.Key))
            {
                pde.SetPropertyValue(typeof (BootstrapEnabledProperty).Name, true, ref result);
                if (selectedBootstraps[item.Key].IpAddress == "")
                {
                    // As with the RP, the filled-in IP is written back into the caller's
                    // PIMBootstrap object.
                    selectedBootstraps[item.Key].IpAddress = GetIPAddressForInterface(item.Key);
                }
                pde.SetPropertyValue(typeof(BootstrapIPAddressProperty).Name, selectedBootstraps[item.Key].IpAddress, ref result);
                pde.SetPropertyValue<int>(typeof(BootstrapPriorityProperty).Name, selectedBootstraps[item.Key].Priority, ref result);
            }
            else
            {
                pde.SetPropertyValue(typeof(BootstrapEnabledProperty).Name, false, ref result);
                pde.SetPropertyValue(typeof(BootstrapIPAddressProperty).Name, "", ref result);
                pde.SetPropertyValue<int>(typeof(BootstrapPriorityProperty).Name, PIM.DEFAULT_BOOTSTRAP_PRIORITY, ref result);
            }
        }

        /// <summary>
        /// Gets all properties for an interface and saves them into a PIMInterface
        /// </summary>
        /// <param name="pimInterface">PIMInterface to be filled with properties</param>
        /// <param name="pde">interface as a pde</param>
        /// <param name="result">method result</param>
        private static void GetInterfaceProperties(PIMInterface pimInterface, IProtocolDependentElement pde, ref MethodResult result)
        {
            // Copies the five per-interface values from the PDE. Errors are added to the caller's
            // result, and reading continues after a failure.
            pimInterface.IpAddress = pde.GetPropertyValue<string>(typeof(IPAddressProperty).Name, ref result);
            pimInterface.MessageInterval = pde.GetPropertyValue<int>(typeof(MessageIntervalProperty).Name, ref result);
            pimInterface.QueryInterval = pde.GetPropertyValue<int>(typeof(QueryIntervalProperty).Name, ref result);
            pimInterface.DrPriority = pde.GetPropertyValue<int>(typeof(DrPriorityProperty).Name, ref result);
            pimInterface.HoldTime = pde.GetPropertyValue<int>(typeof(HoldTimeProperty).Name, ref result);
        }

        /// <summary>
        /// Gets all properties gor a pimrvpoint and saves them into the PIMRvPoint
        /// </summary>
        /// <param name="pimRvPoint">the pimrvpoint to be filled with properties</param>
        /// <param name="pde">pimrvpoint as a pde</param>
        /// <param name="result">method result</param>
        private static void GetRvPointProperties(PIMRvPoint pimRvPoint, IProtocolDependentElement pde, ref MethodResult result)
        {
            // Reads nothing when an earlier call has already left the result failed. The
            // PIMRvPoint then keeps the values its constructor gave it.
            if (result.Success)
            {
                pimRvPoint.IpAddress = pde.GetPropertyValue<string>(typeof(RPPointIPAddressProperty).Name, ref result);
                pimRvPoint.Priority = pde.GetPropertyValue<int>(typeof(RPPointPriorityProperty).Name, ref result);
                pimRvPoint.Ranges = pde.GetPropertyValueList<string>(typeof(RangesProperty).Name, ref result);
                // Empty strings in the stored sequential list are removed, so the snapshot never
                // holds blank ranges.
                pimRvPoint.Ranges.RemoveAll(empty => empty == "");
            }
        }

        /// <summary>
        /// Gets all properties for a pimboostrap and saves them into the PIMBoostrap
        /// </summary>
        /// <param name="pimBootstrap">The pimbootstrap to be filled with properties</param>
        /// <param name="pde">pimbootstrap as a pde</param>
        /// <param name="result">method result</param>
        private static void GetBootstrapProperties(PIMBootstrap pimBootstrap, IProtocolDependentElement pde, ref MethodResult result)
        {
            pimBootstrap.IpAddress = pde.GetPropertyValue<string>(typeof(BootstrapIPAddressProperty).Name, ref result);
            pimBootstrap.Priority = pde.GetPropertyValue<int>(typeof(BootstrapPriorityProperty).Name, ref result);
        }

        /// <summary>
        /// method to load selected interfaces 
        /// </summary>
        /// <param name="selectedInterfaces">all selected interfaces as PIMInterfaces</param>
        /// <param name="selectedRvPoints">all selected pimrvpoints, based on which the properties for the interfaces are set</param>
        /// <param name="selectedBootstraps">all selected pimbootstraps, based on which the properties for the interfaces are set</param>
        public void LoadSelectedInterfaces(Dictionary<ProtocolAndInterfaceAddressKey, PIMInterface> selectedInterfaces, Dictionary<ProtocolAndInterfaceAddressKey, PIMRvPoint> selectedRvPoints, Dictionary<ProtocolAndInterfaceAddressKey, PIMBootstrap> selectedBootstraps)
        {
            // addedPdes collects every PDE that must survive. For each interface that is the
            // VRF-plus-interface PDE, the VRF's own PDE, and the two PDEs of the VRF's first load
            // owner. Every PDE not collected is deleted afterwards, so the dictionaries passed in
            // must describe the full desired state. An empty selectedInterfaces removes every PDE
            // of this protocol.
            var addedPdes = new List<IProtocolDependentElement>();
            foreach (var item in selectedInterfaces)
            {
                //use the existing PDE or create a new one if none exists
                var networkElements = new List<IElementNc>();
                // The VRF goes first and the interface second. CreatePropertiesForDependentElement
                // sees a two-element list with a port or service address and gives the new PDE the
                // interface, RP and bootstrap properties.
                networkElements.Add(Owner.FindElement<INCProtocol>(item.Value.VrfAddress));

                networkElements.Add(Owner.FindElement<IElementNc>(item.Value.InterfaceAddress));

                var result = MethodResult.OK;
                var pde = GetProtocolDependentElement(networkElements, ref result, false);
                if (pde == null)
                {
                    pde = AddProtocolDependentElement(networkElements, false);
                    // Any error left by the failed lookup is cleared once the PDE has been
                    // created, so it does not carry into SetInterfaceProperties.
                    result.Clear();
                }

                addedPdes.Add(pde);

                //Set properties based on PIMInterface, PIMRvPoint, and PIMBootstrap
                SetInterfaceProperties(item, pde, selectedRvPoints, selectedBootstraps, ref result);

                //Add pde from selected VrF
                var vrfPde = GetProtocolDependentElement(item.Value.VrfAddress, ref result, false);
                // The VRF's own single-element PDE is found or created the same way, so the VRF
                // itself stays a dependent element while it has PIM interfaces.
                if (vrfPde == null)
                {
                    var networkElement = Owner.FindElement<IElementNc>(item.Value.VrfAddress);
                    vrfPde = AddProtocolDependentElement(networkElement, false);


                }

                addedPdes.Add(vrfPde);

                //Add pdes from involved load owner
                var loadOwner = ((INCProtocol)vrfPde.NcElement).GetAllInvolvedLoadOwners()[0];
                // Only the first entry returned by GetAllInvolvedLoadOwners is used. It is added
                // once with the flag false and once with true, and both PDEs are then fetched by
                // address. The Contains checks stop a load owner shared by several interfaces from
                // being listed twice.
                AddProtocolDependentElement(loadOwner, false);
                AddProtocolDependentElement(loadOwner, true);

                var pdeChassisRelated = GetProtocolDependentElement(loadOwner.Address, ref result, false);
                var pdeSlotRelated = GetProtocolDependentElement(loadOwner.Address, ref result, true);
                if (!addedPdes.Contains(pdeChassisRelated))
                {
                    addedPdes.Add(pdeChassisRelated);
                }
                if (!addedPdes.Contains(pdeSlotRelated))
                {
                    addedPdes.Add(pdeSlotRelated);
                }
            }

            //Delete remaining PDEs
            foreach (var pde in DependentElements)
            {
                // PDEs for interfaces, VRFs or load owners that are no longer selected are removed
                // here.
                if (!addedPdes.Contains(pde))
                {
                    DeleteProtocolDependentElement(pde);
                }
            }

            //continue preparing and loading


            foreach (var pde in DependentElements)
            {
                // Once the PDE set is final, every network element of every remaining PDE is asked
                // to enable this protocol. The per-PDE result is discarded.
                var result = MethodResult.OK;
                foreach (IElementNc e in pde.NetworkElements)
                {
                    e.EnableProtocol(this, ref result);
                }
            }

        }


        #endregion

        #region Public Methods

        /// <summary>
        /// Chooses the property set by list size. A single ILoadableElementNC gets the component
        /// number and hold time. A pair in which either element has a port or service address gets
        /// the interface, RP, bootstrap and DR priority properties. Any other single element, any
        /// other pair, and lists of three or more get an empty list.
        /// </summary>
        public override List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared)
        {
            List<IProperty> properties = new List<IProperty>();
            if (elementList.Count == 1)
            {
                if (elementList[0] is ILoadableElementNC)
                {
                    properties.Add(new GenericNCProperty<int>(null, new ComponentNumberProperty(), false));
                    properties.Add(new GenericNCProperty<int>(null, new RpPointSelectionHoldTimeProperty(), false));
                }
            }
            else if (elementList.Count == 2)
            {
                var firstElement = elementList[0];
                var secondElement = elementList[1];

                if (firstElement.AddressType == AddressType.PortAddress || firstElement.AddressType == AddressType.ServiceAddress || secondElement.AddressType == AddressType.PortAddress || secondElement.AddressType == AddressType.ServiceAddress)
                {
                    properties.Add(new GenericNCProperty<string>(null, new IPAddressProperty(), false));
                    properties.Add(new GenericNCProperty<int>(null, new QueryIntervalProperty(), false));
                    properties.Add(new GenericNCProperty<int>(null, new MessageIntervalProperty(), false));
                    properties.Add(new GenericNCProperty<int>(null, new HoldTimeProperty(), false));

                    properties.Add(new GenericNCProperty<bool>(null, new RPPointEnabledProperty(), false));
                    properties.Add(new GenericNCProperty<string>(null, new RPPointIPAddressProperty(), false));
                    properties.Add(new GenericNCProperty<int>(null, new RPPointPriorityProperty(), false));
                    // Ranges is a sequential list property, so it is read and written with
                    // Get/SetPropertyValueList instead of the single-value calls.
                    properties.Add(new GenericNCSequentialListProperty<string>(null, new RangesProperty()));


                    properties.Add(new GenericNCProperty<bool>(null, new BootstrapEnabledProperty(), false));
                    properties.Add(new GenericNCProperty<string>(null, new BootstrapIPAddressProperty(), false));
                    properties.Add(new GenericNCProperty<int>(null, new BootstrapPriorityProperty(), false));

                    properties.Add(new GenericNCProperty<int>(null, new DrPriorityProperty(), false));
                }

            }
            return properties;
        }

        public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element)
        {
            // Ignores the element and returns the same value every time, 4 × 16 = 64.
            return MAX_NUMBER_OF_COMPONENTS_ON_NODE * MAX_NUMBER_OF_INTERFACES_FOREACH_COMPONENT;
        }

        public override void AddElementToProtocol(IElementNc element, ref MethodResult result)
        {
            // Adds a single-element PDE with the flag false and leaves result unchanged.
            AddProtocolDependentElement(element, false);
        }

        public override void RemoveElementFromProtocol(IElementNc element, ref MethodResult result)
        {
            DeleteProtocolDependentElement(element);
        }

        /// <summary>
        /// Property names exposed to the DD MIB, covering both the protocol-level properties and
        /// those stored on interface PDEs.
        /// </summary>
        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>()
                       {
                           typeof(ComponentNumberProperty).Name,
                           typeof(HoldTimeProperty).Name,
                           typeof(QueryIntervalProperty).Name,
                           typeof(MessageIntervalProperty).Name,
                           typeof(RpPointSelectionHoldTimeProperty).Name,
                           typeof(RPPointEnabledProperty).Name,
                           typeof(RPPointIPAddressProperty).Name,
                           typeof(RPPointPriorityProperty).Name,
                           typeof(RangesProperty).Name,
                           typeof(BootstrapEnabledProperty).Name,
                           typeof(BootstrapIPAddressProperty).Name,
                           typeof(BootstrapPriorityProperty).Name,
                           typeof(DrPriorityProperty).Name
                       };
        }

        public override T GetDefaultDDMibPropertyValue<T>(IProtocolDependentElement pde, string propertyName, int ddmibVersion)
        {
            return base.GetDefaultDDMibPropertyValue<T>(pde, propertyName, ddmibVersion);
        }

        public override bool CanBeAutoRemoved(IElementNc networkElement, ref MethodResult result)
        {
            // Always refuses automatic removal and records deleteFailedRemoveEnabledProtocolsFirst
            // for the element and this protocol.
            result.AddErrorCode(new NCMethodResult(NCErrorCode.deleteFailedRemoveEnabledProtocolsFirst, networkElement, this));
            return false;
        }

        public override void NotifyDependentElementChildChanged<T>(IElementNc dependentElement, IProtocolDependentElement changedPde, string propertyName, T propertyValue)
        {
            // Reacts only when an IPAddressProperty changes on a port or VRF-enabled interface of
            // a VirtualRouter that already has a selected PIM interface. The new value is parsed
            // and its IP part replaces the address in the interface snapshot, and in the bootstrap
            // and RP snapshots when they have the key. LoadSelectedInterfaces then rewrites the
            // PDEs.
            base.NotifyDependentElementChildChanged<T>(dependentElement, changedPde, propertyName, propertyValue);
            if (dependentElement is VirtualRouter)
            {
                if (changedPde.NcElement is INCPort || changedPde.NcElement is IVrfEnabledInterface)
                {
                    if (propertyName == typeof(IPAddressProperty).Name)
                    {
                        var key = new ProtocolAndInterfaceAddressKey(dependentElement.Address, changedPde.NcElement.Address);
                        if (SelectedInterfaces.ContainsKey(key))
                        {
                            var result = MethodResult.OK;
                            // Each snapshot is read once into a local because every property read
                            // builds new dictionaries. Edits made on a fresh read would be lost
                            // before the reload.
                            var selectedInterfaces = SelectedInterfaces;
                            var selectedBootstraps = SelectedBootstraps;
                            var selectedRvPoints = SelectedRvPoints;

                            var ip = IPAddressHelper.FromString(propertyValue.ToString(), ref result);
                            selectedInterfaces[key].IpAddress = ip.IP.ToString();
                            if (SelectedBootstraps.ContainsKey(key))
                            {
                                selectedBootstraps[key].IpAddress = ip.IP.ToString();
                            }
                            if (SelectedRvPoints.ContainsKey(key))
                            {
                                selectedRvPoints[key].IpAddress = ip.IP.ToString();
                            }
                            LoadSelectedInterfaces(selectedInterfaces, selectedRvPoints, selectedBootstraps);
                        }
                    }
                }
            }
        }

        public override void NotifyDependentElementChildRemoved(IElementNc dependentElement, IElementNc removedChild)
        {
            // Removes the deleted port or interface from all three snapshots and reloads. If it
            // was the last selected interface, the whole protocol is deleted through the owning
            // configurator instead.
            if (dependentElement is VirtualRouter)
            {
                if (removedChild is NCPort || removedChild is IVrfEnabledInterface)
                {
                    var key = new ProtocolAndInterfaceAddressKey(dependentElement.Address, removedChild.Address);
                    if (SelectedInterfaces.ContainsKey(key))
                    {
                        var result = MethodResult.OK;
                        var selectedInterfaces = SelectedInterfaces;
                        var selectedBootstraps = SelectedBootstraps;
                        var selectedRvPoints = SelectedRvPoints;

                        if (SelectedBootstraps.ContainsKey(key))
                        {
                            selectedBootstraps.Remove(key);
                        }
                        if (SelectedRvPoints.ContainsKey(key))
                        {
                            selectedRvPoints.Remove(key);
                        }
                        selectedInterfaces.Remove(key);
                        // NotifyChildRemoved runs before either the protocol is deleted or the
                        // PDEs are reloaded.
                        NotifyChildRemoved(removedChild);
                        if (selectedInterfaces.Count == 0)
                        {
                            (Owner as INetworkConfigurator).DeleteProtocol(this, ref result);
                            // Returns at once because the protocol has been deleted and must not
                            // reload its PDEs.
                            return;
                        }
                        LoadSelectedInterfaces(selectedInterfaces, selectedRvPoints, selectedBootstraps);
                    }
                }
            }
        }

        public override Scenario GetLoadNCElementScenarios(ILoadableElementNC element)
        {
            // Returns a new Scenario for the element's address with nothing combined into it.
            return new Scenario(element.Address, true);
        }

        protected internal override Scenario GetUnloadNCElementScenarios(ILoadableElementNC element, IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            // Combines two parts. The first is the element's own unload scenario, built from a
            // PIMCreateHelper carrying this protocol's component number. The second is the generic
            // DD MIB unload for PIM.
            var result = new Scenario(element.Address, true);

            var obj = element as IPIMEnabledElement;
            var helper = new PIMCreateHelper(element) { ComponentNumber = this.ComponentNumber, Protocol = this };
            // The helper is prepared before GenerateUnloadScenario receives it.
            helper.DoUnloadPreparations();
            result.Combine(obj.GenerateUnloadScenario(helper));
            result.Combine(DDMibFactoryProtocolHelper<PIM>.UnloadProtocol(element, this));
            return result;
        }

        public override Scenario GetModifyNCElementScenarios(ILoadableElementNC element, ICollection<string> changedProperties, IMeasuredModel measuredModel)
        {
            return new Scenario(element.Address, true);
        }

        private ICollection<IProtocolDependentElement> FilterPdeForLoadableElement(ILoadableElementNC loadableElement, ICollection<IProtocolDependentElement> pdes)
        {
            // Keeps only the PDEs for which IsRelatedToLoadableElement is true and returns them in
            // a new list, leaving the input unchanged. Empty input gives an empty list.
            var filteredPdes = new List<IProtocolDependentElement>();

            foreach (var pde in pdes)
            {
                if (pde.IsRelatedToLoadableElement(loadableElement))
                {
                    filteredPdes.Add(pde);
                }
            }
            return filteredPdes;
        }

        public override Scenario GetPDEModificationScenarios(ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
        {
            var obj = element as IPIMEnabledElement;

            // Builds a create scenario when the measured model has no protocol with this Guid.
            // When such a protocol exists, it builds a modify scenario only if there are PDEs to
            // load or modify or the configured hold time differs from the measured one. Otherwise
            // the scenario stays empty. pdesToUnload is not used here.
            var result = new Scenario(element.Address, true);
            var modifyHelper = new PIMModifyHelper();

            modifyHelper.LoadableElementAddress = element.Address;

            // The measured protocol is matched by Guid only, so a protocol with the same name but
            // a different Guid counts as absent.
            var protocols = measuredModel.ProtocolList.Where(p => p.Guid.Equals(Guid));
            if (protocols.Any())
                modifyHelper.MeasuredProtocol = protocols.First() as IPIM;
            modifyHelper.PdesToLoad = FilterPdeForLoadableElement(element, pdesToLoad);
            modifyHelper.PdesToModify = pdesToModify;
            modifyHelper.LoadableElement = element;
            modifyHelper.PIM = this;

            //no PIM based on this protocol exists --> CREATE it
            if (modifyHelper.MeasuredProtocol == null)
            {
                modifyHelper.DoPreparations();
                result.Combine(obj.GenerateScenario(modifyHelper));
            }
            //PIM exists but needs to be modified
            else if ((pdesToLoad.Count > 0) || (pdesToModify.Count > 0) || (HoldTime != modifyHelper.MeasuredProtocol.HoldTime))
            {
                modifyHelper.DoModifyPreparations(Owner as INetworkConfigurator);
                result.Combine(obj.GenerateModifyScenario(modifyHelper));
            }

            return result;
        }

        public override Scenario GetPDEPreModificationScenarios(ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
        {
            var obj = element as IPIMEnabledElement;
            // Elements that are not IPIMEnabledElement get an empty scenario. For the others, the
            // PDEs to unload are filtered against the element as found in the measured model. A
            // modify scenario is generated when the unfiltered pdesToUnload is non-empty.
            var result = new Scenario(element.Address, true);

            //prepare PIM HELPER
            if (obj != null)
            {
                var modifyHelper = new PIMModifyHelper();
                modifyHelper.PIM = this;
                modifyHelper.LoadableElement = element;

                modifyHelper.LoadableElementAddress = element.Address;

                modifyHelper.PdesToUnload = FilterPdeForLoadableElement(measuredModel.FindElement<ILoadableElementNC>(element.Address), pdesToUnload);

                if (pdesToUnload.Count > 0)
                {
                    modifyHelper.DoModifyPreparations(Owner as INetworkConfigurator);
                    result.Combine(obj.GenerateModifyScenario(modifyHelper));
                }
            }
            return result;
        }

        #endregion

        #region private methods
        public bool Handle(IDoesVRFInterfaceRemoveAffectOtherProtocols domainEvent)
        {
            // Answers true for every such event without examining it.
            return true;
        }

        public bool Handle(DeleteIgmpSnoopingDomainEvent domainEvent)
        {
            // Adds one deleteFailedRemoveEnabledProtocolsFirst error, addressed to the IGMP
            // snooping protocol, for each service-address PDE of this protocol that depends on
            // that protocol's service. Returns true whether or not errors were added.
            var igmpSnoopingService = domainEvent.IGMPSnoopingProtocol.Service;

            foreach (var protocol in GetDependentElements(AddressType.ServiceAddress))
            {
                if(protocol.IsDependentOnNetworkElement(igmpSnoopingService))
                {
                    domainEvent.Result.AddErrorCode(new NCMethodResult(NCErrorCode.deleteFailedRemoveEnabledProtocolsFirst,
                                ((ElementNc)domainEvent.IGMPSnoopingProtocol).Address, this));
                        
                }
            }

            return true;
        }

        public bool Handle(ChangeIGMPSnoopingForwardMode domainEvent)
        {
            // Every forward-mode change gets this error. The return value is the event result's
            // Success after the error has been added.
            domainEvent.Result.AddErrorCode(new NCMethodResult(NCErrorCode.IGMPSnoopingCannotChangeMulticastForwardMode, this));

            return domainEvent.Result.Success;
        }

        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            // Works in two stages. First every configured bootstrap is listed as inactive, and
            // every configured RP is listed once per range, also inactive. Then the device tables
            // of each PIM-enabled element are read. Rows whose first index part equals
            // ComponentNumber mark matching entries active, or add neighbors and multicast routes.
            var monitoringData = new PIMMonitoringData();

            var monitoringDataHandler = new PIMMonitoringDataHandler(monitoringData);
            monitoringDataHandler.ProtocolAddress = Address;

            foreach (var pdeBS in SelectedBootstraps)
            {
                var bootstrap = new PIMMonitoringData.Bootstrap(pdeBS.Value.VrfAddress, pdeBS.Value.InterfaceAddress, pdeBS.Value.IpAddress, false);
                monitoringDataHandler.PIMBoostraps.Add(bootstrap);
            }

            foreach (var pdeRV in SelectedRvPoints.Values)
            {
                foreach (var range in pdeRV.Ranges)
                {
                    var rvPoint = new PIMMonitoringData.RvPoint(pdeRV.VrfAddress, pdeRV.InterfaceAddress, pdeRV.IpAddress, false, range);
                    monitoringDataHandler.PIMRvPoints.Add(rvPoint);
                }
            }

            // These are the distinct elements across all PDEs that implement IPIMEnabledElement.
            // Each one returns its tables and, through netHelper, the column names used to read
            // them.
            var loadableElements = DependentElements.SelectMany(pde => pde.NetworkElements).OfType<IPIMEnabledElement>().Distinct();
            foreach (var element in loadableElements)
            {
                List<string> netHelper;

                var rvPointTable = element.GetRvPointTable(out netHelper);
                foreach (DataRow row in rvPointTable.Rows)
                {
                    var mcComponent = GetPartFromRowIndex(row[netHelper[0]].ToString(), 0, 0);
                    if (mcComponent.Equals(ComponentNumber.ToString(CultureInfo.InvariantCulture)))
                    {
                        var mcRange = string.Format("{0}/{1}", GetPartFromRowIndex(row[netHelper[0]].ToString(), 3, 6), GetPartFromRowIndex(row[netHelper[0]].ToString(), 7, 7));
                        var rpIPAddress = row[netHelper[1]].ToString();

                        // A configured RP is marked active only when both its interface IP and its
                        // group range equal the row's values.
                        var rvPoint = monitoringDataHandler.PIMRvPoints.FirstOrDefault(rv => rv.InterfaceIPAddress.Equals(rpIPAddress) && rv.MulticastGroup.Equals(mcRange));
                        if (rvPoint != null)
                            rvPoint.ActiveRvPoint = true;
                    }
                }

                var bootstrapTable = element.GetBootstrapTable(out netHelper);
                foreach (DataRow row in bootstrapTable.Rows)
                {
                    var bsrComponent = GetPartFromRowIndex(row[netHelper[0]].ToString(), 0, 0);
                    // Bootstrap rows count only when part 1 of the index is "1" as well as part 0
                    // matching the component.
                    if (bsrComponent.Equals(ComponentNumber.ToString(CultureInfo.InvariantCulture)) &&
                        GetPartFromRowIndex(row[netHelper[0]].ToString(), 1, 1).Equals("1"))
                    {
                        var bsrIPAddress = row[netHelper[1]].ToString();

                        var activeBootstrap = monitoringDataHandler.PIMBoostraps.FirstOrDefault(bsr => bsr.InterfaceIPAddress.Equals(bsrIPAddress));
                        if (activeBootstrap != null)
                            activeBootstrap.ActiveBootstrap = true;
                    }
                }

                // netHelper is filled again on each Get*Tables call, so its column positions apply
                // only to the tables from that same call.
                var neighborTables = element.GetNeighborTables(out netHelper);
                // 0 -> pimNeighborTable
                foreach (DataRow row in neighborTables[0].Rows)
                {
                    var neighborComponent = GetPartFromRowIndex(row[netHelper[0]].ToString(), 0, 0);
                    if (neighborComponent.Equals(ComponentNumber.ToString(CultureInfo.InvariantCulture)))
                    {
                        var interfaceIPAddress = string.Empty;
                        var interfaceAddress = string.Empty;
                        var mcRange = GetPartFromRowIndex(row[netHelper[0]].ToString(), 3, 6);
                        var portIndex = row[netHelper[1]].ToString();

                        // 1 -> pimInterfaceTable
                        foreach (DataRow neighborInterfaceRow in neighborTables[1].Rows)
                        {
                            // The neighbor's port index is matched by substring against each
                            // interface-table index. The first row containing it supplies the
                            // interface IP and address.
                            if (neighborInterfaceRow[netHelper[0]].ToString().Contains(portIndex))
                            {
                                interfaceIPAddress = neighborInterfaceRow[netHelper[2]].ToString();
                                interfaceAddress = neighborInterfaceRow[netHelper[3]].ToString();
                                break;
                            }
                        }

                        // FirstOrDefault on a dictionary returns a default pair when nothing
                        // matches, and its Value is null. A neighbor is recorded only when its
                        // interface IP belongs to a selected interface.
                        var interfc = SelectedInterfaces.FirstOrDefault(i => i.Value.IpAddress.Equals(interfaceIPAddress)).Value;
                        if (interfc != null)
                        {
                            var neighbor = new PIMMonitoringData.Neighbor(interfc.VrfAddress, mcRange, interfc.InterfaceAddress, interfaceAddress);
                            monitoringDataHandler.PIMNeighbors.AddIfNotInList(neighbor);
                        }
                    }
                }

                var multicastTables = element.GetMulticastTables(out netHelper);
                // 0 -> pimMulticastRouteTable
                foreach (DataRow row in multicastTables[0].Rows)
                {
                    var multicastComponent = GetPartFromRowIndex(row[netHelper[0]].ToString(), 0, 0);
                    if (multicastComponent.Equals(ComponentNumber.ToString(CultureInfo.InvariantCulture)))
                    {
                        // In a route index, parts 3–6 are the group and parts 8–11 the source IP.
                        var mcRange = GetPartFromRowIndex(row[netHelper[0]].ToString(), 3, 6);
                        var sourceIP = GetPartFromRowIndex(row[netHelper[0]].ToString(), 8, 11);

                        var upstreamPort = string.Empty;
                        var interfaceIP = string.Empty;
                        // Check if its the multicast router itself and skip if that's the case
                        if (monitoringDataHandler.PIMRvPoints.FirstOrDefault(rv => rv.InterfaceIPAddress.Equals(sourceIP)) == null)
                        {
                            // 1 -> pimMulticastIifTable
                            foreach (DataRow iifRow in multicastTables[1].Rows)
                            {
                                // The incoming-interface table is searched for the same source.
                                // Part 13 of the first matching index is the upstream port, which
                                // is then looked up against part 0 of the interface table to get
                                // the interface IP.
                                if (GetPartFromRowIndex(iifRow[netHelper[0]].ToString(), 8, 11).Equals(sourceIP))
                                {
                                    upstreamPort = GetPartFromRowIndex(iifRow[netHelper[0]].ToString(), 13, 13);
                                    break;
                                }
                            }
                            // 2 -> pimInterfaceTable
                            if (!string.IsNullOrEmpty(upstreamPort))
                            {
                                foreach (DataRow interfaceRow in multicastTables[2].Rows)
                                {
                                    if (GetPartFromRowIndex(interfaceRow[netHelper[0]].ToString(), 0, 0).Equals(upstreamPort))
                                    {
                                        interfaceIP = interfaceRow[netHelper[1]].ToString();
                                        break;
                                    }
                                }
                            }

                            // An interface IP that belongs to no selected interface adds nothing.
                            // A route is recorded with an interface only when both the IP and a
                            // selected interface are found.
                            if (!string.IsNullOrEmpty(interfaceIP))
                            {
                                var interfc = SelectedInterfaces.FirstOrDefault(i => i.Value.IpAddress.Equals(interfaceIP)).Value;
                                if (interfc != null)
                                {
                                    var multicast = new PIMMonitoringData.Multicast(interfc.InterfaceAddress, sourceIP, mcRange, interfc.VrfAddress);
                                    monitoringDataHandler.PIMMulticasts.AddIfNotInList(multicast);
                                }
                            }
                            else
                            {
                                // no path to outstation because there is no interface enabled for pim in the multigoing interface list for this multicast
                                var multicast = new PIMMonitoringData.Multicast(new Address(), sourceIP, mcRange, new Address());
                                monitoringDataHandler.PIMMulticasts.AddIfNotInList(multicast);
                            }
                        }
                    }
                }
            }


            return monitoringData;
        }

        /// <summary>
        /// Extracts parts startPartIndex to endPartIndex of a dot-separated index and rejoins them
        /// with dots.
        /// </summary>
        private string GetPartFromRowIndex(string rowindex, int startPartIndex, int endPartIndex)
        {
            string returnString = string.Empty;
            string[] parts = rowindex.Split(new[] { '.' }, endPartIndex + 2);

            for (int i = startPartIndex; i <= endPartIndex && i < parts.Length; i++)
            {
                returnString += parts[i] + ".";
            }

            // Drops the trailing dot. If the index has fewer parts than startPartIndex,
            // returnString is empty and Substring(0, -1) throws ArgumentOutOfRangeException.
            return returnString.Substring(0, returnString.Length - 1);
        }

        protected internal override void DisableProtocol()
        {
            // Any dependent element where our protocol has added elements
            // must be removed
            foreach (var pde in DependentElements)
            {
                // For each PDE, every network element disables this protocol first, and then the
                // PDE drops it.
                foreach (var element in pde.NetworkElements)
                    element.DisableProtocol(this);
                pde.RemoveProtocol(this);
            }

            // Licenses are released, and the handler registration made in EnableProtocol is
            // undone, so the VRF and IGMP snooping events no longer reach this instance.
            DisableLicenses();

            BELROBEX.Common.DomainEvents.Unregister(this);
        }

        protected internal override void EnableProtocol(ref MethodResult result)
        {
            base.EnableProtocol(ref result);
            // Registers after the base enable succeeds or fails, so the Handle methods start
            // receiving domain events. DisableProtocol unregisters.
            BELROBEX.Common.DomainEvents.Register(this);
        }

        protected override LicenseType? UsedLicenseType
        {
            // PIM counts against the L3 license type, which DisableProtocol's license release
            // relates to.
            get { return LicenseType.L3; }
        }
        #endregion
        #region Validation

        public static bool IsValidComponentNumber(int componentNumber)
        {
            // The lower bound is inclusive and the upper bound exclusive. With the constants 2 and
            // 6, the values 2 through 5 pass and 6 fails.
            return (componentNumber >= PIM.MIN_COMPONENT_NUMBER && componentNumber < PIM.MAX_COMPONENT_NUMBER);
        }

        #endregion
        #region PropertyImplementations

        /// <summary>
        /// Each nested class names a property by its type name and supplies its default. The
        /// literal defaults match the DEFAULT_ constants: DR priority 1, interface hold time 0,
        /// empty IP addresses, bootstrap priority 1.
        /// </summary>
        public class ComponentNumberProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() { return DEFAULT_COMPONENTNUMBER; }
        }

        public class RpPointSelectionHoldTimeProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() { return DEFAULT_HOLDTIME; }
        }

        public class MessageIntervalProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() { return DEFAULT_INTERFACE_MESSAGEINTERVAL; }
        }

        public class QueryIntervalProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() { return DEFAULT_INTERFACE_QUERYINTERVAL; }
        }

        public class DrPriorityProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() { return 1; }
        }

        public class HoldTimeProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() { return 0; }
        }

        public class IPAddressProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue() { return ""; }
        }

        public class RPPointEnabledProperty : NCPropertyImplementation<Boolean>
        {
            public override Boolean GetDefaultValue() { return false; }
        }

        public class RPPointPriorityProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() { return DEFAULT_RVPOINT_PRIORITY; }
        }

        public class RPPointIPAddressProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue() { return ""; }
        }

        /// <summary>
        /// RangesProperty overrides no default, so whatever the base implementation supplies
        /// applies.
        /// </summary>
        public class RangesProperty : NCPropertyImplementation<string>
        {
        }

        public class BootstrapEnabledProperty : NCPropertyImplementation<Boolean>
        {
            public override Boolean GetDefaultValue() { return false; }
        }

        public class BootstrapPriorityProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() { return 1; }
        }

        public class BootstrapIPAddressProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue() { return ""; }
        }
        #endregion
    }
}
