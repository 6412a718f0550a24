namespace BELROBEX.ElementManager.MELREMEX.FsLsppStatus
{
    /// <summary>
    /// Status of an LSP ping or trace on a MELREMEX node (its FsLsppStatus property; that element
    /// manager is not in the sources): a fresh run is notStarted (1), a started one inprogress (0);
    /// any other value ends the measurement.
    /// </summary>
    public enum Values
    {
        inprogress = 0,
        notStarted = 1
    }
}
