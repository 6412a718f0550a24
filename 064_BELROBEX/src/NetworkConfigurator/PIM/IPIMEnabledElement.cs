namespace BELROBEX.NetworkConfigurator.PIM
{
    using System.Collections.Generic;

    using Common;

    using Interface;

    using PropertyContainer;

    using BELROBEX.NetworkConfigurator.Layer2;
    using System.Data;

    /// <summary>
    /// Interface which defines if the element is capable of being enabled for PIM 
    /// </summary>
    public interface IPIMEnabledElement : ILoadableElementNC, INCPropertyContainer, ICanBeMeasuredModel
    {
        /// <summary>
        /// Creates a scenario to remove the specified PIM.
        /// </summary>
        /// <param name="pimHelper">The PIMCreateHelper that contains needed information for the scenario.</param>
        /// <returns>
        /// Returns the scenario that when executed will remove the PIM.
        /// </returns>
        BELROBEX.Scenario GenerateUnloadScenario(PIMCreateHelper pimHelper);

        /// <summary>
        /// Generates the scenario to create and add a PIM.
        /// </summary>
        /// <param name="pimHelper">A pointer to an PIMModifyHelper.</param>
        /// <returns>Returns the scenario that when executed will add the PIM.</returns>
        BELROBEX.Scenario GenerateScenario(PIMModifyHelper pimHelper);

        /// <summary>
        /// Generates the modify scenario.
        /// </summary>
        /// <param name="pimHelper">An allocated PIM helper</param>
        /// <returns>Returns the scenario that when executed will modify the PIM.</returns>
        BELROBEX.Scenario GenerateModifyScenario(PIMModifyHelper pimHelper);

        /// <summary>
        /// Gets the maximum amount of interfaces that can be enabled for PIM.
        /// </summary>
        /// <value>
        /// The maximum amount of interfaces.
        /// </value>
        int MaxNbrInterfacesForPIM { get; }

        /// <summary>
        /// Returns the bootstrap candidate table and passes its column names out through
        /// columnNames.
        /// </summary>
        DataTable GetBootstrapTable(out List<string> columnNames);
        /// <summary>
        /// Returns the rendezvous point table, with its column names passed out the same way.
        /// </summary>
        DataTable GetRvPointTable(out List<string> columnNames);
        /// <summary>
        /// All returned tables share the single columnNames list, so they are read with the same
        /// column set.
        /// </summary>
        List<DataTable> GetNeighborTables(out List<string> columnNames);
        /// <summary>
        /// As with GetNeighborTables, one column name list covers every returned multicast table.
        /// </summary>
        List<DataTable> GetMulticastTables(out List<string> columnNames);
    }
}
