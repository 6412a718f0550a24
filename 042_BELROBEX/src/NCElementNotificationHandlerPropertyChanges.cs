namespace BELROBEX
{
    using System;
    using BELROBEX.Common;
    using BELROBEX.Common.Model;
    using BELROBEX.Links;
using System.Collections.Generic;

    /// <summary>
    /// Describes the notification handler to send any and all property changes to all subscribers.
    /// This handler does not worry about unsubscribing clients (in the manner of queues cleanup), because
    /// clients are registered through the same ip address and port. For every new registration from the
    /// same client (same ip address and port) the old subscriptions are deleted.
    /// </summary>
    public class NCElementNotificationHandlerPropertyChanges : NotificationHandler<IWCFNetworkConfiguratorCallback>, INCElementNotificationHandlerPropertyChanges
    {
        /// <summary>
        /// Changes the subscription of a client in this server.  It just checks whether or not the profile matches the handler's notification type.
        /// </summary>
        /// <param name="profile"> The profile the client is subscribing to. </param>
        /// <param name="type"> Specifies if this is an addition or removal of a subscription. </param>
        public override void ChangeSubscription(BELROBEX.Common.NotificationProfile profile, BELROBEX.Common.SubscriptionType type)
        {
            // ElementProperties, SnmpProperties and All all subscribe a client to this handler; a
            // client subscribing to two of them reaches the same base call more than once.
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
        /// <param name="address"> The address of the element. </param>
        /// <param name="data"> The property data. </param>
        public virtual void ElementPropertyChanged(Address address, PropertyData data)
        {
            // Property changes are not merged, so every change is queued and delivered in order.
            EnqueueSecond(new DataNCElementPropertyChanged(address, data));
        }

        /// <summary>
        /// Triggers the proper callback in the subscribed clients.
        /// </summary>
        /// <param name="address">The address of the updated protocol element.</param>
        public virtual void ProtocolUpdated(Address address)
        {
            // Only this handler's own second queue is searched for a pending update; without an
            // entry there, the new update is simply enqueued.
            if (this.CallbackQueueSecond.ContainsKey(this))
            {
                List<ICallbackData<IWCFNetworkConfiguratorCallback>> callbackQueue = this.CallbackQueueSecond[this];
                // At most one pending update for the same protocol is removed, so clients get a
                // single notification for the latest change and not a burst of duplicates.
                foreach (ICallbackData<IWCFNetworkConfiguratorCallback> data in callbackQueue)
                {
                    DataNCProtocolUpdated dataNCProtocolUpdated = data as DataNCProtocolUpdated;
                    if (dataNCProtocolUpdated != null && 
                        dataNCProtocolUpdated.ProtocolAddress.Equals(address))
                    {
                        // The loop breaks right after the removal because changing the queue while
                        // enumerating it would break the enumeration.
                        this.CallbackQueueSecond[this].Remove(data);
                        break;
                    }
                }
            }

            // The new update is appended after the older one is removed, so it lands at the end of
            // the queue rather than in the old position.
            this.EnqueueSecond(new DataNCProtocolUpdated(this,address));
        }

        /// <summary>
        /// Triggers the proper callback in the subscribed clients.
        /// </summary>
        /// <param name="address">The address of the updated service element.</param>
        public virtual void ServiceUpdated(Address address)
        {
            // Same merging as ProtocolUpdated: one pending update per service address is replaced
            // by a fresh one at the tail.
            if (this.CallbackQueueSecond.ContainsKey(this))
            {
                List<ICallbackData<IWCFNetworkConfiguratorCallback>> callbackQueue = this.CallbackQueueSecond[this];
                foreach (ICallbackData<IWCFNetworkConfiguratorCallback> data in callbackQueue)
                {
                    DataNCServiceUpdated dataNCServiceUpdated = data as DataNCServiceUpdated;
                    if (dataNCServiceUpdated != null && 
                        dataNCServiceUpdated.ServiceAddress.Equals(address))
                    {
                        this.CallbackQueueSecond[this].Remove(data);
                        break;
                    }
                }
            }

            this.EnqueueSecond(new DataNCServiceUpdated(this,address));
        }

        /// <summary>
        /// Triggers the proper callback in the subscribed clients.
        /// </summary>
        /// <param name="address">The address of the updated connection element.</param>
        public virtual void ConnectionUpdated(Address address)
        {
            // Same merging as ProtocolUpdated, matched on the connection address.
            if (this.CallbackQueueSecond.ContainsKey(this))
            {
                List<ICallbackData<IWCFNetworkConfiguratorCallback>> callbackQueue = this.CallbackQueueSecond[this];
                foreach (ICallbackData<IWCFNetworkConfiguratorCallback> data in callbackQueue)
                {
                    DataNCConnectionUpdated dataNCConnectionUpdated = data as DataNCConnectionUpdated;
                    if (dataNCConnectionUpdated != null &&
                        dataNCConnectionUpdated.ConnectionAddress.Equals(address))
                    {
                        this.CallbackQueueSecond[this].Remove(data);
                        break;
                    }
                }
            }

            this.EnqueueSecond(new DataNCConnectionUpdated(this,address));
        }
    }
}
