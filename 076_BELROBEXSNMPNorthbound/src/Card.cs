/*
 * Represents a card of a network element as a row of the module table in the SNMP agent, linked to
 * its parent through the parent's id identifier. Its row index extends the parent's row index with
 * a one-based card number. InitInSnmp adds the row and sends a created trap, and alarm state
 * changes go through DoUpdateAndSendTrap. Removal drops every child port before the card's own
 * row. The service access, row index and lock come from the Element base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dart.Snmp;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.IocContainer;
using BELROBEX.ElementManager;

namespace BELROBEX.SNMPNorthbound
{
    public class Card : Element, IElement
    {
        #region SnmpKeys
        private static string xtranModuleTable = "xtranModuleTable";
        private static string idKey = "xtranModuleId";
        private static string alarmStateKey = "xtranModuleOperationalState";
        #endregion
        /// <summary>
        /// Kept so InitInSnmp can build the row values.
        /// </summary>
        private readonly NetworkElementData networkElementData;
        /// <summary>
        /// Order of the row values built in InitInSnmp and of the trap variables returned by
        /// GetVariables.
        /// </summary>
        private readonly string[] columns = { idKey, "xtranModuleName", "xtranModuleType", "xtranModuleParent", alarmStateKey };

        private AlarmStateProperty.Values alarmState;

        #region IElement
        public AlarmStateProperty.Values AlarmState
        {
            set
            {
                // Only a real change rewrites the operational state column and sends a modified
                // trap; the property has no getter.
                if (alarmState != value)
                {
                    lock (LockingObject)
                    {
                        alarmState = value;
                        // The column receives the enum's integer value; GetVariables is passed as
                        // a delegate to build the trap payload.
                        SNMPNorthbound.DoUpdateAndSendTrap(alarmStateKey, ((int)value).ToString(), RowIndex, "xtranModuleModified", GetVariables);
                    }
                }
            }
        }

        public string MibTableName
        {
            get
            {
                return xtranModuleTable;
            }
        }

        public string MibIdColumnName
        {
            get
            {
                return idKey;
            }
        }

        #endregion

        public Card(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData)
        {
            this.networkElementData = networkElementData;
            Parent = parent;
            // Card ids are published one-based: parent row "5" and card id 0 give "5.1". The id
            // column in InitInSnmp adds the same 1.
            RowIndex = ((IElement)parent).RowIndex + "." + (networkElementData.Id + 1);
            // New cards are published as in service until AlarmState is first assigned.
            alarmState = AlarmStateProperty.Values.InService;
        }

        public void InitInSnmp()
        {
            var methodResult = new MethodResult();
            // If the parent's identifier cannot be found, the error is logged and neither the row
            // nor the created trap is produced.
            var parentId = SNMPNorthbound.GetIidOfIdColumn(((IAddressedElement)Parent).GetElementAddress(), ref methodResult);
            if (!methodResult.Success)
            {
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, string.Format("Error when searching for oid of parent for card. {0}", methodResult));
                return;
            }

            var values = new[]
            {
                (networkElementData.Id + 1).ToString(), 
                networkElementData.Name,
                networkElementData.Type,
                parentId,
                ((int) alarmState).ToString()
            };
            SNMPNorthbound.AddRowToSNMPTable(xtranModuleTable, RowIndex, values);
            SNMPNorthbound.SendTrap("xtranModuleCreated", GetVariables());
        }

        public void RemoveDataFromSnmpAgent()
        {
            var result = new MethodResult();
            // Ports are removed first. If listing them fails, the error is logged, the card row
            // stays in the agent and no deleted trap is sent.
            result = RemovePortsFromSnmp(result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, string.Format("Error when removing ports for card {0}. {1}", Name, result));
                return;
            }

            var idVariable = GetIdVariable();
            SNMPNorthbound.RemoveRowFromSNMPTable(xtranModuleTable, RowIndex);
            SNMPNorthbound.SendTrap("xtranModuleDeleted", idVariable);
        }

        private MethodResult RemovePortsFromSnmp(MethodResult result)
        {
            var ports = GetChildren<Port>(ref result);
            // When there are no ports or listing failed, nothing is removed and the result goes
            // back to RemoveDataFromSnmpAgent.
            if (ports.Any() && result.Success)
            {
                foreach (var port in ports)
                {
                    port.RemoveDataFromSnmpAgent();
                }
            }
            return result;
        }

        #region ISnmpData

        public List<Variable> GetVariables()
        {
            return columns.Select((columnName) => SNMPNorthbound.GetVariable(MibTableName, columnName, RowIndex)).ToList();
        }

        public Variable GetIdVariable()
        {
            return SNMPNorthbound.GetVariable(MibTableName, idKey, RowIndex);
        }

        #endregion
    }
}
