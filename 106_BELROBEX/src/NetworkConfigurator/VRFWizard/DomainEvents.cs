using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.VRF;

namespace BELROBEX.NetworkConfigurator.VRFWizard
{
    /// <summary>
    /// Handlers fill AffectedProtocols with the protocols that would lose an interface if the given
    /// interfaces are removed.
    /// </summary>
    public interface IDoesVRFInterfaceRemoveAffectOtherProtocols : IDomainEvent
    {
        IElementNc VrfInstance { get; set; }
        List<IElementNc> Interfaces { get; set; }
        /// <summary>
        /// Dictionary of affected protocols,
        /// Key : interface address
        /// Value : protocol name
        /// </summary>
        Dictionary<string, string> AffectedProtocols { get; set; }
    }

    /// <summary>
    /// Domain event for getting the ip addresses of a service's 
    /// dependent protocols in Netwiz. 
    /// 
    /// This can be used to get the ip addresses of dependent protocols
    /// of a service.
    /// </summary>
    public interface IGetProtocolIPAddressesForService : IDomainEvent
    {
        /// <summary>
        /// Service to get dependent protocol ip addresses
        /// </summary>
        Address ServiceAddress { get; set; }

        /// <summary>
        /// Key : address of protocol
        /// Value : ip address of protocol
        /// </summary>
        Dictionary<Address, string> DependentProtocols { get; set; }

    }

    /// <summary>
    /// Domain events called from GUI to find out an ipaddress is valid
    /// </summary>
    public interface IDoesInterfaceIpAddressConflictsWithOtherProtocol : IDomainEvent
    {
        /// <summary>
        /// Set by handlers when the address clashes with another protocol.
        /// </summary>
        bool IsConflicted { get; set; }
        IVrfEnabledInterface Vlan { get; set; }
        INCPort Port { get; set; }
        string IpAddress { get; set; }
        Address Interface { get; set; }
    }


    /// <summary>
    /// Domain event for checking if whether a modification of 
    /// vlan/port ip addresses of a protocol affects other protocols
    /// 
    /// </summary>
    public interface IDoesInterfaceIpAddressModificationInterfereWithOtherProtocols : IDomainEvent
    {
        /// <summary>
        /// Protocols to be asked their vlan/port ip addresses for change
        /// </summary>
        List<Address> Protocols { get; set; }
        /// <summary>
        /// New addresses to check against the listed protocols.
        /// </summary>
        List<string> IpAddresses { get; set; }
    }

    /// <summary>
    /// Domain event for modifying ip addresses of protocols
    /// according to the given service ip address. This event also modify the 
    /// network address part of the ip address accordingly.
    /// </summary>
    public interface IModifyProtocolIPAddressesForService : IDomainEvent
    {
        /// <summary>
        /// Service address to change ip addresses of protocols accordingly.
        /// </summary>
        Address ServiceAddress { get; set; }
        /// <summary>
        /// Dictionary key : address of protocol
        ///            value : ip address of protocol
        /// </summary>
        Dictionary<Address, string> DependentProtocols { get; set; }

    }
}
