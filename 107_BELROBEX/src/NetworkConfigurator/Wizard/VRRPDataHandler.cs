/*
 * Holds the state of a VRRP wizard in a VRRPWizardData object and exposes it as typed properties.
 * It also has the operations the wizard steps call on that state. GetSelectableInterfaces offers
 * the selectable VLANs of each VRF. AddGroupOfInterfacesToSelection and AddInterface record chosen
 * interfaces under a group id in two parallel lists, SelectedInterfaces and VRRPDetails, and
 * RemoveInterface and RemoveGroup take entries out of them. The Set* methods then write settings
 * into VRRPDetails: IPv4, interval, preempt and text authentication go to every entry of a group,
 * while priority goes to one entry. The created protocol address is kept in the wizard data's
 * involved-element list under the key "Created VRRP Feature", which both ResultingAddress and
 * CreatedProtocol use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
using BELROBEX.NetworkConfigurator.VRRP;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    public class VRRPDataHandler : WizardDataHandler, IVRRPDataHandler
    {
        /// <summary>
        /// Initializes a new WizardDataHandler.
        /// </summary>
        /// <param name="data">the data for this handler</param>
        public VRRPDataHandler(WCFWizardData data) : base(data)
        {
        }


        /// <summary>
        /// Builds its own data through the CreateWizardDataForType override, so the data is a
        /// VRRPWizardData of type VRRPWizard.WizardType and the typed properties below can use it.
        /// </summary>
        public VRRPDataHandler()
        {
            WizardData = CreateWizardDataForType(VRRPWizard.WizardType);
        }
        /// <summary>
        /// Initializes a new WizardDataHandler.
        /// </summary>
        /// <param name="wizardType">The type of the wizard that uses this handler.</param>
        public VRRPDataHandler(string wizardType) : base(wizardType)
        {
        }

        /// <summary>
        /// Returns WizardData as type VRRPWizardData.
        /// </summary>
        private VRRPWizardData TheWizardData
        {
            // The 'as' cast yields null when WizardData is some other WCFWizardData type, so every
            // property that goes through TheWizardData would then throw a NullReferenceException.
            get { return WizardData as VRRPWizardData; }
        }


        /// <summary>
        /// Creates a new data object of the correct type. 
        /// </summary>
        /// <param name="type">The type of handler that will handle the result.</param>
        /// <returns>The new data object.</returns>
        public override WCFWizardData CreateWizardDataForType(string type)
        {
            // Returning VRRPWizardData here is what lets the TheWizardData cast succeed for data
            // created through this method.
            return new VRRPWizardData(type);
        }

        /// <summary>
        /// Integer variable representing the step of the wizard.
        /// </summary>
        public VRRPWizardStep WizardStep
        {
            // The data stores the step as a plain int, so it is cast to and from the enum on each
            // access.
            get { return (VRRPWizardStep) TheWizardData.WizardStep; }
            set { TheWizardData.WizardStep = (int) value; }
        }

        /// <summary>
        /// Get the address created or modified by this wizard.
        /// </summary>
        public override Address ResultingAddress
        {
            get
            {
                Address createdVRRPProtocol = null;

                // Reads the same key that the CreatedProtocol setter writes; only the first
                // element counts, and the result is null when the list is empty.
                List<Address> involvedProtocols = WizardData.GetInvolvedElements<Address>("Created VRRP Feature");
                if (involvedProtocols.Count > 0)
                {
                    createdVRRPProtocol = involvedProtocols[0];
                }

                return createdVRRPProtocol;
            }
        }

        /// <summary>
        /// Available VRRP Ids
        /// </summary>
        /// 
        public List<int> AvailableVRRPIds
        {
            get { return TheWizardData.AvailableVRRPIds; }
            set { TheWizardData.AvailableVRRPIds = value; }
        }

        /// <summary>
        /// Before changes at address
        /// </summary>
        /// 
        public List<Address> NodesBeforeChanges
        {
            get { return TheWizardData.OldNodes; }
            set { TheWizardData.OldNodes = value; }
        }
        /// <summary>
        /// Name of the VRRP protocol
        /// </summary>
        public string Name
        {
            get { return TheWizardData.ProtocolName; }

            set { TheWizardData.ProtocolName = value; }
        }

        /// <summary>
        ///     The report produced by this wizard.
        /// </summary>
        public override string FinishedReport
        {
            // When no address has been recorded, ResultingAddress is null and the concatenation
            // yields the prefix text alone.
            get { return "created or modified VRRP: " + ResultingAddress; }
        }


        #region FinishStep
        /// <summary>
        /// Reference to the configurator of the VRRP protocol
        /// </summary>
        public Address CreatedProtocol
        {
            get { return ResultingAddress; }
            set
            {
                // Clearing before adding makes the element just set the first one in the list,
                // which is the one ResultingAddress returns.
                WizardData.ClearInvolvedElementList("Created VRRP Feature");
                WizardData.AddInvolvedElement("Created VRRP Feature", value);
            }
        }

        /// <summary>
        /// Setting this property directly stores the id without the range and availability checks
        /// that SetVRRPId applies.
        /// </summary>
        public int VRRPId
        {
            get { return TheWizardData.VRRPId; }
            set { TheWizardData.VRRPId = value; }
        }

        public List<SelectedInterface> SelectedInterfaces
        {
            get { return TheWizardData.SelectedInterfaces; }
            set { TheWizardData.SelectedInterfaces = value; }
        }

        /// <summary>
        /// This collection holds all VRFs including their vlans / ethernet ports so the user can choose 
        /// VRRP interfaces from the complete spectrum instead of just first and second level.
        /// </summary>
        public List<VRFData> VRFs
        {
            get { return TheWizardData.VRFs; }
            set { TheWizardData.VRFs = value; }
        }

        /// <summary>
        /// Appends without checking for an existing entry, so calling it twice with the same
        /// arguments leaves two entries.
        /// </summary>
        public void AddInterfaceToSelection(Address address, Address protocolAddress, int groupId)
        {
            SelectedInterfaces.Add(new SelectedInterface(protocolAddress, address, groupId));
        }

        public void RemoveInterface(Address address, Address protocolAddress, ref MethodResult result)
        {
            // Only the first detail matching both the interface and the VRF is removed; the error
            // reported when none matches names the protocol by Name.
            VRRPDetail vrrp = VRRPDetails.FirstOrDefault(v => v.Address.Equals(address) && v.ProtocolAddress.Equals(protocolAddress));

            if (vrrp != null)
            {
                VRRPDetails.Remove(vrrp);
                // List.Remove relies on SelectedInterface equality, so whether the group-carrying
                // entry matches the two-argument instance built there depends on that type's
                // Equals.
                RemoveInterfaceFromSelection(address, protocolAddress);
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpVrfServiceCombinationCannotBeFound, protocolAddress, address, Name));
            }
        }

        /// <summary>
        /// Adds a detail and a selection entry only if three checks pass: the VRF exists, the VLAN
        /// exists in it and is selectable, and the group id is consistent with what is already
        /// recorded; each failure reports the same error code for the address.
        /// </summary>
        public void AddInterface(Address protocolAddress, Address address, int groupId, ref MethodResult result)
        {
            VRFData vrf = VRFs.FirstOrDefault(v => v.VRFAddress.Equals(protocolAddress));

            if (vrf != null)
            {
                VRFVirtualLan vlan = vrf.Vlans.FirstOrDefault(i => i.VirtualLanAddress.Equals(address));

                if (vlan != null && vlan.IsSelectable)
                {
                    // Only the first detail already in the group is compared. For example, if
                    // group 2 holds VLAN A in VRF X, adding VLAN A in VRF Y to group 2 succeeds,
                    // while adding VLAN B to group 2 fails.
                    VRRPDetail d = VRRPDetails.FirstOrDefault(d_ => d_.GroupId.Equals(groupId));
                    if (d != null)
                    {
                        if (d.Address.Equals(address))
                        {
                            VRRPDetails.Add(new VRRPDetail(protocolAddress, address, groupId));
                            AddInterfaceToSelection(address, protocolAddress, groupId);
                        }
                        else
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpInterfaceCannotBeAddedToVRRP, address));
                        }
                    }
                    else
                    {
                        VRRPDetails.Add(new VRRPDetail(protocolAddress, address, groupId));
                        AddInterfaceToSelection(address, protocolAddress, groupId);
                    }
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpInterfaceCannotBeAddedToVRRP, address));
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpInterfaceCannotBeAddedToVRRP, address));
            }
        }

        public void RemoveInterfaceFromSelection(Address address, Address protocolAddress)
        {
            SelectedInterfaces.Remove(new SelectedInterface(protocolAddress, address));
        }

        /// <summary>
        /// An id equal to the current VRRPId returns at once without the range or availability
        /// checks. Otherwise 0 or 256 gives vrrpInvalidVrID, and 10 gives vrrpAlreadyExists unless
        /// AvailableVRRPIds contains 10, in which case it is stored.
        /// </summary>
        public void SetVRRPId(int id, ref MethodResult result)
        {
            if (id == VRRPId)
            {
                return;
            }

            if (id < 1 || id > 255)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpInvalidVrID, id, 1, 255));
            }
            else
            {
                if (!AvailableVRRPIds.Contains(id))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpAlreadyExists, id));
                }
                else
                {
                    VRRPId = id;
                }
            }
        }

        /// <summary>
        /// Per-interface settings, each entry tagged with VRF, interface and group id; several
        /// setters below treat all entries sharing a group id as one unit.
        /// </summary>
        public List<VRRPDetail> VRRPDetails
        {
            get { return TheWizardData.VRRPDetails; }
            set { TheWizardData.VRRPDetails = value; }
        }

        /// <summary>
        /// This method updates the ipv4 for a vrrp interface.
        /// </summary>
        public void SetIPv4Address(Address address, Address protocolAddress, string value, ref MethodResult result)
        {
            // The matched entry serves only to find its group. For example, if group 3 holds VLAN
            // A in VRF X and VLAN B in VRF Y, setting the IPv4 address through A writes it to
            // both.
            int? groupId = VRRPDetails.FirstOrDefault(v => v.Address.Equals(address) && v.ProtocolAddress.Equals(protocolAddress))?.GroupId;

            if (groupId == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpVrfServiceCombinationCannotBeFound, protocolAddress, address, CreatedProtocol));
                return;
            }

            // groupId is non-null at this point, so boxing it yields an int and Equals compares
            // the values.
            foreach (VRRPDetail d in VRRPDetails.Where(d => d.GroupId.Equals(groupId)))
            {
                d.IPv4 = value;
            }
        }

        /// <summary>
        /// This method updates the priority for a vrrp interface.
        /// </summary>
        public void SetPriority(Address address, Address protocolAddress, int value, ref MethodResult result)
        {
            // Unlike the other setters, priority is written only to the matched entry and not to
            // the rest of its group.
            VRRPDetail d = VRRPDetails.FirstOrDefault(v => v.Address.Equals(address) && v.ProtocolAddress.Equals(protocolAddress));

            if (d == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpVrfServiceCombinationCannotBeFound, protocolAddress, address, CreatedProtocol));
                return;
            }

            d.Priority = value;
        }

        /// <summary>
        /// This method updates the interval for a vrrp interface.
        /// </summary>
        public void SetInterval(Address address, Address protocolAddress, int value, ref MethodResult result)
        {
            // Same group-wide pattern as SetIPv4Address: the interval reaches every detail with
            // the matched group id.
            int? groupId = VRRPDetails.FirstOrDefault(v => v.Address.Equals(address) && v.ProtocolAddress.Equals(protocolAddress))?.GroupId;

            if (groupId == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpVrfServiceCombinationCannotBeFound, protocolAddress, address, CreatedProtocol));
                return;
            }

            foreach (VRRPDetail d in VRRPDetails.Where(d => d.GroupId.Equals(groupId)))
            {
                d.Interval = value;
            }
        }

        /// <summary>
        /// This method updates the preempt flag for a vrrp interface.
        /// </summary>
        public void SetPreempt(Address address, Address protocolAddress, bool value, ref MethodResult result)
        {
            // The preempt flag is applied to the whole group of the matched detail.
            int? groupId = VRRPDetails.FirstOrDefault(v => v.Address.Equals(address) && v.ProtocolAddress.Equals(protocolAddress))?.GroupId;

            if (groupId == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpVrfServiceCombinationCannotBeFound, protocolAddress, address, CreatedProtocol));
                return;
            }

            foreach (VRRPDetail d in VRRPDetails.Where(d => d.GroupId.Equals(groupId)))
            {
                d.Preempt = value;
            }
        }

        /// <summary>
        /// This method updates the authentication for a vrrp interface.
        /// </summary>
        public void SetTextAuthentication(Address address, Address protocolAddress, string value, ref MethodResult result)
        {
            // The text authentication is applied to the whole group of the matched detail.
            int? groupId = VRRPDetails.FirstOrDefault(v => v.Address.Equals(address) && v.ProtocolAddress.Equals(protocolAddress))?.GroupId;

            if (groupId == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpVrfServiceCombinationCannotBeFound, protocolAddress, address, CreatedProtocol));
                return;
            }

            foreach (VRRPDetail d in VRRPDetails.Where(d => d.GroupId.Equals(groupId)))
            {
                d.TextAuthentication = value;
            }
        }
        #endregion

        #region SelectInterfaceStep

        /// <summary>
        /// This method returns the IP-Address of a VRF for the current interface
        /// </summary>
        public string GetVRFIpForInterface(SelectedInterface selectedInterface)
        {
            // Exactly one VRF must have this protocol address; zero or several matches give an
            // empty string.
            IEnumerable<VRFData> vrfData = VRFs.Where(v => v.VRFAddress.Equals(selectedInterface.ProtocolAddress));

            if (vrfData.Count() != 1) return "";

            VRFData d = vrfData.First();

            Address iA = selectedInterface.InterfaceAddress;

            // Service addresses are looked up among the VRF's VLANs and all other address types
            // among its router ports, and in each case exactly one match is needed to return its
            // IP address.
            if (iA.AddressType == AddressType.ServiceAddress)
            {
                IEnumerable<VRFVirtualLan> vlan = d.Vlans.Where(vlan_ => vlan_.VirtualLanAddress.Equals(iA));

                if (vlan.Count() == 1)
                {
                    return vlan.First().IPAddress;
                }
            }
            else
            {
                IEnumerable<VRFPort> routerPort = d.RouterPorts.Where(port => port.PortAddress.Equals(iA));

                if (routerPort.Count() == 1)
                {
                    return routerPort.First().IPAddress;
                }
            }

            return "";
        }

        /// <summary>
        /// This method returns a dictionary containing all vrfs and their selectable interfaces
        /// </summary>
        public Dictionary<Address, List<VRFVirtualLan>> GetSelectableInterfaces(Address selectedInterface = null)
        {
            // Returns VRF address to VLAN list for four cases, depending on whether anything is
            // selected yet and whether one interface is asked for; Dictionary.Add throws on a
            // repeated key, so each VRFAddress must occur once in VRFs.
            Dictionary<Address, List<VRFVirtualLan>> result = new Dictionary<Address, List<VRFVirtualLan>>();


            // With nothing selected, every VRF is listed with its selectable VLANs and may appear
            // with an empty list; when an interface is given, only VRFs holding it as a selectable
            // VLAN appear, each with that one VLAN.
            if (!SelectedInterfaces.Any())
            {
                if (selectedInterface == null)
                {
                    foreach (VRFData v in VRFs)
                    {
                        result.Add(v.VRFAddress,
                            v.Vlans.Where(v_ => v_.IsSelectable).ToList());
                    }
                }
                else
                {
                    foreach (VRFData v in VRFs)
                    {
                        if (v.Vlans.Any(v_ => v_.VirtualLanAddress.Equals(selectedInterface) && v_.IsSelectable))
                        {
                            result.Add(v.VRFAddress,
                                new List<VRFVirtualLan>
                                {
                                    v.Vlans.FirstOrDefault(
                                        v_ =>
                                            v_.VirtualLanAddress.Equals(selectedInterface) && v_.IsSelectable)
                                });
                        }
                    }
                }
            }
            else if (SelectedInterfaces.Any())
            {
                // Once something is selected, only VRFs already used by the selection are offered.
                // The query is deferred and runs again for each VRF tested in the Where below.
                IEnumerable<Address> insertedVRFs = SelectedInterfaces.Select(i => i.ProtocolAddress).Distinct();
                if (selectedInterface == null)
                {
                    foreach (VRFData vrf in VRFs.Where(v => insertedVRFs.Contains(v.VRFAddress)))
                    {
                        KeyValuePair<Address, List<VRFVirtualLan>> pair = new KeyValuePair<Address, List<VRFVirtualLan>>(vrf.VRFAddress, new List<VRFVirtualLan>());

                        foreach (var vlan in vrf.Vlans.Where(v => v.IsSelectable))
                        {
                            // A VLAN is hidden only when it is already selected in this same VRF,
                            // so the same VLAN address under another VRF is still offered.
                            if (!SelectedInterfaces.Any(i => i.InterfaceAddress.Equals(vlan.VirtualLanAddress) && i.ProtocolAddress.Equals(vrf.VRFAddress)))
                            {
                                pair.Value.AddIfNotInList(vlan);
                            }
                        }

                        // VRFs whose selectable VLANs are all already chosen are left out of the
                        // result.
                        if (pair.Value.Any())
                        {
                            result.AddIfNotExists(pair.Key, pair.Value);
                        }
                    }
                }
                else
                {
                    foreach (VRFData vrf in VRFs.Where(v => insertedVRFs.Contains(v.VRFAddress)))
                    {
                        foreach (VRFVirtualLan vlan in vrf.Vlans.Where(v => v.IsSelectable))
                        {
                            // With an interface given, a VRF appears only if it has that VLAN as
                            // selectable and not yet selected in that VRF, mapped to a one-item
                            // list.
                            if (!SelectedInterfaces.Any(i => i.InterfaceAddress.Equals(vlan.VirtualLanAddress) && i.ProtocolAddress.Equals(vrf.VRFAddress)) && vlan.VirtualLanAddress.Equals(selectedInterface))
                            {
                                result.Add(vrf.VRFAddress, new List<VRFVirtualLan> { vlan });
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        ///  This dictionary contains all ip addresses of interfaces found for the current device.
        /// </summary>
        public Dictionary<Address, InterfaceIpAdressList> InterfacesIpAddresses
        {
            get { return TheWizardData.InterfacesIpAddresses; }
            set { TheWizardData.InterfacesIpAddresses = value; }
        }

        /// <summary>
        /// This dictionary contains the indexes generated during device parser for each vrrp defined. This is necessary to 
        /// check if a specified ip matches to another protocol. This validation logic only checks the data traffice interfaces
        /// ip addresses.
        /// </summary>
        public Dictionary<Address, Dictionary<string, int>> TableIndexes
        {
            get { return TheWizardData.TableIndexes; }
            set { TheWizardData.TableIndexes = value; }
        }

        #endregion
        #region Validation method

        /// <summary>
        ///     Checks whether or not a given ip address and subnet mask are valid.
        /// </summary>
        /// <param name="ipAddress">identifies the ip address</param>
        /// <param name="result">The method result containing any errors for the caller.</param>
        public static void CheckIpAddressAndSubnetMask(string ipAddress, ref MethodResult result)
        {
            // The three listed literals, the empty string among them, pass without any check; any
            // other value is parsed by FromStringNoSuffix, which adds its errors to result.
            if (ipAddress != ".../" && ipAddress != "" && ipAddress != "...")
            {
                IPAddressHelper.FromStringNoSuffix(ipAddress, ref result);
            }
        }

        /// <summary>
        ///     Checks whether or not a given authentication contains only alphanumeric characters.
        /// </summary>
        /// <param name="vrrpAuthentication">identifies the authentication</param>
        /// <param name="result">The method result containing any errors for the caller.</param>
        public static void CheckAuthentication(string vrrpAuthentication, ref MethodResult result)
        {
            // A failing value is reported wrapped in SensitiveData<string> rather than as a plain
            // string.
            if (!vrrpAuthentication.IsAlphanumericOnly())
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vrrpAuthenticationAlphanumericOnly, new SensitiveData<string>(vrrpAuthentication)));
            }
        }
        #endregion

        /// <summary>
        /// The whole batch shares one free group id. For example, with existing ids {1, 3} every
        /// new entry gets 2 and 2 is returned. An empty batch adds nothing but still returns an id,
        /// and no duplicate check is made.
        /// </summary>
        public int AddGroupOfInterfacesToSelection(List<SelectedInterface> selectedInterfaces)
        {
            List<SelectedInterface> interfaces = SelectedInterfaces;
            int firstFreeGroupId = GetFirstFreeGroupId();
            foreach (SelectedInterface i in selectedInterfaces)
            {
                interfaces.Add(new SelectedInterface(i.ProtocolAddress, i.InterfaceAddress, firstFreeGroupId));
            }
            // interfaces is the same list object that was just extended; the assignment writes
            // that reference back through the data setter.
            SelectedInterfaces = interfaces;

            return firstFreeGroupId;
        }

        /// <summary>
        /// Clears the group from both parallel lists; each call only touches its own list, so the
        /// order of the two calls does not change the outcome.
        /// </summary>
        public void RemoveGroup(int groupId)
        {
            RemoveGroupFromSelection(groupId);
            RemoveGroupFromDetails(groupId);
        }

        private void RemoveGroupFromDetails(int groupId)
        {
            List<VRRPDetail> itemsToRemove = new List<VRRPDetail>();

            // Matches are collected first because removing from a List while foreach enumerates it
            // throws InvalidOperationException.
            foreach (VRRPDetail d in VRRPDetails)
            {
                if (d.GroupId == groupId)
                {
                    itemsToRemove.Add(d);
                }
            }

            foreach (VRRPDetail d in itemsToRemove)
            {
                VRRPDetails.Remove(d);
            }
        }

        private void RemoveGroupFromSelection(int groupId)
        {
            List<SelectedInterface> itemsToRemove = new List<SelectedInterface>();

            // Same collect-then-remove pattern as RemoveGroupFromDetails, for the same reason.
            foreach (SelectedInterface i in SelectedInterfaces)
            {
                if (i.GroupId == groupId)
                {
                    itemsToRemove.Add(i);
                }
            }

            foreach (SelectedInterface i in itemsToRemove)
            {
                SelectedInterfaces.Remove(i);
            }
        }

        /// <summary>
        /// Returns the smallest positive id not in use. For example, ids {1, 2, 2} over three
        /// entries check 1, 2, 3 and return 3. Since n entries carry at most n distinct ids, the
        /// candidates 1 to n+1 always contain a free one.
        /// </summary>
        private int GetFirstFreeGroupId()
        {
            List<int> distinctGroupIds = SelectedInterfaces.Select(i => i.GroupId).Distinct().ToList();
            if (!distinctGroupIds.Any())
            {
                return 1;
            }

            for (int i = 1; i <= SelectedInterfaces.Count + 1; i++)
            {
                if (!distinctGroupIds.Contains(i))
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
