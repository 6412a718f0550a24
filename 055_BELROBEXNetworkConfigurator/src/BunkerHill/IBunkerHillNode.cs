/*
 * Declares a node contract joining IETreeEnabledNode and IVLanEnabledNode, with the used service
 * VLAN indices and a generic per-row expert property setter that returns a Scenario.
 */
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.BunkerHill
{
    public interface IBunkerHillNode : BELROBEX.NetworkConfigurator.Layer2.IETreeEnabledNode, BELROBEX.NetworkConfigurator.Layer2.IVLanEnabledNode
    {
        List<int> UsedServiceVlanIndices { get; }
        Scenario SetExpertPropertyValue<T>(IElementNc element, string propertyName, T propertyValue, string rowIndex);
    }
}
