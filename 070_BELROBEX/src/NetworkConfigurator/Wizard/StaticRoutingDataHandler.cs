using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.RoutingWizard;
using BELROBEX.NetworkConfigurator.Wizard.DAO;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.Routing;


namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Typed view over RoutingWizardData plus validation for static routing rules. Every property
    /// reads or writes the cast data, so the loaded data must be a RoutingWizardData.
    /// </summary>
    public class StaticRoutingDataHandler : WizardDataHandler, IStaticRoutingDataHandler
    {
        #region Static Stuff

        public static void CheckIpAddressAndSubnetMaskDestinationAddress(string ipAddress, ref MethodResult result)
        {
            ParseDestinationAddress(ipAddress, ref result);
        }

        /// <summary>
        /// Checks if a string is a network address with an (optional) subnet mask for the destination address
        /// </summary>
        /// <param name="ipAddress">The string to chek</param>
        /// <param name="result">A method result that will indicate if there are errors in the string. 
        ///                      The method will add its own error messages to this result</param>
        /// <returns>A parsed IPAddressHelper object</returns>
        public static IPAddressHelper ParseDestinationAddress(string ipAddress, ref MethodResult result)
        {
            IPAddressHelper ipHelper = null;

            // ".../" and "" are what an empty address input yields. They are treated as no value,
            // so null is returned with no error added.
            if (ipAddress != ".../" && ipAddress != "")
            {
                ipHelper = IPAddressHelper.FromString(ipAddress, ref result);

                if (result.Success && ipHelper != null)
                {
                    if (!ipHelper.IsNetworkAdress)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.staticRoutingDestinationAddressShouldBeANetworkAddress, ipAddress));
                    }
                }
            }

            return ipHelper;
        }

        public static void CheckIpAddressAndSubnetMaskViaAddress(string ipAddress, ref MethodResult result)
        {
            ParseViaAddress(ipAddress, ref result);
        }

        /// <summary>
        /// Checks if a string is a host address with an (optional) subnet mask for the via address
        /// </summary>
        /// <param name="ipAddress">The string to chek</param>
        /// <param name="result">A method result that will indicate if there are errors in the string. 
        ///                      The method will add its own error messages to this result</param>
        /// <returns>A parsed IPAddressHelper object</returns>

        public static IPAddressHelper ParseViaAddress(string ipAddress, ref MethodResult result)
        {
            IPAddressHelper ipHelper = null;

            // The via form also skips "...", which is an empty field without a mask.
            if (ipAddress != ".../" && ipAddress != "" && ipAddress != "...")
            {
                ipHelper =  IPAddressHelper.FromStringNoSuffix(ipAddress, ref result);

                if (result.Success && ipHelper != null)
                {
                    // The network and broadcast check only applies when a mask is given. A bare
                    // host IP passes once parsed.
                    if (ipHelper.HasSubnetmask)
                    {
                        if (ipHelper.IsNetworkAdress || ipHelper.IsBroadcastAdress)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.staticRoutingViaAddressShouldBeAValidIPAddress, ipAddress));
                        }
                    }
                }
            }
            return ipHelper;
        }
        #endregion

        #region Constructor

        public StaticRoutingDataHandler(WCFWizardData data) : base(data)
        {
        }

        public StaticRoutingDataHandler()
        {
        }

        public StaticRoutingDataHandler(string wizardType) : base(wizardType)
        {
        }
        #endregion

        #region Overrides

        public override WCFWizardData CreateWizardDataForType(string type)
        {
            return new RoutingWizardData(type);
        }

        public override void LoadWizardData(WCFWizardData wizardData)
        {
            if (wizardData == null)
            {
                throw new Exception("WizardData is null!");
            }

            // Guards CastedWizardData, which would otherwise return null and fail on first
            // property access.
            if (!(wizardData is RoutingWizardData))
            {
                throw new Exception("Invalid WizardData object. Wrong type.");
            }

            base.LoadWizardData(wizardData);
        }

        private RoutingWizardData CastedWizardData
        {
            get { return WizardData as RoutingWizardData; }
        }

        /// <summary>
        /// Numeric values travel as WizardData.WizardStep, so they must stay in step with the
        /// server.
        /// </summary>
        public enum StaticRoutingWizardStep
        {
            retrieveAvailableVRFs = 0,
            createStaticRoutingProtocol = 1,
            retrieveCurrentConfiguration = 2,
            changeConfiguration = 3,
            retrievePossibleDestinationsAndVias = 4,
        }

        public StaticRoutingWizardStep WizardStep
        {
            get { return (StaticRoutingWizardStep)base.WizardData.WizardStep; }
            set { base.WizardData.WizardStep = (int)value; }
        }

        public override Address ResultingAddress
        {
            get
            {
                return CreatedProtocol;
            }
        }

        public override string FinishedReport
        {
            get
            {
                return "created or modified static routing: " + ResultingAddress;
            }
        }

        #endregion

        #region Properties
        public Address CreatedProtocol
        {
            get { return CastedWizardData.CreatedProtocol; }
            set { CastedWizardData.CreatedProtocol = value; }
        }

        public int MaxAllowedRules
        {
            get { return CastedWizardData.MaxAllowedRules; }
            set { CastedWizardData.MaxAllowedRules = value; }
        }

        public List<Address> AvailableVRFs
        {
            get { return CastedWizardData.AvailableVRF; }
            set { CastedWizardData.AvailableVRF = value; }
        }


        public Address SelectedVrfInstance
        {
            get { return CastedWizardData.SelectedVRFInstance; }
            set { CastedWizardData.SelectedVRFInstance = value; }
        }

        /// <summary>
        /// Maps Address objects to IpAdresses for all possible network addresses for destinations in static rules
        /// </summary>
        public Dictionary<string, Address> KnownNetworkAddresses
        {
            get 
            {
                // Dictionary.Add throws if two entries share an IP string, so IpAddress must be
                // unique among AvailableNetworkAddresses.
                Dictionary<string, Address> dict = new Dictionary<string,Address>();
                foreach (var item in AvailableNetworkAddresses)
                {
                    dict.Add(item.IpAddress, item.Address);
                }
                return dict;
            }
            // Replaces the whole list. Order follows the dictionary's enumeration.
            set
            {
                List<StaticRoutingAddress> list = new List<StaticRoutingAddress>();
                foreach (var item in value)
                {
                    StaticRoutingAddress address = new StaticRoutingAddress();
                    address.Address = item.Value;
                    address.IpAddress = item.Key;
                    list.Add(address);
                }
                AvailableNetworkAddresses = list;
            }
        }

        List<StaticRoutingAddress> AvailableNetworkAddresses
        {
            get { return CastedWizardData.AvailableNetworkAddresses; }
            set { CastedWizardData.AvailableNetworkAddresses = value; }
        }

        /// <summary>
        /// Maps Address objects to IpAdresses for all possible destinations that can be used in static routing rules
        /// </summary>
        public List<StaticRoutingAddress> AvailableDestinations
        {
            get { return CastedWizardData.AvailableDestinations; }
            set { CastedWizardData.AvailableDestinations = value; }
        }

        /// <summary>
        /// The set of VRFs that have possible vias that can be used in static routing rules
        /// </summary>
        public List<Address> AvailableVrfVias
        {
            get
            {
                //Build a lookup of unique VRFs
                List<Address> addresses = new List<Address>();
                // Keeps first-seen order and relies on Address equality for uniqueness.
                foreach (StaticRoutingAddress address in KnownViaList)
                {
                    if (!addresses.Contains(address.VrfInstance))
                    {
                        addresses.Add(address.VrfInstance); 
                    }
                }

                return addresses;
            }
        }

        /// <summary>
        /// Gets the possible vias for a given VRF-Instance
        /// </summary>
        /// <param name="vrfAddress">The VRF-Instance the Vias pertain to</param>
        /// <returns>Data in key value pair format where Address is the via Address and IP Address is the 
        ///          IP of the via as it would appear in configuration</returns>
        public Dictionary<Address, string> GetViasForVrf(Address vrfAddress)
        {
            Dictionary<Address, string> dict = new Dictionary<Address, string>();
            foreach(StaticRoutingAddress routingAddress in KnownViaList)
            {
                if (routingAddress.VrfInstance.Equals(vrfAddress))
                {
                    // Throws on a duplicate via Address within the same VRF.
                    dict.Add(routingAddress.Address, routingAddress.IpAddress);                   
                }
            }
            return dict;
        }


        /// <summary>
        /// Gets the vias that are for the same VRF as the given destination address
        /// </summary>
        /// <param name="destinationAddress">The destinationAddress to look at</param>
        /// <returns>a list of StaticRouting vias that are on the same VRF as the destination</returns>
        public List<StaticRoutingAddress> GetViasForDestination(Address destinationAddress)
        {
            // First throws InvalidOperationException if the address is not among
            // AvailableDestinations.
            StaticRoutingAddress destination = AvailableDestinations.First(d => d.Address.Equals(destinationAddress));

            return KnownViaList.Where(v => v.VrfInstance.Equals(destination.VrfInstance)).ToList();
        }

        /// <summary>
        /// Contains available vias for static routing rules. 
        /// </summary>
        /// <remarks>Use GetViasForDestination to get the correct filtered VRFs in a list</remarks>
        public List<StaticRoutingAddress> KnownViaList
        {
            get { return CastedWizardData.KnownVias; }
            set { CastedWizardData.KnownVias = value; }
        }


        /// <summary>
        /// The rules that are to be created for the static routing protocol
        /// </summary>
        public List<StaticRoutingRule> RoutingRules
        {
            get { return CastedWizardData.RoutingRules; }
            set { CastedWizardData.RoutingRules = value; }
        }

        /// <summary>
        /// Add a new rule to the wizard data
        /// </summary>
        /// <param name="newRule">The rule to add</param>
        /// <param name="result">The method reslt to add possible errors</param>
        public void AddRoutingRule(StaticRoutingRule newRule, ref MethodResult result)
        {
            //Validate
            MethodResult parseResult = MethodResult.OK;
            // All checks run even after an earlier failure, so the caller gets every error at
            // once. Rules are added only if the caller's result is still successful, so errors
            // already in it also block the add.
            IPAddressHelper helper = IPAddressHelper.FromString(newRule.DestinationAddress, ref parseResult);

            // Short-circuit keeps helper from being dereferenced when parsing failed.
            if (!parseResult.Success || !helper.IsNetworkAdress)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.staticRoutingDestinationAddressShouldBeANetworkAddress, newRule.DestinationAddress));
            }

            // Reuses the same result for the via so destination errors don't count against it.
            parseResult.Clear();
            helper = IPAddressHelper.FromStringNoSuffix(newRule.ViaAddress, ref parseResult);
            if (!parseResult.Success || helper.IsNetworkAdress || helper.IsBroadcastAdress)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.staticRoutingViaAddressShouldBeAValidIPAddress, newRule.ViaAddress));
            }

            // Administrative distance allowed range: 1 to 254 inclusive, so 0 and 255 are
            // rejected.
            if (newRule.Distance < 1 || newRule.Distance > 254)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.staticRoutingIllegalDistanceForRule, newRule.Distance));
            }

            // The count is checked before adding, so with MaxAllowedRules 10 the eleventh rule is
            // refused.
            if (RoutingRules.Count >= MaxAllowedRules)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.staticRoutingMaxAmountOfRulesPerVRFConfigured, SelectedVrfInstance, MaxAllowedRules));
            }

            // Duplicates are the same destination and via strings. A different distance does not
            // make a rule new.
            if (RoutingRules.Any(r => r.DestinationAddress.Equals(newRule.DestinationAddress) && r.ViaAddress.Equals(newRule.ViaAddress)))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.staticRoutingRuleAlreadyPresent, newRule));
            }

            //If all is good add
            if (result.Success)
            {
                RoutingRules.Add(newRule);
            }
        }

        /// <summary>
        /// Removes a rule from the list of rules to be created
        /// </summary>
        /// <param name="rule">The rule to remove</param>
        /// <param name="result">The method result to add possible errors</param>
        public void RemoveRoutingRule(StaticRoutingRule rule, ref MethodResult result)
        {
            List<StaticRoutingRule> rules = RoutingRules;
            // Removal uses StaticRoutingRule equality. An absent rule is reported, not ignored.
            if (rules.Contains(rule))
            {
                rules.Remove(rule);
                RoutingRules = rules;
            }
            else 
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.staticRoutingRuleNotFound, rule.ToString()));
            }
        }

        #endregion
    }
}
