using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.DHCPServer
{
    /// <summary>
    /// Interface for work with DHCPServerEnabledElements
    /// </summary>
    public interface IDHCPServerEnabledElement : ILoadableElementNC
    {        
        /// <summary>
        /// Generate the unload scenario for a DHCP server on the element
        /// </summary>
        Scenario GenerateUnloadScenario(DHCPServerCreateHelper dhcpServerCreateHelper);

        /// <summary>
        /// Generate scenario for modifying the DHCP server on the element
        /// </summary>
        Scenario GenerateScenario(DHCPServerModifyHelper dhcpServerModifyHelper);
    }
}
