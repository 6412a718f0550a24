using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Forwards log server event additions, removals and tile counts to subscribed log clients.
    /// </summary>
    public class LogServerNoticicationHandlerCompositionChanges : NotificationHandler<IWCFLogServerCallback>
    {

        /// <summary>
        /// checks if profile is medium or high performance
        /// </summary>
        /// <param name="profile">the notifyhandler profile</param>
        /// <param name="type">the subscription type</param>
        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            // Only MediumPerformance and HighPerformance change this subscription, as in
            // IMNotificationHandler; other profiles are ignored.
            if (profile == NotificationProfile.CompositionChanges || profile == NotificationProfile.AllChanges)
            {
                ChangeSubscription(type);
            }
        }

        /// <summary>
        /// Creates a new event data and sends it to the notification handler.
        /// </summary>
        /// <param name="logEvent">the event added to the log</param>
        public virtual void EventAdded(WCFLogEvent logEvent)
        {
            // Each event becomes one callback data object for the base handler.
            DoCallback(new DataLogEventAdded(logEvent));
        }

        /// <summary>
        /// Creates a new event data and sends it to the notification handler.
        /// </summary>
        /// <param name="removedEventIds">list of removed events</param>
        public virtual void EventsRemoved(List<long> removedEventIds)
        {
            // The ids go out as one notification rather than one per event.
            DoCallback(new DataLogEventsRemoved(removedEventIds));
        }

        /// <summary>
        /// Creates a new tile notification data and sends it to the notification handler.
        /// </summary>
        /// <param name="amountOfEvents">The amount of events that needs to be displayed by the tile.</param>
        public virtual void TileNotification(int amountOfEvents)
        {
            // Carries only a count, for example 5 for a tile that should show five events.
            DoCallback(new DataLogTileNotification(amountOfEvents));
        }
    }
}
