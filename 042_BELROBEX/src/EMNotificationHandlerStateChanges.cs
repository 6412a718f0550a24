namespace BELROBEX
{
    using System;
    using BELROBEX.Common;

    /// <summary>
    /// This notification handler emits events in case the state of an NE has changed from enabled to disabled or vice-versa, or in case the FRU state has changed to AWAITING_REPLACEMENT.
    /// </summary>
    public class EMNotificationHandlerStateChanges : NotificationHandler<IWCFElementManagerCallback>, IEMNotificationHandlerStateChanges
    {
        #region Public

        /// <summary>
        /// Changes the subscription of a client in this server.  It just checks whether or not the profile matches the handler's notification type.
        /// </summary>
        /// <param name="profile"> The profile the client is subscribing to. </param>
        /// <param name="type"> Specifies if this is an addition or removal of a subscription. </param>
        public override void ChangeSubscription(BELROBEX.Common.NotificationProfile profile, BELROBEX.Common.SubscriptionType type)
        {
            // Only All and BilHandler subscribe to state changes; the property profiles never do.
            if (profile == BELROBEX.Common.NotificationProfile.AllChanges ||
                profile == BELROBEX.Common.NotificationProfile.StateChanges)
            {
                this.ChangeSubscription(type);
            }
        }

        /// <summary>
        /// Triggers this callback.  One should only add the callback if it will actually be relevant to clients.
        /// </summary>
        /// <param name="address"> The address of the element whose state changed. </param>
        /// <param name="data"> The data of the state property that changed. </param>
        public virtual void StateChange(Address address, PropertyData data)
        {
            // State changes reuse the configured-property callback type, so clients receive them
            // through ConfiguredPropertyChange and not a separate callback.
            this.DoCallback(new DataEMConfiguredPropertyChange(address, data));
        }

        /// <summary>
        /// Creates a new handler with the same clients as this one.
        /// </summary>
        public EMNotificationHandlerStateChanges DeepCopy()
        {
            // The copy gets the same clients but starts with no queued data.
            EMNotificationHandlerStateChanges emNotificationHandlerStateChanges = new EMNotificationHandlerStateChanges();
            // If there are no clients, an empty handler is returned.
            foreach (Guid client in this.GetClients())
            {
                emNotificationHandlerStateChanges.AddClient(client);
            }
            return emNotificationHandlerStateChanges;
        }

        #endregion
    }
}
