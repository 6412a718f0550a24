using BELROBEX.NetworkMonitor;
using BELROBEX.Common;

namespace BELROBEX.VoiceService.NetworkMonitor
{
    /// <summary>
    /// A monitored voice card whose polling is tied to a service instance, matching the per-card
    /// instance map in the wizard data handler.
    /// </summary>
    public interface IFxsCard : IMonitoredElement
    {
        /// <summary>
        /// Used to polling operation subscription to access node.
        /// </summary>
        void SubscribeForPolling(int instanceId);

        /// <summary>
        /// Used to cancel polling operation subscription to access node.
        /// </summary>
        void UnsubscribePolling(int instanceId);

       
        /// <summary>
        /// Null means the property could not be read as an address state; callers must not treat it
        /// as false.
        /// </summary>
        bool? InterpretIpAddressProperty(PropertyData property);

    }
}
