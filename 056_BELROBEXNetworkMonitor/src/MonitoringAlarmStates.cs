namespace BELROBEX.NetworkMonitor 
{
    /// <summary>
    /// Alarm IDs used by the module.
    /// </summary>
    public enum MonitoringAlarmStates 
    {
        /// <summary>
        /// The names follow MPLS tunnel and pseudowire operational status; the order sets the
        /// numeric values, so add new members only at the end.
        /// </summary>
        MplsTunnelOperStatus,
        MplsTunnelLocalProtectInUse,
        PwOperStatus
    }
}
