namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    #region Usings

    using Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    #endregion

    /// <summary>
    /// Data handling for the DHCP Relay wizard
    /// </summary>
    public class DHCPRelayDataHandler : WizardDataHandler, IDHCPRelayDataHandler
    {
        #region Constructors
        /// <summary>
        /// Constructor for DHCPRelayDataHandler using data
        /// </summary>
        /// <param name="data">Data to set in the wizard</param>
        public DHCPRelayDataHandler(WCFWizardData data)
            : base(data)
        {
        }

        public DHCPRelayDataHandler(string wizardType)
            : base(wizardType)
        {
        }

        public DHCPRelayDataHandler()
        {
        }

        #endregion


        /// <summary>
        /// Helper to cast WizardData to its correct type
        /// </summary>
        private DHCPRelayWizardData TheWizardData
        {
            // Any other wizard data type gives null here, so every property below then throws.
            get { return WizardData as DHCPRelayWizardData; }
        }


        /// <summary>
        /// Creates a DHCPRelayWizardData object of the correct type
        /// </summary>
        /// <param name="type">Type to create</param>
        /// <returns>The object that was created</returns>
        public override WCFWizardData CreateWizardDataForType(string type)
        {
            return new DHCPRelayWizardData(type);
        }

        /// <summary>
        /// Gets or sets which step the wizard is currently in
        /// </summary>
        public DHCPRelayWizardStep WizardStep
        {
            get
            {
                // The step is stored as an int in the shared wizard data and cast back to the enum
                // on read.
                return (DHCPRelayWizardStep)WizardData.WizardStep;
            }
            set
            {
                WizardData.WizardStep = Convert.ToInt32(value);
            }
        }

        /// <summary>
        /// Gets or sets if the Relay Information Option should be on or off
        /// </summary>
        public bool RelayInformationOption
        {
            get
            {
                return TheWizardData.RelayInformationOption;
            }
            set
            {
                TheWizardData.RelayInformationOption = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the protocol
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
        /// Gets or sets the DHCP servers that were created/edited in the protocol
        /// </summary>
        public List<DHCPRelayServer> DHCPServers
        {
            get
            {
                return TheWizardData.DHCPServers;
            }
            set
            {
                TheWizardData.DHCPServers = value;
            }
        }

        /// <summary>
        /// Gets or sets the address of the protocol that was created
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
        /// Gets or sets router that has been selected
        /// </summary>
        public Address SelectedRouter
        {
            get
            {
                return TheWizardData.SelectedRouter;
            }
            set
            {
                TheWizardData.SelectedRouter = value;
            }
        }

        /// <summary>
        /// Gets or sets which routers can have DHCP protocol
        /// </summary>
        public List<Address> AvailableRouters
        {
            get
            {
                return TheWizardData.AvailableRouters;
            }
            set
            {
                TheWizardData.AvailableRouters = value;
            }
        }

        /// <summary>
        /// <see cref="IDHCPRelayDataHandler.ReforwardPolicy"/> Dictionary
        /// which maps VlanAddress to Reforward-Policy
        /// </summary>
        public Dictionary<Address, DHCPRelay.ReforwardPolicy> ReforwardPolicy
        {
            get
            {
                return TheWizardData.ReforwardPolicy;
            }
            set
            {
                TheWizardData.ReforwardPolicy = value;
            }
        }

        /// <summary>
        /// A dictionary containing all the interfaces of the router and their IPv4 settings
        /// </summary>
        public Dictionary<Address, string> VRFInterfaces
        {
            get
            {
                return TheWizardData.VRFInterfaces;
            }
            set
            {
                TheWizardData.VRFInterfaces = value;
            }
        }

        /// <summary>
        /// Adds a DHCP server to the list of current servers
        /// </summary>
        /// <param name="ipV4">The DHCP server IpAddress</param>
        /// <param name="result">The result of the operation</param>
        public void AddDHCPServer(string ipV4, ref MethodResult result)
        {
            // Reset first so errors from an earlier call do not carry into this one.
            result = MethodResult.OK;

            DHCPRelayServer newServer = new DHCPRelayServer(ipV4);

            // Called only to check the format. Its return value is dropped and only the result is
            // read.
            IPAddressHelper.FromStringNoSuffix(ipV4, ref result);
            if (!result.Success)
            {
                return;
            }

            // The format check runs before the duplicate and interface checks, so a malformed
            // address reports only the format error.
            if (DHCPServers.Contains(newServer))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPRelayServerAlreadyInList));
                return;
            }

            //Checks that the address of the DHCP-server that was about to be added does not exist on any of the interfaces.
            var interfaceContainingServerIp = VRFInterfaces.FirstOrDefault(i => i.Value.Split('/')[0].Equals(ipV4.Split('/')[0]));
            if (interfaceContainingServerIp.Key != null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPRelayDHCPServerIPIsSameAsVRFInterfaceIP, new object[] { ipV4, interfaceContainingServerIp.Key }));
                return;
            }

            // Reached only after all three checks pass. The server is added to the wizard data's
            // own list.
            DHCPServers.Add(newServer);
        }

        /// <summary>
        /// Removes a DHCP server to the list of current servers
        /// </summary>
        /// <param name="ipV4">The DHCP server IpAddress</param>
        /// <param name="result">The result of the operation</param>
        public void RemoveDHCPServer(string ipV4, ref MethodResult result)
        {
            List<DHCPRelayServer> servers = DHCPServers;
            foreach (DHCPRelayServer server in servers)
            {
                // Matching is by exact string against the stored address, with no trimming or
                // prefix stripping.
                if (server.IpAddress.Equals(ipV4))
                {
                    // Returning straight after Remove means the enumerator is never advanced over
                    // the changed list.
                    servers.Remove(server);
                    result = MethodResult.OK;
                    return;
                }
            }

            if (servers.Count == DHCPServers.Count)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound));
            }

            DHCPServers = servers;
        }

        /// <summary>
        /// Sets the <see cref="IDHCPRelayDataHandler.ReforwardPolicy"/> for this specific vlan address
        /// </summary>
        public void SetReforwardPolicy(Address vlanAddress, DHCPRelay.ReforwardPolicy policy, ref MethodResult result)
        {
            // Only VLANs already in the dictionary can be updated. This never adds a key, so the
            // key set must be filled beforehand.
            if (ReforwardPolicy.ContainsKey(vlanAddress))
            {
                ReforwardPolicy[vlanAddress] = policy;
            }
            else
            {
                // An unknown VLAN adds an error without resetting result, so earlier errors stay.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPRelayVlanNotIncludedInVRF, vlanAddress, SelectedRouter));
            }
        }

        /// <summary>
        /// Returns false at the first failure, with its error in result. Servers are checked before
        /// the name, so a bad server hides a missing name.
        /// </summary>
        public bool IsValid(ref MethodResult result)
        {
            result = MethodResult.OK;

            foreach (DHCPRelayServer server in DHCPServers)
            {
                // Whitespace is trimmed first, so an address of only spaces counts as empty.
                string ipV4 = server.IpAddress.Trim();
                // Rejects empty, all-zero and ".."-leading addresses only. A full format check
                // happens when a server is added.
                if (string.IsNullOrEmpty(ipV4) || ipV4.Equals("0.0.0.0") || ipV4.StartsWith(".."))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalIPAddress, new object[] { new { ipV4 } }));
                    return false;
                }

                if (!result.Success)
                {
                    return false;
                }
            }

            // The name is required even when the server list is empty.
            if (string.IsNullOrEmpty(Name))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPNameCanNotBeEmpty));
                return false;
            }
            return true;
        }
    }
}
