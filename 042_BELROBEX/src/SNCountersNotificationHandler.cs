using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX
{
    // ****************************************************************************
    //
    // SNCountersNotificationHandler
    //
    // ****************************************************************************

    /// <summary>
    /// Handles all callbacks related to Counter
    /// </summary>
    public class SNCountersNotificationHandler : NotificationHandler<IWCFSNMPNorthboundCallback>, ISNCountersNotificationHandler
    {
        /// <summary>
        /// Override of ChangeSubscription to only subscribe onto the correct notification profiles
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="type"></param>
        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            // Only Counters or Undefined change the counter subscription.
            if (profile == NotificationProfile.MeasuredPropertyChanges || profile == NotificationProfile.AllChanges)
            {
                ChangeSubscription(type);
            }
        }

        /// <summary>
        /// Callback for added Counters
        /// </summary>
        /// <param name="counters"></param>
        public void CountersAdded(List<CounterData> counters)
        {
            // The counter list is passed by reference into the callback data.
            DoCallback(new DataSNCountersAdded(counters));
        }

        /// <summary>
        /// Callback for removed Counters
        /// </summary>
        /// <param name="counters"></param>
        public void CountersRemoved(List<CounterData> counters)
        {
            DoCallback(new DataSNCountersRemoved(counters));
        }
    }
}
