using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VRF;

namespace BELROBEX.NetworkConfigurator.PIM
{
    /// <summary>
    ///     Encapsulates the preparation and undo steps for the PIM protocol.
    /// </summary>
    public class PIMModifyHelper : IPIMHelper
    {
        public Address LoadableElementAddress { get; set; }

        /// <summary>
        /// Gets the list of pdes to load.
        /// </summary>
        public ICollection<IProtocolDependentElement> PdesToLoad { get; set; } = new List<IProtocolDependentElement>();

        /// <summary>
        /// Gets the list of pdes to modify.
        /// </summary>
        public ICollection<PDEModificationInfo> PdesToModify { get; set; } = new List<PDEModificationInfo>();

        /// <summary>
        /// Gets the list of pdes to unload.
        /// </summary>
        public ICollection<IProtocolDependentElement> PdesToUnload { get; set; } = new List<IProtocolDependentElement>();

        public PIM PIM { get; set; }
        public IPIM MeasuredProtocol { get; set; }

        /// <summary>
        /// Gets or sets LoadableElement.
        /// </summary>
        public ILoadableElementNC LoadableElement { get; set; }

        public Dictionary<ProtocolAndInterfaceAddressKey, int> SelectedHardwarePortNumberList { get; set; } =
            new Dictionary<ProtocolAndInterfaceAddressKey, int>();

        /// <summary>
        /// Gets the list of new interfaces.
        /// </summary>
        public Dictionary<ProtocolAndInterfaceAddressKey, int> NewInterfaces { get; set; } = new Dictionary<ProtocolAndInterfaceAddressKey, int>();

        /// <summary>
        /// Gets the list of adjusted interfaces.
        /// </summary>
        public Dictionary<ProtocolAndInterfaceAddressKey, int> AdjustedInterfaces { get; set; } = new Dictionary<ProtocolAndInterfaceAddressKey, int>();

        /// <summary>
        /// Gets the list of adjusted interface properties.
        /// </summary>
        public Dictionary<ProtocolAndInterfaceAddressKey, List<string>> AdjustedInterfaceProperties { get; set; } = new Dictionary<ProtocolAndInterfaceAddressKey, List<string>>();

        /// <summary>
        /// Gets the list of removed intefaces.
        /// </summary>
        public Dictionary<ProtocolAndInterfaceAddressKey, int> RemovedInterfaces { get; set; } = new Dictionary<ProtocolAndInterfaceAddressKey, int>();

        /// <summary>
        /// The enableRelayInformationOption property shows if the relay option should be
        /// set.
        /// </summary>
        public bool EnableRelayInformationOption { get; set; }

        /// <summary>
        /// Gets the list of VRFData to load.
        /// </summary>
        public List<VRFData> VRFsToLoad { get; set; } = new List<VRFData>();

        /// <summary>
        /// Gets the list of already processed RV points.
        /// </summary>
        public List<ProtocolAndInterfaceAddressKey> ProcessedRvPoints { get; set; } = new List<ProtocolAndInterfaceAddressKey>();

        /// <summary>
        /// Gets the list of already processed Bootstraps.
        /// </summary>
        public List<ProtocolAndInterfaceAddressKey> ProcessedBootstraps { get; set; } = new List<ProtocolAndInterfaceAddressKey>();

