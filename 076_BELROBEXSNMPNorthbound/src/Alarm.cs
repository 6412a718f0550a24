/*
 * Mirrors one alarm as a row of the alarm table in the SNMP agent and sends a trap at each stage
 * of its lifecycle. The constructor sets the row index from the alarm server id and the alarm id.
 * InitInSnmp adds the row with translated texts and sends a raised trap. Assigning AlarmData
 * compares old and new data, rewrites only the changed mutable columns and sends one changed trap.
 * RemoveDataFromSnmpAgent reads the id variable, drops the row and sends a deleted trap. Trap
 * payloads are read back from the agent column by column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dart.Snmp;
using BELROBEX.IocContainer;
using BELROBEX.Alarms;
using BELROBEX.ElementManager;
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.SNMPNorthbound
{
    public class Alarm : IAlarm
    {
        private static string xtranAlarmTable = "xtranAlarmTable";

        #region SnmpKeys
        private static string idKey = "xtranAlarmId";
        private static string xtranAlarmAcknowledgedKey = "xtranAlarmAcknowledged";
        private static string xtranAlarmClearedKey = "xtranAlarmCleared";
        private static string xtranAlarmModifiedTimeKey = "xtranAlarmModifiedTime";
        private static string xtranAlarmLastOccurenceKey = "xtranAlarmLastOccurence";
        private static string xtranAlarmOccurencesKey = "xtranAlarmOccurences";

        #endregion

        /// <summary>
        /// Serializes the swap of alarmData with the SNMP updates, so UpdateSnmp compares against
        /// the value actually being replaced.
        /// </summary>
        private readonly object lockingObject = new object();
        private AlarmData alarmData;
        private ISNMPNorthbound SNMPNorthbound => IoContainer.Container.GetInstanceOf<ISNMPNorthbound>();

        /// <summary>
        /// The value array in InitInSnmp lists entries in this same order, and GetVariables reads
        /// trap variables in this order.
        /// </summary>
        private readonly string[] columns = 
        {
                idKey,
                "xtranAlarmType",
                "xtranAlarmCode",
                "xtranAlarmSeverity",
                xtranAlarmAcknowledgedKey,
                xtranAlarmClearedKey,
                "xtranAlarmSourceOID",
                "xtranAlarmSourceAddressName",
                "xtranAlarmCreatedTime",
                xtranAlarmModifiedTimeKey,
                xtranAlarmLastOccurenceKey,
                xtranAlarmOccurencesKey,
                "xtranAlarmCaption",
                "xtranAlarmExtendedText",
                "xtranAlarmHelp"
        };

        public AlarmData AlarmData
        {
            get
            {
                return alarmData;
            }
            set
            {
                // Assigning the instance already held does nothing. Any other instance goes
                // through UpdateSnmp, which sends no trap if none of the compared fields differ.
                if (alarmData != value)
                {
                    lock (lockingObject)
                    {
                        // The previous data is kept so UpdateSnmp can compare field by field.
                        var originalAlarm = alarmData;
                        alarmData = value;
                        UpdateSnmp(originalAlarm, value);
                    }
                }
            }
        }

        public string RowIndex
        {
            get;
            set;
        }

        public Alarm(AlarmData alarmData, int alarmServerId)
        {
            this.alarmData = alarmData;
            // Joins server id and alarm id with a dot, e.g. server 3 and alarm 42 give "3.42", so
            // equal alarm ids from different servers get distinct rows.
            RowIndex = string.Format("{0}.{1}", alarmServerId, alarmData.AlarmId);
        }

        public void InitInSnmp()
        {
            var methodResult = new MethodResult();
            // The result object is not inspected afterwards; the returned string goes into the
            // source OID column as is.
            var ae = SNMPNorthbound.GetIidOfIdColumn(alarmData.ElementAddress, ref methodResult);

            string message;
            string text;
            string help;

            GetAlarmTexts(alarmData, out message, out text, out help);
            // Each parameter value is translated to the agent's culture and then used as a format
            // argument for all three texts.
            var parameter = alarmData.ParameterValues.Select(x => GuiTranslation.Translate(x, SNMPNorthbound.CultureInfo)).ToArray();
            // Falls back to the plain SourceId when the alarm has no element address.
            var sourceId = alarmData.ElementAddress?.ToString() ?? alarmData.SourceId;

            // Booleans map to 1 for true and 2 for false, and enums are published as their integer
            // values. The texts are composite format strings, so a {0} in a message becomes the
            // first translated parameter.
            var values = new[]
            {
                alarmData.AlarmId.ToString(),
                ((int) alarmData.AlarmType).ToString(),
                alarmData.AlarmCode.ToString(),
                ((int) alarmData.Severity).ToString(),
                (alarmData.Acked ? 1 : 2).ToString(),
                (alarmData.Cleared ? 1 : 2).ToString(),
                ae,
                sourceId,
                alarmData.Created.ToString(),
                alarmData.Modified.ToString(),
                alarmData.LastOccurrence.ToString(),
                alarmData.Counter.ToString(),
                string.Format(message, parameter),
                string.Format(text, parameter),
                string.Format(help, parameter),
            };
            SNMPNorthbound.AddRowToSNMPTable(xtranAlarmTable, RowIndex, values);
            // The raised trap carries the columns read back from the agent, so it is sent only
            // after AddRowToSNMPTable.
            SNMPNorthbound.SendTrap("xtranAlarmRaised", GetVariables());
        }

        public void RemoveDataFromSnmpAgent()
        {
            // Taken while the row still exists, so the deleted trap can carry it.
            var idVariable = GetIdVariable();
            SNMPNorthbound.RemoveRowFromSNMPTable(xtranAlarmTable, RowIndex);
            SNMPNorthbound.SendTrap("xtranAlarmDeleted", idVariable);
        }

        public List<Variable> GetVariables()
        {
            return columns.Select((columnName) => SNMPNorthbound.GetVariable(xtranAlarmTable, columnName, RowIndex)).ToList();
        }

        public Variable GetIdVariable()
        {
            return SNMPNorthbound.GetVariable(xtranAlarmTable, idKey, RowIndex);
        }

        private void GetAlarmTexts(AlarmData alarmData, out string message, out string text, out string help)
        {
            // A translation for the alarm's module and code wins; any text that comes back null
            // falls back to the one stored in the alarm.
            GuiTranslation.TranslateOrNull(alarmData.AlarmCode.ModuleId, alarmData.AlarmCode.Code, out message, out text, out help, SNMPNorthbound.CultureInfo);
            message = message ?? alarmData.Message;
            text = text ?? alarmData.Text;
            help = help ?? alarmData.Help;
            // For module 1 with code 8, the stored message and text replace the translations,
            // while help still prefers the translation.
            if (alarmData.AlarmCode.Equals(new AlarmCode(1, 8)))
            {
                text = alarmData.Text;
                message = alarmData.Message;
            }
        }

        private void UpdateSnmp(AlarmData originalAlarm, AlarmData newAlarm)
        {
            // With no previous data there is nothing to compare, so only the field assignment in
            // the setter takes effect.
            if (originalAlarm == null)
            {
                return;
            }

            // Records whether any column changed, so several changes still produce a single trap.
            bool trapSend = false;

            // Only acknowledged, cleared, modified time, last occurrence and occurrence count are
            // compared and rewritten; other fields such as severity or the texts are not pushed to
            // the row.
            if (originalAlarm.Acked != newAlarm.Acked)
            {
                SNMPNorthbound.ChangeValueInSNMPTable(xtranAlarmAcknowledgedKey, RowIndex, newAlarm.Acked ? 1.ToString() : 2.ToString());
                trapSend = true;
            }

            if (originalAlarm.Cleared != newAlarm.Cleared)
            {
                SNMPNorthbound.ChangeValueInSNMPTable(xtranAlarmClearedKey, RowIndex, newAlarm.Cleared ? 1.ToString() : 2.ToString());
                trapSend = true;
            }

            if (originalAlarm.Modified != newAlarm.Modified)
            {
                SNMPNorthbound.ChangeValueInSNMPTable(xtranAlarmModifiedTimeKey, RowIndex, newAlarm.Modified.ToString());
                trapSend = true;
            }

            if (originalAlarm.LastOccurrence != newAlarm.LastOccurrence)
            {
                SNMPNorthbound.ChangeValueInSNMPTable(xtranAlarmLastOccurenceKey, RowIndex, newAlarm.LastOccurrence.ToString());
                trapSend = true;
            }

            if (originalAlarm.Counter != newAlarm.Counter)
            {
                SNMPNorthbound.ChangeValueInSNMPTable(xtranAlarmOccurencesKey, RowIndex, newAlarm.Counter.ToString());
                trapSend = true;
            }

            // E.g. an alarm that is both acknowledged and re-timed updates two columns and sends
            // one changed trap.
            if (trapSend)
            {
                SNMPNorthbound.SendTrap("xtranAlarmChanged", GetVariables());
            }
        }
    }
}
