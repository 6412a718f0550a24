using BELROBEX.Common;
using System.Collections.Generic;

namespace BELROBEX
{
    /// <summary>
    /// Interface definition for NM Group triggers.
    /// </summary>
    public interface INMGroupNotificationHandler
    {
        /// <summary>
        /// Change the notification subscriptions for this client.
        /// Used to change active subscription without a need to disconnect the client.
        /// </summary>
        /// <param name="profile">NotificationProfile containing new settings.</param>
        /// <param name="type">Subscription type to change the settings for.</param>
        void ChangeSubscription(NotificationProfile profile, SubscriptionType type);

        /// <summary>
        /// A group has been added to the Network Monitor.
        /// </summary>
        /// <param name="group">Address of the group that was added.</param>
        /// <param name="data">Group data, including name and elements of the group.</param>
        void GroupCreated(Address group, GroupData data);

        /// <summary>
        /// A group has been renamed.
        /// </summary>
        /// <param name="oldGroup">The old group address.</param>
        /// <param name="newGroup">The new group address.</param>
        void GroupRenamed(Address oldGroup, Address newGroup);

        /// <summary>
        /// A group has been deleted from the Network Monitor.
        /// </summary>
        /// <param name="group">Address of the group that was removed.</param>
        void GroupDeleted(Address group);

        /// <summary>
        /// Elements have been added to a group.
        /// </summary>
        /// <param name="group">The group that was updated.</param>
        /// <param name="elements">The elements that were added.</param>
        void GroupElementsAdded(Address group, List<Address> elements);

        /// <summary>
        /// Elements have been removed from a group.
        /// </summary>
        /// <param name="group">The group that was updated.</param>
        /// <param name="elements">The elements that were removed.</param>
        void GroupElementsRemoved(Address group, List<Address> elements);
    }
}
