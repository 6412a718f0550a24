using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// <para>
    /// This interface will be triggered for property changes.
    /// </para>
    /// <para>
    /// Change of element property.
    /// </para>
    /// <para>
    /// Change of element state.
    /// </para>
    /// </summary>
    public interface INCElementNotificationHandlerPropertyChanges
    {
        /// <summary>
        /// Change the notification subscriptions for this client.
        /// Used to change active subscription without a need to disconnect the client.
        /// </summary>
        /// <param name="profile">NotificationProfile containing new settings.</param>
        /// <param name="type">Subscription type to change the settings for.</param>
        void ChangeSubscription(NotificationProfile profile, SubscriptionType type);

        /// <summary>
        /// Change element attribute to value for element identified by address and store new data.
        /// </summary>
        /// <param name="address">Element address to change data for.</param>
        /// <param name="data">Data to change.</param>
        void ElementPropertyChanged(Address address, PropertyData data);

        /// <summary>
        /// Notify clients of changes to protocol stack on specified element.
        /// </summary>
        /// <param name="address">Element address.</param>
        void ProtocolUpdated(Address address);

        /// <summary>
        /// Notify clients of changes to service stack on specified element.
        /// </summary>
        /// <param name="address">Element address.</param>
        void ServiceUpdated(Address address);

        /// <summary>
        /// Notify client of changes to connection information.
        /// </summary>
        /// <param name="address">Element address.</param>
        void ConnectionUpdated(Address address);
    }
}
