namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// Specifies type of configuring.
    /// </summary>
    public enum ConfiguringState
    {
        /// <summary>
        /// Configuring is still in progress.
        /// </summary>
        Creation = 0,
        /// <summary>
        /// Configuring has completed.
        /// </summary>
        Created = 1
    }
}
