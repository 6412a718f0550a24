namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// The controller's upgrade states that end a download phase, under the values CcUpgradeStatus
    /// reads: Undefined is NoUpgradePlanned, Stable DontNeedUpgrade, UpgradePending WaitForCommit,
    /// CommitPending WaitForAccept, Error FtpGetFailed and Fallback CommitFailed.
    /// </summary>
    public enum UpgradeStatus
    {
        Undefined = CcUpgradeStatus.Values.NoUpgradePlanned,
        Stable = CcUpgradeStatus.Values.DontNeedUpgrade,
        Error = CcUpgradeStatus.Values.FtpGetFailed,
        UpgradePending = CcUpgradeStatus.Values.WaitForCommit,
        CommitPending = CcUpgradeStatus.Values.WaitForAccept,
        Fallback = CcUpgradeStatus.Values.CommitFailed
    }

    /// <summary>
    /// The NMS commands written to a controller, under the values NmsCommandBase reads.
    /// </summary>
    public enum IM_NMSCommand
    {
        FileDownload = NmsCommandBase.Values.Upgrade,
        UpgradeReset = NmsCommandBase.Values.ClearErrors,
        UpgradeCommit = NmsCommandBase.Values.Commit,
        UpgradeAccept = NmsCommandBase.Values.Accept,
        FallBack = NmsCommandBase.Values.SwitchToBackup
    }
}
