using BELROBEX.Common;
using BELROBEX.Links;

namespace BELROBEX
{
    /// <summary>
    /// Link add and delete notifications for the network monitor. The same LinkData and LinkAddress
    /// types are used by the network configurator.
    /// </summary>
    public interface INMLinkNotificationHandler
    {
        /// <summary>
        /// Change the notification subscriptions for this client.
        /// Used to change active subscription without a need to disconnect the client.
        /// </summary>
        /// <param name="profile">NotificationProfile containing new settings.</param>
        /// <param name="type">Subscription type to change the settings for.</param>
        void ChangeSubscription(NotificationProfile profile, SubscriptionType type);

        /// <summary>
        /// A link has been added to the model.
        /// </summary>
        /// <param name="linkData">Data about the link that was added.</param>
        void LinkAdded(LinkData linkData);

        /// <summary>
        /// A link has been deleted from the model.
        /// </summary>
        /// <param name="linkAddress">The address of the link that was removed.</param>
        void LinkDeleted(LinkAddress linkAddress);
    }
}
