namespace BELROBEX.Alarms
{
    /// <summary>
    /// The namespaces (first part) of the alarm codes of the modules, as AlarmCode(moduleId, code)
    /// takes them: a module's alarm codes live under its module id.
    /// </summary>
    public static class AlarmCodeNamespaces
    {
        /// <summary>
        /// BELROBEX.NetworkMonitor.ModuleId.NetworkMonitor.
        /// </summary>
        public const int NetworkMonitorNameSpace = 11;
    }
}
