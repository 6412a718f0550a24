/*
 * Mirrors one link between two end points as a row of the link table in the SNMP agent, keyed by
 * the link address id. InitInSnmp stores the agent identifiers of both end points, looked up
 * through GetIidOfIdColumn. Later name and state changes update one column each and send a
 * modified trap. Removal drops the row and sends a deleted trap with the id read beforehand. The
 * link's name is kept on its address object, which is changed in place.
 */
using System.Collections.Generic;
using Dart.Snmp;
using BELROBEX.Common;
using BELROBEX.IocContainer;
using BELROBEX.Links;
using System.Linq;
using BELROBEX.ElementManager;
using BELROBEX.GuiRD;

namespace BELROBEX.SNMPNorthbound
{
    public class Link : ILink
    {
        #region SnmpKeys
        private static string xtranLinkTable = "xtranLinkTable";
        private static string idKey = "xtranLinkId";
        private static string alarmStateKey = "xtranLinkOperationalState";
        private static string nameKey = "xtranLinkName";
        private static string trapNameModified = "xtranLinkModified";
        #endregion
        private readonly object lockingObject = new object();
        private readonly string[] columns = 
        {
                idKey,
                nameKey,
                "xtranLinkType",
                "xtranLinkFromPort",
                "xtranLinkToPort",
                alarmStateKey
        };

        private AlarmStateProperty.Values alarmState;

        private ISNMPNorthbound SNMPNorthbound => IoContainer.Container.GetInstanceOf<ISNMPNorthbound>();

        public string MibTableName => xtranLinkTable;
        public string MibIdColumnName => idKey;
        public string RowIndex { get; set; }
        public IWCFNetworkMonitor NetworkMonitor { get; set; }

        public LinkData LinkData { get; set; }
        public string Name
        {
            get
            {
                // Returns the address's string form, which is also what the setter publishes.
                return LinkData.LinkAddress.ToString();
            }
            set
            {
                // Compares and writes Address.Name, but the value sent to the agent is the
                // getter's string form.
                if (((Address)LinkData.LinkAddress).Name != value)
                {
                    lock (lockingObject)
                    {
                        ((Address)LinkData.LinkAddress).Name = value;
                        SNMPNorthbound.DoUpdateAndSendTrap(nameKey, Name, RowIndex, trapNameModified, GetVariables);
                    }
                }
            }
        }

        public AlarmStateProperty.Values AlarmState
        {
            set
            {
                if (alarmState != value)
                {
                    lock (lockingObject)
                    {
                        alarmState = value;
                        SNMPNorthbound.DoUpdateAndSendTrap(alarmStateKey, ((int) value).ToString(), RowIndex, trapNameModified, GetVariables);
                    }
                }
            }
        }

        public Link(LinkData linkData)
        {
            LinkData = linkData;
            // The row index is the address id, e.g. id 8 gives row "8".
            RowIndex = ((Address)LinkData.LinkAddress).Id.ToString();
            // A non-empty link name overrides the address name, changing the address object inside
            // the passed LinkData.
            if (!string.IsNullOrEmpty(LinkData.LinkName))
            {
                ((Address)LinkData.LinkAddress).Name = LinkData.LinkName;
            }

            // Published as in service until AlarmState is first assigned.
            alarmState = AlarmStateProperty.Values.InService;
        }

        public void InitInSnmp()
        {
            var methodResult = new MethodResult();
            // Both lookups share one result object that is not inspected; the returned strings go
            // into the from and to port columns.
            var firstEnd = SNMPNorthbound.GetIidOfIdColumn(LinkData.LinkAddress.FirstEndPoint, ref methodResult);
            var secondEnd = SNMPNorthbound.GetIidOfIdColumn(LinkData.LinkAddress.SecondEndPoint, ref methodResult);

            // The link type is translated with the main application module into the agent's
            // culture.
            var values = new[]
                {
                    RowIndex,
                    Name,
                    GuiTranslation.Translate(LinkData.LinkType, ModuleType.MainApp, SNMPNorthbound.CultureInfo),
                    firstEnd,
                    secondEnd,
                    ((int)alarmState).ToString()
                    
                };
            SNMPNorthbound.AddRowToSNMPTable(xtranLinkTable, RowIndex, values);
            SNMPNorthbound.SendTrap("xtranLinkCreated", GetVariables());
        }

        public void RemoveDataFromSnmpAgent()
        {
            // Read before the row is removed, so the deleted trap can carry it.
            var idVariable = GetIdVariable();
            SNMPNorthbound.RemoveRowFromSNMPTable(xtranLinkTable, RowIndex);
            SNMPNorthbound.SendTrap("xtranLinkDeleted", idVariable);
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
