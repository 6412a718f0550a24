using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkMonitor;

namespace BELROBEX.VoiceProtocolApp.NetworkMonitor
{
    /// <summary>
    /// A monitored phone port whose polling is started and stopped per access node, separately for
    /// the redundant path.
    /// </summary>
    public interface IFxsPort : IMonitoredElement
    {
        /// <summary>
        /// Used to polling operation subscription to access node.
        /// </summary>
        void SubscribeForPolling(bool isRedundant);

        /// <summary>
        /// Used to cancel polling operation subscription to access node.
        /// </summary>
        void UnsubscribePolling(bool isRedundant);

        /// <summary>
        /// Returns null when the property gives no registration state to read, so callers must
        /// handle three outcomes, not just true or false.
        /// </summary>
        bool? InterpretRegistrationProperty(PropertyData property);
    }
}
