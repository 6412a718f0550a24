using System.Collections.Generic;
using System.Net;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Layer2;
namespace BELROBEX.NetworkConfigurator.VRF
{
    /// <summary> This interface specifies the VRF instance.
    /// </summary>
	public interface IVirtualRouter : INCProtocol
    {
        /// <summary>
        /// returns a list of all router ports which are attached to this vrf port
        /// </summary>
        /// <param name="vrfPort"></param>
        SerializableList<ProtocolAndInterfaceAddressKey> GetDestinationRouterPorts(IVrfPort vrfPort);
        /// <summary>
        /// returns a list of all ports attached to this vrfEnabledInterface
        /// </summary>
        /// <param name="key"></param>
        SerializableList<ProtocolAndInterfaceAddressKey> GetDestinationVlanPorts(IVrfEnabledInterface key);

        /// <summary>
        /// Element that owns and loads this instance.
        /// </summary>
        IVRFEnabledElement LoadOwner { get; }
		/// <summary>
		/// IP address set for each VLAN interface in the instance.
		/// </summary>
		Dictionary <IVrfEnabledInterface, string> VlanIPAddresses { get; }
		/// <summary>
		/// IP address set for each router port in the instance.
		/// </summary>
		Dictionary <IVrfPort, string> RouterPortIPAddresses { get; }

        List<IVrfEnabledInterface> VlanList { get; }

        /// <summary>
        /// Returns the id of the sub interface packing the vlan.
        /// </summary>
        int GetUsedInterfaceID(IVrfEnabledInterface vlan, ref MethodResult result);

        List<IVrfPort> RouterPorts { get; }
        
        int VRFId { get; set; }
        bool IPRedirects { get; set; }
        bool IPUnreachables { get; set; }
        bool IPMaskReply { get; set; }
        bool IPEchoReply { get; set; }
        int IPDefaultTTL { get; set; }
        int ARPTimeout { get; set; }
        int ARPRetries { get; set; }

        /// <summary>
        /// Addresses of every VLAN and router port of the instance.
        /// </summary>
        List<string> AllIPAddresses { get; }

        void InsertVlan(IVrfEnabledInterface vlan, string ipAddress, ref MethodResult result);
        void RemoveVlan(IVrfEnabledInterface vlan, ref MethodResult result);
        string GetIPAddress(IVrfEnabledInterface virtualLan);
        
        void SetIPAddress(IVrfEnabledInterface vlan, string newValue, ref MethodResult result);
        void InsertRouterPort(IVrfPort port, string ipAddress, ref MethodResult result);
        void RemoveRouterPort(IVrfPort port, ref MethodResult result);
        string GetIPAddress(IVrfPort port);
        void SetIPAddress(IVrfPort port, string newValue, ref MethodResult result);

        /// <summary>
        /// True when the given network is directly reached through one of the interfaces of this
        /// instance.
        /// </summary>
        bool HasDirectlyConnectedNetworkAddress(IPAddress networkAddress);

        /// <summary>
        /// Upper limit of VRRP instances in one virtual router.
        /// </summary>
        int MaxNumberVRRPInstancesPerVRF { get; }

        /// <summary>
        /// If routerPorts removing/adding will raise a change in mstp elements,
        /// this method makes the changes.
        /// </summary>
        /// <param name="portsToAddToMstp"></param>
        /// <param name="portsToRemoveFromMstp"></param>
        void SyncRouterPortsWithSpanningTree(List<IVrfPort> portsToAddToMstp, List<IVrfPort> portsToRemoveFromMstp, ref MethodResult result);
    }
}
