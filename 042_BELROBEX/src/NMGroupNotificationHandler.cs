using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX
{
    // ****************************************************************************
    //
    // NMGroupNotificationHandler
    //
    // ****************************************************************************

    /// <summary>
    /// Handles all notifications for groups
    /// </summary>
    public class NMGroupNotificationHandler : NotificationHandler<IWCFNetworkMonitorCallback>, INMGroupNotificationHandler
    {
        /// <summary>
        /// Override of ChangeSubscription to only subscribe onto the correct notification profiles
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="type"></param>
        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            // Only Group or Undefined change the subscription for group notifications.
            if (profile == NotificationProfile.CompositionChanges || profile == NotificationProfile.AllChanges)
            {
                ChangeSubscription(type);
            }
        }

        /// <summary>
        /// Callback for when a group is created
        /// </summary>
        /// <param name="group"></param>
        /// <param name="data"></param>
        public void GroupCreated(Address group, GroupData data)
        {
            // Each group event becomes one callback data object passed to DoCallback.
            DoCallback(new DataNMGroupCreated(group, data));
        }

        /// <summary>
        /// Callback for when a group is renamed
        /// </summary>
        /// <param name="oldGroup"></param>
        /// <param name="newGroup"></param>
        public void GroupRenamed(Address oldGroup, Address newGroup)
        {
            // Both the old and the new address are sent so subscribers can re-key what they hold
            // for the renamed group.
            DoCallback(new DataNMGroupRenamed(oldGroup, newGroup));
        }

        /// <summary>
        /// Callback for when a group is deleted
        /// </summary>
        /// <param name="group"></param>
        public void GroupDeleted(Address group)
        {
            DoCallback(new DataNMGroupDeleted(group));
        }

        /// <summary>
        /// Callback for when a set of group elements is added to a group
        /// </summary>
        /// <param name="group"></param>
        /// <param name="elements"></param>
        public void GroupElementsAdded(Address group, List<Address> elements)
        {
            // The element list is passed by reference into the callback data, not copied here.
            DoCallback(new DataNMGroupElementsAdded(group, elements));
        }

        /// <summary>
        /// Callback for when a set of group elements is moved from a group
        /// </summary>
        /// <param name="group"></param>
        /// <param name="elements"></param>
        public void GroupElementsRemoved(Address group, List<Address> elements)
        {
            DoCallback(new DataNMGroupElementsRemoved(group, elements));
        }
    }
}
