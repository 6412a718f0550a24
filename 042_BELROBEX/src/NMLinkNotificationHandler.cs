using BELROBEX.Common;
using BELROBEX.Links;

namespace BELROBEX
{
    // ****************************************************************************
    //
    // NMLinkNotificationHandler
    //
    // ****************************************************************************

    /// <summary>
    /// Handles all callbacks related to Links
    /// </summary>
    public class NMLinkNotificationHandler : NotificationHandler<IWCFNetworkMonitorCallback>, INMLinkNotificationHandler
    {
        /// <summary>
        /// Override of ChangeSubscription to only subscribe onto the correct notification profiles
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="type"></param>
        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            // Link notifications are gated by the Group profile, not by a link-specific one, so
            // subscribing to Group also brings in link events.
            if (profile == NotificationProfile.CompositionChanges || profile == NotificationProfile.AllChanges)
            {
                ChangeSubscription(type);
            }
        }

        /// <summary>
        /// Callback for a link being added on a connection of the connection itself.
        /// </summary>
        /// <param name="linkData"></param>
        public void LinkAdded(LinkData linkData)
        {
            // The whole LinkData is sent on add, while a delete sends only the LinkAddress.
            DoCallback(new DataNMLinkAdded(linkData));
        }

        /// <summary>
        /// Callback for a link being deleted on a connection of the connection itself.
        /// </summary>
        /// <param name="linkAddress"></param>
        public void LinkDeleted(LinkAddress linkAddress)
        {
            DoCallback(new DataNMLinkDeleted(linkAddress));
        }
    }
}
