/*
 * Enumerates six download phases, numbered from zero in declared order.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.InventoryManager.Download
{
    public enum DownloadPhase
    {
        Done,
        Upgrade,
        Commit,
        Accept,
        Reset,
        Idle,
    }
}
