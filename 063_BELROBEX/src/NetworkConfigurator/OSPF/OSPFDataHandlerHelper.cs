/*
 * Fills an OSPF wizard's data handler with the VRFs, interfaces, router IDs, autonomous-system
 * names and area numbers it may offer, by scanning the network configurator's protocol list and
 * elements. LoadVRFAndConnectedInterfaceData finds which OSPF instances other than the one being
 * edited already claim interfaces or VRFs. It records per-VRF and per-module capacity errors,
 * builds the available VRF list, and then derives the ports and interface addresses from that
 * list. The port step reads wizardDataHandler.AvailableVRFs, so it sees the new list only because
 * that property is assigned first. LoadAutonomousSystemNames separately collects AS names, used
 * area numbers and the AS names that already hold a backbone area.
 */
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.OSPF
{
    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;
    using Wizard;
    using VRF;
    using VRFWizard.DAO;
    using Port;
    using Layer2;

    /// <summary>
    /// Class with OSPF wizard handling helper functions. 
    /// </summary>
    public class OSPFDataHandlerHelper
    {
        /// <summary>
        /// Loads ip addresses and corresponding interfaces of all VRFs of the initial card which can be modified by
        /// this OSPF instance.
        /// </summary>
        /// <param name="wizardDataHandler">Wizard DataHandler.</param>
        /// <param name="nc">The network configurator.</param>
        public static void LoadVRFAndConnectedInterfaceData(IOSPFDataHandler wizardDataHandler, INetworkConfigurator nc)
        {
            var res = new List<VRFData>();
            var routerIdsList = new Dictionary<Address, VRFDetail>();
            // Cleared first so errors from an earlier call do not linger; both capacity checks
            // below add to this map.
            wizardDataHandler.ForbiddenModulesVRFsToInsert.Clear();
            
            // Null when CreatedProtocol matches no protocol or a non-OSPF one; the filter below
            // then excludes nothing, so every OSPF instance counts as another protocol.
            IOSPF currentProtocol = GetCurrentOspfProtocol(nc, wizardDataHandler.CreatedProtocol);
            
            var allOSPFProtocols = nc.ProtocolList.OfType<OSPF>();
            var allOSPFProtocolsExceptSelectedOne = allOSPFProtocols.Where(p => p != currentProtocol);
            // Flattens the SelectedInterfaces of all other OSPF instances into one sequence of
            // key/detail pairs; the query is lazy and is re-run each time it is enumerated.
            var allInterfacesUsedInOtherProtocols = allOSPFProtocolsExceptSelectedOne.ToDictionary(o => o, p => p.SelectedInterfaces).SelectMany(p => p.Value);

            // Dictionary of forbidden interfaces per load owner.
            var forbiddenInterfacesPerLoadowner = allOSPFProtocolsExceptSelectedOne.SelectMany(o => o.SelectedInterfaces.Values).GroupBy(n => n.OwnerAddress).ToDictionary(g => g.Key, g => g.Select(p => p.InterfaceAddress).ToList());
            // VRFs selected by any OSPF instance in a different AS than the wizard's, the current
            // protocol included if its AS differs; GetAvailableVRFs leaves these out entirely.
            var vrfsUsedInOtherAS = allOSPFProtocols.Where(o => o.AutonomousSystem != wizardDataHandler.AutonomousSystem).SelectMany(o => o.SelectedVRFs).Select(v => v.Key).Distinct();

            // Runs before the module check, which uses Add rather than AddIfNotExists on the same
            // forbidden map.
            CheckMaxNumberOfInterfacesPerVRF(wizardDataHandler, nc, allInterfacesUsedInOtherProtocols);
            CheckMaxNumberOfAreasPerModule(wizardDataHandler, nc);

            res = GetAvailableVRFs(nc, vrfsUsedInOtherAS, forbiddenInterfacesPerLoadowner);
            routerIdsList = GetRouterIds(wizardDataHandler, allOSPFProtocols);
            SetDefaultsForAvailableVRFs(wizardDataHandler, allOSPFProtocols, res);

            // Must be assigned before the next call, which builds ports and interface addresses
            // from AvailableVRFs.
            wizardDataHandler.AvailableVRFs = res;

            List<Address> portsList;
            Dictionary<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail> interfaceIPAddresses;
            GetPortListAndInterfaceApAddresses(wizardDataHandler, out portsList, out interfaceIPAddresses);
            wizardDataHandler.InterfaceIPAddresses = interfaceIPAddresses;

            wizardDataHandler.AvailablePorts = portsList;
            wizardDataHandler.UsedRouterIds = routerIdsList;
        }

        private static void GetPortListAndInterfaceApAddresses(IOSPFDataHandler wizardDataHandler, out List<Address> portsList, out Dictionary<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail> interfaceIPAddresses)
        {
            portsList = new List<Address>();
            interfaceIPAddresses = new Dictionary<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail>();
            foreach (VRFData vrfData in wizardDataHandler.AvailableVRFs)
            {
                foreach (VRFPort port in vrfData.RouterPorts)
                {
                    portsList.Add(port.PortAddress);
                    var vrfInterfaceDetail = new VrfInterfaceDetail(vrfData.VRFAddress, port.PortAddress);
                    vrfInterfaceDetail.IpAddress = port.IPAddress;
                    // The key is the VRF address plus the port address; a repeated pair would make
                    // Dictionary.Add throw.
                    interfaceIPAddresses.Add(
                        new ProtocolAndInterfaceAddressKey(vrfData.VRFAddress, port.PortAddress),
                        vrfInterfaceDetail);
                }

                foreach (VRFVirtualLan vlan in vrfData.Vlans)
                {
                    portsList.Add(vlan.VirtualLanAddress);
                    var vrfInterfaceDetail = new VrfInterfaceDetail(vrfData.VRFAddress, vlan.VirtualLanAddress);
                    vrfInterfaceDetail.IpAddress = vlan.IPAddress;
                    interfaceIPAddresses.Add(
                        new ProtocolAndInterfaceAddressKey(vrfData.VRFAddress, vlan.VirtualLanAddress),
                        vrfInterfaceDetail);
                }
            }
        }

        private static void SetDefaultsForAvailableVRFs(
            IOSPFDataHandler wizardDataHandler, 
            IEnumerable<OSPF> allOSPFProtocols,
            List<VRFData> availableVRFs)
        {
            // Only OSPF instances in the wizard's own AS contribute defaults.
            IEnumerable<OSPF> ospfsInCurrentAs = allOSPFProtocols.Where(o => o.AutonomousSystem == wizardDataHandler.AutonomousSystem);

            foreach (var v in ospfsInCurrentAs.SelectMany(o => o.SelectedVRFs))
            {
                // Every selected VRF of those instances is applied in turn, so if two instances
                // selected the same VRF, the later one's settings overwrite the earlier ones.
                SetDefaultsForAvailableVRFs(availableVRFs, v.Value, wizardDataHandler.AreaNo);
            }
        }

        private static Dictionary<Address, VRFDetail> GetRouterIds(
            IOSPFDataHandler wizardDataHandler,
            IEnumerable<OSPF> allOSPFProtocols)
        {
            var routerIdsList = new Dictionary<Address, VRFDetail>();
            IEnumerable<OSPF> ospfsInCurrentAs = allOSPFProtocols.Where(o => o.AutonomousSystem == wizardDataHandler.AutonomousSystem);

            foreach (var vrf in ospfsInCurrentAs.SelectMany(o => o.SelectedVRFs))
            {
                // The first router ID seen for a VRF address is kept and later ones are ignored.
                if (!routerIdsList.ContainsKey(vrf.Value.VrfAddress))
                {
                    routerIdsList.Add(vrf.Value.VrfAddress,
                        new VRFDetail(vrf.Value.VrfAddress, vrf.Value.RouterID));
                }
            }

            return routerIdsList;
        }

        private static List<VRFData> GetAvailableVRFs(
            INetworkConfigurator nc, 
            IEnumerable<VirtualRouter> vrfsUsedInOtherAS, 
            Dictionary<Address, List<Address>> forbiddenInterfacesPerLoadowner)
        {
            var res = new List<VRFData>();
            foreach (var virtualRouter in nc.ProtocolList.OfType<IVirtualRouter>())
            {
                // vrfsUsedInOtherAS is a lazy query, so this Contains re-evaluates it for every
                // virtual router.
                if (!vrfsUsedInOtherAS.Contains(virtualRouter))
                {
                    var vrfData = new VRFData(virtualRouter.Address);
                    vrfData.LoadOwner = virtualRouter.LoadOwner.Address;
                    foreach (var v in virtualRouter.VlanIPAddresses)
                    {
                        // A VLAN is kept when its load owner has no forbidden list or its address
                        // is not in that list; for example, if owner M forbids [V1], then V1 is
                        // dropped and V2 is kept.
                        if (!forbiddenInterfacesPerLoadowner.TryGetValue(virtualRouter.LoadOwner.Address, out var forbiddenAddresses) || !forbiddenAddresses.Contains(v.Key.Address))
                        {
                            vrfData.AddVlanToList(new VRFVirtualLan(v.Key.Address, v.Value));
                        }
                    }

                    foreach (var p in virtualRouter.RouterPortIPAddresses)
                    {
                        // Virtual front ports are skipped; router ports are not checked against
                        // the forbidden-interface lists.
                        if (!(p.Key is IVirtualFrontPort))
                        {
                            vrfData.AddRouterPortToList(new VRFPort(p.Key.Address, p.Value, null));
                        }
                    }

                    // VRFs left with neither router ports nor VLANs are not offered at all.
                    if (vrfData.RouterPorts.Count > 0 || vrfData.Vlans.Count > 0)
                    {
                        res.Add(vrfData);
                    }
                }
            }

            return res;
        }

        private static void CheckMaxNumberOfAreasPerModule(IOSPFDataHandler wizardDataHandler, INetworkConfigurator nc)
        {
            // Forbid all modules which cannot contain any more OSPF areas.
            foreach (var ospfEnabledElement in nc.GetElements<IOspfEnabledElement>())
            {
                // Counts the OSPF protocols enabled on this module, each instance counting as one
                // area.
                var numberOfOspfAreas = nc.ProtocolList.Count(p => p is OSPF && ospfEnabledElement.GetAllEnabledProtocols().Any(prot => prot == p));

                // Uses >=, so a module already at its limit is blocked; for example, with a limit
                // of 4 and 4 OSPF instances enabled, the module is forbidden.
                if (numberOfOspfAreas >= ospfEnabledElement.MaxNumberOSPFAreasPerL3Card)
                {
                    MethodResult errorResult = new MethodResult();
                    errorResult.AddErrorCode(new NCMethodResult(NCErrorCode.OSPFMaxNumberOfAreasPerModule, ospfEnabledElement.Address, ospfEnabledElement.MaxNumberOSPFAreasPerL3Card));
                    wizardDataHandler.ForbiddenModulesVRFsToInsert.Add(ospfEnabledElement.Address, errorResult);
                }
            }
        }

        private static void CheckMaxNumberOfInterfacesPerVRF(
            IOSPFDataHandler wizardDataHandler,
            INetworkConfigurator nc,
            IEnumerable<KeyValuePair<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail>> allInterfacesUsedInOtherProtocols)
        {
            // Only VRFs in which the wizard has already selected interfaces are checked.
            foreach (var vrfAddress in wizardDataHandler.SelectedInterfaces.Select(i => i.Key.VRFAddress).Distinct())
            {
                // Requires the VRF's load owner to implement IOspfEnabledElement, since the cast
                // result is dereferenced directly.
                var maximumOSPFInterfaces = (nc.FindElement<VirtualRouter>(vrfAddress).LoadOwner as IOspfEnabledElement).MaxNumberOSPFInterfacesPerVRF;

                // For example, with a limit of 8, 5 interfaces used by other protocols and 3
                // selected in the wizard, the total of 8 reaches the limit and the VRF is
                // forbidden.
                var usedInterfacesPerVRF =
                    allInterfacesUsedInOtherProtocols.Where(i => i.Key.VRFAddress.Equals(vrfAddress)).Count() +
                    wizardDataHandler.SelectedInterfaces.Where(i => i.Key.VRFAddress.Equals(vrfAddress)).Count();

                if (usedInterfacesPerVRF >= maximumOSPFInterfaces)
                {
                    MethodResult errorResult = new MethodResult();
                    errorResult.AddErrorCode(new NCMethodResult(NCErrorCode.OSPFMaxNumberOfInterfacesPerVRF, vrfAddress, maximumOSPFInterfaces));
                    // AddIfNotExists keeps any entry already stored for this address.
                    wizardDataHandler.ForbiddenModulesVRFsToInsert.AddIfNotExists(vrfAddress, errorResult);
                }
            }
        }

        private static IOSPF GetCurrentOspfProtocol(INetworkConfigurator nc, Address createdProtocol)
        {
            // Matches the protocol by address and returns it only if it implements IOSPF;
            // otherwise the method returns null.
            if (nc.ProtocolList.FirstOrDefault(p => p.Address.Equals(createdProtocol)) is IOSPF currentProtocol)
            {
                return currentProtocol;
            }

            return null;
        }

        /// <summary>
        /// Loads autonomous system names available in the network configurator.
        /// </summary>
        /// <param name="wizardDataHandler">Wizard DataHandler.</param>
        /// <param name="nc">The network configurator.</param>
        public static void LoadAutonomousSystemNames(IOSPFDataHandler wizardDataHandler, INetworkConfigurator nc)
        {
            // The handler's existing list is extended in place, so names already present stay and
            // are not added again.
            List<string> asNames = wizardDataHandler.AutonomousSystems;
            List<string> asNamesContainingBackbone = new List<string>();

            Dictionary<string, List<string>> usedAreaNumbers = new Dictionary<string, List<string>>();

            var loadableModules = nc.GetElements<ILoadableElementNC>();

            foreach (var loadableModule in loadableModules)
            {
                foreach (var protocol in loadableModule.GetEnabledProtocols<IOSPF>(OSPF.ProtocolTypeName))
                {
                    string autonomousSystem = protocol.AutonomousSystem;

                    // only add if the as value is not contained yet
                    if (!asNames.Contains(autonomousSystem))
                    {
                        asNames.Add(autonomousSystem);
                    }

                    string areaNumber = protocol.AreaNo;
                    if (areaNumber == "0.0.0.0")
                    {
                        asNamesContainingBackbone.Add(autonomousSystem);
                    }

                    if (!usedAreaNumbers.ContainsKey(autonomousSystem))
                    {
                        usedAreaNumbers.Add(autonomousSystem, new List<string>());
                    }

                    // Area numbers are appended without de-duplication, so a number can appear
                    // several times under one AS.
                    usedAreaNumbers[autonomousSystem].Add(areaNumber);
                }
            }

            wizardDataHandler.AutonomousSystems = asNames;
            wizardDataHandler.UsedAreaNumbers = usedAreaNumbers;
            wizardDataHandler.AutonomousSystemsWithBackbone = asNamesContainingBackbone;
        }

        private static void SetDefaultsForAvailableVRFs(List<VRFData> res, VRFDetail vrf, string areaNo)
        {
            foreach (var vrfData in res)
            {
                // Defaults are copied only when the wizard is configuring the backbone area; for
                // any other area number, this loop changes nothing.
                if ((vrfData.VRFAddress).Equals(vrf.VrfAddress) && areaNo == "0.0.0.0")
                {
                    vrfData.RouterID = vrf.RouterID;
                    vrfData.DefaultInformationOriginateAlways = vrf.DefaultInformationOriginateAlways;
                    vrfData.ASBRRouter = vrf.ASBRRouter;
                    vrfData.RedistributeConnected = vrf.RedistributeConnected;
                    vrfData.RedistributeStatic = vrf.RedistributeStatic;
                    vrfData.RedistributeRIP = vrf.RedistributeRIP;
                    vrfData.RedistributeBGP = vrf.RedistributeBGP;
                    vrfData.ABRType = vrf.ABRType;
                }
            }
        }
    }
}
