/*
 * Forwards entry-point and node-IP changes to subscribed inventory manager clients: each public
 * method wraps its arguments in a matching data object and passes it to the inherited DoCallback.
 * ChangeSubscription reacts only to the composition and all-changes profiles.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX
{
    public class IMNotificationHandler : NotificationHandler<IWCFInventoryManagerCallback>
    {

        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            // Any other profile is ignored here, so a state or property subscription never changes
            // this handler's client set.
            if (profile == NotificationProfile.CompositionChanges || profile == NotificationProfile.AllChanges)
            {
                // Calls the base overload that takes only the subscription type, once the profile
                // has been accepted.
                ChangeSubscription(type);
            }
        }

        /// <summary>
        /// Creates a new connection data entry and sends it to the notification handler.
        /// </summary>
        /// <param name="entryPointData">Raw entrypoint data.</param>
        public virtual void EntryPointAdded(EntryPointData entryPointData)
        {
            DoCallback(new DataIMEntryPointAdded(entryPointData));
        }

        public virtual void EntryPointDeleted(EntryPointData entryPointData)
        {
            DoCallback(new DataIMEntryPointDeleted(entryPointData));
        }

        public virtual void EntryPointPropertyChange(Address address, PropertyData data)
        {
            DoCallback(new DataIMEntryPointPropertyChange(address, data));
        }

        public virtual void IpAddressChange(string nodeIp, Address nodeAddress, IList<string> otherIps)
        {
            DoCallback(new DataIMIpAddressChange(nodeIp, nodeAddress, otherIps));
        }
    }
}
