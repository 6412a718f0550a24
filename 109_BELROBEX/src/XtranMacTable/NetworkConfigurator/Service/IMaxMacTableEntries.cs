using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Service
{
    /// <summary>
    /// Handles the global limitation configuration of a whole service.
    /// </summary>
    public interface IMaxMacTableEntries : IGenericServiceAddon<IService>
    {
        /// <summary>
        /// Gets a value indicating whether the service contains Xtran connections.
        /// </summary>
        bool IsSupportedService { get; }

        /// <summary>
        /// Sets the mac table limit for the service or rather the node's vfi.
        /// </summary>
        /// <param name="node">The node whose vfi is to be configured.</param>
        /// <param name="newMaxValue">the max mac address value for the service</param>
        /// <param name="result">Result of this operation contains the 
        /// <see cref="BELROBEX.Common.NCErrorCode.MaximumNumberOfMacAddressesReached"/>
        /// when the selected value + the limits already configured for the node exceed the limits of the vfi.
        /// Also contains the <see cref="BELROBEX.Common.NCErrorCode.StickyMacAndMacLimitCannotBeEnabledOnSameNode"/>
        /// when the configured MaxMacValue > 0 and the <see cref="BELROBEX.XtranMacTable.NetworkConfigurator.Service.EnableStickyMac"/> option is enabled.
        /// </param>
        void SetMaxMacTableEntriesForVfi(INode node, int newMaxValue, ref MethodResult result);

        /// <summary>
        /// Gets the mac table limit for the node's vfi.
        /// </summary>
        /// <param name="node">The node whose vfi's limit is to be determined.</param>
        /// <returns>The maximum allowed amount of mac entries for the vfi of the node.</returns>
        int GetMaxMacTableEntriesForVfi(INode node);

        /// <summary>
        /// Gets the default maxValue for the mac address table
        /// </summary>
        /// <returns>Integervalue of the default limit</returns>
        int GetDefaultMacLimitValue();
    }
}
