using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Service
{
    /// <summary>
    /// Handles the global Sticky MAC configuration of a whole service.
    /// </summary>
    public interface IEnableStickyMac : IGenericServiceAddon<IService>
    {
        /// <summary>
        /// Gets a value indicating whether the service contains Xtran connections.
        /// </summary>
        bool IsSupportedService { get; }

        /// <summary>
        /// Gets a boolean which shows if the Sticky Mac support is enabled for all vfis of a service.
        /// </summary>
        /// <returns>True if every vfi of the service has sticky mac enabled.</returns>
        bool GetStickyMacEnabledForEntireService();

        /// <summary>
        /// Configures the StickyMac support for the service.
        /// </summary>
        /// <param name="enableStickyMac">If true, enables StickyMac, else will disable it.</param>
        /// <param name="result">If the configuration fails due to a limitation, contains the error code with appropriate details.</param>
        void SetStickyMacEnabledForEntireService(bool enableStickyMac, ref MethodResult result);

        /// <summary>
        /// Configures the StickyMac support for the node's VFI.
        /// </summary>
        /// <param name="node">The node whose VFI is to be configured.</param>
        /// <param name="enableStickyMac">If true, enables StickyMac, else will disable it.</param>
        /// <param name="result">If the configuration fails due to a limitation, contains the error code with appropriate details.</param>
        void SetStickyMacEnabledForVfi(INode node, bool enableStickyMac, ref MethodResult result);

        /// <summary>
        /// Gets a boolean which shows if the service has a sticky mac enabled port.
        /// </summary>
        /// <param name="node">The node for which to check the port's sticky mac state.</param>
        /// <returns>True if the service has at least one port with stickymac support enabled.</returns>
        bool HasStickyMacEnabledPorts(INode node);

        /// <summary>
        /// Gets a boolean which shows if the StickyMac support is enabled for the VFI of the node.
        /// </summary>
        /// <param name="node">The node for which the Sticky Mac status is to be retrieved.</param>
        /// <returns>True if Sticky Mac support is enabled.</returns>
        bool GetStickyMacEnabledForVfi(INode node);

        /// <summary>
        /// Gets the list of ports trusted by StickyMac.
        /// </summary>
        /// <returns>The list of physical trusted ports of the service.</returns>
        List<INCPort> GetStickyMacTrustedPortsForService();

        /// <summary>
        /// Sets the trusted ports of the service.
        /// </summary>
        /// <param name="trustedPorts">The addresses of the ports that are to be trusted.</param>
        /// <param name="result">If an error occurs, contains all errors that occured.</param>
        void SetStickyMacTrustedPortsForService(List<Address> trustedPorts, ref MethodResult result);

        /// <summary>
        /// Gets a list of all sticky mac enabled ports.
        /// </summary>
        /// <returns>The list of ports which can be configured with the StickyMac addon.</returns>
        List<INCPort> GetStickyMacEnabledPorts();
    }
}
