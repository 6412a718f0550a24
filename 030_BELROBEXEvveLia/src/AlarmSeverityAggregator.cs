/*
 * Keeps the latest alarm count and severity reported by each server, keyed by the server's Guid,
 * and sums them up as one total count and one highest severity. SetAlarmData overwrites both
 * entries for a server, so a repeated report replaces that server's earlier numbers instead of
 * adding to them.
 */
namespace BELROBEX.EvveLia
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;

    public class AlarmSeverityAggregator
    {
        private Dictionary<Guid, int> numberOfAlarmsPerServer = new Dictionary<Guid, int>();
        private Dictionary<Guid, AlarmSeverity> alarmSeveritiesPerServer = new Dictionary<Guid, AlarmSeverity>();

        public AlarmSeverity MaxSeverity
        {
            get
            {
                // With no server reported yet the result is severity value 0; otherwise Max
                // compares the enum's underlying values.
                if (this.alarmSeveritiesPerServer.Count <= 0)
                {
                    return 0;
                }
                else
                {
                    return this.alarmSeveritiesPerServer.Values.Max();
                }
            }
        }

        public int TotalNumberOfAlarms
        {
            get
            {
                // Checks the severity dictionary, which always has the same keys as the count
                // dictionary because SetAlarmData writes both.
                if (this.alarmSeveritiesPerServer.Count <= 0)
                {
                    return 0;
                }
                else
                {
                    return this.numberOfAlarmsPerServer.Values.Sum();
                }
            }
        }


        public void SetAlarmData(Guid serverId, int numberOfAlarms, AlarmSeverity severity)
        {
            this.numberOfAlarmsPerServer[serverId] = numberOfAlarms;
            this.alarmSeveritiesPerServer[serverId] = severity;
        }
    }
}
