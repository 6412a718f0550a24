using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.DHCPServer;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.DHCPServer
{
    /// <summary>
    /// This class provides access to the data handled by the DHCP server wizard instance that is being used to create a new or modify an existing DHCP server.
    /// </summary>
    public class DHCPServerDataHandler : WizardDataHandler, IDHCPServerDataHandler
    {
        #region Construction

        /// <summary>
        /// Constructor. Needed for deserialization.
        /// </summary>
        public DHCPServerDataHandler()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DHCPServerDataHandler(WCFWizardData data)
            : base(data)
        {
        }

        /// <summary>
        /// Constructor that creates a new data handler
        /// </summary>
        public DHCPServerDataHandler(string wizardType)
            : base(wizardType)
        {
        }

        #endregion

        #region Methods

        #region Overridden methods

        /// <summary>
        /// Create wizard data for a given type.
        /// </summary>
        /// <param name="type">The type to create the wizard data</param>
        /// <returns>The created wizard data</returns>
        public override WCFWizardData CreateWizardDataForType(string type)
        {
            // The base class creates its wizard data through this method, so returning
            // DHCPServerWizardData is what lets TheWizardData's cast succeed.
            return new DHCPServerWizardData(type);
        }

        #endregion


        /// <summary>
        /// Get the wizard data as DHCP server wizard data.
        /// </summary>
        private DHCPServerWizardData TheWizardData
        {
            get
            {
                // The "as" cast yields null when WizardData is not a DHCPServerWizardData, and
                // every DHCP property below would then throw a NullReferenceException.
                return WizardData as DHCPServerWizardData;
            }
        }

        #endregion

        #region IDHCPServerDataHandler Members

        /// <summary>
        /// Set/get the current step
        /// </summary>
        public DHCPServerWizardStep WizardStep
        {
            get
            {
                // The step is stored as an int: InitializeDHCPServer=0, ValidateName=1,
                // CreateModifyDHCPServer=2, RetrieveDHCPServer=3. Reordering the enum changes what
                // stored values mean.
                return (DHCPServerWizardStep)WizardData.WizardStep;
            }
            set
            {
                WizardData.WizardStep = (int)value;
            }
        }

        /// <summary>
        /// Set/get the DHCP pools of the DHCP server
        /// </summary>
        public List<DHCPPool> DhcpPools
        {
            get
            {
                return TheWizardData.DHCPPools;
            }
            set
            {
                TheWizardData.DHCPPools = value;
            }
        }

        /// <summary>
        /// Get/set whether the server sends ping packets
        /// </summary>
        public bool ServerPingPackets
        {
            get
            {
                return TheWizardData.ServerPingPackets;
            }
            set
            {
                TheWizardData.ServerPingPackets = value;
            }
        }

        /// <summary>
        /// Set/get the BootServer
        /// In the setter, remove the suffix
        /// </summary>
        public string BootServer
        {
            get
            {
                return TheWizardData.BootServer;
            }
            set
            {
                TheWizardData.BootServer = value.Split('/')[0];
            }
        }

        /// <summary>
        /// Set/get the BootFile
        /// </summary>
        public string BootFile
        {
            get
            {
                return TheWizardData.BootFile;
            }
            set
            {
                TheWizardData.BootFile = value;
            }
        }

        /// <summary>
        /// Set/get the LoadOwner of the DHCP Server
        /// </summary>
        public Address LoadOwner
        {
            get
            {
                return TheWizardData.LoadOwner;
            }
            set
            {
                TheWizardData.LoadOwner = value;
            }
        }

        /// <summary>
        /// Set/get the the offer reuse timeout in the DHCP Server
        /// </summary>
        public int OfferReuseTimeout
        {
            get
            {
                return TheWizardData.OfferReuseTimeout;
            }
            set
            {
                TheWizardData.OfferReuseTimeout = value;
            }
        }

        /// <summary>
        /// Set/get the Name
        /// </summary>
        public string Name
        {
            get
            {
                return TheWizardData.Name;
            }
            set
            {
                TheWizardData.Name = value;
            }
        }

        /// <summary>
        /// Gets or sets the Address of the protocol that was created last. This is used when a step must be performed twice
        /// (e.g. a validation first time and then create). This way it can be verified that we are taking the right protocol
        /// (verify that the address is the same instead of the name).
        /// </summary>
        public Address CreatedProtocol
        {
            get
            {
                return TheWizardData.CreatedProtocol;
            }
            set
            {
                TheWizardData.CreatedProtocol = value;
            }
        }

        /// <summary>
        /// Get or set the list of available load owners to choose from
        /// </summary>
        public List<Address> AvailableLoadOwners
        {
            get { return TheWizardData.AvailableLoadOwners; }
            set { TheWizardData.AvailableLoadOwners = value; }
        }

        #region Manipulating methods

        /// <summary>
        /// Add a DHCP Pool
        /// </summary>
        public void AddDhcpPool(DHCPPool dhcpPool, ref MethodResult result)
        {
            // Duplicates are found with List.Contains, so DHCPPool equality decides. A duplicate
            // leaves the list unchanged and reports DhcpPoolAlreadyUsed.
            if (!DhcpPools.Contains(dhcpPool))
            {
                DhcpPools.Add(dhcpPool);
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerPoolAlreadyInList));
            }
        }
     
        /// <summary>
        /// Remove a DHCP Pool
        /// </summary>
        public void RemoveDhcpPool(string startIPAddress, ref MethodResult result)
        {
            // Pools are identified by their start address. Every pool with that start is removed,
            // and no match reports InvalidDhcpPool.
            if (DhcpPools.Any(p => p.StartIPAddress == startIPAddress))
            {
                DhcpPools.RemoveAll(p => p.StartIPAddress == startIPAddress);
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerPoolNotFound, startIPAddress));
            }
        }

        /// <summary>
        /// Add a Excluded Range
        /// </summary>
        public void AddExcludedRange(DHCPExcludedRange excludedRange, ref MethodResult result)
        {
            // An excluded range names its pool by the pool's start address (IPPool). No matching
            // pool reports InvalidDhcpPool.
            DHCPPool pool = DhcpPools.FirstOrDefault(p => p.StartIPAddress == excludedRange.IPPool);
            if (pool != null)
            {
                if (!pool.ExcludedRanges.Contains(excludedRange))
                {
                    MethodResult methodResult;
                    // The range is checked against its pool before it is added. On failure the
                    // check's errors are copied into result and the pool is left unchanged.
                    excludedRange.IsValidForPool(pool, out methodResult);
                    if (methodResult.Success)
                    {
                        pool.ExcludedRanges.Add(excludedRange);
                    }
                    else
                    {
                        result.AddErrorCodes(methodResult);
                    }
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerExcludedRangeAlreadyInList, excludedRange.StartIPAddress));
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerPoolNotFound, excludedRange.IPPool));
            }
        }
  
        /// <summary>
        /// Remove a Excluded Range
        /// </summary>
        public void RemoveExcludedRange(string startIPAddressPool, string startIPAddress, ref MethodResult result)
        {
            DHCPPool pool = DhcpPools.FirstOrDefault(p => p.StartIPAddress == startIPAddressPool);
            if (pool != null)
            {
                // Ranges are matched on start address only, and every range starting there is
                // removed.
                if (pool.ExcludedRanges.FirstOrDefault(r => r.StartIPAddress == startIPAddress) != null)
                {
                    pool.ExcludedRanges.RemoveAll(r => r.StartIPAddress == startIPAddress);
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerExcludedRangeNotFound, startIPAddress));
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerPoolNotFound, startIPAddressPool));
            }
        }

        /// <summary>
        /// Add a DHCP Option
        /// </summary>
        public void AddOption(DHCPOption option, ref MethodResult result)
        {
            // Options also name their pool by start address. A duplicate option reports
            // OptionAlreadyUsed with the option number.
            DHCPPool pool = DhcpPools.FirstOrDefault(p => p.StartIPAddress == option.IPPool);
            if (pool != null)
            {
                if (!pool.Options.Contains(option))
                {
                    MethodResult methodResult;
                    option.IsValidForPool(pool, out methodResult);
                    if (methodResult.Success)
                    {
                        pool.Options.Add(option);
                    }
                    else
                    {
                        result.AddErrorCodes(methodResult);
                    }
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerOptionAlreadyInList, option.Number));
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerPoolNotFound, option.IPPool));
            }
        }
 
        /// <summary>
        /// Remove a DHCP Option
        /// </summary>
        public void RemoveOption(string startIPAddressPool, string number, ref MethodResult result)
        {
            DHCPPool pool = DhcpPools.FirstOrDefault(p => p.StartIPAddress == startIPAddressPool);
            if (pool != null)
            {
                // Within a pool, options are identified by their Number string, and all options
                // with that number are removed.
                if (pool.Options.FirstOrDefault(r => r.Number == number) != null)
                {
                    pool.Options.RemoveAll(r => r.Number == number);
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerOptionInvalidNumber));
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerPoolNotFound, startIPAddressPool));
            }
        }
        #endregion

        /// <summary>
        /// Verify if all the wizard parameters are valid.
        /// </summary>
        public bool IsValid(ref MethodResult result)
        {
			// Checks stop at the first failure, so result holds one error at most. The load owner
			// check is skipped when either the owner or the list is null.
			if (LoadOwner != null && AvailableLoadOwners != null && !AvailableLoadOwners.Contains(LoadOwner))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerInvalidLoadOwner, LoadOwner));
                return false;
            }
            // An empty boot server is accepted; anything else must parse as an IP address.
            if (!BootServer.IsEmptyIPAddress() && !BootServer.IsValidIPAddress(false))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerInvalidBootserverIPAddress));
                return false;
            }
            // The boot file may be at most 63 characters; 64 fails.
            if (BootFile.Length > 63)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerBootFileLengthExceeded, 63));
                return false;
            }
            // The inclusive range is 1 to 120; the default of 5 set by DHCPServerWizardData.Init
            // passes.
            if (OfferReuseTimeout < 1 || OfferReuseTimeout > 120)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerInvalidOfferReuseTimeout, 1, 120));
                return false;
            }

            // overlap check
            Dictionary<IPAddressHelper, IPAddressHelper> poolLimits = new Dictionary<IPAddressHelper, IPAddressHelper>();

            // Each pool's start address is mapped to its end address, so overlaps can be compared
            // below.
            foreach (DHCPPool pool in DhcpPools)
            {
				// Because this is an out parameter, Validate replaces result, so the caller sees
				// this pool's outcome.
				pool.Validate(out result);
				if (!result.Success)
                {
                    return false;
                }

                IPAddressHelper startIP = IPAddressHelper.FromString(pool.StartIPAddress, ref result);
                if (pool.EndIPAddress.Contains("/"))
                {
                    poolLimits.Add(startIP, IPAddressHelper.FromString(pool.EndIPAddress, ref result));
                }
                else
                {
                    poolLimits.Add(startIP, IPAddressHelper.FromString(pool.EndIPAddress + "/" + startIP.Suffix, ref result));
                }
            }

            // Every ordered pair is compared. Pairs with equal start addresses are skipped, so a
            // pool is never compared with itself.
            foreach (KeyValuePair<IPAddressHelper, IPAddressHelper> pool1 in poolLimits)
            {
                foreach (KeyValuePair<IPAddressHelper, IPAddressHelper> pool2 in poolLimits)
                {
                    if (!pool1.Key.Equals(pool2.Key))
                    {
                        if ((pool1.Key.IsSmallerIp(pool2.Value.IP) || pool1.Key.Equals(pool2.Value)) &&
                            (pool2.Key.IsSmallerIp(pool1.Value.IP) || pool2.Key.Equals(pool1.Value)))
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerOverlappingPoolRanges, pool1.Key, pool1.Value, pool2.Key, pool2.Value));
                            return false;
                        }
                    }
                }
            }
            
            // invalid name?
            if (String.IsNullOrEmpty(Name))
            {
                // The name is checked only after the pool checks, so pool errors take precedence
                // over a missing name.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPNameCanNotBeEmpty));
                return false;
            }

            // Maximum of 15 pools
            if (DhcpPools.Count > 15)
            {
                // Fifteen pools are allowed; sixteen fail. This check runs last.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerNumberOfPoolsExceeded, DhcpPools.Count, 15));
                return false;
            }

            // True is returned only when every check above has passed.
            return true;
        }
        
        #endregion
    }
}
