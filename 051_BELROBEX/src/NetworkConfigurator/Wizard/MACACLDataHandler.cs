/*
 * Adapts generic wizard data into the MAC ACL view that the wizard steps use: each property reads
 * or writes MacAclWizardData, either through its typed collections, through named properties such
 * as "ModifyMode" and "Protocol Name", or through named involved-element lists such as "Selected
 * VLAN" and "Created MACACL Feature". MAC rules sit in one dictionary keyed "MAC#element#VLAN
 * name" with the MAC upper-cased, and the set and remove methods build that same key. Collections
 * are changed in place and then assigned back through their setter. Port methods report through a
 * ref MethodResult, setting it to OK on success and adding an error code otherwise.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.MACACL;
using BELROBEX.NetworkConfigurator.Service;
using System.Collections.Generic;
using System;


namespace BELROBEX.NetworkConfigurator.Wizard
{
    using System;
    using Common;
    using Protocol;
    using MACACL;
    using System.Collections.Generic;

    public class MACACLDataHandler : WizardDataHandler, IMACACLDataHandler
    {
        /// <summary>
        /// The cast to WCFWizardData lets the base class hold the MAC ACL data as its generic
        /// wizard data, which TheWizardData later casts back.
        /// </summary>
        public MACACLDataHandler(MacAclWizardData data)
            : base((WCFWizardData)data)
        {
        }

        public MACACLDataHandler()
        {
        }

        public MACACLDataHandler(string wizardType)
            : base(wizardType)
        {
        }

        /// <summary>
        /// Every other member goes through this cast, so it throws InvalidCastException if the base
        /// holds wizard data of another type.
        /// </summary>
        protected MacAclWizardData TheWizardData
        {
            get { return (MacAclWizardData)this.WizardData; }
            set { this.WizardData = value; }
        }

        /// <summary>
        /// The type argument is ignored; each call returns a fresh, empty MacAclWizardData.
        /// </summary>
        public override WCFWizardData CreateWizardDataForType(String type)
        {
            return new MacAclWizardData();
        }

        /// <summary>
        /// The step is stored as an int in the wizard data and converted to and from the
        /// MACACLWizardStep enum on each access.
        /// </summary>
        public MACACLWizardStep WizardStep
        {
            get { return (MACACLWizardStep)this.TheWizardData.WizardStep; }
            set { this.TheWizardData.WizardStep = (int)value; }
        }

        /// <summary>
        /// Returns the first address in the "Created MACACL Feature" list, or null when that list
        /// is empty.
        /// </summary>
        public override Address ResultingAddress
        {
            get
            {
                Address address = null;

                List<Address> involvedElements = TheWizardData.GetInvolvedElements<Address>("Created MACACL Feature");

                if (involvedElements.Count > 0)
                {
                    address = involvedElements[0];
                }

                return address;
            }
        }

        /// <summary>
        /// Stored as a named property; reads false until something sets it.
        /// </summary>
        public bool ModifyMode
        {
            get { return TheWizardData.GetProperty<bool>("ModifyMode", false ); }
            set { TheWizardData.SetProperty<bool>("ModifyMode", value); }
        }

        /// <summary>
        /// Stored under "Protocol Name"; reads an empty string until set.
        /// </summary>
        public string Name
        {
            get { return TheWizardData.GetProperty<string>("Protocol Name", ""); }
            set { TheWizardData.SetProperty<string>("Protocol Name", value); }
        }

        /// <summary>
        /// The VLAN's Name becomes the third part of every rule key, and an empty string is used in
        /// its place when no VLAN is selected.
        /// </summary>
        public Address SelectedVLAN
        {
            get
            {
                return GetSingleInvolvedElement<Address>( "Selected VLAN" );
            }
            set
            {
                SetSingleInvolvedElement("Selected VLAN", value);
            }
        }

        /// <summary>
        /// With no created address the report ends right after the colon, because concatenating a
        /// null adds nothing.
        /// </summary>
        public override string FinishedReport
        {
            get { return "created or modified MACACL: " + this.ResultingAddress; }
        }

        public Address CreatedProtocol
        {
            get
            {
                return this.ResultingAddress;
            }

            // Clearing before adding keeps the list at exactly one entry, so ResultingAddress
            // returns the value just set.
            set
            {
                this.TheWizardData.ClearInvolvedElementList("Created MACACL Feature");
                this.TheWizardData.AddInvolvedElement("Created MACACL Feature", value);
            }
        }

        public List<Address> CSMPorts 
        { 
            get
            {
                return TheWizardData.CSMPorts;
            }
            set
            { 
                TheWizardData.CSMPorts = value;
            } 
        }

        public List<Address> SwitchPorts
        {
            get
            {
                return TheWizardData.SwitchPorts;
            }
            set
            {
                TheWizardData.SwitchPorts = value;
            }
        }

        /// <summary>
        /// Nodes are searched before ports and the first match wins, so a node and a port sharing
        /// an address yield the node's limit; 0 is returned when nothing matches.
        /// </summary>
        public int GetNbrAllowedMacAddresses( Address elementAddress )
        {
            foreach (MACACLNode node in MACACLNodes)
            {
                if (node.Address.Equals(elementAddress))
                {
                    return node.MaxNumberMACAddressesToUSe;
                }
            }

            foreach (KeyValuePair<Address, MACACLPortDetailedProperty> pair in MACACLPorts)
            {
                if (pair.Key.Equals( elementAddress ))
                {
                    return pair.Value.MaxNumberMACAddressesToUse;
                }
            }

            return 0;
        }

        /// <summary>
        /// Counts only ports whose NodeAddress equals the given address and whose MACACLEnabled
        /// flag is set; a node with no ports gives 0.
        /// </summary>
        public int GetNbrOfEnabledPortForNode( Address address )
        {
            int count = 0;
            
            foreach( KeyValuePair<Address, MACACLPortDetailedProperty> aclPortPair in GetAclPortsForNode( address ) )
            {
                if (aclPortPair.Value.MACACLEnabled)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// The MAC is only trimmed and upper-cased here, so it must already be in the dashed form
        /// the keys hold, and the current SelectedVLAN must match the one used when the rule was
        /// added. A missing key leaves the rules unchanged, and result is never touched.
        /// </summary>
        public void RemoveMACAddress(Address elementAddress, string macAddress, ref MethodResult result)
        {
            Dictionary<string, MACACLRule> dict = this.MACACLRules;
            dict.Remove(macAddress.Trim().ToUpper() + "#" + elementAddress + "#" + (this.SelectedVLAN != null ? this.SelectedVLAN.Name : string.Empty));
            this.MACACLRules = dict;
        }

        /// <summary>
        /// Appends the new MAC to the element's current newline-separated text and rewrites the
        /// whole set, so the new entry goes through the same normalising and validation. An invalid
        /// MAC therefore leaves every rule unchanged, and a 00-00-00-00-00-00 rule on this element,
        /// which the text leaves out, is dropped by the rewrite.
        /// </summary>
        public void AddMACAddress(Address elementAddress, string macAddress, ref MethodResult result)
        {
            string currentMacAddresses = this.GetMacAddressesForElement(elementAddress, ref result);
            currentMacAddresses = currentMacAddresses + macAddress + Environment.NewLine;
            this.SetMacAddressesForElement(elementAddress, currentMacAddresses, ref result);
        }


        /// <summary>
        /// Returns a new dictionary holding only the rules whose PortAddress equals the element and
        /// whose MAC is not 00-00-00-00-00-00; with no rule dictionary at all it returns an empty
        /// one.
        /// </summary>
        private Dictionary<string, MACACLRule> GetRulesForElement(Address elementAddress)
        {
            Dictionary<string, MACACLRule> dictionary = new Dictionary<string, MACACLRule>();
            Dictionary<string, MACACLRule> allMacAclRules = TheWizardData.MacAclRules;

            if (allMacAclRules != null)
            {
                foreach (KeyValuePair<string, MACACLRule> pair in allMacAclRules)
                {
                    if (pair.Value.PortAddress.Equals(elementAddress) && pair.Value.MacAddress != "00-00-00-00-00-00")
                    {                        
                        dictionary.Add(pair.Key, pair.Value);
                    }
                }

                return dictionary;
            }
            else
            {
                return dictionary;
            }
        }


        public List<MACACLNode> MACACLNodes
        {
            get
            {
                return this.TheWizardData.MacAclNodes;
            }
            set
            {
                this.TheWizardData.MacAclNodes = value;
            }
        }


        /// <summary>
        /// Methods in this class modify the dictionary they read here and assign it back, so the
        /// wizard data ends up holding the changed dictionary.
        /// </summary>
        public Dictionary<string, MACACLRule> MACACLRules
        {
            get
            {
                return this.TheWizardData.MacAclRules;
            }
            set
            {
                this.TheWizardData.MacAclRules = value;
            }
        }

        public Dictionary<Address, Dictionary<MACACLRule, List<Address>>> CombinedRules 
        { 
            get
            {
                return TheWizardData.CombinedRules;
            }
            set
            {
                TheWizardData.CombinedRules = value;
            }
        }

        public Dictionary<Address, MACACLPortDetailedProperty> MACACLPorts
        {
            get
            {
                return this.TheWizardData.MacAclPorts;
            }
            set
            {
                this.TheWizardData.MacAclPorts = value;
            }
        }

        /// <summary>
        /// Builds a new dictionary of the ports whose NodeAddress equals the node, keeping their
        /// port-address keys; it is empty when none match.
        /// </summary>
        public Dictionary<Address, MACACLPortDetailedProperty> GetAclPortsForNode( Address nodeAddress )
        {
            Dictionary<Address, MACACLPortDetailedProperty> dict = new Dictionary<Address, MACACLPortDetailedProperty>();
            foreach (KeyValuePair<Address, MACACLPortDetailedProperty> pair in MACACLPorts)
            {
                if (pair.Value.NodeAddress.Equals(nodeAddress))
                {
                    dict.Add(pair.Key, pair.Value);
                }
            }
            return dict;
        }

        /// <summary>
        /// On success result is overwritten with OK, discarding any earlier errors; a missing port
        /// adds elementNotFound and a missing port dictionary adds unknownException, and in both
        /// cases nothing changes.
        /// </summary>
        public void SetPortAclEnabled(Address portAddress, bool macAclEnabled, ref MethodResult result)
        {
            Dictionary<Address, MACACLPortDetailedProperty> dictionary = this.MACACLPorts;
            if (dictionary != null)
            {
                if (dictionary.ContainsKey(portAddress))
                {
                    dictionary[portAddress].MACACLEnabled = macAclEnabled;
                    this.MACACLPorts = dictionary;
                    result = MethodResult.OK;
                    return;
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, new object[0]));
                    return;
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException));
                return;
            }
        }


        /// <summary>
        /// Same lookup as SetPortAclEnabled, returning false together with an added error when the
        /// port or the dictionary is missing.
        /// </summary>
        public bool GetPortAclEnabled(Address portAddress, ref MethodResult result)
        {
            Dictionary<Address, MACACLPortDetailedProperty> dictionary = this.MACACLPorts;
            if (dictionary != null)
            {
                if (dictionary.ContainsKey(portAddress))
                {
                    result = MethodResult.OK;
                    return dictionary[portAddress].MACACLEnabled;
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, new object[0]));
                    return false;
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException));
                return false;
            }
        }

        /// <summary>
        /// Reads MACACLAvailable rather than MACACLEnabled, with the same OK and error handling as
        /// GetPortAclEnabled.
        /// </summary>
        public bool GetPortAclAvailable(Address portAddress, ref MethodResult result)
        {
            Dictionary<Address, MACACLPortDetailedProperty> dictionary = this.MACACLPorts;
            if (dictionary != null)
            {
                if (dictionary.ContainsKey(portAddress))
                {
                    result = MethodResult.OK;
                    return dictionary[portAddress].MACACLAvailable;
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, new object[0]));
                    return false;
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException));
                return false;
            }
        }

        /// <summary>
        /// Each entry is validated first, and errors build up in result while the loop continues.
        /// Bare 12-character entries then get dashes inserted from the right so the earlier
        /// positions stay valid: "0011AABBCCDD" becomes "0011AABBCC-DD" after the insert at 10 and
        /// ends as "00-11-AA-BB-CC-DD".
        /// </summary>
        private void FixMacAddressList(List<String> macAddressList, ref MethodResult result)
        {
            for (int i = 0; i < macAddressList.Count; i++)
            {
                // Test if the Mac Address is valid.
                IsValidMacAddress( macAddressList[ i ], ref result );

                // Mac Addresses that do not contain '-' in the correct positions should be fixed.
                if (macAddressList[i].Length == 12)
                {
                    macAddressList[i] = macAddressList[i].Insert(10, "-");
                    macAddressList[i] = macAddressList[i].Insert(8, "-");
                    macAddressList[i] = macAddressList[i].Insert(6, "-");
                    macAddressList[i] = macAddressList[i].Insert(4, "-");
                    macAddressList[i] = macAddressList[i].Insert(2, "-");
                }
            }
        }

        /// <summary>
        /// Null or empty entries are accepted without error, which lets the empty piece after a
        /// trailing newline pass. Otherwise the dashes are stripped and exactly 12 hex digits must
        /// remain; any other length, or a parse failure, leaves hexValue at -1 and adds
        /// StaticMacTableMacNotValid. The largest 12-digit value fits in a long and is never
        /// negative, so -1 can only come from a failure.
        /// </summary>
        private void IsValidMacAddress( string macAddress, ref MethodResult result )
        {
            if (!string.IsNullOrEmpty(macAddress))
            {
                long hexValue = -1;
                try
                {
                    String macCpy = macAddress.Replace("-", "");
                    if (macCpy.Length == 12)
                    {
                        hexValue = Convert.ToInt64(macCpy, 16);
                    }
                }
                catch (Exception)
                {
                }

                if (hexValue == -1)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.StaticMacTableMacNotValid, new object[] { macAddress }));
                }
            }
        }

        /// <summary>
        /// Rebuilds the rule dictionary from text: rules for other elements, and rules for this
        /// element whose MAC is still listed, are kept; new MACs are added under
        /// "MAC#element#VLAN"; and this element's other rules are dropped. For example,
        /// "00:11:aa:bb:cc:dd" plus a newline yields the key "00-11-AA-BB-CC-DD#element#VLAN".
        /// </summary>
        public void SetMacAddressesForElement(Address elementAddress, string macAddresses, ref MethodResult result)
        {
            Dictionary<string, MACACLRule> currentMacAclRules = this.MACACLRules;

            // The text goes through MultiReplace with ':' and '.' and '-', newlines become ';',
            // and it is split on ';', so a trailing newline leaves an empty last entry.
            List<String> macAddressList = new List<string>(macAddresses.MultiReplace(new String[] { ":", "." }, "-").Replace(Environment.NewLine, ";").Split(new char[] { ';' }));
            FixMacAddressList(macAddressList, ref result);

            // Any error already in result, not only the ones from this validation, also blocks the
            // update and leaves the rules as they were.
            if (result.Success)
            {
                string vlanName = string.Empty;

                if (SelectedVLAN != null)
                {
                    vlanName = SelectedVLAN.Name;
                }

                Dictionary<string, MACACLRule> dictionary = new Dictionary<string, MACACLRule>();
                if (currentMacAclRules != null)
                {
                    foreach (KeyValuePair<string, MACACLRule> pair in currentMacAclRules)
                    {
                        // The kept-rule check ignores the VLAN part of the key, so this element's
                        // rules from any VLAN survive when their MAC is listed.
                        if (!pair.Value.PortAddress.Equals(elementAddress) || macAddressList.Contains(pair.Value.MacAddress))
                        {
                            dictionary.Add(pair.Key, pair.Value);
                        }
                    }
                }

                foreach (String mac in macAddressList)
                {
                    string trimmedUpper = mac.Trim().ToUpper();

                    // The length check of at least 17 skips empty and short entries, and the key
                    // check stops a duplicate MAC from being added twice.
                    if (!dictionary.ContainsKey(trimmedUpper + "#" + elementAddress + "#" + vlanName) && trimmedUpper.Length >= 17)
                    {
                        dictionary.Add(trimmedUpper + "#" + elementAddress + "#" + vlanName, new MACACLRule(elementAddress, trimmedUpper, 0, true));
                    }
                }
                this.MACACLRules = dictionary;
            }
        }

        /// <summary>
        /// Joins the element's MACs with a newline after each, giving an empty string when it has
        /// none; result is always set to OK.
        /// </summary>
        public string GetMacAddressesForElement(Address elementAddress, ref MethodResult result)
        {
            Dictionary<string, MACACLRule> macAddressDictionary = GetRulesForElement(elementAddress);

            string macAddressString = "";

            foreach (KeyValuePair<string, MACACLRule> value in macAddressDictionary)
            {
                macAddressString += value.Value.MacAddress + Environment.NewLine;
            }

            result = MethodResult.OK;

            return macAddressString;
        }

        /// <summary>
        /// Same filtering as GetMacAddressesForElement, returned as a list with no result
        /// reporting.
        /// </summary>
        public List<string> GetMacAddressListForElement(Address elementAddress)
        {
            Dictionary<string, MACACLRule> macAddressDictionary = GetRulesForElement(elementAddress);

            List<string> list = new List<string>();

            foreach (KeyValuePair<string, MACACLRule> value in macAddressDictionary)
            {
                list.Add(value.Value.MacAddress);
            }

            return list;
        }

        public Dictionary<Address, AvailableVLan> AvailableVLans
        {
            get
            {
                return TheWizardData.VirtualLanAddresses;
            }
            // Each VLAN address is added as an involved element before the map is stored.
            set
            {
                foreach (KeyValuePair<Address, AvailableVLan> pair in value)
                {
                    TheWizardData.AddInvolvedElement(pair.Key);
                }

                TheWizardData.VirtualLanAddresses = value;
            }
        }
    }
}
