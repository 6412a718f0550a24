namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Upgrade states of an interface card, as its upgrade status property names them (the download
    /// wizards compare the translated names with the status a card shows).
    /// </summary>
    public static class IfcUpgradeStatus
    {
        public enum Values
        {
            Old,
            Upgradable,
            Upgrading,
            UPGRADE_STATE_PENDING,
            downloadAborted,
            downloadCanFinish,
            downloadFailed,
            error,
            waiting,
            reactivationUnSatisfied,
            reactivationNotRequested,
            reactivationInProgress,
            reactivationExpired
        }
    }
}
