using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Counter change notifications. Each call carries a list, so a single notification can add or
    /// remove several counters.
    /// </summary>
    public interface ISNCountersNotificationHandler
    {
        /// <summary>
        /// Change the notification subscriptions for this client.
        /// Used to change active subscription without a need to disconnect the client.
        /// </summary>
        /// <param name="profile">NotificationProfile containing new settings.</param>
        /// <param name="type">Subscription type to change the settings for.</param>
        void ChangeSubscription(NotificationProfile profile, SubscriptionType type);

        /// <summary>
        /// Counters have been added to daemon.
        /// </summary>
        /// <param name="counters">List of added counters.</param>
        void CountersAdded(List<CounterData> counters);

        /// <summary>
        /// Counters have been removed from daemon.
        /// </summary>
        /// <param name="counters">List of removed counters.</param>
        void CountersRemoved(List<CounterData> counters);
    }
}
