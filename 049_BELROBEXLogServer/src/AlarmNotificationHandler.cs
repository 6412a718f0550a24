/*
 * Routes alarm changes to notification handlers: one for all changes, one per alarm type, one per
 * owning client, plus a handler for summary tile notifications. SendCallbacks only queues a
 * callback in each matching handler's cache, and SendAlarmChangeCallbacks later flushes every
 * cache and sends a tile update, so queuing must come first. SubScribe creates per-type and
 * per-client handlers on demand, so an alarm whose type or owner has no handler is queued only for
 * all changes. The last sent tile summary is kept in fields to skip repeated tile updates.
 */
using BELROBEX.Alarms;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.LogServer
{
    public class AlarmNotificationHandler
    {
        private readonly WCFAlarmServerNotificationHandler tileNotificationHandler = new WCFAlarmServerNotificationHandler();
        private readonly WCFAlarmServerNotificationHandler allChangesNotificationHandler = new WCFAlarmServerNotificationHandler();
        private readonly Dictionary<Alarms.AlarmClient, WCFAlarmServerNotificationHandler> ownedAlarmsNotificationHandlers = new Dictionary<Alarms.AlarmClient, WCFAlarmServerNotificationHandler>();
        private readonly Dictionary<Common.AlarmType, WCFAlarmServerNotificationHandler> typedAlarmsNotificationHandlers = new Dictionary<Common.AlarmType, WCFAlarmServerNotificationHandler>();
        /// <summary>
        /// These three fields hold the last tile summary sent. They start as 0, enum value 0 and
        /// false, so a first call with an empty list matches them and sends nothing unless forced.
        /// </summary>
        private int previousAmountOfAlarms;
        private Common.AlarmSeverity previousHighestSeverity;
        private bool previousHasNewAlarms;

        public void SendCallbacks(Alarms.Alarm alarm, AlarmChangeType changeType)
        {
            // One callback object is shared by every matching handler, so a change can be queued
            // up to three times: for all changes, for its type and for its owner.
            AlarmCallback callback = new AlarmCallback(changeType, alarm.AlarmId);
            allChangesNotificationHandler.AddCallbackToCache(callback);

            if (typedAlarmsNotificationHandlers.ContainsKey(alarm.AlarmType))
            {
                typedAlarmsNotificationHandlers[alarm.AlarmType].AddCallbackToCache(callback);
            }

            if (ownedAlarmsNotificationHandlers.ContainsKey(alarm.Owner))
            {
                ownedAlarmsNotificationHandlers[alarm.Owner].AddCallbackToCache(callback);
            }
        }

        public void SendAlarmChangeCallbacks(List<Alarms.Alarm> alarmList)
        {
            allChangesNotificationHandler.SendCachedCallbacks();

            foreach (WCFAlarmServerNotificationHandler typedhandler in typedAlarmsNotificationHandlers.Values)
            {
                typedhandler.SendCachedCallbacks();
            }

            foreach (WCFAlarmServerNotificationHandler ownedHandler in ownedAlarmsNotificationHandlers.Values)
            {
                ownedHandler.SendCachedCallbacks();
            }

            // Passing false sends a tile update only if the summary differs from the last one
            // sent.
            SendTileNotifications(alarmList, false);
        }

        public void SendTileNotifications(List<Alarms.Alarm> alarmList, bool sendEventIfNotNew)
        {
            // Alarms with the syslog code are left out of the count and the unacked check, so they
            // never affect the tile.
            alarmList = alarmList
                .Where(a => !a.AlarmCode.Equals(AlarmServer.SyslogAlarmCode))
                .ToList();

            int newAmountOfAlarms = alarmList.Count;
            bool hasNewAlarms = alarmList.Any(alarm => !alarm.Acked);
            Common.AlarmSeverity newHighestSeverity = GetHighestSeverity(alarmList);

            // Example: the last summary was 3 alarms, severity 2, none unacked; acking nothing but
            // adding a fourth alarm changes the count to 4, so a tile update is sent and the
            // fields become 4, 2, false.
            if (sendEventIfNotNew
                || this.previousAmountOfAlarms != newAmountOfAlarms
                || this.previousHighestSeverity != newHighestSeverity
                || this.previousHasNewAlarms != hasNewAlarms)
            {
                this.previousAmountOfAlarms = newAmountOfAlarms;
                this.previousHighestSeverity = newHighestSeverity;
                this.previousHasNewAlarms = hasNewAlarms;

                tileNotificationHandler.TileNotification(
                    newAmountOfAlarms,
                    newHighestSeverity,
                    hasNewAlarms);
            }
        }

        public static Common.AlarmSeverity GetHighestSeverity(IEnumerable<Alarms.Alarm> alarmList)
        {
            // Starts at enum value 0, so an empty list or one holding only syslog alarms yields 0.
            // Severities are compared by numeric value: severities 2 and 5 give 5.
            Common.AlarmSeverity highestSeverity = (Common.AlarmSeverity)0;

            foreach (Alarms.Alarm alarm in alarmList
                .Where(a => !a.AlarmCode.Equals(AlarmServer.SyslogAlarmCode)))
            {
                if ((int)alarm.Severity > (int)highestSeverity)
                {
                    highestSeverity = alarm.Severity;
                }
            }

            return highestSeverity;
        }

        /// <summary>
        /// Every profile subscribes with NotificationProfile.AllChanges; what a subscriber receives
        /// depends on which handler it is registered with. Subscription types not listed in the
        /// switch are ignored.
        /// </summary>
        public void SubScribe(SubscriptionProfile profile, Alarms.AlarmClient client)
        {
            switch (profile.SubscriptionType)
            {
                case SubscriptionProfile.AlarmSubscriptionType.TileNotifications:
                    this.tileNotificationHandler.ChangeSubscription(
                        Common.NotificationProfile.AllChanges,
                        Common.SubscriptionType.Subscribe);
                    break;
                case SubscriptionProfile.AlarmSubscriptionType.AllChanges:
                    this.allChangesNotificationHandler.ChangeSubscription(
                        Common.NotificationProfile.AllChanges,
                        Common.SubscriptionType.Subscribe);
                    break;
                case SubscriptionProfile.AlarmSubscriptionType.AlarmType:
                    // A handler is created only on the first subscription for a type; later
                    // subscriptions reuse it.
                    if (!this.typedAlarmsNotificationHandlers.ContainsKey(profile.Type))
                    {
                        this.typedAlarmsNotificationHandlers[profile.Type] = new WCFAlarmServerNotificationHandler();
                    }
                    this.typedAlarmsNotificationHandlers[profile.Type].ChangeSubscription(
                        Common.NotificationProfile.AllChanges,
                        Common.SubscriptionType.Subscribe);
                    break;
                case SubscriptionProfile.AlarmSubscriptionType.OnlyMyAlarms:
                    // Keyed by client, so each client gets its own handler for alarms it owns.
                    if (!this.ownedAlarmsNotificationHandlers.ContainsKey(client))
                    {
                        this.ownedAlarmsNotificationHandlers[client] = new WCFAlarmServerNotificationHandler();
                    }
                    this.ownedAlarmsNotificationHandlers[client].ChangeSubscription(
                        Common.NotificationProfile.AllChanges,
                        Common.SubscriptionType.Subscribe);
                    break;
                default:
                    break;
            }
        }
    }
}
