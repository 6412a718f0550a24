/*
 * Mirrors one network element as a row of the SNMP device table and reports each change as a trap.
 * InitInSnmp writes the whole row and sends the created trap. After that, the state setters and
 * UpdateName rewrite single cells through DoUpdateAndSendTrap, all under the base class's
 * LockingObject. RemoveDataFromSnmpAgent removes the child ports first, and only then the node
 * row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Dart.Snmp;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ElementManager;
using BELROBEX.IocContainer;

namespace BELROBEX.SNMPNorthbound
{
    public class Node : Element, INode
    {
        private static string xtranDeviceTable = "xtranDeviceTable";
        private static string lineStateKey = "xtranDeviceLineState";
        private static string alarmStateKey = "xtranDeviceOperationalState";
        private static string connectionStateKey = "xtranDeviceConnectionState";
        private static string idKey = "xtranDeviceId";
        private static string nameKey = "xtranDeviceName";
        private static string trapNameModified = "xtranDeviceModified";

        /// <summary>
        /// Last values written to the agent; the setters compare against them, so an unchanged
        /// value writes nothing and sends no trap.
        /// </summary>
        private LineState.Values lineState;

        private AlarmStateProperty.Values alarmState;

        private ConnectionState.Values connectionState;

        public ConnectionState.Values ConnectionState
        {
            set
            {
                if (connectionState != value)
                {
                    lock (LockingObject)
                    {
                        connectionState = value;
                        // The cell holds the int value of the enum. GetVariables is handed over
                        // uncalled as a delegate, not invoked here.
                        SNMPNorthbound.DoUpdateAndSendTrap(
                            connectionStateKey,
                            ((int) value).ToString(),
                            RowIndex,
                            trapNameModified,
                            GetVariables);
                    }
                }
            }
        }

        public LineState.Values LineState
        {
            set
            {
                if (lineState != value)
                {
                    lock (LockingObject)
                    {
                        lineState = value;
                        SNMPNorthbound.DoUpdateAndSendTrap(
                            lineStateKey,
                            ((int) value).ToString(),
                            RowIndex,
                            trapNameModified,
                            GetVariables);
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
                    lock (LockingObject)
                    {
                        alarmState = value;
                        SNMPNorthbound.DoUpdateAndSendTrap(
                            alarmStateKey,
                            ((int) value).ToString(),
                            RowIndex,
                            trapNameModified,
                            GetVariables);
                    }
                }
            }
        }

        public string MibTableName => xtranDeviceTable;
        public string MibIdColumnName => idKey;

        private readonly NetworkElementData networkElementData;
        /// <summary>
        /// Same order as the row built in InitInSnmp, and GetVariables returns variables in this
        /// order, so the two must change together.
        /// </summary>
        private readonly string[] columns = {idKey, nameKey, "xtranDeviceNumber", "xtranDeviceType", lineStateKey, alarmStateKey, connectionStateKey};

        public Node(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData)
        {
            this.networkElementData = networkElementData;
            // Port builds its own index by appending to its parent's RowIndex.
            RowIndex = networkElementData.Id.ToString();
            // These starting values are what InitInSnmp writes until a setter reports otherwise.
            lineState = BELROBEX.ElementManager.LineState.Values.Offline;
            alarmState = AlarmStateProperty.Values.InService;
            connectionState = BELROBEX.ElementManager.ConnectionState.Values.Offline;
        }

        public void InitInSnmp()
        {
            var number = GetNumber();
            var newLineState = GetLineState();

            // OMS nodes get their number from a property lookup and a fixed line state; other
            // nodes use their id and the cached line state.
            var row = new[]
                      {
                          networkElementData.Id.ToString(),
                          networkElementData.Name,
                          number,
                          networkElementData.Type,
                          newLineState,
                          ((int) alarmState).ToString(),
                          ((int) connectionState).ToString()
                      };
            SNMPNorthbound.AddRowToSNMPTable(xtranDeviceTable, RowIndex, row);

            // Sent only after the row is added, with the variables looked up for this node.
            SNMPNorthbound.SendTrap("xtranDeviceCreated", GetVariables());
        }

        private string GetNumber()
        {
            return SNMPNorthbound.IsOms(networkElementData.Type) ?
                GetOmsNumber() :
                networkElementData.Id.ToString();
        }

        private string GetOmsNumber()
        {
            // Note: Trying to deserialize, but the number is probably not deserialized yet, so we have to retry.
            var maxRetryCount = SNMPNorthbound.GetAppSetting("SnmpOmsNodeNumberMaxRetryCount", 5);
            var retry = true;
            // Note : string.Empty is only used before it's initialized.
            var number = string.Empty;
            for (var retryCount = 0; retryCount < maxRetryCount && retry; retryCount++)
            {
                MethodResult result;
                var omsNumberProperty = SNMPNorthbound.GetPropertyData(Number, networkElementData.ElementAddress, new PropertyIdentifier(nameof(NodeNumber)), out result);
                number = omsNumberProperty?.GetValue()?.ToString() ?? string.Empty;
                // Retry only when the lookup failed and the value read is exactly "0". A missing
                // property gives an empty string and ends the loop at once, as does any successful
                // lookup.
                retry = number == "0" && !result.Success;
                if (retry)
                {
                    Logging.Write(
                        KnownTracer.SNMPNorthbound,
                        TracingLevel.Warning,
                        $"Did not found number of OMS node {networkElementData.ElementAddress}. Error was {string.Join(",", result.Errors)}. Received number was {number}. Retry count = {retryCount + 1} out of {maxRetryCount}. Sleep 50ms.");
                    // Example: with the default of 5 and every attempt failing with "0", this
                    // sleeps five times, about 250 ms in all, then the error is logged and "0" is
                    // returned.
                    Thread.Sleep(50);
                }
            }
            if (retry)
            {
                Logging.Write(
                    KnownTracer.SNMPNorthbound,
                    TracingLevel.Error,
                    "Did not found number of OMS node");
            }
            return number;
        }

        private string GetLineState()
        {
            // OMS nodes start with the fixed "2" whatever lineState holds; the LineState setter
            // can still overwrite that cell later.
            return SNMPNorthbound.IsOms(networkElementData.Type) ?
                "2" :
                ((int) lineState).ToString();
        }

        public void RemoveDataFromSnmpAgent()
        {
            var result = new MethodResult();
            result = RemovePortsFromSnmp(result);
            // If listing the child ports fails, nothing more is removed: the node row stays and no
            // deleted trap is sent.
            if (!result.Success)
            {
                Logging.Write(KnownTracer.SNMPNorthbound, TracingLevel.Error, $"Error when removing ports for node {Name}. {result}");
                return;
            }
            // Fetched while the row still exists, then sent with the deleted trap once the row is
            // gone.
            var nodeId = GetIdVariable();
            SNMPNorthbound.RemoveRowFromSNMPTable(xtranDeviceTable, RowIndex);
            SNMPNorthbound.SendTrap("xtranDeviceDeleted", nodeId);
        }

        private MethodResult RemovePortsFromSnmp(MethodResult result)
        {
            // Ports are removed only when the listing succeeded. Each one removes its own row and
            // sends its own trap; the result goes back for the caller to check.
            var ports = GetChildren<Port>(ref result);
            if (ports.Any() && result.Success)
            {
                foreach (var port in ports)
                {
                    port.RemoveDataFromSnmpAgent();
                }
            }
            return result;
        }

        public void UpdateName(string name)
        {
            // No change check and no cached name here, so each call rewrites the cell and sends a
            // modified trap.
            lock (LockingObject)
            {
                SNMPNorthbound.DoUpdateAndSendTrap(nameKey, name, RowIndex, trapNameModified, GetVariables);
            }
        }

        public List<Variable> GetVariables()
        {
            return columns
                .Select(columnName => SNMPNorthbound.GetVariable(MibTableName, columnName, Id.ToString()))
                .ToList();
        }

        public Variable GetIdVariable()
        {
            return SNMPNorthbound.GetVariable(MibTableName, idKey, Id.ToString());
        }

        public override Address GetElementAddress()
        {
            // Falls back to the base address when the element data carries none.
            return networkElementData.ElementAddress ?? base.GetElementAddress();
        }
    }
}
