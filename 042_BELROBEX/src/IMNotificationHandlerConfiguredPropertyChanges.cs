using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Forwards configured property changes to subscribed inventory clients.
    /// </summary>
    public class IMNotificationHandlerConfiguredPropertyChanges : NotificationHandler<IWCFInventoryManagerCallback>
    {

        /// <summary>
        /// StateChange, PropertyChange and HighPerformance profiles change this subscription; other
        /// profiles, including MediumPerformance, are ignored here.
        /// </summary>
        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            if (profile == NotificationProfile.StateChanges || profile == NotificationProfile.AllPropertyChanges || profile == NotificationProfile.AllChanges)
            {
                ChangeSubscription(type);
            }
        }

        /// <summary>
        /// Passes the property change to the service callback.
        /// </summary>
        /// <param name="address">Network element address</param>
        /// <param name="data">New data</param>
        public virtual void ConfiguredPropertyChange(Address address, PropertyData data)
        {
            DoCallback(new DataIMConfiguredPropertyChange(address, data));
        }
    }
}
