using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.MSTP
{
    /// <summary>
    /// Interface functions for Network elements which can configure Ring Protection Protocols (for example an MRP/MSTP capable node)
    /// </summary>
    public interface IRingProtectionNode : INode, ILicensedNetworkElement
    {
        /// <summary>
        /// Load scenario for applying ring protection with the specified lanPorts and wanPorts
        /// </summary>
        /// <param name="lanPorts"></param>
        /// <param name="wanPorts"></param>
        /// <returns></returns>
        Scenario LoadMSTPRingProtection(List<INCPort> lanPorts, List<PortLabels> wanPorts);

        /// <summary>
        /// Unload scenario for removing ring protection from the specified ports and labels
        /// </summary>
        /// <param name="lanPorts"></param>
        /// <param name="wanPorts"></param>
        /// <returns></returns>
        Scenario UnloadMSTPRingProtection(List<INCPort> lanPorts, List<PortLabels> wanPorts);
    }
}
