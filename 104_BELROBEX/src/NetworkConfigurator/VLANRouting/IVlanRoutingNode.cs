/*
 * Node operations that set a VLAN interface's address and toggle routing, returning Scenarios.
 */
using System.Net;

namespace BELROBEX.NetworkConfigurator.VLANRouting
{
    public interface IVLANRoutingNode
    {
        Scenario SetVirtualLanIpAddress(int ifTableIndex, IPAddress ipAddress, IPAddress subnetMask);
        Scenario SetVLANRoutingEnabled(bool enabled);
    }
}
