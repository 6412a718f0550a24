using System.Linq;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
namespace BELROBEX.NetworkConfigurator.VRFWizard
{
    /// <summary>
    /// Interface that contains nearly all data entered by the user.
    /// </summary>
    public interface IVrfDataHandler : IWizardDataHandler, IPortDependentWizardDataHandler
    {
        #region declaration
        /// <summary>
        /// The step the wizard is on; handlers read it to decide what to check.
        /// </summary>
        VrfDataHandler.VrfWizardStep WizardStep { get; set; }

        /// <summary>
        /// Node on which to create the instance
        /// </summary>
        Address SelectedOwner { get; set; }
        /// <summary>
        /// A list of available nodes.
        /// </summary>
        List<Address> AvailableNodes { get; }
		/// <summary>
        /// Roadmap for available (not yet) inserted VLANs
        /// </summary>
		Dictionary<Address, int> AvailableVirtualLans { get; set; }
		/// <summary>
        /// Roadmap for already inserted network interfaces, their ip addresses (from the VLAN, 
        /// which is not a router port, i.e. which is in the VRF) and the
        /// addresses of its sub interfaces (if there are any, depending on the selected
        /// VLAN type).
        /// </summary>
		Dictionary<Address, string> VirtualLanSettings { get; set; }
		/// <summary>
        /// Roadmap for available Router Ports, which can be inserted into the VRF.
        /// The key is the address of the already created Sub Interface of the external LAN,
        /// on which the Router Port is to bind.
        /// The value is the External LAN interface itself, which is necessary to
        /// globally bind the new Sub Interface.
        /// </summary>
		Dictionary<Address, Address> AvailableRouterPorts { get; set; }
		/// <summary>
        /// Roadmap for already inserted router ports and their ip addresses (from the Network Interface, 
        /// which is not a router port, i.e. which is in the VRF)
        /// </summary>
		Dictionary<Address, string> RouterPortSettings { get; }
		/// <summary>
        /// List of all VLANs, which have been inserted into the VRF
        /// </summary>
		List<Address> InsertedVirtualLans { get; }
        /// <summary>
        /// The created VRF instance with its address in its owners Rsdb
        /// </summary>
		Address CreatedVRFInstance { get; set; }
        /// <summary>
        /// The chosen name for the VRF instance.
        /// </summary>
		string InstanceName { get; set; }
        /// <summary>
        /// List of all router ports, which have been inserted into the VRF
        /// </summary>
		List<Address> InsertedRouterPorts { get; }

        /// <summary>
        /// Check for IP redirects (if router should inform hosts about routes).
        /// </summary>
        bool IPRedirects { get; set; }
        /// <summary>
        /// Check for IP unreachables (if router should send "ICMP Host Unreachable" messages).
        /// </summary>
        bool IPUnreachables { get; set; }
        /// <summary>
        /// Check for IP mask reply.
        /// </summary>
        bool IPMaskReply { get; set; }
        /// <summary>
        /// Check for IP echo reply.
        /// </summary>
        bool IPEchoReply { get; set; }
        /// <summary>
        /// Value for default a TTL, if it is not set by the packet.
        /// </summary>
        int IPDefaultTTL { get; set; }
        /// <summary>
        /// ARP timeout, how long ARP entries are kept in the ARP cache.
        /// </summary>
        int ARPTimeout { get; set; }
        /// <summary>
        /// Specifies the number of consecutive ARP requests the router can generate without receiving an ARP reply.
        /// </summary>
        int ARPRetries { get; set; }
        /// <summary>
        /// List of protocols, which have to be asked, if the VRF should be created.
        /// </summary>
        List<Address> ProtocolsThatNeedWarning { get; set; }

        /// <summary>
        /// Dictionary of Address of VLAN, MethodResult indicating if 
        /// the VLAN can be used for this VRF or why it cannot.
        /// </summary>
        Dictionary<Address, MethodResult> AvailableForVRF { get; set; }

		#endregion declaration

		#region methods
		/// <summary>
		/// Adds a virtual LAN to the list, sets the VLANs IP address to empty.
		/// Removes it from the available vlans list.
		/// </summary>
        /// <param name="vlan">Virtual LAN to add.</param>
		void InsertVirtualLan(Address vlan);
        /// <summary>
        /// Inserts a virtual LAN and its settings.
        /// </summary>
        /// <param name="vlan">Virtual LAN to add.</param>
        /// <param name="ipAddress">VLANs IP address.</param>
		void InsertVirtualLan(Address vlan, string ipAddress);
        /// <summary>
        /// Inserts an IP address for the given virtual LAN.
        /// </summary>
		void SetVirtualLanIPAddress(Address vlan, string ipAddress);

        /// <summary> Inserts an Port setting and its ip address
		/// 
		/// </summary>
		/// <param name="port">Port, which shall be inserted
		/// </param>
		/// <param name="ipAddress">Ip Address of the Port.
		/// </param>
		void InsertPort(Address port, string ipAddress);

        /// <summary>
        /// Sets the IP address of a port already inserted into the instance.
        /// </summary>
        void SetPortIPAddress(Address port, string ipAddress);

		/// <summary> Removes a VLAN from the list
		/// 
		/// </summary>
        /// <param name="vlan">the VLAN to remove.
		/// </param>
		void RemoveVirtualLan(Address vlan);

        /// <summary>
        /// Key is the interface address and value the protocol name that depends on it.
        /// </summary>
        Dictionary<string, string> AffectedProtocols { get; set; }

		List<VRFPort> PortData { get; set; }

		Dictionary<Address, L3Vrf> L3View { get; set; }

        List<RoutingRule> RetrievedRoutingRules { get; set; }

		/// <summary>
		/// Id of the instance on its owner node.
		/// </summary>
		int VRFId { get; set; }

		/// <summary>
		/// Maps table names to the indexes used for them on the device.
		/// </summary>
		Dictionary<string, string> TableIndexes { get; set; }

        /// <summary>
        /// Maps each router port to the external LAN it binds to.
        /// </summary>
        Dictionary<Address, Address> RouterPortExternalLans { get; }
		/// <summary>
		/// The service whose address is being changed; the modify step does nothing when this is
		/// null.
		/// </summary>
		Address SelectedService { get; set; }
		/// <summary>
		/// Dependent protocols of the selected service, keyed by protocol address with their IP
		/// address as text; the modify step rejects duplicate values here.
		/// </summary>
		Dictionary<Address, string> DependentProtocolsForService { get; set; }
        #endregion
    }
}
