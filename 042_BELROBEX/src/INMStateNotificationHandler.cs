using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// State notifications for the network monitor. Severity may be null when no alarm exists. The
    /// connection and alarm data carry the matching timestamp property.
    /// </summary>
    public interface INMStateNotificationHandler
    {
        /// <summary>
        /// Change the notification subscriptions for this client.
        /// Used to change active subscription without a need to disconnect the client.
        /// </summary>
        /// <param name="profile">NotificationProfile containing new settings.</param>
        /// <param name="type">Subscription type to change the settings for.</param>
        void ChangeSubscription(NotificationProfile profile, SubscriptionType type);

        /// <summary>
        /// The alarmseverity changed for the given address.
        /// </summary>
        /// <param name="address">Address that alarm was triggered for.</param>
        /// <param name="severity">The severity of the alarm (null if no alarm exist).</param>
        void AlarmSeverityChanged(Address address, AlarmSeverity severity);

        /// <summary>
        /// Connection state has changed.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="data">Data for the snmppropertyid SNMPPropertyId.ConnectionStateTimeStamp.</param>
        void ConnectionStateChanged(Address address, PropertyData data);

        /// <summary>
        /// Alarm state has changed.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="data">Data for the snmppropertyid SNMPPropertyId.AlarmStateTimeStamp.</param>
        void AlarmStateChanged(Address address, PropertyData data);
    }
}
