using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Service
{
    /// <summary>
    /// Provides the generic functionality that a service with MAC address limitation configuration should provide
    /// </summary>
    public interface IMacLimitEnabledService : IService
    {
        /// <summary>
        /// MaxMacTableEntries uses this as the default limit; other services get 500.
        /// </summary>
        int GetDefaultMacLimitValue();
    }
}
