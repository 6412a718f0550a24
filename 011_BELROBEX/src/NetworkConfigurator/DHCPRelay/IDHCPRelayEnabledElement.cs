using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    /// <summary>
    /// A network element type IDHCPRelayEnabledElement.
    /// </summary>
    public interface IDHCPRelayEnabledElement : ILoadableElementNC
    {
        /// <summary>
        /// Generates unload scenario
        /// </summary>
        /// <param name="dhcpRelayLoadHelper">The IDHCPRelayLoadHelper object.</param>
        /// <returns>The Scenario object.</returns>
        Scenario GenerateUnloadScenario(IDHCPRelayLoadHelper dhcpRelayLoadHelper);

        /// <summary>
        /// Generates load scenario.
        /// </summary>
        /// <param name="dhcpRelayLoadHelper">The IDHCPRelayLoadHelper object.</param>
        /// <returns>The Scenario object.</returns>
        Scenario GenerateScenario(IDHCPRelayLoadHelper dhcpRelayLoadHelper);
    }
}
