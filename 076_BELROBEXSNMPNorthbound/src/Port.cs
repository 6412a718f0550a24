/*
 * Mirrors one port as a row of the SNMP port table, linked to its parent element, and reports
 * creation, removal and alarm-state changes as traps. The row index extends the parent's index.
 * InitInSnmp needs the IID of the parent's id column before it can write the row.
 */
using System.Collections.Generic;
using System.Linq;
using Dart.Snmp;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ElementManager;

namespace BELROBEX.SNMPNorthbound
{
    public class Port : Element, IElement
    {
        private static string xtranPortTable = "xtranPortTable";
        private static string idKey = "xtranPortId";
        private static string alarmStateKey = "xtranPortOperationalState";

        /// <summary>
        /// Alarm-state writes lock this private object, not the base class's LockingObject.
        /// </summary>
        private readonly object lockingObject = new object();

        private readonly NetworkElementData networkElementData;

        private INetworkElement portParent;

        private AlarmStateProperty.Values alarmState;

        public AlarmStateProperty.Values AlarmState
        {
            set
            {
                if (alarmState != value)
                {
                    lock (lockingObject)
                    {
                        // Only a changed value is stored and written, with the int value of the
                        // enum as the cell text.
                        alarmState = value;
                        SNMPNorthbound.DoUpdateAndSendTrap(
                            alarmStateKey,
                            ((int)value).ToString(),
                            RowIndex,
                            "xtranPortModified",
                            GetVariables);
                    }
                }
            }
        }

        public string MibTableName => xtranPortTable;
        public string MibIdColumnName => idKey;

        /// <summary>
        /// Same order as the row in InitInSnmp; GetVariables returns variables in this order.
        /// </summary>
        private readonly string[] columns = {idKey, "xtranPortName", "xtranPortType", "xtranPortParent", alarmStateKey};

        public Port(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData)
        {
            this.networkElementData = networkElementData;
            Parent = parent;
            // Example: a parent with RowIndex "7" and a port with id 3 give "7.3".
            RowIndex = (parent as IElement).RowIndex + "." + networkElementData.Id;
            alarmState = AlarmStateProperty.Values.InService;
        }

        public void InitInSnmp()
        {
            var result = new MethodResult();
            var parentOid = SNMPNorthbound.GetIidOfIdColumn(Parent.GetElementAddress(), ref result);
            // Without the parent's IID the port row is not added and no created trap is sent; the
            // error is only logged.
            if (!result.Success)
            {
                Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Error, "Error when searching for oid of parent for card." + result);
                return;
            }
            var row = new[]
                      {
                          networkElementData.Id.ToString(),
                          networkElementData.Name,
                          networkElementData.Type,
                          parentOid,
                          ((int) alarmState).ToString()
                      };
            SNMPNorthbound.AddRowToSNMPTable(xtranPortTable, RowIndex, row);

            SNMPNorthbound.SendTrap("xtranPortCreated", GetVariables());
        }

        public void RemoveDataFromSnmpAgent()
        {
            // The id variable is fetched before the row is removed and then sent with the deleted
            // trap.
            var portId = GetIdVariable();
            SNMPNorthbound.RemoveRowFromSNMPTable(xtranPortTable, RowIndex);
            SNMPNorthbound.SendTrap("xtranPortDeleted", portId);
        }

        public List<Variable> GetVariables()
        {
            // Indexed by the compound RowIndex, whereas Node indexes its variables by Id.
            return columns
                .Select(columnName => SNMPNorthbound.GetVariable(MibTableName, columnName, RowIndex))
                .ToList();
        }

        public Variable GetIdVariable()
        {
            return SNMPNorthbound.GetVariable(MibTableName, idKey, RowIndex);
        }
    }
}
