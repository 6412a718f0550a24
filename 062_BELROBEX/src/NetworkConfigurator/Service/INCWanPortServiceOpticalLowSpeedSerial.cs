using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// The WAN counterpart offers only disabling and clock source defaults, with no load or unload
    /// operations.
    /// </summary>
    public interface INCWanPortServiceOpticalLowSpeedSerial : INCPort, INetworkElementElementNc
    {
        /// <summary>
        /// Disables the loopback port on a network element.
        /// </summary>
        void DisableLink(out MethodResult result);
        /// <summary>
        /// Set Default Clock Source on WAN OLS port
        /// </summary>
        void SetDefaultClockSource(IEnumerable<IService> servicesToIgnore, ref MethodResult result);
    }
}
