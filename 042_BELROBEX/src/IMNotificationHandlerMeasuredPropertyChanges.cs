using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Forwards measured property changes to subscribed inventory clients.
    /// </summary>
    public class IMNotificationHandlerMeasuredPropertyChanges : NotificationHandler<IWCFInventoryManagerCallback>
    {

        /// <summary>
        /// LowPerformance, PropertyChange and HighPerformance profiles change this subscription;
        /// every other profile is ignored.
        /// </summary>
        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            if (profile == NotificationProfile.MeasuredPropertyChanges || profile == NotificationProfile.AllPropertyChanges || profile == NotificationProfile.AllChanges)
            {
                ChangeSubscription(type);
            }
        }

        /// <summary>
        /// Passes the measured property change to the service callback.
        /// </summary>
        /// <param name="address">Network element address</param>
        /// <param name="data">New data</param>
        public virtual void MeasuredPropertyChange(Address address, PropertyData data)
        {
            DoCallback(new DataIMMeasuredPropertyChange(address, data));
        }

    }
}
