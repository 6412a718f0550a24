/*
 * Converts log events and alarm data into view models, resolving user ids to display names and
 * falling back from translated alarm texts to the raw ones. It also has helpers that split lists
 * or drain queues into fixed-size batches and that refill queues. The methods are independent and
 * share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Alarms;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public static class Extensions
    {
        /// <summary>
        /// The user text is chosen in three cases: no UserId gives "system", an id found in the
        /// dictionary gives its mapped name, and any other id, including when the dictionary is
        /// null, gives the id's number as text.
        /// </summary>
        public static UserLogEventModel UserToModel(this WCFLogEvent logEvent, Dictionary<int, string> userIdToNameDict)
        {
            var user = "";
            if (logEvent != null && !logEvent.UserId.HasValue)
            {
                user = "system";
            }
            else if (logEvent != null && userIdToNameDict != null && userIdToNameDict.ContainsKey(logEvent.UserId.Value))
            {
                userIdToNameDict.TryGetValue(logEvent.UserId.Value, out user);
            }
            else if (logEvent != null)
            {
                user = logEvent.UserId.ToString();
            }

            // A null logEvent skips every branch above, leaving user empty, and reaches this
            // exception instead of producing a model.
            if (logEvent == null)
            {
                throw new Exception("logEvent is null!");
            }

            return new UserLogEventModel
            {
                Timestamp = logEvent.TimeStamp,
                ElementAddress = logEvent.ElementAddress,
                User = user,
                Message = logEvent.ToString()
            };
        }
    /// <summary>
    /// Splits items into consecutive chunks of groupSize, with the last chunk holding the
    /// remainder; for example, five items with size 2 give [a,b], [c,d], [e]. An empty list returns
    /// an empty outer list, and a groupSize of zero throws DivideByZeroException on the first item.
    /// </summary>
    public static List<List<T>> GroupPer<T>(this List<T> items, int groupSize)
        {
            var groupedItems = new List<List<T>>();
            var currentGroup = new List<T>();
            for (int i = 0; i < items.Count; i++)
            {
                if (i % groupSize == 0)
                {
                    currentGroup = new List<T>();
                    groupedItems.Add(currentGroup);
                }
                currentGroup.Add(items[i]);
            }
            return groupedItems;
        }

        public static List<List<T>> DequeuePer<T>(this Queue<T> items, int groupSize)
        {
            var groupedItems = new List<List<T>>();
            var currentGroup = new List<T>();
            // The count is read once, so the loop removes exactly the items present at the call
            // and leaves the queue empty; chunking follows GroupPer.
            var count = items.Count;
            for (int i = 0; i < count; i++)
            {
                if (i % groupSize == 0)
                {
                    currentGroup = new List<T>();
                    groupedItems.Add(currentGroup);
                }
                currentGroup.Add(items.Dequeue());
            }
            return groupedItems;
        }

        public static void EnqueueRange<T>(this Queue<T> queue, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                queue.Enqueue(item);
            }
        }

        public static AlarmModel ToModel(this AlarmData alarmData, Guid alarmServerId)
        {
            string message, text, help;
            // Looks up translations by module id and code; each of the three outputs left null
            // falls back to the matching text carried in alarmData.
            GuiTranslation.TranslateOrNull(alarmData.AlarmCode.ModuleId, alarmData.AlarmCode.Code, out message, out text, out help);
            message = message != null ? message : alarmData.Message;
            text = text != null ? text : alarmData.Text;
            help = help != null ? help : alarmData.Help;
            var parameters = alarmData.ParameterValues.Select(x => GuiTranslation.Translate(x)).ToList();
            return new AlarmModel
            {
                AlarmServerId = alarmServerId,
                Acked = alarmData.Acked,
                AlarmId = alarmData.AlarmId,
                AlarmType = alarmData.AlarmType,
                AlarmCode = alarmData.AlarmCode,
                Cleared = alarmData.Cleared,
                Created = alarmData.Created,
                Help = help,
                Message = message,
                Modified = alarmData.Modified,
                LastOccurrence = alarmData.LastOccurrence,
                Parameters = parameters,
                Severity = alarmData.Severity,
                Text = text,
                ElementAddress = alarmData.ElementAddress,
                SourceId = alarmData.SourceId,
                Counter = alarmData.Counter,
                Timestamp = alarmData.RaisedTimestamp,
            };
        }

        /// <summary>
        /// Resolves the user the same way as UserToModel but without null checks, so logEvent must
        /// not be null, and the dictionary must not be null whenever UserId has a value; it also
        /// carries the event id and CreatedByUser.
        /// </summary>
        public static LogEventModel ToModel(this WCFLogEvent logEvent, Dictionary<int, string> userIdToNameDict)
        {
            string user;
            if (!logEvent.UserId.HasValue)
            {
                user = "system";
            }
            else if (userIdToNameDict.ContainsKey(logEvent.UserId.Value))
            {
                userIdToNameDict.TryGetValue(logEvent.UserId.Value, out user);
            }
            else
            {
                user = logEvent.UserId.ToString();
            }
            return new LogEventModel
            {
                Timestamp = logEvent.TimeStamp,
                ElementAddress = logEvent.ElementAddress,
                User = user,
                Id = logEvent.EventId,
                Message = logEvent.ToString(),
                CreatedByUser = logEvent.CreatedByUser,
            };
        }
    }
}
