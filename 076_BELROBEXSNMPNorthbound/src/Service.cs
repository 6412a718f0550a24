/*
 * Mirrors one service as a row of the SNMP service table, built from the service's address and
 * type. It reports creation, removal and changes of alarm state or name as traps. The setters
 * write single cells through DoUpdateAndSendTrap under a private lock, and only when the value
 * changes. InitInSnmp writes the whole row from the fields the setters keep.
 */
using System.Collections.Generic;
using System.Linq;
using Dart.Snmp;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.IocContainer;

namespace BELROBEX.SNMPNorthbound
{
    public class Service : IService
    {
        private static string xtranServiceTable = "xtranServiceTable";
        private static string idKey = "xtranServiceId";
        private static string alarmStateKey = "xtranServiceAlarmState";
        private static string nameKey = "xtranServiceName";
        private static string trapNameModified = "xtranServiceModified";
        private readonly object lockingObject = new object();

        private string serviceType;
        private AlarmSeverity alarmState;
        private string name;

        private readonly string[] columns = {idKey, nameKey, "xtranServiceType", alarmStateKey};

        /// <summary>
        /// Resolved from the container on every access.
        /// </summary>
        private ISNMPNorthbound SNMPNorthbound => IoContainer.Container.GetInstanceOf<ISNMPNorthbound>();

        public string MibTableName => xtranServiceTable;
        public string MibIdColumnName => idKey;
        /// <summary>
        /// Taken from the address id in the constructor and used both as the row index and as the
        /// id cell.
        /// </summary>
        public string RowIndex { get; set; }
        public Address Address { get; set; }

        public AlarmSeverity AlarmState
        {
            set
            {
                // An unchanged severity writes nothing and sends no trap; the cell stores the int
                // value of the enum.
                if (alarmState != value)
                {
                    lock (lockingObject)
                    {
                        alarmState = value;
                        SNMPNorthbound.DoUpdateAndSendTrap(
                            alarmStateKey,
                            ((int)value).ToString(),
                            RowIndex,
                            trapNameModified,
                            GetVariables);
                    }
                }
            }
        }

        public string Name
        {
            set
            {
                // Same rule for the name, which is written as given.
                if (name != value)
                {
                    lock (lockingObject)
                    {
                        name = value;
                        SNMPNorthbound.DoUpdateAndSendTrap(
                            nameKey,
                            value,
                            RowIndex,
                            trapNameModified,
                            GetVariables);
                    }
                }
            }
        }

        public Service(IServiceBasicInfo serviceBasicInfo)
        {
            Address = serviceBasicInfo.Address;
            // The initial name comes from the address; setting Name later updates the field and
            // the agent, not Address.
            name = Address.Name;
            serviceType = serviceBasicInfo.ServiceType;
            RowIndex = Address.Id.ToString();
            // Starts at None until AlarmState is set.
            alarmState = AlarmSeverity.None;
        }

        public void InitInSnmp()
        {
            // The type cell holds the service type translated with the agent's culture, while
            // serviceType keeps the untranslated value; cell order matches columns.
            var row = new[]
                      {
                          RowIndex,
                          name,
                          GuiTranslation.Translate(
                              serviceType,
                              ModuleType.IWCF,
                              SNMPNorthbound.CultureInfo),
                          ((int) alarmState).ToString()
                      };
            SNMPNorthbound.AddRowToSNMPTable(xtranServiceTable, RowIndex, row);
            SNMPNorthbound.SendTrap("xtranServiceCreated", GetVariables());
        }

        public void RemoveDataFromSnmpAgent()
        {
            // Fetched before the row is removed, then sent with the deleted trap.
            var serviceId = GetIdVariable();
            SNMPNorthbound.RemoveRowFromSNMPTable(xtranServiceTable, RowIndex);
            SNMPNorthbound.SendTrap("xtranServiceDeleted", serviceId);
        }

        public List<Variable> GetVariables()
        {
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
