/*
 * Extension method that tells whether a node has sticky MAC in effect on any of its services.
 */
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Wizard
{
    public static class StickyMacNodeExtenstionMethods
    {
        /// <summary>
        /// Returns true as soon as one service has a sticky MAC add-on that is enabled for this
        /// node and has sticky MAC ports on it. Services without the add-on are skipped, and a node
        /// with no services gives false.
        /// </summary>
        public static bool IsStickyMacEnabled(this INode node)
        {
            bool ret = false;
            foreach (var service in node.Services)
            {
                var addon = service.GetServiceAddon<XtranMacTable.NetworkConfigurator.Service.IEnableStickyMac>();
                if (addon != null && addon.GetStickyMacEnabledForVfi(node) && addon.HasStickyMacEnabledPorts(node))
                {
                    ret = true;
                    break;
                }
            }

            return ret;
        }
    }
}
