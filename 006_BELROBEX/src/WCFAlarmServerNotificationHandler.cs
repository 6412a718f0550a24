using BELROBEX.Alarms;
using BELROBEX.Common;
using BELROBEX.Common.Util;

namespace BELROBEX
{
    /// <summary>
    /// Notification handler for wcf alarm server
    /// </summary>
    public class WCFAlarmServerNotificationHandler : NotificationHandler<IWCFAlarmServerCallback>
    {
        /// <summary>
        /// Callbacks to handle
        /// </summary>
        private ThreadsafeList<AlarmCallback> callbacks = new ThreadsafeList<AlarmCallback>();

        /// <summary>
        /// Guards adding to the cache against sending and clearing it
        /// </summary>
        private readonly object cacheLock = new object();

        /// <summary>
        /// Change subscription
        /// </summary>
        /// <param name="profile">Notification profile</param>
        /// <param name="type">Subscription type</param>
        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            // The profile is ignored; only the subscription type reaches the base handler.
            base.ChangeSubscription(type);
        }

        /// <summary>
        /// Notification for tile change
        /// </summary>
        /// <param name="amountOfAlarms">Amount of alarms</param>
        /// <param name="highestSeverity">Highest severity</param>
        /// <param name="hasNewAlarms">Has new alarms</param>
        public virtual void TileNotification(int amountOfAlarms, AlarmSeverity highestSeverity, bool hasNewAlarms)
        {
            // Tile notifications are sent at once and are not cached with the alarm changes.
            DoCallback(new DataASAlarmNotification(amountOfAlarms, highestSeverity, hasNewAlarms));
        }

        /// <summary>
        /// Cache alarm change callback to send
        /// </summary>
        /// <param name="callback">Callback to store</param>
        public virtual void AddCallbackToCache(AlarmCallback callback)
        {
            // Callbacks pile up until SendCachedCallbacks is called; nothing here limits the cache
            // size.
            lock (cacheLock)
            {
                callbacks.Add(callback);
            }
        }

        /// <summary>
        /// Send all callbacks that has been cached
        /// </summary>
        public virtual void SendCachedCallbacks()
        {
            lock (cacheLock)
            {
                // An empty cache sends nothing, so subscribers never get an empty change list.
                if(callbacks.Count > 0)
                {
                    // A snapshot is sent so that later Adds do not change the data already handed to
                    // DoCallback.
                    DoCallback(new DataASAlarmChanges(callbacks.ToList(false)));
                    // ToList and Clear run under the same lock as Add, so no callback can be added
                    // between them.
                    callbacks.Clear();
                }
            }
        }
    }
}
