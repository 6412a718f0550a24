using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.MSTP
{
    /// <summary>
    /// Interface functions for all Network elements which support L2CP transfer
    /// </summary>
    public interface IL2CPEnabledElement : INode, ILicensedNetworkElement    
    {
        /// <summary>
        /// Load scenario for sending MSTP/MRP data with the current element
        /// </summary>
        /// <param name="ports"></param>
        /// <param name="wanPorts"></param>
        /// <returns></returns>
        Scenario LoadMSTPRingProtection(List<INCPort> ports, List<PortLabels> wanPorts);

        /// <summary>
        /// Unload scenario for stopping all l2cp protocols with necessary port labels as defined.
        /// </summary>
        /// <param name="ports"></param>
        /// <param name="wanPorts"></param>
        /// <returns></returns>
        Scenario UnloadMSTPRingProtection(List<INCPort> ports, List<PortLabels> wanPorts);

        /// <summary>
        /// Load port labels for protocol stop
        /// </summary>
        /// <param name="wanPorts"></param>
        /// <returns></returns>
        Scenario LoadMSTPWanPortLabels(List<PortLabels> wanPorts);

        /// <summary>
        /// Unload port labels for protocol stop
        /// </summary>
        /// <param name="wanPorts"></param>
        /// <returns></returns>
        Scenario UnloadMSTPWanPortLabels(List<PortLabels> wanPorts);
    }
}
