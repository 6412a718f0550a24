/*
 * Declares node operations that build scenarios to add or remove one static MAC entry, and a query
 * for MAC tables keyed by hardware port and VFI.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.StaticMacTable.NetworkConfigurator.Wizard;
using System.Collections.Generic;

namespace BELROBEX.StaticMacTable.NetworkConfigurator.Service
{
    public interface IStaticMacTableCsm
    {
        /// <summary>
        /// The addon passes its service VFI id as fdbId.
        /// </summary>
        Scenario AddStaticMacEntry(int fdbId, INCPort port, string mac);
        Scenario RemoveStaticMacEntry(int vfiId, INCPort port, string mac);

        Dictionary<HardwarePortVfiCombination, List<StaticMacAddress>> RetrieveStaticMacTable(HardwarePortVfiCombination hwpVfiCombi, ref MethodResult result);
    }
}
