namespace BELROBEX
{
    using BELROBEX.Common;

    /// <summary>
    /// Notification handler that sends measured property changes to the subscribed clients.
    /// </summary>
    public class EMNotificationHandlerMeasuredPropertyChanges : NotificationHandler<IWCFElementManagerCallback>
    {
        #region Public

        /// <summary>
        /// Changes the subscription of a client in this server.  It just checks whether or not the profile matches the handler's notification type.
        /// </summary>
        /// <param name="profile"> The profile the client is subscribing to. </param>
        /// <param name="type"> Specifies if this is an addition or removal of a subscription. </param>
        public override void ChangeSubscription(BELROBEX.Common.NotificationProfile profile, BELROBEX.Common.SubscriptionType type)
        {
            // Performance, SnmpProperties and All all map to measured values; SnmpProperties also
            // subscribes the client to configured changes.
            if (profile == BELROBEX.Common.NotificationProfile.MeasuredPropertyChanges ||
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
        public virtual void MeasuredPropertyChange(Address address, PropertyData data)
        {
            // Delivered at once, with no queue and no merging, so a fast stream of measurements
            // means one callback per value.
            this.DoCallback(new DataEMMeasuredPropertyChange(address, data));
        }

        #endregion
    }
}
