/*
 * Declares lookups that map a tunnel index or pseudowire index, each given as a string, to the
 * FullPropertyIdentifier of a name, status, ifIndex or label property of the element. Every method
 * takes only the index.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public interface IConnectionCapableElement : IElementNc
    {
        FullPropertyIdentifier GetMplsTunnelName(string tunnelIndex);
        FullPropertyIdentifier GetMplsTunnelOperStatus(string tunnelIndex);
        FullPropertyIdentifier GetMplsTunnelAdminStatus(string tunnelIndex);
        FullPropertyIdentifier GetPseudoWireName(string wireIndex);
        FullPropertyIdentifier GetPseudoWireOperStatus(string wireIndex);
        FullPropertyIdentifier GetPseudoWireAdminStatus(string wireIndex);
        FullPropertyIdentifier GetPseudoWireIfIndex(string wireIndex);
        FullPropertyIdentifier GetPseudoWireInboundLabel(string wireIndex);
        FullPropertyIdentifier GetPseudoWireOutboundLabel(string wireIndex);
    }
}
