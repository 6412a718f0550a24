/*
 * Mirrors one connection as a row of the tunnel table in the SNMP agent, keyed by the connection's
 * address id. InitInSnmp adds the row with a translated topology type and sends a created trap.
 * Each later Name or AlarmState assignment updates one column and sends the shared modified trap.
 * RemoveDataFromSnmpAgent reads the id variable, drops the row and sends a deleted trap. Name and
 * AlarmState are write-only, with their current values held in private fields.
 */
using System.Collections.Generic;
using Dart.Snmp;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using System.Linq;
using BELROBEX.ElementManager;
using BELROBEX.GuiRD;

namespace BELROBEX.SNMPNorthbound
{
    public class Connection : IConnection
    {
        private const string xtranTunnelTable = "xtranTunnelTable";

        #region SnmpKeys
        private const string idKey = "xtranTunnelId";
        private const string alarmStateKey = "xtranTunnelAlarmState";
        private const string nameKey = "xtranTunnelName";
        private const string trapNameModified = "xtranTunnelModified";
        #endregion

        private readonly object lockingObject = new object();
        private readonly string[] columns = 
        {
                idKey,
                nameKey,
                "xtranTunnelType",
                alarmStateKey
        };
        /// <summary>
        /// Kept untranslated; InitInSnmp translates it with the wizard module into the agent's
        /// culture.
        /// </summary>
        private readonly string topologyType;
        private string name;
        private AlarmSeverity alarmState;

        private ISNMPNorthbound SNMPNorthbound => IoContainer.Container.GetInstanceOf<ISNMPNorthbound>();

        public string MibTableName => xtranTunnelTable;
        public string MibIdColumnName => idKey;
        public string RowIndex { get; set; }

        public string Name
        {
            set
            {
                // An unchanged name is ignored; a new one is stored and written to the name
                // column, followed by a modified trap.
                if (name != value)
                {
                    lock (lockingObject)
                    {
                        name = value;
                        SNMPNorthbound.DoUpdateAndSendTrap(nameKey, value, RowIndex, trapNameModified, GetVariables);
                    }
                }
            }
        }
        public Address Address { get; set; }
        public AlarmSeverity AlarmState
        {
            set
            {
                // Assigning the same severity again does nothing; otherwise its integer value is
                // written to the alarm state column under the lock.
                if (alarmState != value)
                {
                    lock (lockingObject)
                    {
                        alarmState = value;
                        SNMPNorthbound.DoUpdateAndSendTrap(alarmStateKey, ((int)value).ToString(), RowIndex, trapNameModified, GetVariables);
                    }
                }
            }
        }

        public Connection(ConnectionBasicInfo connectionBasicInfo)
        {
            this.Address = connectionBasicInfo.Address;
            // The initial name comes from the address; later Name assignments change only this
            // field and the agent row, not Address.Name.
            this.name = this.Address.Name;
            this.topologyType = connectionBasicInfo.TopologyType;
            // The address id is both the row index and the id column value, e.g. id 17 gives row
            // "17".
            RowIndex = this.Address.Id.ToString();
            // Published as the integer value of None until AlarmState is first assigned.
            this.alarmState = AlarmSeverity.None;
        }

        public void InitInSnmp()
        {
            var values = new[] 
            {
                RowIndex,
                name,
                GuiTranslation.Translate(topologyType, ModuleType.Wizard, SNMPNorthbound.CultureInfo),
                ((int)alarmState).ToString()
            };
            SNMPNorthbound.AddRowToSNMPTable(xtranTunnelTable, RowIndex, values);
            SNMPNorthbound.SendTrap("xtranTunnelCreated", GetVariables());
        }

        public void RemoveDataFromSnmpAgent()
        {
            // Read while the row still exists, so the deleted trap can carry it.
            var idVariable = GetIdVariable();
            SNMPNorthbound.RemoveRowFromSNMPTable(xtranTunnelTable, RowIndex);
            SNMPNorthbound.SendTrap("xtranTunnelDeleted", idVariable);
        }

        public List<Variable> GetVariables()
        {
            return columns.Select((columnName) => SNMPNorthbound.GetVariable(MibTableName, columnName, RowIndex)).ToList();
        }

        public Variable GetIdVariable()
        {
            return SNMPNorthbound.GetVariable(MibTableName, idKey, RowIndex);
        }
    }
}
