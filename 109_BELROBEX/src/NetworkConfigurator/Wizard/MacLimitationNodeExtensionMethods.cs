using System.Collections.Generic;
using BELROBEX.NetworkConfigurator;
using BELROBEX.XtranMacTable.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Provides extension methods to <see cref="INode"/> instances that support the <see cref="IMaxMacTableEntries"/> service addon.
    /// </summary>
    internal static class MacLimitationNodeExtensionMethods
    {
        /// <summary>
        /// Gets all configurations of the maximum MAC table entries for VFIs for one ancestor NC-node.
        /// </summary>
        /// <param name="node">The ancestor NC-node.</param>
        /// <returns>All configurations of the maximum MAC table entries for VFIs.</returns>
        public static List<IMaxMacTableEntries> GetAllMacTableEntriesConfigurations(this INode node)
        {
            List<IMaxMacTableEntries> configs = new List<IMaxMacTableEntries>();
            // A node without services yields an empty list, never null.
            if (node.Services != null)
            {
                foreach (var service in node.Services)
                {
                    var addOn = service.GetServiceAddon<IMaxMacTableEntries>();
                    // Only add-ons that report a supported service are collected. Services without
                    // the add-on are skipped.
                    if (addOn != null && addOn.IsSupportedService)
                    {
                        configs.Add(addOn);
                    }
                }
            }
            return configs;
        }

        /// <summary>
        /// Returns a value indicating whether the limitation is enabled for this node. The limitation is enabled if one
        /// service-addon has a limit value larger than 0.
        /// </summary>
        /// <param name="node">The ancestor NC-node.</param>
        /// <returns>True if the limitation is enabled for this node; otherwise, false.</returns>
        public static bool IsMacLimitationEnabled(this INode node)
        {
            bool ret = false;
            foreach (var addOn in node.GetAllMacTableEntriesConfigurations())
            {
                // Limits of zero or below count as off. The first positive limit ends the search.
                // With no supported add-ons the result is false.
                if (addOn.GetMaxMacTableEntriesForVfi(node) > 0)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }
    }
}
