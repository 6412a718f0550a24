using BELROBEX.Common;

namespace BELROBEX
{
    // ****************************************************************************
    //
    // NMStateNotificationHandler
    //
    // ****************************************************************************

    /// <summary>
    /// Handles all callbacks related to Network State changes
    /// </summary>
    public class NMStateNotificationHandler : NotificationHandler<IWCFNetworkMonitorCallback>, INMStateNotificationHandler
    {
        /// <summary>
        /// Override of ChangeSubscription to only subscribe onto the correct notification profile
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="type"></param>
        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            // Undefined is accepted as well as NetworkState, so a subscribe or unsubscribe with no
            // specific profile also reaches this handler; any other profile is ignored here.
            if (profile == NotificationProfile.StateChanges || profile == NotificationProfile.AllChanges)
            {
                // Delegates to the base overload taking only the subscription type; the profile
                // filter above is the only thing this override adds.
                ChangeSubscription(type);
            }
        }

        /// <summary>
        /// Callback for when the alarm severity changes
        /// </summary>
        /// <param name="address"></param>
        /// <param name="severity"></param>
        public void AlarmSeverityChanged(Address address, AlarmSeverity severity)
        {
            // Every state notification is wrapped in a callback data object and handed to
            // DoCallback, which fans it out to the subscribed clients.
            DoCallback(new DataNMAlarmSeverityChanged(address, severity));
        }

        /// <summary>
        /// Callback for when a component connection state changes
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        public void ConnectionStateChanged(Address address, PropertyData data)
        {
            DoCallback(new DataNMConnectionStateChanged(address, data));
        }

        /// <summary>
        /// Callback for when the alarm state of a property or connection changes on a nework component
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        public void AlarmStateChanged(Address address, PropertyData data)
        {
            DoCallback(new DataNMAlarmStateChanged(address, data));
        }
    }
}
