/*
 * Holds the client-side state of the OSPF wizard by wrapping an OSPFWizardData kept in the base
 * handler's WizardData, and exposes its collections and properties. A client adds VRFs and
 * interfaces, with interfaces keyed by VRF address plus interface address. It then tunes per-VRF
 * and per-interface settings through setters that index straight into those dictionaries, so an
 * entry must be added before it is set. IsValid runs the area, VRF and interface checks in that
 * order into one MethodResult. Removing a VRF drops all its interfaces, and removing the last
 * interface of a VRF drops the VRF. Static helpers check single GUI strings (error names, area
 * numbers, addresses, keys) without an instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.NetworkConfigurator.OSPF;
using VRF = BELROBEX.NetworkConfigurator.OSPF.VRFData;


namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// OSPF wizard data handler to be used by the client.
    /// Handles all data in the wizard that is needed by the client.
    /// </summary>
    public class OSPFDataHandler : WizardDataHandler, IOSPFDataHandler
    {
        #region Constructors
        /// <summary>
        /// Wraps existing wizard data; it must be an OSPFWizardData, because TheWizardData casts
        /// with "as" and every typed property goes through that cast.
        /// </summary>
        public OSPFDataHandler(WCFWizardData data)
            : base(data)
        {
        }

        /// <summary>
        /// Replaces WizardData with new OSPFWizardData of the OSPF wizard type, built through the
        /// CreateWizardDataForType override.
        /// </summary>
        public OSPFDataHandler()
            : base()
        {
            WizardData = CreateWizardDataForType(OSPFWizard.WizardType);
        }

        public OSPFDataHandler(string wizardType)
            : base(wizardType)
        {            
        }
        
        /// <summary>
        /// Typed view of WizardData; it is null when WizardData is not an OSPFWizardData, and any
        /// typed member used then throws NullReferenceException.
        /// </summary>
        private OSPFWizardData TheWizardData { get { return WizardData as OSPFWizardData; } }
        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the selected interfaces.
        /// Key: the VRF and interface address
        /// Data: the OSPF settings of that interface.
        /// </summary>
        public Dictionary<ProtocolAndInterfaceAddressKey, OSPF.VrfInterfaceDetail> SelectedInterfaces
        {
            get
            {
                return TheWizardData.SelectedInterfaces; 
            }           
            set
            {
                TheWizardData.SelectedInterfaces = value;
            }
        }

        /// <summary>
        /// Gets or sets the autonomous systems.
        /// </summary>
        public List<string> AutonomousSystems
        {
            get
            {
                return TheWizardData.AutonomousSystems; 
            }
            set
            {
                TheWizardData.AutonomousSystems = value;
            }
        }

        /// <summary>
        /// Passing an empty router ID lets the two-argument overload reuse the router ID recorded
        /// for this VRF in UsedRouterIds, if there is one.
        /// </summary>
        public void AddVRF(Address vrfAddress)
        {
            AddVRF(vrfAddress, string.Empty);
        }


        /// <summary>
        /// Only the interface is recorded; the VRF is not added to SelectedVRFs here.
        /// Dictionary.Add throws ArgumentException if this VRF and interface pair is already
        /// selected.
        /// </summary>
        public void AddInterface(Address vrfAddress, Address interfaceAddress)
        {
            SelectedInterfaces.Add(
                new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress),
                new VrfInterfaceDetail(vrfAddress, interfaceAddress));
        }


        /// <summary>
        /// The indexer throws KeyNotFoundException unless AddInterface was called first for the
        /// same pair.
        /// </summary>
        public void SetInterfacePriority(Address vrfAddress, Address interfaceAddress, int value)
        {
            TheWizardData.SelectedInterfaces[new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress)].Priority = value;
        }

        /// <summary>
        /// Walks AvailablePorts in their order and returns the IP of the first port that is both
        /// selected under this VRF and listed in InterfaceIPAddresses. For example, with ports A
        /// and B where only B is selected and has an IP entry, the result is B's IpAddress. The
        /// result is an empty string when no port qualifies.
        /// </summary>
        public string GetRouterIDForVrf(Address vrfAddress)
        {
            foreach (Address anAddress in base.AvailablePorts)
            {
                ProtocolAndInterfaceAddressKey key = new ProtocolAndInterfaceAddressKey(vrfAddress, anAddress);
                if (SelectedInterfaces.ContainsKey(key)
                    &&  InterfaceIPAddresses.ContainsKey(key))
                {
                    return InterfaceIPAddresses[key].IpAddress;
                }
            }
            return "";
        }
        #endregion

        #region Abstract overrides

        /// <summary>
        /// Factory for the typed wizard data, used by the parameterless constructor.
        /// </summary>
        public override WCFWizardData CreateWizardDataForType(string type)
        {
            return new OSPFWizardData(type);
        }

        public override Address ResultingAddress
        {
            get
            {
                Address result = null;
                // The "Created OSPF Feature" list is filled by the CreatedProtocol setter, which
                // keeps at most one element there. Only the first element is read, and the result
                // is null while the list is empty.
                List<Address> createdOspfAddress = WizardData.GetInvolvedElements<Address>("Created OSPF Feature");
                if (createdOspfAddress.Count > 0)
                {
                    result = createdOspfAddress[0];
                }
                return result;
            }
        }

        public override string FinishedReport
        {
            // When ResultingAddress is null, string concatenation treats it as empty, so the
            // report ends right after the colon.
            get { return "created or modified OSPF: " + ResultingAddress; }
        }
        #endregion

        #region IOSPFDataHandler Members

        public Dictionary<Address, VRFDetail> SelectedVRFs
        {
            get { return TheWizardData.SelectedVRFs; }
            set
            {
                TheWizardData.SelectedVRFs = value;
            }
        }

        public Dictionary<Address, VRFDetail> UsedRouterIds
        {
            get { return TheWizardData.UsedRouterIds; }
            set
            {
                TheWizardData.UsedRouterIds = value;
            }
        }

        public Dictionary<string, List<string>> UsedAreaNumbers
        {
            get { return TheWizardData.UsedAreaNumbers; }
            set {TheWizardData.UsedAreaNumbers = value;}
        }
        
        public List<string> AutonomousSystemsWithBackbone
        {
            get { return TheWizardData.AutonomousSystemsWithBackbone; }
            set { TheWizardData.AutonomousSystemsWithBackbone = value; }
        }        

        public List<string> LoadableElementsBeforeChanges
        {
            get { return TheWizardData.LoadableElementsBeforeChanges; }
            set { TheWizardData.LoadableElementsBeforeChanges = value; }
        }

        /// <summary>
        /// The stored value is a plain int, cast in both directions without any range check.
        /// </summary>
        public OSPFWizardStep WizardStep
        {
            get { return (OSPFWizardStep) WizardData.WizardStep; }
            set { WizardData.WizardStep = (int)value; }
        }

        public List<VRFData> AvailableVRFs
        {
            get { return TheWizardData.AvailableVRFs; }
            set
            {
                TheWizardData.AvailableVRFs = value;
            }
        }

        public Dictionary<Address, MethodResult> ForbiddenModulesVRFsToInsert
        {
            get { return TheWizardData.ForbiddenModulesToInsert; }
            set { TheWizardData.ForbiddenModulesToInsert = value; }
        }

        /// <summary>
        /// Kept as a named wizard property with an empty default; IsValid treats an empty name as
        /// an unfinished form rather than as an error.
        /// </summary>
        public string Name
        {
            get { return WizardData.GetProperty("OSPF Name", string.Empty); }
            set { WizardData.SetProperty("OSPF Name", value); }
        }


        public string AutonomousSystem
        {
            get { return WizardData.GetProperty("AutonomousSystem", string.Empty); }
            set { WizardData.SetProperty("AutonomousSystem", value); }
        }


        public string AreaNo
        {
            get { return WizardData.GetProperty("AreaNo", string.Empty); }
            set
            {
                value = value.TrimStart('0');
                if (value.StartsWith("."))
                    value = "0" + value;
                // Each pass strips one leading zero per part, so three passes remove up to three
                // zeros. A part reduced to nothing leaves two dots in a row, which the ".." passes
                // below turn back into ".0.".
                value = value.Replace(".0", ".");
                value = value.Replace(".0", ".");
                value = value.Replace(".0", ".");
                // Two passes are needed because Replace does not see overlapping matches: "1..."
                // becomes "1.0.." after the first pass and "1.0.0." after the second.
                value = value.Replace("..", ".0.");
                value = value.Replace("..", ".0.");
                if (value.EndsWith("."))
                    value = string.Concat(value, "0");
                WizardData.SetProperty("AreaNo", value);
            }
        }      

        /// <summary>
        /// Uses the same key as SelectedInterfaces; GetRouterIDForVrf reads an interface's
        /// IpAddress from this map.
        /// </summary>
        public Dictionary<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail> InterfaceIPAddresses
        {
            get { return TheWizardData.InterfaceIPAddresses; }
            set { TheWizardData.InterfaceIPAddresses = value; }
        }

        public bool AreaSummarize
        {
            // Reads as true until a value is set.
            get { return WizardData.GetProperty("AreaSummarize", true); }
            set { WizardData.SetProperty("AreaSummarize", value);}
        }


        public bool RFC1583Compatible
        {
            // Reads as true until a value is set.
            get { return WizardData.GetProperty("RFC1583", true); }
            set { WizardData.SetProperty("RFC1583", value);}
        }

        public Address CreatedProtocol
        {
            get { return ResultingAddress; }
            set
            {
                // Clearing before adding keeps exactly one created address, so ResultingAddress
                // reads back the value set here.
                WizardData.ClearInvolvedElementList("Created OSPF Feature");
                WizardData.AddInvolvedElement("Created OSPF Feature", value);                
            }
        }

        public bool IsBackbone
        {
            get { return AreaNo == "0.0.0.0"; }
        }

        /// <summary>
        /// An empty or null routerID falls back to the ID already used by this VRF in
        /// UsedRouterIds. The new VRFDetail then takes its flags from the matching AvailableVRFs
        /// entry. Dictionary.Add throws ArgumentException if the VRF is already selected.
        /// </summary>
        public void AddVRF(Address vrfAddress, string routerID)
        {
            if (string.IsNullOrEmpty(routerID) && UsedRouterIds.ContainsKey(vrfAddress))
                    routerID = UsedRouterIds[vrfAddress].RouterID;

            VRFDetail vrfToAdd = new VRFDetail(vrfAddress, routerID);

            //Default settings come from the available VRF data
            SetDefaultsForVRF(vrfToAdd);

            TheWizardData.SelectedVRFs.Add(vrfAddress, vrfToAdd);
        }

        /// <summary>
        /// Dictionary.Remove does not throw when the VRF is absent; the interface cleanup runs
        /// either way.
        /// </summary>
        public void RemoveVRF(Address vrfAddress)
        {
            SelectedVRFs.Remove(vrfAddress);
            RemoveAllInterfacesOfVrf(vrfAddress);
        }

        /// <summary>
        /// This setter, like the other SetVirtualRouter* setters and the Add* methods below it,
        /// indexes SelectedVRFs directly and throws KeyNotFoundException unless AddVRF was called
        /// first for this VRF.
        /// </summary>
        public void SetVirtualRouterABRType(Address vrfAddress, ABRType value)
        {
            TheWizardData.SelectedVRFs[vrfAddress].ABRType = value;
        }
        public void SetVirtualRouterDefaultRouteCost(Address vrfAddress, int value)
        {
            TheWizardData.SelectedVRFs[vrfAddress].DefaultRouteCost = value;
        }

        public void SetVirtualRouterDefaultInformationOriginateAlwaysCost(Address vrfAddress, int value)
        {
            TheWizardData.SelectedVRFs[vrfAddress].DefaultInformationOriginateAlwaysCost = value;
        }

        public void SetVirtualRouterASBRRouter(Address vrfAddress, bool value)
        {
            TheWizardData.SelectedVRFs[vrfAddress].ASBRRouter = value;
        }

        public void SetVirtualRouterABRRouter(Address vrfAddress, bool value)
        {
            TheWizardData.SelectedVRFs[vrfAddress].ABRRouter = value;
        }

        public void SetVirtualRouterDefaultInformationOriginateAlways(Address vrfAddress, bool value)
        {
            TheWizardData.SelectedVRFs[vrfAddress].DefaultInformationOriginateAlways = value;
        }

        /// <summary>
        /// Range holds the inter-area summaries. ValidateVrfAbrConfiguration allows them only when
        /// ABRRouter is set, and ValidateVrfRange checks that each one is a network address.
        /// </summary>
        public void AddVirtualRouterSummInterAreaRoutes(Address vrfAddress, string value)
        {
            TheWizardData.SelectedVRFs[vrfAddress].Range.Add(value);
        }

        /// <summary>
        /// SummaryAddress holds the external summaries, which ValidateVrfAsbrConfiguration allows
        /// only when ASBRRouter is set.
        /// </summary>
        public void AddVirtualRouterSummExtRoutes(Address vrfAddress, string value)
        {
            TheWizardData.SelectedVRFs[vrfAddress].SummaryAddress.Add(value);
        }

        /// <summary>
        /// The result is reset to OK first, and an error code is added only when Remove reports
        /// that nothing was removed.
        /// </summary>
        public void RemoveVirtualRouterSummInterAreaRoutes(Address vrfAddress, string value, out MethodResult result)
        {
            result = MethodResult.OK;
            if(!TheWizardData.SelectedVRFs[vrfAddress].Range.Remove(value))
            {
                if(!TheWizardData.SelectedVRFs[vrfAddress].Range.Contains(value))
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.OSPFRangeNotRemoved, value));
                else
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.OSPFRangeNotFound, value));
            }
        }

        /// <summary>
        /// Clears the current Range and then hands the caller's list to the Range setter; the VRF
        /// must already be selected.
        /// </summary>
        public void UpdateVRFRanges(Address vrfAddress, List<string> addresses)
        {
            TheWizardData.SelectedVRFs[vrfAddress].Range.Clear();
            TheWizardData.SelectedVRFs[vrfAddress].Range = addresses;
            return;
        }

        /// <summary>
        /// The result is reset to OK first, and an error code is added only when Remove reports
        /// that nothing was removed.
        /// </summary>
        public void RemoveVirtualRouterSummExtRoutes(Address vrfAddress, string value, out MethodResult result)
        {
            result = MethodResult.OK;
            if (!TheWizardData.SelectedVRFs[vrfAddress].SummaryAddress.Remove(value))
            {
                if (!TheWizardData.SelectedVRFs[vrfAddress].SummaryAddress.Contains(value))
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.OSPFSummaryAddressNotRemoved, value));
                else
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.OSPFSummaryAddressNotFound, value));
            }
        }

        /// <summary>
        /// Clears the current SummaryAddress and then hands the caller's list to its setter; the
        /// VRF must already be selected.
        /// </summary>
        public void UpdateVRFSummaryAddresses(Address vrfAddress, List<string> addresses)
        {
            TheWizardData.SelectedVRFs[vrfAddress].SummaryAddress.Clear();
            TheWizardData.SelectedVRFs[vrfAddress].SummaryAddress = addresses;
            return;
        }
         
        /// <summary>
        /// With an empty Name, the result is replaced by OK and the method returns false, which
        /// reports an unfinished form with no errors. Otherwise the three checks add their errors
        /// to the caller's result, which is not reset here, so it should arrive free of earlier
        /// errors.
        /// </summary>
        public bool IsValid(ref MethodResult result)
        {
            if (string.IsNullOrEmpty(Name))
            {
                result = MethodResult.OK;
                return false;
            }

            ValidateAreaNo(result);
            ValidateAllVrfConfigurations(result);            
            ValidateAllInterfacesConfigurations(result);

            return result.Success;
        }

        private void ValidateAreaNo(MethodResult result)
        {
            // Applies only when creating, not modifying. It fires only when the autonomous system
            // already has a list of used area numbers that contains the normalised AreaNo text, so
            // that list must hold numbers in the same normalised form.
            if (!IsModifying && UsedAreaNumbers.ContainsKey(AutonomousSystem) && this.UsedAreaNumbers[AutonomousSystem].Contains(AreaNo))
            {
                result.AddNcErrorCode(NCErrorCode.OSPFAreaNumberAlreadyUsedForAutonomousSystem, AreaNo, AutonomousSystem);
            }
        }

        private void ValidateAllVrfConfigurations(MethodResult result)
        {
            // Built once before the loop rather than once per VRF.
            List<Address> availableVRFAddressList = GetVRFAddressList();
            foreach (Address vrfAddress in SelectedVRFs.Keys)
            {
                // A VRF missing from AvailableVRFs still has its settings validated, so it can
                // report invalidAddress together with configuration errors.
                if (!availableVRFAddressList.Contains(vrfAddress))
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.invalidAddress, vrfAddress));

                ValidateVrfConfiguration(SelectedVRFs[vrfAddress], result);
            }
        }

        private List<Address> GetVRFAddressList()
        {
            List<Address> availableVRFAddressList = new List<Address>();
            foreach (VRFData vrfData in AvailableVRFs)
            {
                availableVRFAddressList.Add(vrfData.VRFAddress);
            }
            return availableVRFAddressList;
        }

        /// <summary>
        /// The call order sets the order in which error codes appear in the result: cost, then
        /// ASBR, then ABR, then ranges.
        /// </summary>
        private void ValidateVrfConfiguration(VRFDetail theVRF, MethodResult result)
        {            
            ValidateVrfAreaCost(theVRF, result);
            ValidateVrfAsbrConfiguration(theVRF, result);
            ValidateVrfAbrConfiguration(theVRF, result);
            ValidateVrfRange(theVRF, result);
        }

        /// <summary>
        /// A VRF that is not an ASBR gets a separate error for each of originate-always,
        /// redistribute connected, redistribute static, and any summary address. For an ASBR, the
        /// originate-always cost is checked only when that option is on, and it must lie in 0..254
        /// inclusive; for example, 255 fails and 254 passes.
        /// </summary>
        private static void ValidateVrfAsbrConfiguration(VRFDetail theVRF, MethodResult result)
        {
            if (!theVRF.ASBRRouter)
            {
                if (theVRF.DefaultInformationOriginateAlways)
                    result.AddNcErrorCode(NCErrorCode.ospfDefaultInformationOriginateAlwaysCanOnlyBeSetForASBRRouters);

                if (theVRF.RedistributeConnected)
                    result.AddNcErrorCode(NCErrorCode.ospfRedistributeConnectedCanOnlyBeSetForASBRRouters);

                if(theVRF.RedistributeStatic)
                    result.AddNcErrorCode(NCErrorCode.ospfRedistributeStaticCanOnlyBeSetForASBRRouters);

                if (theVRF.SummaryAddress.Any())
                    result.AddNcErrorCode(NCErrorCode.ospfSummExtRoutesAreOnlyAlowedForASBRRouters);
            }
            else
            {
                if (theVRF.DefaultInformationOriginateAlways)
                {
                    if (theVRF.DefaultInformationOriginateAlwaysCost < 0 || theVRF.DefaultInformationOriginateAlwaysCost > 254)
                        result.AddErrorCode(
                            new NCMethodResult(
                                NCErrorCode.OSPFInvalidDefaultInformationOriginateAlwaysCost,
                                theVRF.DefaultInformationOriginateAlwaysCost));
                }
            }
        }

        /// <summary>
        /// Adds a single error however many ranges a VRF that is not an ABR holds.
        /// </summary>
        private static void ValidateVrfAbrConfiguration(VRFDetail theVRF, MethodResult result)
        {
            if (!theVRF.ABRRouter && theVRF.Range.Any())
            {
                result.AddNcErrorCode(NCErrorCode.ospfSummInterAreaRoutesOnlyAlowedForABRRouters);
            }
        }

        private void ValidateVrfAreaCost(VRFDetail theVRF, MethodResult result)
        {
            if (AreaNo != "0.0.0.0")
            {
                if (theVRF.DefaultRouteCost < 0 || theVRF.DefaultRouteCost > 30)
                {
                    result.AddErrorCode(
                        new NCMethodResult(NCErrorCode.OSPFInvalidCost, theVRF.DefaultRouteCost));
                }
            }
        }

        private static void ValidateVrfRange(VRFDetail theVRF, MethodResult result)
        {
            if (theVRF.Range.Count > 0)
            {
                foreach (string range in theVRF.Range)
                {
                    // Each range gets its own fresh result, so one bad range does not hide the
                    // others, and its parse errors are copied into the shared result.
                    MethodResult helperResult = MethodResult.OK;
                    IPAddressHelper ipAddress = IPAddressHelper.FromString(range, ref helperResult);
                    
                    if (! helperResult.Success)
                        result.AddErrorCode(helperResult.ErrorCodes);
                    else if (! ipAddress.IsNetworkAdress)
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalNetworkAddress, range));
                }
            }
        }

        private void ValidateAllInterfacesConfigurations(MethodResult result)
        {
            // Each interface checks its own settings into the shared result. Its interface address
            // must also be one of the base class's AvailablePorts.
            foreach(ProtocolAndInterfaceAddressKey key in SelectedInterfaces.Keys)
            {
                SelectedInterfaces[key].Validate(ref result);
                if (!AvailablePorts.Contains(key.InterfaceAddress))
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.invalidAddress, key.InterfaceAddress));
            }
        }

        /// <summary>
        /// Does nothing when the pair is not selected. Otherwise it also drops the VRF once no
        /// selected interface of that VRF remains.
        /// </summary>
        public void RemoveInterface(Address vrfAddress, Address itfAddress)
        {
            ProtocolAndInterfaceAddressKey key = new ProtocolAndInterfaceAddressKey(vrfAddress, itfAddress);
            if (TheWizardData.SelectedInterfaces.ContainsKey(key))
            {
                TheWizardData.SelectedInterfaces.Remove(key);
                RemoveVRFIfNeeded(vrfAddress);
            }
        }

        /// <summary>
        /// This setter, like every SetInterface* setter below, indexes SelectedInterfaces with a
        /// new key and throws KeyNotFoundException unless AddInterface was called for the same
        /// pair.
        /// </summary>
        public void SetInterfaceAuthentication(Address vrfAddress, Address interfaceAddress, bool value)
        {
            TheWizardData.SelectedInterfaces[new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress)].Authentication = value;
        }

        public void SetInterfaceAuthenticationKey(Address vrfAddress, Address interfaceAddress, string value)
        {
            TheWizardData.SelectedInterfaces[new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress)].AuthenticationKey = value;
        }
        
        public void SetInterfaceCost(Address vrfAddress, Address interfaceAddress, int value)
        {
            TheWizardData.SelectedInterfaces[new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress)].Cost = value;
        }

        public void SetInterfaceDeadInterval(Address vrfAddress, Address interfaceAddress, int value)
        {
            TheWizardData.SelectedInterfaces[new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress)].DeadInterval = value;
        }

        public void SetInterfaceHelloInterval(Address vrfAddress, Address interfaceAddress, int value)
        {
            TheWizardData.SelectedInterfaces[new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress)].HelloInterval = value;
        }

        public void SetInterfaceMessageDigestKey(Address vrfAddress, Address interfaceAddress, string value)
        {
            TheWizardData.SelectedInterfaces[new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress)].MessageDigestKey = value;
        }

        public void SetInterfacePassive(Address vrfAddress, Address interfaceAddress, bool value)
        {
            TheWizardData.SelectedInterfaces[new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress)].Passive = value;
        }

        public void SetInterfaceRetransmitInterval(Address vrfAddress, Address interfaceAddress, int value)
        {
            TheWizardData.SelectedInterfaces[new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress)].RetransmitInterval = value;
        }

        public void SetInterfaceTransmitDelay(Address vrfAddress, Address interfaceAddress, int value)
        {
            TheWizardData.SelectedInterfaces[new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress)].TransmitDelay = value;
        }

        public void SetInterfaceType(Address vrfAddress, Address interfaceAddress, OSPFInterfaceType interfaceType)
        {
            TheWizardData.SelectedInterfaces[new ProtocolAndInterfaceAddressKey(vrfAddress, interfaceAddress)].InterfaceType = interfaceType;
        }

        /// <summary>
        /// As with the other VRF setters, the VRF must already be in SelectedVRFs.
        /// </summary>
        public void SetVirtualRouterRedistributeConnected(Address vrfAddress, bool value)
        {
            TheWizardData.SelectedVRFs[vrfAddress].RedistributeConnected = value;
        }

        public void SetVirtualRouterRedistributeStatic(Address vrfAddress, bool value)
        {
            TheWizardData.SelectedVRFs[vrfAddress].RedistributeStatic = value;
        }

        public void SetVirtualRouterRedistributeRIP(Address vrfAddress, bool value)
        {
            TheWizardData.SelectedVRFs[vrfAddress].RedistributeRIP = value;
        }

        public void SetVirtualRouterRedistributeBGP(Address vrfAddress, bool value)
        {
            TheWizardData.SelectedVRFs[vrfAddress].RedistributeBGP = value;
        }
        
        public void SetVirtualRouterID(Address vrfAddress, string value)
        {
            TheWizardData.SelectedVRFs[vrfAddress].RouterID = value;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Copies seven flags from the AvailableVRFs entry with the same address; router ID, costs
        /// and summaries are not copied. The loop does not stop at a match, so if several entries
        /// match, the last one wins. With no match, the VRFDetail keeps its constructor values.
        /// </summary>
        private void SetDefaultsForVRF(VRFDetail vrfToAdd)
        {
            foreach (VRFData vrfData in AvailableVRFs)
            {
                if (vrfData.VRFAddress.Equals(vrfToAdd.VrfAddress))
                {
                    vrfToAdd.DefaultInformationOriginateAlways = vrfData.DefaultInformationOriginateAlways;
                    vrfToAdd.ASBRRouter = vrfData.ASBRRouter;
                    vrfToAdd.RedistributeConnected = vrfData.RedistributeConnected;
                    vrfToAdd.RedistributeStatic = vrfData.RedistributeStatic;
                    vrfToAdd.RedistributeRIP = vrfData.RedistributeRIP;
                    vrfToAdd.RedistributeBGP = vrfData.RedistributeBGP;
                    vrfToAdd.ABRType = vrfData.ABRType;
                }
            }
        }

        /// <summary>
        /// Keeps the VRF while any selected interface still belongs to it, and returns at the first
        /// one found. Otherwise it calls RemoveVRF, whose interface sweep then finds nothing to
        /// remove.
        /// </summary>
        private void RemoveVRFIfNeeded(Address vrfAddress)
        {
            foreach (KeyValuePair<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail> vrfInterfaceEntry in SelectedInterfaces)
            {
                if (vrfInterfaceEntry.Key.VRFAddress.Equals(vrfAddress))
                    return;
            }
            RemoveVRF(vrfAddress);
        }

        private void RemoveAllInterfacesOfVrf(Address vrfAddress)
        {
            // Keys are collected first, because removing entries from a Dictionary while
            // enumerating it throws InvalidOperationException.
            List<ProtocolAndInterfaceAddressKey> itfKeysToRemove = new List<ProtocolAndInterfaceAddressKey>();
            foreach (KeyValuePair<ProtocolAndInterfaceAddressKey, VrfInterfaceDetail> entry in TheWizardData.SelectedInterfaces)
            {
                if (entry.Key.VRFAddress.Equals(vrfAddress))
                    itfKeysToRemove.Add(entry.Key);
            }

            foreach (ProtocolAndInterfaceAddressKey itfKeyToRemove in itfKeysToRemove)
            {
                this.TheWizardData.SelectedInterfaces.Remove(itfKeyToRemove);
            }
        }

        #endregion

        #region static methods

        /// <summary>
        /// Maps four known error names to GUI error codes. The result is reset to OK first, so an
        /// empty, null or unknown name leaves it OK.
        /// </summary>
        public static void CheckErrors(string error, ref MethodResult result)
        {
            result = MethodResult.OK;
            if (error != string.Empty)
            {
                if (error == "RouterIdAlreadyExists")
                {
                    result.AddErrorCode(new GuiMethodResult(GuiErrorCode.OSPFRouterIdAlreadyExists, error));
                }
                else if (error == "AlreadyBackBoneInAS")
                {
                    result.AddErrorCode(new GuiMethodResult(GuiErrorCode.OSPFAlreadyBackBoneInAS, error));
                }
                else if (error == "AreaNumberAlreadyUsed")
                {
                    result.AddErrorCode(new GuiMethodResult(GuiErrorCode.OSPFAreaNumberAlreadyUsed, error));
                }
                else if (error == "BothAuthenticationFilledIn")
                {
                    result.AddErrorCode(new GuiMethodResult(GuiErrorCode.OSPFBothAuthenticationSet, error));
                }
            }
        }

        /// <summary>
        /// The blank-field texts ".../", "" and "..." pass without an error. Only the part before
        /// any "/" is checked, and this method does not reset the result. Any conversion or parse
        /// exception adds OSPFIllegalAreaNumber once and returns.
        /// </summary>
        public static void CheckAreaNumber(string number, ref MethodResult result)
        {
            if (number != ".../" && number != string.Empty && number != "...")
            {
                string[] splittedElements;
                splittedElements = number.Split('/');

                if (splittedElements.Length > 0)
                {
                    try
                    {
                        string tempAddress = splittedElements[0];

                        string[] bytes = tempAddress.Split('.');

                        if (bytes.Length == 4)
                        {
                            byte[] bytesArray = new byte[4];
                            for (int i = 0; i < bytes.Length; i++)
                            {
                                bytesArray[i] = System.Convert.ToByte(bytes[i]);
                            }
                            IPAddress ipAdd = new IPAddress(bytesArray);
                        }
                        else
                        {
                            // Inputs that do not have exactly four dotted parts are left to
                            // IPAddress.Parse, which throws FormatException for text it rejects.
                            IPAddress ipAdd = IPAddress.Parse(tempAddress);
                        }
                    }
                    catch (System.Exception)
                    {
                        result.AddErrorCode(new GuiMethodResult(GuiErrorCode.OSPFIllegalAreaNumber));
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the host-address check and discards the parsed value, keeping only the result.
        /// </summary>
        public static void CheckIpAddressAndSubnetMaskAddress(string ipAddress, ref MethodResult result)
        {
            ParseAddress(ipAddress, ref result);
        }

        /// <summary>
        /// Runs the network-address check and discards the parsed value, keeping only the result.
        /// </summary>
        public static void CheckNetworkAddress(string ipAddress, ref MethodResult result)
        {
            ParseNetworkAddress(ipAddress, ref result);
        }

        /// <summary>
        /// Resets the result. For the blank-field texts it returns null with an OK result. An
        /// address that parses with a subnet mask must be neither the network nor the broadcast
        /// address of that subnet, or illegalIPAddress is added; an address without a mask is not
        /// tested further.
        /// </summary>
        public static IPAddressHelper ParseAddress(string ipAddress, ref MethodResult result)
        {
            result = MethodResult.OK;
            IPAddressHelper validated = null;
            if (ipAddress != ".../" && ipAddress != string.Empty && ipAddress != "...")
            {
                validated = IPAddressHelper.FromStringNoSuffix(ipAddress, ref result);
                if (result.Success && validated != null && validated.HasSubnetmask)
                {
                    if (validated.IsNetworkAdress || validated.IsBroadcastAdress)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalIPAddress, ipAddress));
                    }
                }
            }
            return validated;
        }

        /// <summary>
        /// Resets the result and returns null for the blank-field texts. An address that parses
        /// with a subnet mask must be the network address of that subnet, or
        /// OSPFRangeMustBeNetworkAddress is added.
        /// </summary>
        public static IPAddressHelper ParseNetworkAddress(string ipAddress, ref MethodResult result)
        {
            result = MethodResult.OK;
            IPAddressHelper validated = null;
            if (ipAddress != ".../" && ipAddress != string.Empty && ipAddress != "...")
            {
                validated = IPAddressHelper.FromStringNoSuffix(ipAddress, ref result);
                if (result.Success && validated != null && validated.HasSubnetmask)
                {
                    if (! validated.IsNetworkAdress)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.OSPFRangeMustBeNetworkAddress, ipAddress));
                    }
                }
            }
            return validated;
        }

        /// <summary>
        /// Delegates to VrfInterfaceDetail's check, which applies to both text and MD5 keys.
        /// </summary>
        public static void CheckAuthenticationKey(string valuetocheck, ref MethodResult result)
        {
            VrfInterfaceDetail.CheckAuthenticationTextOrMD5(valuetocheck, ref result);
        }

        #endregion
    }
}
