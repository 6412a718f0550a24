/*
 * Declares what a DHCP relay protocol exposes beyond a generic protocol. That is its DHCP servers,
 * reforward policies keyed by interface objects rather than addresses as in the wizard data, and
 * the relay information option. Its virtual router and load owner are read-only here.
 */
using System.Collections.Generic;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.VRF;
using ReforwardPolicy = BELROBEX.NetworkConfigurator.DHCPRelay.DHCPRelay.ReforwardPolicy;


namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    public interface IDHCPRelay : INCProtocol, ICanBeMeasuredModel
    {
        List<DHCPRelayServer> DHCPServers { get; set; }
        Dictionary<IVrfEnabledInterface, ReforwardPolicy> ReforwardPolicies { get; set; }
        bool RelayInformationOption { get; set; }
        IVirtualRouter SelectedRouter { get; }
        ILoadableElementNC LoadOwner { get; }
    }
}