        /// <summary>
        /// Adds offset to the numbers of Ethernet-keyed entries in the new, adjusted and removed
        /// maps; other entries keep their number. For example, offset 2 turns port 5 into 7. Each
        /// call adds the offset again.
        /// </summary>
        public void ShiftInterfaceIndexes(int offset)
        {
            var anyNewInterfaces = NewInterfaces.Any();
            if (anyNewInterfaces)
            {
                // The loop runs over a copy because assigning to a Dictionary while enumerating it
                // throws InvalidOperationException.
                foreach (KeyValuePair<ProtocolAndInterfaceAddressKey, int> uut in new Dictionary<ProtocolAndInterfaceAddressKey,int>(NewInterfaces))
                {
                    if (uut.Key.InterfaceAddress.AddressType == AddressType.PortAddress)
                    {
                        NewInterfaces[uut.Key] = uut.Value + offset;
                    }
                }
            }

            var anyAdjustedInterfaces = AdjustedInterfaces.Any();
            if (anyAdjustedInterfaces)
            {
                foreach (KeyValuePair<ProtocolAndInterfaceAddressKey, int> uut in new Dictionary<ProtocolAndInterfaceAddressKey, int>(AdjustedInterfaces))
                {
                    if (uut.Key.InterfaceAddress.AddressType == AddressType.PortAddress)
                    {
                        AdjustedInterfaces[uut.Key] = uut.Value + offset;
                    }
                }
            }

            var anyRemovedInterfaces = RemovedInterfaces.Any();
            if (anyRemovedInterfaces)
            {
                foreach (KeyValuePair<ProtocolAndInterfaceAddressKey, int> uut in new Dictionary<ProtocolAndInterfaceAddressKey, int>(RemovedInterfaces))
                {
                    if (uut.Key.InterfaceAddress.AddressType == AddressType.PortAddress)
                    {
                        RemovedInterfaces[uut.Key] = uut.Value + offset;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the new, removed and adjusted maps rather than merging them. Both interface
        /// lookups also add VRFs to VRFsToLoad, including VRFs reached only through PdesToUnload.
        /// networkConfigurator is not used.
        /// </summary>
        public void DoModifyPreparations(INetworkConfigurator networkConfigurator)
        {
            // get the information about new interfaces
            NewInterfaces = GetInterfacesForModifyHelper(PdesToLoad);

            // get the information about removed interfaces
            RemovedInterfaces = GetInterfacesForModifyHelper(PdesToUnload);

            // get the information about adjusted interfaces
            PrepareModifiedInterfacesForModifyHelper();
        }

        /// <summary>
        ///     Do all the actions necessary to modify PIM.
        /// </summary>
        public void DoPreparations()
        {
            // get the information about new interfaces
            NewInterfaces = GetInterfacesForModifyHelper(PdesToLoad);
        }

        /// <summary>
        /// Adds a VRF to the data list of VRFs to be loaded.
        /// </summary>
        private void AddVRFToLoad(IVirtualRouter vrf)
        {
            // The VRF entry is built from the address and VRFId; AddIfNotInList keeps one entry
            // per VRF across all calls.
            var vrfData = new VRFData(vrf.Address);
            vrfData.VRFId = vrf.VRFId;
            VRFsToLoad.AddIfNotInList(vrfData);
        }

        /// <summary>
        /// Gets the interfaces for modify-helper.
        /// Used for retreiving the new and removed interfaces, since the processing is identical.
        /// </summary>
        /// <param name="pdes"> Instance of PDEs.</param>
        /// <returns> Added or Removed interfaces the helper is interested in. The dictionary contains
        /// VRF address as key and a interface in the form of a string as value, the interface has the
        /// form P50-Addressstring+HarwarePortnumber or VRF-Addressstring+VlanID</returns>
        private Dictionary<ProtocolAndInterfaceAddressKey, int> GetInterfacesForModifyHelper(ICollection<IProtocolDependentElement> pdes)
        {
            // The value is a hardware port number for ports and the VRF's interface ID for circuit
            // interfaces, so the map holds numbers from both sources.
            var vrfAndInterfaces = new Dictionary<ProtocolAndInterfaceAddressKey, int>();
            // go through all PDEs and pick out the interfaces with the required VRF
            foreach (IProtocolDependentElement pde in pdes)
            {
                // PIM is on VRF => NetworkElements.Count == 2 => Port/CircuitIf + VRF,
                // other PDEs are e.g. on the VRF without ports or on the ports without a VRF.
                // These will not be considered in the helper, therefore are skipped
                if (pde.NetworkElements.Count == 2)
                {
                    INCPort customerConnector = null;
                    IVrfEnabledInterface circuitIf = null;
                    IVirtualRouter vrf = null;

                    // If several elements share a type, the last one wins. INCPort is tested
                    // first, so an element that is also an IVrfEnabledInterface counts as a port.
                    foreach (IElementNc element in pde.NetworkElements)
                    {
                        if (element is INCPort)
                        {
                            customerConnector = element as INCPort;
                        }
                        else if (element is IVrfEnabledInterface)
                        {
                             circuitIf = element as IVrfEnabledInterface;
                            }
                        else if (element is IVirtualRouter)
                        {
                            vrf = element as IVirtualRouter;
                        }
                    }

                    // A pair without a VRF, for example a port plus a circuit interface, adds
                    // nothing. When both a port and a circuit interface are present, the port is
                    // used.
                    if (vrf != null)
                    {
                        if (customerConnector != null)
                        {
                            var key = new ProtocolAndInterfaceAddressKey(vrf.Address, customerConnector.Address);
                            // When the same VRF and interface pair appears in more than one
                            // dependent element, the first one is kept, and its VRF is queued only
                            // then.
                            if (vrfAndInterfaces.ContainsKey(key) == false)
                            {
                                vrfAndInterfaces.Add(key, customerConnector.HardwarePortNumber);
                                AddVRFToLoad(vrf);
                            }
                        }
                        else if (circuitIf != null)
                        {
                            var key = new ProtocolAndInterfaceAddressKey(vrf.Address, circuitIf.Address);
                            if (vrfAndInterfaces.ContainsKey(key) == false)
                            {
                                // The lookup outcome stays within this call; only the returned ID
                                // is stored.
                                var wasResultOk = MethodResult.OK;
                                vrfAndInterfaces.Add(key, vrf.GetUsedInterfaceID(circuitIf, ref wasResultOk));
                                AddVRFToLoad(vrf);
                            }

                        }
                    }
                }
            }
            return vrfAndInterfaces;
        }

        /// <summary>
        /// Preparation of a modified interface for the modify-helper.
        /// It calculates the mapping of the modified interface between P50 and PIM.
        /// </summary>
        private void PrepareModifiedInterfacesForModifyHelper()
        {
            // One result is shared by all interface ID lookups in this method and is never passed
            // out.
            var result = MethodResult.OK;
            // Both maps are recreated so that entries from an earlier run do not remain.
            AdjustedInterfaces = new Dictionary<ProtocolAndInterfaceAddressKey, int>();
            AdjustedInterfaceProperties = new Dictionary<ProtocolAndInterfaceAddressKey, List<string>>();
            // go through all PDEs and pick out the modified PIM-interfaces of the NC-Element
            foreach (PDEModificationInfo pdeInfo in PdesToModify)
            {
                // PIM is on VRF => NetworkElements.Count == 2 => Port/CircuitIf + VRF,
                // other PDEs are e.g. on the VRF without ports or on the ports without a VRF.
                // These will not be considered in the helper, therefore are skipped
                // to have the P50 Address, the LoadableElement is filtered out 
                if (pdeInfo.ExpectedPDE.NetworkElements.Count == 2
                    && pdeInfo.ExpectedPDE.GetNetWorkElement<INCProtocol>() != null
                    && pdeInfo.ExpectedPDE.GetNetWorkElement<INCProtocol>().GetAllInvolvedLoadOwners()[0].Address.ToString().Equals(
                        LoadableElementAddress.ToString()))
                {
                    // get the involved elements of the port and vrf on the PIM
                    INCPort customerConnector = null;
                    IVrfEnabledInterface circuitIf = null;
                    IVirtualRouter vrf = null;

                    foreach (IElementNc element in pdeInfo.ExpectedPDE.NetworkElements)
                    {
                        if (element is INCPort)
                        {
                            customerConnector = element as INCPort;
                        }
                        else if (element is IVrfEnabledInterface)
                        {
                            circuitIf = element as IVrfEnabledInterface;
                        }
                        else if (element is IVirtualRouter)
                        {
                            vrf = element as IVirtualRouter;
                        }
                    }

                    if (vrf != null)
                    {
                        if (customerConnector != null)
                        {
                            var key = new ProtocolAndInterfaceAddressKey(vrf.Address, customerConnector.Address);
                            // For a key that repeats, the first modification info wins, and the
                            // changed properties of later ones are dropped.
                            if (AdjustedInterfaces.ContainsKey(key) == false)
                            {
                                AdjustedInterfaces.Add(key, customerConnector.HardwarePortNumber);
                                if (AdjustedInterfaceProperties.ContainsKey(key) == false)
                                {
                                    AdjustedInterfaceProperties.Add(key, pdeInfo.ChangedProperties);
                                }
                            }
                        }
                        else if (circuitIf != null)
                        {
                            var key = new ProtocolAndInterfaceAddressKey(vrf.Address, circuitIf.Address);
                            if (AdjustedInterfaces.ContainsKey(key) == false)
                            {
                                AdjustedInterfaces.Add(key, vrf.GetUsedInterfaceID(circuitIf, ref result));
                                if (AdjustedInterfaceProperties.ContainsKey(key) == false)
                                {
                                    AdjustedInterfaceProperties.Add(key, pdeInfo.ChangedProperties);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
