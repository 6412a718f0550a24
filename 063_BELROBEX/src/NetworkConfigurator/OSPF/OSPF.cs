/*
 * Models OSPF as a network-configurator protocol. Area-wide values are kept as the protocol's own
 * properties, while per-router and per-interface values live on dependent entries tied to network
 * elements. A wizard passes its choices to LoadSelectedInterfaces and LoadSelectedVRFs, which find
 * or create entries, copy the detail values onto them, prune entries no longer chosen and enable
 * the protocol on every element still referenced. SelectedInterfaces and SelectedVRFs read those
 * values back into detail objects. CreatePropertiesForDependentElement decides which properties an
 * entry carries, and the scenario methods turn entry changes into load, modify and unload
 * scenarios through OSPFModifyHelper after filtering entries down to the element being configured.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.OSPF
{
    /// <summary>
    /// Protocol-wide settings (area number, cost, summarize, RFC1583 compatibility, autonomous
    /// system) are properties of this object. Router and interface settings are properties of its
    /// dependent entries, read and written by property-class name.
    /// </summary>
    public class OSPF : NCProtocol, IOSPF
    {
        #region ctor

        /// <summary>
        /// Constructor for a protocol being created. Initialize marks the state as Creation before
        /// properties are registered. The database-id and Guid constructors skip Initialize and
        /// keep whatever state the base constructor sets.
        /// </summary>
        public OSPF(INetworkElementContainer nc, string name, ref MethodResult result)
            : base(nc, name, ProtocolTypeName, ref result, true)
        {
            Initialize(ref result);
            InitProperties();
        }

        public OSPF(INetworkElementContainer nc, int databaseId)
            : base(nc, databaseId)
        {
            InitProperties();
        }

        public OSPF(INetworkElementContainer nc, string name, Guid guid)
            : base(nc, name, ProtocolTypeName, guid)
        {
            InitProperties();
        }

        /// <summary>
        /// Every constructor calls this. The getters below look these five properties up by
        /// typeof(...).Name, so each registered property class must match the name used when
        /// reading it.
        /// </summary>
        private void InitProperties()
        {
            // create the persistent/truvalidable properties if there are some
            MethodResult result = MethodResult.OK;

            // Add it to this OSPF 
            AddProperty(new GenericNCProperty<string>(this, new AreaNumberProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new AreaCostProperty(), false));
            AddProperty(new GenericNCProperty<bool>(this, new AreaSummarizeProperty(), false));
            AddProperty(new GenericNCProperty<bool>(this, new RFC1583CompatibleProperty(), false));
            AddProperty(new GenericNCProperty<string>(this, new AutonomousSystemProperty(), false));
        }

        /// <summary>
        ///     Initialize
        ///     Set the state (not created, connected or edited).
        /// </summary>
        internal void Initialize(ref MethodResult result)
        {
            // Creation is the only state set here; the result parameter is not touched.
            ConfiguringState = Protocol.ConfiguringState.Creation;
        }

        #endregion

        #region General static configuration properties

        /// <summary>
        /// Evaluates to "OSPF". The creating constructor passes it to the base class as the
        /// protocol type.
        /// </summary>
        public static string ProtocolTypeName
        {
            get { return typeof(OSPF).Name; }
        }

        #endregion

        #region OSPF Functions

        /// <summary>
        /// The getter falls back to DEFAULT_AREA_SUMMARIZE (true) when nothing is stored. The
        /// setter uses a local MethodResult, so callers receive no status.
        /// </summary>
        public bool AreaSummarize
        {
            get { return GetPropertyValue<bool>(typeof(AreaSummarizeProperty).Name, DEFAULT_AREA_SUMMARIZE); }

            set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(AreaSummarizeProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Falls back to DEFAULT_AREA_AUTONOMOUSSYSTEM when unset. The setter works like the
        /// AreaSummarize setter.
        /// </summary>
        public string AutonomousSystem
        {
            get { return GetPropertyValue<string>(typeof(AutonomousSystemProperty).Name, DEFAULT_AREA_AUTONOMOUSSYSTEM); }

            set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(AutonomousSystemProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Applies the wizard's interface selection. Each item gets a two-element entry (router,
        /// interface) carrying the interface settings, plus the router's two single-element entries
        /// and one entry for the router's first load owner. Afterwards, two-element entries that
        /// were not selected are deleted, and the protocol is enabled on every element of every
        /// remaining entry.
        /// </summary>
        public void LoadSelectedInterfaces(Dictionary<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail> selectedInterfaces)
        {
            var protocolDependentElementList = new List<IProtocolDependentElement>();
            foreach (var item in selectedInterfaces)
            {
                // The router protocol comes first and the interface second. The notification
                // handlers build their lookup lists in the same order, and
                // CreatePropertiesForDependentElement gives interface properties only to
                // two-element entries.
                var pdeArray = new List<IElementNc>();
                //PDE containg the selected Interfaces
                pdeArray.Add(Owner.FindElement<INCProtocol>(item.Value.VrfAddress));
                pdeArray.Add(Owner.FindElement<IElementNc>(item.Value.InterfaceAddress));

                var result = MethodResult.OK;
                // The flag false is used both to find and to create the entry. Reselecting an
                // interface reuses its existing entry, whose values are then overwritten by
                // SetInterfaceDetailsProperties.
                var ospfvrfInterfacePDE = GetProtocolDependentElement(pdeArray, ref result, false);
                if (ospfvrfInterfacePDE == null)
                {
                    ospfvrfInterfacePDE = AddProtocolDependentElement(pdeArray, false);
                }
                protocolDependentElementList.Add(ospfvrfInterfacePDE);
                SetInterfaceDetailsProperties(item, ospfvrfInterfacePDE);

                //To ensure also VRFs (and their LoadAreas) are added to their PDEs. (e.g. when the user moves them from the "available" to the "selected" listbox)
                //PDEs for VRFs
                var ospfvrfPDE = GetProtocolDependentElement(item.Value.VrfAddress, ref result, false);
                var ospfvrfsharedPDE = GetProtocolDependentElement(item.Value.VrfAddress, ref result);
                if (ospfvrfPDE == null)
                {
                    var vr = Owner.FindElement<IElementNc>(item.Value.VrfAddress);
                    ospfvrfPDE = AddProtocolDependentElement(vr, false);
                    ospfvrfsharedPDE = AddProtocolDependentElement(vr);
                }

                // The pruning loop below deletes only entries with two network elements, so these
                // single-element router entries are never deletion candidates in this method.
                protocolDependentElementList.Add(ospfvrfPDE);
                protocolDependentElementList.Add(ospfvrfsharedPDE);

                //PDEs for LoadAreas
                var loadAreas = ((INCProtocol) ospfvrfPDE.NcElement).GetAllInvolvedLoadOwners();
                var loadAreaLoads = loadAreas[0];
                AddProtocolDependentElement(loadAreaLoads, false);

                // The entry is looked up again after adding it, so the kept list holds the stored
                // entry object. The Contains check keeps a load owner shared by several routers
                // from being listed twice.
                var loadAreaLoadsPDE = GetProtocolDependentElement(loadAreaLoads.Address, ref result, false);
                if (!protocolDependentElementList.Contains(loadAreaLoadsPDE))
                {
                    protocolDependentElementList.Add(loadAreaLoadsPDE);
                }
            }

            //remove PDEs that include old VRFs or LoadAreas
            foreach (var o in DependentElements)
            {
                // Only entries with exactly two elements are pruned, which means interface entries
                // dropped from the selection. Example: previously A and B were selected and now
                // only A is. B's entry is deleted, while all single-element router and load-owner
                // entries stay.
                if (!protocolDependentElementList.Contains(o) && o.NetworkElements.Count == 2)
                {
                    DeleteProtocolDependentElement(o);
                }
            }
        

            //Enable Protocol on Interfaces independently of deleted PDE
            foreach (var o in DependentElements)
            {
                // Enabling covers every remaining entry, including those not touched in this call.
                // Each entry gets a fresh result that is shared by its elements and then dropped.
                var result = MethodResult.OK;
                foreach (var networkElement in o.NetworkElements)
                {
                    networkElement.EnableProtocol(this, ref result);
                }
            }
        }

        /// <summary>
        /// Applies the wizard's router selection, keyed by router address. It follows the same
        /// find-or-create, prune and enable pattern as LoadSelectedInterfaces, but at the level of
        /// single-element entries.
        /// </summary>
        public void LoadSelectedVRFs(Dictionary<Address, VRFDetail> selectedVRFs)
        {
            var pdeList = new List<IProtocolDependentElement>();
            var sharedPdeList = new List<IProtocolDependentElement>();
            foreach (var item in selectedVRFs)
            {
                var result = MethodResult.OK;
                // Here pde comes from the default-flag lookup and pdeShared from the false-flag
                // lookup. When the false-flag entry is missing, both are created from the router,
                // the false-flag one with AddProtocolDependentElement(vr, false).
                var pde = GetProtocolDependentElement(item.Key, ref result);
                var pdeShared = GetProtocolDependentElement(item.Key, ref result, false);
                if (pdeShared == null)
                {
                    var vr = Owner.FindElement<IVirtualRouter>(item.Key);
                    pde = AddProtocolDependentElement(vr);
                    pdeShared = AddProtocolDependentElement(vr, false);
                }
                sharedPdeList.Add(pdeShared);
                pdeList.Add(pde);

                // Both entry objects are passed to AddProtocolDependentElement on every iteration,
                // whether they were just created or already existed.
                AddProtocolDependentElement(pdeShared);
                AddProtocolDependentElement(pde);

                // The arguments are in reverse order of the parameter names. The false-flag local
                // pdeShared binds to parameter pde and receives Range, SummaryAddress and
                // VrfAreaCost. The default-flag local binds to parameter pdeShared and receives
                // the router flags. This matches the unshared and shared branches of
                // CreatePropertiesForDependentElement.
                SetVRFDetailsProperties(item, pdeShared, pde);

                //To ensure also LoadAreas are added to their PDEs. (e.g. when the user moves them from the "available" to the "selected" listbox)
                //PDEs for LoadAreas
                var loadAreas = ((INCProtocol) pdeShared.NcElement).GetAllInvolvedLoadOwners();
                // As in LoadSelectedInterfaces, [0] requires at least one load owner, and only
                // that first owner gets a false-flag entry.
                var loadAreaLoads = loadAreas[0];
                AddProtocolDependentElement(loadAreaLoads, false);

                var loadAreaLoadsPDE = GetProtocolDependentElement(loadAreaLoads.Address, ref result, false);
                // Two selected routers on the same load owner yield the same stored entry object,
                // so it is added to sharedPdeList once.
                if (!sharedPdeList.Contains(loadAreaLoadsPDE))
                {
                    sharedPdeList.Add(loadAreaLoadsPDE);
                }
            }


            //remove PDEs that include old VRFs or LoadAreas
            foreach (var o in DependentElements)
            {
                // Only single-element entries that are in neither list are deleted: deselected
                // routers and load owners no longer reached. Example: deselect router R2, whose
                // load owner no selected router shares. R2's two entries and that owner's entry
                // are removed, while interface entries with two elements are left alone.
                if (!sharedPdeList.Contains(o) && !pdeList.Contains(o) && o.NetworkElements.Count == 1)
                {
                    DeleteProtocolDependentElement(o);
                }
            }

            //Enable Protocol on Interfaces independently of deleted PDE
            foreach (var o in DependentElements)
            {
                // As in LoadSelectedInterfaces, every element of every remaining entry has the
                // protocol enabled.
                var result = MethodResult.OK;
                foreach (var networkElement in o.NetworkElements)
                {
                    networkElement.EnableProtocol(this, ref result);
                }
            }
        }

        public bool Rfc1583Compatible
        {
            // Falls back to DEFAULT_AREA_RFC1583_COMPATIBLE (true) when unset.
            get { return GetPropertyValue<bool>(typeof(RFC1583CompatibleProperty).Name, DEFAULT_AREA_RFC1583_COMPATIBLE); }

            set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(RFC1583CompatibleProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Rebuilds a new dictionary from the stored entries on each read.
        /// NotifyDependentElementChildRemoved uses it to check whether any interface is left. Keys
        /// pair the router address with the interface address.
        /// </summary>
        public Dictionary<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail> SelectedInterfaces
        {
            get
            {
                var result = MethodResult.OK;
                var dict = new Dictionary<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail>();

                //VLAN IP Addresses
                foreach (
                    var pde in
                        GetDependentElements(AddressType.PortAddress))
                {
                    // The router comes from the entry's protocol element. The detail object starts
                    // with the router address, the interface address and the router's load-owner
                    // address, and SetVRFInterfaceDetails then fills in the remaining twelve
                    // values from the entry.
                    var vr = pde.GetNetWorkElement<INCProtocol>() as VirtualRouter;
                    var routerAddress = vr.Address;
                    var interfaceAddress = VirtualRouter.GetInterfaceAddress(pde);
                    var vrfDetail = new VrfInterfaceDetail(routerAddress, interfaceAddress, vr.LoadOwner.Address);
                    SetVRFInterfaceDetails(vrfDetail, pde, ref result);

                    dict.Add(new ProtocolAndInterfaceAddressKey(routerAddress, interfaceAddress), vrfDetail);
                }

                //Port IP Addresses
                foreach (
                    var pde in
                        GetDependentElements(AddressType.PortAddress))
                {
                    var vr = pde.GetNetWorkElement<INCProtocol>() as VirtualRouter;
                    var routerAddress = vr.Address;
                    // The interface address is derived from the entry by
                    // VirtualRouter.GetInterfaceAddress and, together with the router address,
                    // forms the dictionary key.
                    var interfaceAddress = VirtualRouter.GetInterfaceAddress(pde);
                    var vrfDetail = new VrfInterfaceDetail(routerAddress, interfaceAddress, vr.LoadOwner.Address);
                    SetVRFInterfaceDetails(vrfDetail, pde, ref result);

                    dict.Add(new ProtocolAndInterfaceAddressKey(routerAddress, interfaceAddress), vrfDetail);
                }
                return dict;
            }
        }

        /// <summary>
        /// Builds one VRFDetail per router from its pair of single-element entries, keyed by the
        /// router object itself.
        /// </summary>
        public Dictionary<VirtualRouter, VRFDetail> SelectedVRFs
        {
            get
            {
                var vrfToDetailMapping = new Dictionary<VirtualRouter, VRFDetail>();
                foreach (var pde in GetDependentElements(AddressType.ProtocolAddress))
                {
                    // we should only add the pde once, not twice
                    if (pde.NetworkElements.Count == 1 && !pde.Shared)
                    {
                        var result = MethodResult.OK;

                        // The lookup with the shared flag returns the shared counterpart of the same
                        // router. Getting a null here would throw on the first read below.
                        var pdeShared = GetProtocolDependentElement(pde.NcElement, ref result, true);

                        // Router-wide values are read from the shared entry, and the lists and
                        // area cost from the unshared one. This mirrors how
                        // SetVRFDetailsProperties writes them.
                        var setVrf = new VRFDetail();
                        {
                            // One result collects all reads for this router. It is reset here
                            // after being used for the shared lookup.
                            result = MethodResult.OK;
                            // ABR type is stored as an int and cast back to the ABRType enum. The
                            // default stored value is DEFAULT_VRF_ABR_TYPE.
                            setVrf.ABRType = (ABRType) pdeShared.GetPropertyValue<int>(typeof(ABRTypeProperty).Name, ref result);
                            setVrf.ASBRRouter = pdeShared.GetPropertyValue<bool>(typeof(ASBRRouterProperty).Name, ref result);
                            setVrf.ABRRouter = pdeShared.GetPropertyValue<bool>(typeof(ABRRouterProperty).Name, ref result);
                            setVrf.DefaultInformationOriginateAlways =
                                pdeShared.GetPropertyValue<bool>(typeof(DefaultInformationOriginateAlwaysProperty).Name, ref result);
                            setVrf.DefaultInformationOriginateAlwaysCost =
                                pdeShared.GetPropertyValue<int>(typeof(DefaultInformationOriginateAlwaysCostProperty).Name, ref result);
                            setVrf.DefaultRouteCost = pde.GetPropertyValue<int>(typeof(VrfAreaCostProperty).Name, ref result);
                            // Null and empty strings are filtered out of the sequential list.
                            // Example: three stored slots, one empty and one null, give a one-item
                            // Range.
                            setVrf.Range =
                                pde.GetPropertyValueList<string>(typeof(RangeProperty).Name, ref result).Where(s => !string.IsNullOrEmpty(s)).ToList();
                            setVrf.RedistributeBGP = pdeShared.GetPropertyValue<bool>(typeof(RedistributeBGPProperty).Name, ref result);
                            setVrf.RedistributeConnected = pdeShared.GetPropertyValue<bool>(typeof(RedistributeConnectedProperty).Name, ref result);
                            setVrf.RedistributeRIP = pdeShared.GetPropertyValue<bool>(typeof(RedistributeRIPProperty).Name, ref result);
                            setVrf.RedistributeStatic = pdeShared.GetPropertyValue<bool>(typeof(RedistributeStaticProperty).Name, ref result);
                            setVrf.RouterID = pdeShared.GetPropertyValue<string>(typeof(RouterIDProperty).Name, ref result);
                            setVrf.SummaryAddress =
                                pde.GetPropertyValueList<string>(typeof(SummaryAddressProperty).Name, ref result).Where(s => !string.IsNullOrEmpty(s)).ToList();
                            // The address comes from the unshared entry's element, which is also
                            // the element used as the dictionary key.
                            setVrf.VrfAddress = pde.NcElement.Address;
                        }
                        // The key is the entry's element cast to VirtualRouter.
                        vrfToDetailMapping.Add(pde.NcElement as VirtualRouter, setVrf);
                    }
                }
                return vrfToDetailMapping;
            }
        }

        public string AreaNo
        {
            // Falls back to DEFAULT_AREA_NO, the dotted area id 0.0.0.0.
            get { return GetPropertyValue<string>(typeof(AreaNumberProperty).Name, DEFAULT_AREA_NO); }

            set
            {
                var result = MethodResult.OK;
                SetPropertyValue(typeof(AreaNumberProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Copies one selected interface's values onto its two-element entry. The twelve property
        /// names written here are the twelve created for two-element entries in
        /// CreatePropertiesForDependentElement.
        /// </summary>
        private void SetInterfaceDetailsProperties(KeyValuePair<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail> item, IProtocolDependentElement pde)
        {
            var result = MethodResult.OK;
            pde.SetPropertyValue(typeof(AuthenticationProperty).Name, item.Value.Authentication, ref result);
            pde.SetPropertyValue(typeof(AuthenticationKeyProperty).Name, item.Value.AuthenticationKey, ref result);
            pde.SetPropertyValue(typeof(CostProperty).Name, item.Value.Cost, ref result);
            pde.SetPropertyValue(typeof(DeadIntervalProperty).Name, item.Value.DeadInterval, ref result);
            pde.SetPropertyValue(typeof(HelloIntervalProperty).Name, item.Value.HelloInterval, ref result);
            pde.SetPropertyValue(typeof(MessageDigestKeyProperty).Name, item.Value.MessageDigestKey, ref result);
            pde.SetPropertyValue(typeof(PassiveInterfaceProperty).Name, item.Value.Passive, ref result);
            pde.SetPropertyValue(typeof(PriorityProperty).Name, item.Value.Priority, ref result);
            pde.SetPropertyValue(typeof(RetransmitIntervalProperty).Name, item.Value.RetransmitInterval, ref result);
            pde.SetPropertyValue(typeof(TransmitDelayProperty).Name, item.Value.TransmitDelay, ref result);
            // The interface type enum is stored as an int under a literal name equal to the nested
            // class name OspfInterfaceTypeProperty. SetVRFInterfaceDetails reads it back with a
            // cast.
            pde.SetPropertyValue("OspfInterfaceTypeProperty", (int)item.Value.InterfaceType, ref result);

            // An IP address given in the detail wins. Otherwise the address is taken from the
            // router's stored interface addresses, which can itself come back empty.
            if (item.Value.IpAddress != "")
            {
                pde.SetPropertyValue(typeof(IPAddressProperty).Name, item.Value.IpAddress, ref result);
            }
            else
            {
                pde.SetPropertyValue(typeof(IPAddressProperty).Name, GetIpAddressForInterface(item.Key), ref result);
            }
        }

        /// <summary>
        /// Looks up the stored IP of an interface on the router named by key.VRFAddress and returns
        /// only its IP part as text, or an empty string when nothing matches.
        /// </summary>
        private string GetIpAddressForInterface(ProtocolAndInterfaceAddressKey key)
        {
            // Among the owner's protocols, the first one whose address equals the router address
            // in the key is used.
            var protocols = Owner.GetElements<INCProtocol>().Where(p => p.Address.Equals(key.VRFAddress));
            if (protocols.Count() > 0)
            {
                var vr = protocols.First() as IVirtualRouter;
                // A PortAddress interface is searched in VlanIPAddresses, and any other address
                // type in RouterPortIPAddresses. Each map is matched on its key's Address.
                if (key.InterfaceAddress.AddressType == AddressType.PortAddress)
                {
                    foreach (var vlanIP in vr.VlanIPAddresses)
                    {
                        if (vlanIP.Key.Address.Equals(key.InterfaceAddress))
                        {
                            var result = MethodResult.OK;
                            // The stored value is parsed by IPAddressHelper, and only its IP
                            // component is returned as a string. The parse result is local and not
                            // reported.
                            return IPAddressHelper.FromString(vlanIP.Value, ref result).IP.ToString();
                        }
                    }
                }
                else
                {
                    foreach (var portIP in vr.RouterPortIPAddresses)
                    {
                        if (portIP.Key.Address.Equals(key.InterfaceAddress))
                        {
                            var result = MethodResult.OK;
                            return IPAddressHelper.FromString(portIP.Value, ref result).IP.ToString();
                        }
                    }
                }
            }
            // Returned when no protocol has the router address or the chosen map has no entry for
            // the interface.
            return "";
        }

        /// <summary>
        /// Writes one router's values. Router-wide flags, router id and originate cost go to
        /// pdeShared. The two lists and the area cost are tied to pde: the lists through this
        /// protocol's SetPropertyValueList keyed by pde's network elements, and VrfAreaCost
        /// directly.
        /// </summary>
        private void SetVRFDetailsProperties(KeyValuePair<Address, VRFDetail> item, IProtocolDependentElement pde, IProtocolDependentElement pdeShared)
        {
            var result = MethodResult.OK;
            pdeShared.SetPropertyValue(typeof(ABRTypeProperty).Name, (int) item.Value.ABRType, ref result);
            pdeShared.SetPropertyValue(typeof(ASBRRouterProperty).Name, item.Value.ASBRRouter, ref result);
            pdeShared.SetPropertyValue(typeof(ABRRouterProperty).Name, item.Value.ABRRouter, ref result);
            pdeShared.SetPropertyValue(typeof(DefaultInformationOriginateAlwaysProperty).Name, item.Value.DefaultInformationOriginateAlways, ref result);

            //Create PDE-Instances for each Value of the SequentialListProperty
            SetPropertyValueList(pde.NetworkElements, typeof(RangeProperty).Name, item.Value.Range, ref result, false);

            pdeShared.SetPropertyValue(typeof(RedistributeBGPProperty).Name, item.Value.RedistributeBGP, ref result);
            pdeShared.SetPropertyValue(typeof(RedistributeConnectedProperty).Name, item.Value.RedistributeConnected, ref result);
            pdeShared.SetPropertyValue(typeof(RedistributeRIPProperty).Name, item.Value.RedistributeRIP, ref result);
            pdeShared.SetPropertyValue(typeof(RedistributeStaticProperty).Name, item.Value.RedistributeStatic, ref result);

            //Create PDE-Instances for each Value of the SequentialListProperty
            SetPropertyValueList(pde.NetworkElements, typeof(SummaryAddressProperty).Name, item.Value.SummaryAddress, ref result, false);
            // Router id is stored on the same entry as the redistribute flags, and SelectedVRFs
            // reads it back from there.
            pdeShared.SetPropertyValue(typeof(RouterIDProperty).Name, item.Value.RouterID, ref result);

            pdeShared.SetPropertyValue(typeof(DefaultInformationOriginateAlwaysCostProperty).Name, item.Value.DefaultInformationOriginateAlwaysCost, ref result);
            // DefaultRouteCost is stored under VrfAreaCost on the list-carrying entry.
            // SelectedVRFs reads it back into DefaultRouteCost.
            pde.SetPropertyValue(typeof(VrfAreaCostProperty).Name, item.Value.DefaultRouteCost, ref result);
        }

        /// <summary>
        /// Inverse of SetInterfaceDetailsProperties: it reads the same twelve properties, including
        /// IpAddress, into the detail object. All reads add to the caller's single result.
        /// </summary>
        private static void SetVRFInterfaceDetails(VrfInterfaceDetail vrfInterfaceDetail, IProtocolDependentElement pde, ref MethodResult result)
        {
            vrfInterfaceDetail.Authentication = pde.GetPropertyValue<bool>(typeof(AuthenticationProperty).Name, ref result);
            vrfInterfaceDetail.AuthenticationKey = (pde.GetPropertyValue<string>(typeof(AuthenticationKeyProperty).Name, ref result));
            vrfInterfaceDetail.Cost = (pde.GetPropertyValue<int>(typeof(CostProperty).Name, ref result));
            vrfInterfaceDetail.DeadInterval = (pde.GetPropertyValue<int>(typeof(DeadIntervalProperty).Name, ref result));
            vrfInterfaceDetail.HelloInterval = (pde.GetPropertyValue<int>(typeof(HelloIntervalProperty).Name, ref result));
            vrfInterfaceDetail.IpAddress = (pde.GetPropertyValue<string>(typeof(IPAddressProperty).Name, ref result));
            vrfInterfaceDetail.MessageDigestKey = (pde.GetPropertyValue<string>(typeof(MessageDigestKeyProperty).Name, ref result));
            vrfInterfaceDetail.Passive = (pde.GetPropertyValue<bool>(typeof(PassiveInterfaceProperty).Name, ref result));
            vrfInterfaceDetail.Priority = (pde.GetPropertyValue<int>(typeof(PriorityProperty).Name, ref result));
            vrfInterfaceDetail.RetransmitInterval = (pde.GetPropertyValue<int>(typeof(RetransmitIntervalProperty).Name, ref result));
            vrfInterfaceDetail.TransmitDelay = (pde.GetPropertyValue<int>(typeof(TransmitDelayProperty).Name, ref result));
            vrfInterfaceDetail.InterfaceType = (OSPFInterfaceType)pde.GetPropertyValue<int>("OspfInterfaceTypeProperty", ref result);
        }

        /// <summary>
        /// Chooses an entry's property set from its element count, address type and shared flag. A
        /// single router entry gets ten router properties when shared, or two sequential lists plus
        /// area cost when not. A two-element entry with a PortAddress element gets twelve interface
        /// properties. Every other shape gets an empty list.
        /// </summary>
        public override List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared)
        {
            var properties = new List<IProperty>();

            if (elementList.Count == 1)
            {
                var e = elementList[0];
                // A router entry is recognised by ProtocolAddress together with a ProtocolType
                // equal to the VirtualRouter class name.
                if (e.AddressType == AddressType.ProtocolAddress && ((INCProtocol) e).ProtocolType == typeof(VirtualRouter).Name) //VRF - LoadArea Pde
                {
                    if (shared)
                    {
                        // The shared set has ten properties, matching the router-wide values that
                        // SetVRFDetailsProperties writes to its pdeShared parameter.
                        properties.Add(new GenericNCProperty<string>(null, new RouterIDProperty(), false));
                        properties.Add(new GenericNCProperty<int>(null, new ABRTypeProperty(), false));
                        
                        //false as default value
                        properties.Add(new GenericNCProperty<bool>(null, new ASBRRouterProperty(), false));
                        properties.Add(new GenericNCProperty<bool>(null, new ABRRouterProperty(), false));
                        properties.Add(new GenericNCProperty<bool>(null, new DefaultInformationOriginateAlwaysProperty(), false));
                        properties.Add(new GenericNCProperty<bool>(null, new RedistributeConnectedProperty(), false));
                        properties.Add(new GenericNCProperty<bool>(null, new RedistributeStaticProperty(), false));
                        properties.Add(new GenericNCProperty<bool>(null, new RedistributeRIPProperty(), false));
                        properties.Add(new GenericNCProperty<bool>(null, new RedistributeBGPProperty(), false));

                        properties.Add(new GenericNCProperty<int>(null, new DefaultInformationOriginateAlwaysCostProperty(), false));

                    }
                    else
                    {   // unshared version - for each complate VRF exist a Ospf PDE
                        //lists -> containing elements hidden by the above constructor
                        properties.Add(new GenericNCSequentialListProperty<string>(null, new RangeProperty()));
                        properties.Add(new GenericNCSequentialListProperty<string>(null, new SummaryAddressProperty()));
                        
                        // VrfAreaCost is a single value next to the two sequential lists, so a
                        // router's list-carrying entry holds three properties.
                        properties.Add(new GenericNCProperty<int>(null, new VrfAreaCostProperty(), false));
                    }

                    return properties;
                }
                // Load-owner and port entries with one element, and any other single element,
                // return the empty list. Both checks and the final return give the same result.
                if (e.AddressType == AddressType.PortAddress) //Port - LoadArea Pde
                {
                    return properties;
                }
                if (e.AddressType == AddressType.PortAddress) //VlanID - LoadArea Pde
                {
                    return properties;
                }
                return properties;
            }

            //VRF - Port/VlanID interface details Pde
            if (elementList.Count == 2)
            {
                var e1 = elementList[0];
                var e2 = elementList[1];

                // The interface set is created if either element has PortAddress. A two-element
                // entry without such an element gets no properties.
                if (e1.AddressType == AddressType.PortAddress || e1.AddressType == AddressType.PortAddress ||
                    e2.AddressType == AddressType.PortAddress || e2.AddressType == AddressType.PortAddress)
                {
                    properties.Add(new GenericNCProperty<bool>(null, new AuthenticationProperty(), false));
                    properties.Add(new GenericNCProperty<string>(null, new AuthenticationKeyProperty(), false));
                    properties.Add(new GenericNCProperty<int>(null, new CostProperty(), false));
                    properties.Add(new GenericNCProperty<int>(null, new DeadIntervalProperty(), false));
                    properties.Add(new GenericNCProperty<int>(null, new HelloIntervalProperty(), false));
                    properties.Add(new GenericNCProperty<string>(null, new MessageDigestKeyProperty(), false));
                    properties.Add(new GenericNCProperty<string>(null, new IPAddressProperty(), false));
                    properties.Add(new GenericNCProperty<bool>(null, new PassiveInterfaceProperty(), false));
                    properties.Add(new GenericNCProperty<int>(null, new PriorityProperty(), false));
                    properties.Add(new GenericNCProperty<int>(null, new RetransmitIntervalProperty(), false));
                    properties.Add(new GenericNCProperty<int>(null, new TransmitDelayProperty(), false));
                    properties.Add(new GenericNCProperty<int>(null, new OspfInterfaceTypeProperty(), false));
                }
            }

            // Element counts other than one or two also return an empty list.
            return properties;
        }

        /// <summary>
        /// An OSPF-enabled element limits how many OSPF instances it may carry to its
        /// MaxNumberOSPFAreasPerL3Card. Any other element has no limit (int.MaxValue).
        /// </summary>
        public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element)
        {
            var ospfEnabledElement = element as IOspfEnabledElement;
            if (ospfEnabledElement != null)
            {
                return ospfEnabledElement.MaxNumberOSPFAreasPerL3Card;
            }
            return int.MaxValue;
        }

        /// <summary>
        /// Adds a single-element entry with the flag false for the element. The result is not
        /// touched.
        /// </summary>
        public override void AddElementToProtocol(IElementNc element, ref MethodResult result)
        {
            AddProtocolDependentElement(element, false);
        }

        /// <summary>
        /// Deletes the element's entry. The result is not touched.
        /// </summary>
        public override void RemoveElementFromProtocol(IElementNc element, ref MethodResult result)
        {
            DeleteProtocolDependentElement(element);
        }

        #endregion


        /// <summary>
        /// Lists thirty property names for DDMib handling, all nested classes of this type. The
        /// group headings are approximate: DefaultInformationOriginateAlwaysCost and VrfAreaCost
        /// are listed under Port/Vlan, but CreatePropertiesForDependentElement creates them on
        /// router entries.
        /// </summary>
        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>
            {
                typeof(AutonomousSystemProperty).Name,
                typeof(RFC1583CompatibleProperty).Name,

                //LoadArea 
                typeof(AreaCostProperty).Name,
                typeof(AreaNumberProperty).Name,
                typeof(AreaSummarizeProperty).Name,

                //Vrf
                typeof(ABRTypeProperty).Name,
                typeof(ASBRRouterProperty).Name,
                typeof(ABRRouterProperty).Name,
                typeof(DefaultInformationOriginateAlwaysProperty).Name,
                typeof(RangeProperty).Name,
                typeof(RedistributeConnectedProperty).Name,
                typeof(RedistributeStaticProperty).Name,
                typeof(RedistributeRIPProperty).Name,
                typeof(RedistributeBGPProperty).Name,
                typeof(RouterIDProperty).Name,
                typeof(SummaryAddressProperty).Name,

                //Port/Vlan
                typeof(AuthenticationProperty).Name,
                typeof(AuthenticationKeyProperty).Name,
                typeof(CostProperty).Name,
                typeof(DeadIntervalProperty).Name,
                typeof(HelloIntervalProperty).Name,
                typeof(MessageDigestKeyProperty).Name,
                typeof(PassiveInterfaceProperty).Name,
                typeof(IPAddressProperty).Name,
                typeof(PriorityProperty).Name,
                typeof(RetransmitIntervalProperty).Name,
                typeof(TransmitDelayProperty).Name,
                typeof(DefaultInformationOriginateAlwaysCostProperty).Name,
                typeof(VrfAreaCostProperty).Name,

                //Interface
                "OspfInterfaceTypeProperty"
            };
        }


        /// <summary>
        /// Delegates unchanged to the base implementation.
        /// </summary>
        public override T GetDefaultDDMibPropertyValue<T>(IProtocolDependentElement pde, string propertyName, int ddmibVersion)
        {
            return base.GetDefaultDDMibPropertyValue<T>(pde, propertyName, ddmibVersion);
        }

        #region Persistency properties

        #region LoadAreaProperties

        /// <summary>
        /// Each nested property class supplies the default of one property. Its class name is the
        /// key used in every Get and Set call above.
        /// </summary>
        public class AreaNumberProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return DEFAULT_AREA_NO;
            }
        }

        public class AreaCostProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_AREA_COST;
            }
        }

        public class AreaSummarizeProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_AREA_SUMMARIZE;
            }
        }

        public class RFC1583CompatibleProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_AREA_RFC1583_COMPATIBLE;
            }
        }

        public class AutonomousSystemProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return DEFAULT_AREA_AUTONOMOUSSYSTEM;
            }
        }

        #endregion

        #region Vrf Properties

        public class RouterIDProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return DEFAULT_VRF_ROUTER_ID;
            }
        }

        public class DefaultInformationOriginateAlwaysProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_VRF_DEFAULT_INFORMATION_ORIGINATE_ALWAYS;
            }
        }

        public class DefaultInformationOriginateAlwaysCostProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_VRF_DEFAULT_INFORMATION_ORIGINATE_ALWAYS_COST;
            }
        }

        public class VrfAreaCostProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_VRF_AREA_COST;
            }
        }

        public class ASBRRouterProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_VRF_ASBR_ROUTER;
            }
        }

        public class ABRRouterProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_VRF_ABR_ROUTER;
            }
        }

        public class RedistributeConnectedProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_VRF_REDISTRIBUTE_CONNECTED;
            }
        }

        public class RedistributeStaticProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_VRF_REDISTRIBUTE_STATIC;
            }
        }

        public class RedistributeRIPProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_VRF_REDISTRIBUTE_RIP;
            }
        }

        public class RedistributeBGPProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_VRF_REDISTRIBUTE_BGP;
            }
        }
        
        /// <summary>
        /// Stored as an int and cast to ABRType when read. The default is DEFAULT_VRF_ABR_TYPE.
        /// </summary>
        public class ABRTypeProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_VRF_ABR_TYPE;
            }
        }

        /// <summary>
        /// Summary address and range classes override no default. They are held in sequential list
        /// properties, one value per slot.
        /// </summary>
        public class SummaryAddressProperty : NCPropertyImplementation<string>
        {
        }

        public class RangeProperty : NCPropertyImplementation<string>
        {
        }

        #endregion

        #region Port/Vlan Properties

        public class RetransmitIntervalProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_INTERFACE_RETRANSMIT_INTERVAL;
            }
        }

        public class IPAddressProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return DEFAULT_INTERFACE_IPADDRESS;
            }
        }

        public class TransmitDelayProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_INTERFACE_TRANSMIT_DELAY;
            }
        }

        /// <summary>
        /// Interface type is stored as an int and cast to OSPFInterfaceType on read. The default is
        /// DEFAULT_INTERFACE_TYPE.
        /// </summary>
        public class OspfInterfaceTypeProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_INTERFACE_TYPE;
            }
        }

        public class PriorityProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_INTERFACE_PRIORITY;
            }
        }

        public class HelloIntervalProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_INTERFACE_HELLO_INTERVAL;
            }
        }

        public class DeadIntervalProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_INTERFACE_DEAD_INTERVAL;
            }
        }

        public class CostProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_INTERFACE_COST;
            }
        }

        public class AuthenticationProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_INTERFACE_AUTHENTICATION;
            }
        }

        public class AuthenticationKeyProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return DEFAULT_INTERFACE_AUTHENTICATION_KEY;
            }
        }

        public class MessageDigestKeyProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return DEFAULT_INTERFACE_MESSAGE_DIGEST_KEY;
            }
        }

        /// <summary>
        /// The default of the passive flag is the literal true.
        /// </summary>
        public class PassiveInterfaceProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return true;
            }
        }

        #endregion

        #endregion

        #region

        public const string DEFAULT_AREA_NO = "0.0.0.0";
        public const int DEFAULT_AREA_COST = 10;
        public const bool DEFAULT_AREA_SUMMARIZE = true;
        public const bool DEFAULT_AREA_RFC1583_COMPATIBLE = true;
        public const string DEFAULT_AREA_AUTONOMOUSSYSTEM = "";
        public const int MAX_NUMBER_OF_AREAS_PER_LOADOWNER = 16;

        public const string DEFAULT_VRF_ROUTER_ID = "";
        public const bool DEFAULT_VRF_DEFAULT_INFORMATION_ORIGINATE_ALWAYS = false;
        public const int DEFAULT_VRF_DEFAULT_INFORMATION_ORIGINATE_ALWAYS_COST = 0;

        public const int DEFAULT_VRF_AREA_COST = 0;
        public const bool DEFAULT_VRF_ASBR_ROUTER = false;
        public const bool DEFAULT_VRF_ABR_ROUTER = false;
        public const bool DEFAULT_VRF_REDISTRIBUTE_CONNECTED = false;
        public const bool DEFAULT_VRF_REDISTRIBUTE_STATIC = false;
        public const bool DEFAULT_VRF_REDISTRIBUTE_RIP = false;
        public const bool DEFAULT_VRF_REDISTRIBUTE_BGP = false;
        /// <summary>
        /// An int so it can be stored in an int property and cast to ABRType.
        /// </summary>
        public const int DEFAULT_VRF_ABR_TYPE = 1;

        public const int DEFAULT_INTERFACE_RETRANSMIT_INTERVAL = 5;
        public const string DEFAULT_INTERFACE_IPADDRESS = "";
        public const int DEFAULT_INTERFACE_TRANSMIT_DELAY = 1;
        public const int DEFAULT_INTERFACE_PRIORITY = 1;
        /// <summary>
        /// Hello and dead intervals are in the ratio 10 to 40, so the dead interval is four hello
        /// intervals.
        /// </summary>
        public const int DEFAULT_INTERFACE_HELLO_INTERVAL = 10;
        public const int DEFAULT_INTERFACE_DEAD_INTERVAL = 40;
        public const int DEFAULT_INTERFACE_COST = 10;
        /// <summary>
        /// Interface authentication is on by default, with empty key defaults below.
        /// </summary>
        public const bool DEFAULT_INTERFACE_AUTHENTICATION = true;
        public const string DEFAULT_INTERFACE_AUTHENTICATION_KEY = "";
        public const string DEFAULT_INTERFACE_MESSAGE_DIGEST_KEY = "";
        public const bool DEFAULT_INTERFACE_PASSIVE_INTERFACE = false;
        public const int DEFAULT_INTERFACE_TYPE = 1;
        #endregion

        #region IMeasurable

        /// <summary>
        /// Refuses automatic removal every time. It records deleteFailedRemoveEnabledProtocolsFirst
        /// with the element and this protocol in the result and returns false.
        /// </summary>
        public override bool CanBeAutoRemoved(IElementNc networkElement, ref MethodResult result)
        {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.deleteFailedRemoveEnabledProtocolsFirst, networkElement, this));
            return false;
        }

        /// <summary>
        /// After the base handling, an IPAddressProperty change on a router's port or interface is
        /// copied into the matching interface entry. This keeps the OSPF entry's IP in step with
        /// the router's own value.
        /// </summary>
        public override void NotifyDependentElementChildChanged<T>(IElementNc dependentElement, IProtocolDependentElement changedPde, string propertyName,
            T propertyValue)
        {
            base.NotifyDependentElementChildChanged(dependentElement, changedPde, propertyName, propertyValue);

            // check if IPAddressProperty has changed --> PropertyChanged handles only IP Manager, IP appears also in Div
            if (dependentElement is VirtualRouter)
            {
                //VRF has changed
                if (changedPde.NcElement is NCPort || changedPde.NcElement is IVrfEnabledInterface)
                {
                    if (propertyName == typeof (IPAddressProperty).Name)
                    {
                        // The list is built router first, then interface, the same order
                        // LoadSelectedInterfaces uses when it creates the entry.
                        var pdeTestList = new List<IElementNc> {dependentElement, changedPde.NcElement};

                        var result = MethodResult.OK;
                        var pde = GetProtocolDependentElement(pdeTestList, ref result, false);
                        if (pde != null)
                        {
                            // The new value is parsed and only its IP part is stored, in the same
                            // form GetIpAddressForInterface produces.
                            pde.SetPropertyValue(typeof (IPAddressProperty).Name,
                                IPAddressHelper.FromString(propertyValue.ToString(), ref result).IP.ToString(),
                                ref result);
                        }
                    }
                    // Returns for every port or interface child whatever the property name. Other
                    // children reach the end of the method with the same effect.
                    return;
                }
            }
        }

        /// <summary>
        /// Adds nothing to the base handling.
        /// </summary>
        public override void NotifyDependentElementChildAdded(IElementNc dependentElement, IElementNc addedChild)
        {
            base.NotifyDependentElementChildAdded(dependentElement, addedChild);
        }

        /// <summary>
        /// Handles the removal of a router's port or interface without calling the base method. It
        /// deletes the matching interface entry and, once SelectedInterfaces is empty, deletes the
        /// whole protocol through the owner.
        /// </summary>
        public override void NotifyDependentElementChildRemoved(IElementNc dependentElement, IElementNc removedChild)
        {
            if (dependentElement is VirtualRouter)
            {
                if (removedChild is NCPort || removedChild is IVrfEnabledInterface) //Port or Vlan is still deleted
                {
                    // Example: a router's last OSPF interface is deleted. Its entry is found and
                    // removed, SelectedInterfaces then builds an empty dictionary, and
                    // DeleteProtocol removes this protocol. The emptiness check runs even when no
                    // entry matched.
                    var pdeTestList = new List<IElementNc> {dependentElement, removedChild};

                    var result = MethodResult.OK;
                    var pde = GetProtocolDependentElement(pdeTestList, ref result, false);
                    if (pde != null)
                    {
                        // NotifyChildRemoved runs while the entry still exists, and the entry is
                        // deleted afterwards.
                        NotifyChildRemoved(removedChild);
                        DeleteProtocolDependentElement(pde);
                    }

                    // No interface left?
                    if (!SelectedInterfaces.Any())
                    {
                        // Auto remove element
                        ((INetworkConfigurator) Owner).DeleteProtocol(this, ref result);
                    }
                }
            }
        }


        /// <summary>
        /// Loading adds nothing OSPF-specific: a new scenario for the element's address is
        /// returned.
        /// </summary>
        public override Scenario GetLoadNCElementScenarios(ILoadableElementNC element)
        {
           return new Scenario(element.Address, true);
        }

        /// <summary>
        /// For an OSPF-enabled element, the unload scenario is generated by the element from a
        /// helper that knows only the element address and this protocol. Any other element gets a
        /// new scenario for its address.
        /// </summary>
        protected internal override Scenario GetUnloadNCElementScenarios(ILoadableElementNC element, IMeasuredModel measuredModel,
            INetworkConfigurator nc)
        {
            var ospfEnabledElement = element as IOspfEnabledElement;

            var scenario = new Scenario(element.Address, true);
            if (ospfEnabledElement != null)
            {
                var helper = new OSPFModifyHelper(ospfEnabledElement) {ElementAddress = ospfEnabledElement.Address, OSPF = this};

                // Preparations run on the helper before the element reads it to generate the
                // scenario.
                helper.DoUnloadPreparations(Owner as INetworkConfigurator);
                scenario = ospfEnabledElement.GenerateUnloadScenario(helper);
            }
            return scenario;
        }

        public override Scenario GetModifyNCElementScenarios(ILoadableElementNC element, ICollection<string> changedProperties, IMeasuredModel measuredModel)
        {
           return new Scenario(element.Address, true);
        }

        /// <summary>
        /// Keeps only entries whose every element belongs to the given OSPF element. An entry with
        /// no elements is dropped, because the flag starts false.
        /// </summary>
        /// <summary>
        /// An element of a dependent entry belongs to the OSPF element when it is that element, or a
        /// virtual router or port loaded on it; an interface of no single node (a virtual LAN) goes
        /// with the entry's virtual router.
        /// </summary>
        private static bool IsValidPde(IOspfEnabledElement ospfEnabledElement, IElementNc element)
        {
            var router = element as IVirtualRouter;
            var port = element as INCPort;
            // The owner is the router's load owner, or the port's load owner, and otherwise the
            // checked element itself, so any other element type always passes. Example: entry
            // (router R on card C, interface V) checked against C: R gives owner C and V falls
            // back to C, so the entry is kept; checked against card D, R fails.
            ILoadableElementNC owner = router != null ? router.LoadOwner as ILoadableElementNC : port != null ? port.LoadOwner : ospfEnabledElement;
            return ReferenceEquals(element, ospfEnabledElement) || ReferenceEquals(owner, ospfEnabledElement);
        }

        private ICollection<IProtocolDependentElement> FilterPdeForElement(IOspfEnabledElement ospfEnabledElement,
            ICollection<IProtocolDependentElement> pdes)
        {
            var filteredPdes = new List<IProtocolDependentElement>();
            foreach (var pde in pdes)
            {
                // Example: an entry whose first element passes and whose second fails ends with
                // the flag false and is dropped. The break stops at the first failing element.
                var dependentOnThoselements = false;
                foreach (var element in pde.NetworkElements)
                {
                    dependentOnThoselements = IsValidPde(ospfEnabledElement, element);

                    if (!dependentOnThoselements)
                    {
                        break; //if the pde has a network element from another element, break
                    }
                }
                if (dependentOnThoselements)
                {
                    filteredPdes.Add(pde);
                }
            }

            return filteredPdes;
        }

        /// <summary>
        /// Gathers OSPF monitoring values for the selected routers. Tables are fetched from one
        /// OSPF-enabled load owner, and every selected router registers its address and owner with
        /// the handler. monitoringData was given to the handler's constructor and is the object
        /// returned.
        /// </summary>
        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            var ospfMonitoringData = new Dictionary<string, List<KeyValuePair<int, string>>>();

            var monitoringData = new OSPFMonitoringData();

            Dictionary<int, string> stateMIB = new Dictionary<int, string>();
            Dictionary<int, string> routeTypeMIB = new Dictionary<int, string>();
           
            var monitoringDataHandler = new OSPFMonitoringDataHandler(monitoringData);

            // The router list is taken from the owner's element with this protocol's address,
            // through its SelectedVRFs keys.
            foreach (var sVr in Owner.FindElement<IOSPF>(this.Address).SelectedVRFs.Keys)

            {
                if (sVr != null)
                {
                    var ospfEnabledElement = sVr.LoadOwner as IOspfEnabledElement;

                    // Tables are requested only while none are held yet. Example: routers R1 on
                    // card C1 and R2 on C2. If C1 returns data, C2 is not asked, but both routers
                    // are still registered.
                    if (ospfEnabledElement != null && ospfMonitoringData.Count == 0)
                    {
                        ospfMonitoringData = ospfEnabledElement.GetOspfMonitoringData(out stateMIB, out routeTypeMIB);
                    }

                    monitoringDataHandler.SetVrfandOwner(sVr.Address, sVr.LoadOwner.Address);
                }
            }

            // Without data, the handler only has the router and owner addresses, and the state and
            // route-type value maps stay unset.
            if (ospfMonitoringData.Count != 0)
            {
                monitoringDataHandler.SetOspfMonitoringData(ospfMonitoringData);
                monitoringDataHandler.SetFsMIStdOspfNbrStateValues(stateMIB);
                monitoringDataHandler.SetFsMIOspfRouteTypeValues(routeTypeMIB);
            }

            return monitoringData;
        }

        /// <summary>
        /// Builds the scenario that runs before modification. The helper's preparations come first,
        /// then the element's pre-modify scenario is merged into a new one.
        /// </summary>
        public override Scenario GetPDEPreModificationScenarios(ILoadableElementNC element,
            ICollection<IProtocolDependentElement> pdesToLoad,
            ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> pdesToModify,
            IMeasuredModel measuredModel)
        {
            // There is no null check before use, so the element is expected to implement
            // IOspfEnabledElement.
            var ospfEnabledElement = element as IOspfEnabledElement;

            var scenario = new Scenario(element.Address, true);
            var helper = GetOSPFHelper(ospfEnabledElement, pdesToLoad, pdesToUnload, pdesToModify, measuredModel);

            helper.DoModifyPreparations(Owner as INetworkConfigurator);

            scenario.Combine(ospfEnabledElement.GeneratePreModifyScenario(helper));

            return scenario;
        }

        /// <summary>
        /// Builds the helper used by the pre-modify and modify paths. It holds the element address,
        /// this protocol, the matching protocol from the measured model if there is one, and entry
        /// lists to load and unload filtered to this element. The modify list is passed unfiltered.
        /// </summary>
        private OSPFModifyHelper GetOSPFHelper(IOspfEnabledElement element, ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload,
            ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
        {
            var elementAddress = element.Address;
            var helper = new OSPFModifyHelper(element)
            {
                ElementAddress = elementAddress,
                OSPF = this
            };

            // The measured counterpart is the first protocol in measuredModel with this protocol's
            // address. It stays null when none exists or it is not an IOSPF.
            var QueryExpression =
                from p in measuredModel.ProtocolList
                where p.Address.Equals(this.Address)
                select p;

            if (QueryExpression.Count() > 0)
                helper.MeasuredModel = QueryExpression.First() as IOSPF;

            // Load and unload lists keep only entries whose every element belongs to this element,
            // so entries of other cards are not sent to it.
            helper.PdesToLoad = FilterPdeForElement(element, pdesToLoad);
            helper.PdesToUnload = FilterPdeForElement(element, pdesToUnload);
            helper.PdesToModify = pdesToModify;
            helper.OSPF = this;
            return helper;
        }

        /// <summary>
        /// Without a measured counterpart, the element gets a full load scenario. Otherwise a
        /// modify scenario is built only when something changed, and if nothing changed the new
        /// scenario is returned empty.
        /// </summary>
        public override Scenario GetPDEModificationScenarios(ILoadableElementNC element,
            ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload,
            ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
        {
            var ospfEnabledElement = element as IOspfEnabledElement;
            var scenario = new Scenario(element.Address, true);

            var helper = GetOSPFHelper(ospfEnabledElement, pdesToLoad, pdesToUnload, pdesToModify, measuredModel);
            // A null MeasuredModel means this protocol has no match in the measured model, so
            // everything is prepared and loaded as new.
            if (helper.MeasuredModel == null)
            {
                helper.DoPreparations(Owner as INetworkConfigurator);
                scenario.Combine(ospfEnabledElement.GenerateLoadScenario(helper));
            }
            else
            {
                // The counts use the unfiltered collections, while the helper holds filtered ones.
                // Entries that only belong to other elements therefore still trigger a modify
                // scenario, with empty load and unload lists. Of the protocol-wide values, only
                // AreaSummarize and Rfc1583Compatible are compared.
                if (pdesToLoad.Count > 0 || pdesToModify.Count > 0 || pdesToUnload.Count > 0
                    || AreaSummarize != helper.MeasuredModel.AreaSummarize || Rfc1583Compatible != helper.MeasuredModel.Rfc1583Compatible)
                {
                    helper.DoModifyPreparations(Owner as INetworkConfigurator);
                    scenario.Combine(ospfEnabledElement.GenerateModifyScenario(helper));
                }
            }
            return scenario;
        }


        protected internal override void DisableProtocol()
        {
            // For each entry, the protocol is disabled on every element first and then removed
            // from the entry, and licenses are released after all entries.
            foreach (var o in DependentElements)
            {
                foreach (var element in o.NetworkElements)
                {
                    element.DisableProtocol(this);
                }
                o.RemoveProtocol(this);
            }
            DisableLicenses();
        }

        protected override LicenseType? UsedLicenseType
        {
            // OSPF always reports the L3 license type.
            get { return LicenseType.L3; }
        }

        #endregion
    }
}
