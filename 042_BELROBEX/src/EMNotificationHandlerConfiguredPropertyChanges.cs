namespace BELROBEX
{
    using BELROBEX.Common;

    /// <summary>
    /// Notification handler that sends configured property changes to the subscribed clients.
    /// </summary>
    public class EMNotificationHandlerConfiguredPropertyChanges : NotificationHandler<IWCFElementManagerCallback>
    {
        #region Public

        /// <summary>
        /// Changes the subscription of a client in this server.  It just checks whether or not the profile matches the handler's notification type.
        /// </summary>
        /// <param name="profile"> The profile the client is subscribing to. </param>
        /// <param name="type"> Specifies if this is an addition or removal of a subscription. </param>
        public override void ChangeSubscription(BELROBEX.Common.NotificationProfile profile, BELROBEX.Common.SubscriptionType type)
        {
            // This matches the same profiles as the NC property handler, so a client subscribed to
            // ElementProperties gets both kinds of property event.
            if (profile == BELROBEX.Common.NotificationProfile.ConfiguredPropertyChanges ||
                profile == BELROBEX.Common.NotificationProfile.AllPropertyChanges ||
                profile == BELROBEX.Common.NotificationProfile.AllChanges)
            {
                this.ChangeSubscription(type);
            }
        }

        /// <summary>
        /// Triggers this callback.  One should only add the callback if it will actually be relevant to clients.
        /// </summary>
        /// <param name="address"> The address of the element whose property changed. </param>
        /// <param name="data"> The data of the property that changed. </param>
        public virtual void ConfiguredPropertyChange(Address address, PropertyData data)
        {
            // Delivered at once through DoCallback, not through a queue, so the calling thread
            // waits for the callbacks to complete.
            this.DoCallback(new DataEMConfiguredPropertyChange(address, data));
        }

        #endregion
    }
}
