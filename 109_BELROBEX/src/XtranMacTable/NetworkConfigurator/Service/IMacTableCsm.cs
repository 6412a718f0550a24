using System.Collections.Generic;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Service
{
    /// <summary>
    /// Provides the generic csm functionality that configures the mac limitation number and sticky mac properties.
    /// </summary>
    public interface IMacTableCsm : ICSM, ICard
    {
        /// <summary>
        /// Gets the generic scenario of how to configure the mac limitation (global for VFI, however 0 unlimited macs).
        /// </summary>
        /// <param name="vplsId">The id of the VFI in the node's configuration space.</param>
        /// <param name="maxValue">Max amount of MACs to learn.</param>
        /// <returns>The generic Scenario needed for proper configuration of the node.</returns>
        Scenario SetVfiMacLimit(int vplsId, int maxValue);

        /// <summary>
        /// Gets the generic scenario of how to configure the sticky mac option on the vfi.
        /// </summary>
        /// <param name="vplsId">The id of the VFI in the node's configuration space.</param>
        /// <param name="enabled">If true, sticky mac is to be enabled; if false sticky mac is to be disabled.</param>
        /// <returns>The generic scenario to configure the vfi.</returns>
        Scenario SetVfiStickyMacEnabled(int vplsId, bool enabled);

        /// <summary>
        /// Gets the generic scenario of how to configure the sticky mac option on the AC's.
        /// </summary>
        /// <param name="pseudoWires">Relevant pseudo wires for the sticky mac configuration.</param>
        /// <param name="ports">Relevant ports for the sticky mac configuration.</param>
        /// <param name="trustedPorts">Port which are excluded from the sticky mac configuration according to their property.</param>
        /// <param name="enabled">If true, sticky mac is to be enabled; if false sticky mac is to be disabled.</param>
        /// <returns>The generic scenario to configure the vfi.</returns>
        Scenario SetAcStickyMacEnabled(List<IPseudoWire> pseudoWires, List<INCPort> ports, List<INCPort> trustedPorts, bool enabled);
    }
}
