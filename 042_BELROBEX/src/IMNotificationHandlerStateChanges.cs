using System;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Forwards state changes using the same callback data types as the property handlers, so
    /// clients receive them through the configured and measured property calls.
    /// </summary>
    public class IMNotificationHandlerStateChanges : NotificationHandler<IWCFInventoryManagerCallback>
    {
        /// <summary>
        /// Only HighPerformance and HighestPerformance profiles change this subscription;
        /// HighestPerformance is not handled by the other inventory handlers shown here.
        /// </summary>
        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            if ((profile == NotificationProfile.AllChanges) || (profile == NotificationProfile.StateChanges))
            {
                ChangeSubscription(type);
            }
        }

        /// <summary>
        /// Passes the property change to the service callback.
        /// </summary>
        /// <param name="address">Network element address</param>
        /// <param name="data">New data</param>
        public virtual void StateChange(Address address, PropertyData data)
        {
            // A state change is sent as a configured property change.
            DoCallback(new DataIMConfiguredPropertyChange(address, data));
        }

        /// <summary>
        /// A measured state change is sent as a measured property change.
        /// </summary>
        public virtual void MeasuredStateChange(Address address, PropertyData data)
        {
            DoCallback(new DataIMMeasuredPropertyChange(address, data));
        }

        /// <summary>
        /// Makes a deep copy of the notification handler.
        /// </summary>
        /// <returns>A deep copy of the notification handler.</returns>
        public IMNotificationHandlerStateChanges DeepCopy()
        {
            // The copy gets the same client ids and nothing else from this handler.
            IMNotificationHandlerStateChanges copy = new IMNotificationHandlerStateChanges();
            foreach (Guid client in GetClients())
            {
                copy.AddClient(client);
            }
            return copy;
        }

    }
}
