namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// States a controller card (ICSM) raises for the LSPs and pseudowires it monitors
    /// (MonitoredSubElement.RaiseAlarm); while any card holds one of these the path counts as
    /// running.
    /// </summary>
    public static class MonitoringStates
    {
        public const int Initialization = 1;
        public const int Active = 2;
    }
}
