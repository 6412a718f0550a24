using BELROBEX.Common;
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Wizard;


namespace BELROBEX.NetworkConfigurator.DHCPServer
{
    /// <summary>
    /// Wizard steps a DHCP server wizard can handle.
    /// </summary>
    public enum DHCPServerWizardStep { InitializeDHCPServer, ValidateName, CreateModifyDHCPServer, RetrieveDHCPServer }

    /// <summary>
    /// Interface for dhcp server wizard data handler.
    /// </summary>
    public interface IDHCPServerDataHandler : IWizardDataHandler
    {
        /// <summary>
        /// Set or get the current WizardStep
        /// </summary>
        DHCPServerWizardStep WizardStep { get; set; }

        /// <summary>
        /// Set or get the DHCP pools of the DHCP server
        /// </summary>
        List<DHCPPool> DhcpPools { get; set; }

		/// <summary>
		/// Get or set whether the server sends ping packets
		/// </summary>
		bool ServerPingPackets { get; set; }

        /// <summary>
        /// Set or get the BootServer
        /// </summary>
        string BootServer { get; set; }

        /// <summary>
        /// Set or get the BootFile
        /// </summary>
        string BootFile { get; set; }

        /// <summary>
        /// Set or get the LoadOwner of the DHCP Server
        /// </summary>
		Address LoadOwner { get; set; }

		/// <summary>
		/// Set or get the offer reuse timeout in the DHCP Server
		/// </summary>
		int OfferReuseTimeout { get; set; }

        /// <summary>
        /// Verify if all the wizard parameters are valid.
        /// </summary>
        bool IsValid(ref MethodResult result);
        
        /// <summary>
        /// Set or get the Name
        /// </summary>        
        string Name { get; set; }        

		/// <summary>
		/// Gets or sets the Address of the protocol that was created last. This is used when a step must be performed twice
		/// (e.g. a validation first time and then create). This way it can be verified that we are taking the right protocol
		/// (verify that the address is the same instead of the name).
		/// </summary>
		Address CreatedProtocol { get; set; }

		/// <summary>
		/// Get or set the list of available load owners to choose from
		/// </summary>
        List<Address> AvailableLoadOwners { get; set; }
        
        /// <summary>
        /// Add a DHCP Pool
        /// </summary>
        void AddDhcpPool(DHCPPool dhcpPool, ref MethodResult result);

        /// <summary>
        /// Remove a DHCP Pool
        /// </summary>
        void RemoveDhcpPool(string startIPAddress, ref MethodResult result);

        /// <summary>
        /// Add a Excluded Range
        /// </summary>
        void AddExcludedRange(DHCPExcludedRange excludedRange, ref MethodResult result);

        /// <summary>
        /// Remove a Excluded Range
        /// </summary>
        void RemoveExcludedRange(string startIPAddressPool, string startIPAddress, ref MethodResult result);

        /// <summary>
        /// Add a DHCP Option
        /// </summary>
        void AddOption(DHCPOption option, ref MethodResult result);

        /// <summary>
        /// Remove a DHCP Option
        /// </summary>
        void RemoveOption(string startIPAddressPool, string number, ref MethodResult result);

        
    }
}
