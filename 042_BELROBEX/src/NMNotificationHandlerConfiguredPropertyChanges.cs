using BELROBEX.Common;

namespace BELROBEX
{
    // ****************************************************************************
    //
    // NMNotificationHandlerConfiguredPropertyChanges
    //
    // ****************************************************************************

    /// <summary>
    /// Handles all notifications for configured property changes
    /// </summary>
    public class NMNotificationHandlerConfiguredPropertyChanges : NotificationHandler<IWCFNetworkMonitorCallback>
    {
        /// <summary>
        /// Override of ChangeSubscription to only subscribe onto the correct notification profiles
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="type"></param>
        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            // Three profiles are accepted here: Alarms, AlarmExtended and Undefined, so either
            // alarm profile brings in configured property changes.
            if (profile == NotificationProfile.ConfiguredPropertyChanges ||
                profile == NotificationProfile.ConfiguredPropertyChanges ||
                profile == NotificationProfile.AllChanges)
            {
                // Delegates to the base overload once the profile matches.
                ChangeSubscription(type);
            }
        }

        /// <summary>
        /// Callback for when a property configured to generate an alarm changes
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        public virtual void ConfiguredPropertyChange(Address address, PropertyData data)
        {
            // Virtual, so a derived handler can filter or alter the notification before it is
            // dispatched.
            DoCallback(new DataNMConfiguredPropertyChange(address, data));
        }
    }
}
