using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.SNMP;
using BELROBEX.SNMP.DART;
using BELROBEX.SNMPNorthbound;
using Dart.Snmp;
using Xunit;
using SNMPErrorCode = BELROBEX.Common.SNMPErrorCode;
using SNMPType = BELROBEX.Common.SNMPType;
using IPEndPoint = System.Net.IPEndPoint;

namespace BELROBEX.Tests.SNMP
{
    /// <summary>
    /// The project's SNMP manager (074 over 075) against the northbound's agent (SnmpNorthboundAgent with
    /// the TXCare MIB), which answers each request with CreateResponse as SNMPNorthbound does. The manager
    /// sends every request to port 161, so each test's agent has its own loopback address.
    /// </summary>
    public class SnmpTests
    {
        private const string DeviceTable = "xtranDeviceTable";

        private static SnmpNorthboundAgent StartAgent(string ip)
        {
            var agent = new SnmpNorthboundAgent();
            agent.Mib.Reset();
            using (Stream mib = typeof(ISNMPNorthbound).Assembly.GetManifestResourceStream("BELROBEX.SNMPNorthbound.TXCareMIB.mib"))
            {
                agent.Mib.Parse(mib);
                agent.Mib.GenerateNodes();
            }
            agent.Start((a, request, state) => a.Send(a.CreateResponse(request), request.Origin),
                new IPEndPoint(IPAddress.Parse(ip), SNMPManager_Dart.NODE_SNMP_PORT), true, null);
            return agent;
        }

        /// <summary>A row as SNMPNorthbound.AddRowToSNMPTable adds it: one variable per column at the row index.</summary>
        private static void AddRow(SnmpNorthboundAgent agent, string table, string rowIndex, params string[] data)
        {
            MibNode[] columns = agent.GetMibTableColumns(table);
            for (int i = 0; i < columns.Length; i++)
            {
                var variable = new Variable(columns[i], data[i], rowIndex);
                agent.Variables[variable.Id] = variable;
            }
        }

        private static SNMPManager Manager(int retries = 1)
        {
            return new SNMPManager(1000, retries, 0, 0, new SNMPSecurityParameters { UseSNMPv2 = true, SNMPCommunity = "public" });
        }

        [Fact]
        public void ManagerReadsAValueAndWalksATableOfTheAgent()
        {
            const string ip = "127.0.0.21";
            SnmpNorthboundAgent agent = StartAgent(ip);
            agent.Variables.Add(new Variable(agent.Mib["sysName"], "BELROBEX northbound"));
            AddRow(agent, DeviceTable, "3", "3", "Node A", "3", "Nx010", "1", "2", "0");
            AddRow(agent, DeviceTable, "12", "12", "Node B", "12", "Nx010", "1", "2", "1");
            string nameColumn = agent.Mib["xtranDeviceName"].Oid;

            using (SNMPManager manager = Manager())
            {
                var result = new MethodResult();
                string sysName = manager.Read<string>(ip, agent.Mib["sysName"].GetIid(), SNMPType.OctetString, ref result);
                List<string> rows = manager.ReadTable(ip, agent.Mib[DeviceTable].Oid, ref result);
                List<string> names = manager.ReadColumnTableRows<string>(ip, nameColumn, SNMPType.OctetString, ref result).ToList();
                int connectionState = manager.Read<int>(ip, agent.Mib["xtranDeviceConnectionState"].Oid + ".12", SNMPType.Integer, ref result);

                Assert.True(result.Success, result.ToString());
                Assert.Equal("BELROBEX northbound", sysName);
                Assert.Equal(new[] { "3", "12" }, rows);
                Assert.Equal(new[] { "Node A", "Node B" }, names);
                Assert.Equal(1, connectionState);
            }
        }

        [Fact]
        public void AgentTakesAWriteToAWritableObjectAndRefusesOneToAReadOnlyObject()
        {
            const string ip = "127.0.0.22";
            SnmpNorthboundAgent agent = StartAgent(ip);
            agent.Variables.Add(new Variable(agent.Mib["sysLocation"], "Ghent"));
            agent.Variables.Add(new Variable(agent.Mib["xtranAddonStateInfo"], "all well"));

            using (SNMPManager manager = Manager())
            {
                var written = new MethodResult();
                manager.Write(ip, agent.Mib["sysLocation"].GetIid(), "Brussels", SNMPType.OctetString, ref written);
                var refused = new MethodResult();
                manager.Write(ip, agent.Mib["xtranAddonStateInfo"].GetIid(), "changed", SNMPType.OctetString, ref refused);

                Assert.True(written.Success, written.ToString());
                Assert.Equal("Brussels", agent.Variables[agent.Mib["sysLocation"].GetIid()].Value.ToString());
                Assert.True(refused.Contains(ErrorCode.ErrorDomain.SnmpServer, (int)SNMPErrorCode.dartErrorCode), refused.ToString());
                Assert.Equal("all well", agent.Variables[agent.Mib["xtranAddonStateInfo"].GetIid()].Value.ToString());
            }
        }

        [Fact]
        public void TrapSentByTheAgentReachesTheManagersCallback()
        {
            const int trapPort = 16162;
            var received = new List<Tuple<string, string, object>>();
            var arrived = new ManualResetEventSlim();
            using (new SNMPManager(trapPort, (from, context, oid, value) => { lock (received) { received.Add(Tuple.Create(context, oid, value)); } arrived.Set(); }))
            {
                var agent = new SNMPAgent_Dart(new IPEndPoint(IPAddress.Loopback, 0));
                agent.SendTrap("1.3.6.1.4.1.31850.3.36.3.2", new IPEndPoint(IPAddress.Loopback, trapPort), new[]
                {
                    new SNMPAgent_Dart.SNMP_Variable<int> { Oid = "1.3.6.1.4.1.31850.3.36.2.1.1", Value = 2, SnmpType = SNMPType.Integer }
                });

                Assert.True(arrived.Wait(5000), "no trap arrived");
                Tuple<string, string, object> trap = received.Single();
                Assert.Equal("", trap.Item1);
                Assert.Equal("1.3.6.1.4.1.31850.3.36.2.1.1.0", trap.Item2);
                Assert.Equal("2", trap.Item3.ToString());
            }
        }

        /// <summary>The values the manager reads travel BER-encoded; each comes back as the SNMP type says.</summary>
        [Fact]
        public void ValuesKeepTheirSnmpTypeAcrossTheWire()
        {
            const string ip = "127.0.0.23";
            SnmpNorthboundAgent agent = StartAgent(ip);
            agent.Variables.Add(new Variable(agent.Mib["sysContact"], ""));
            string oidPrefix = "1.3.6.1.4.1.31850.99.";
            agent.Variables.Add(new Variable(oidPrefix + "1.0", new Dart.Snmp.SimpleType.Integer(-129)));
            agent.Variables.Add(new Variable(oidPrefix + "2.0", new Dart.Snmp.SimpleType.Gauge(4000000000)));
            agent.Variables.Add(new Variable(oidPrefix + "3.0", new Dart.Snmp.SimpleType.Counter64(ulong.MaxValue)));
            agent.Variables.Add(new Variable(oidPrefix + "4.0", new Dart.Snmp.SimpleType.Integer(2)));
            agent.Variables.Add(new Variable(oidPrefix + "5.0", new Dart.Snmp.SimpleType.OctetString(new string('x', 300))));

            using (SNMPManager manager = Manager())
            {
                var result = new MethodResult();
                manager.Write(ip, agent.Mib["sysContact"].GetIid(), "00-1A-2B-3C-4D-5E", SNMPType.MacAddress, ref result);

                Assert.Equal("00:1A:2B:3C:4D:5E", manager.Read<string>(ip, agent.Mib["sysContact"].GetIid(), SNMPType.MacAddress, ref result));
                Assert.Equal(-129, manager.Read<int>(ip, oidPrefix + "1.0", SNMPType.Integer, ref result));
                Assert.Equal(4000000000u, manager.Read<uint>(ip, oidPrefix + "2.0", SNMPType.Gauge, ref result));
                Assert.Equal(ulong.MaxValue, manager.Read<ulong>(ip, oidPrefix + "3.0", SNMPType.Counter64, ref result));
                Assert.False(manager.Read<bool>(ip, oidPrefix + "4.0", SNMPType.TruthValue, ref result));
                Assert.Equal(300, manager.Read<string>(ip, oidPrefix + "5.0", SNMPType.OctetString, ref result).Length);
                Assert.True(result.Success, result.ToString());
            }
        }

        [Fact]
        public void MissingObjectsUnansweredRequestsAndWrongTypesGiveTheirErrorCodes()
        {
            const string ip = "127.0.0.24";
            SnmpNorthboundAgent agent = StartAgent(ip);
            agent.Variables.Add(new Variable(agent.Mib["xtranAddonState"], "1"));

            using (SNMPManager manager = Manager(retries: 2))
            {
                var missing = new MethodResult();
                string value = manager.Read<string>(ip, agent.Mib["xtranAddonStateInfo"].GetIid(), SNMPType.OctetString, ref missing);
                Assert.Null(value);
                Assert.True(missing.Contains(ErrorCode.ErrorDomain.SnmpServer, (int)SNMPErrorCode.noSuchInstance), missing.ToString());

                var wrongType = new MethodResult();
                manager.Read<string>(ip, agent.Mib["xtranAddonState"].GetIid(), SNMPType.MacAddress, ref wrongType);
                Assert.True(wrongType.Contains(ErrorCode.ErrorDomain.SnmpServer, (int)SNMPErrorCode.invalidCastException), wrongType.ToString());

                manager.ResetRetryCounter();
                var unanswered = new MethodResult();
                manager.Read<string>("127.0.0.25", "1.3.6.1.2.1.1.5.0", SNMPType.OctetString, ref unanswered);
                Assert.True(unanswered.Contains(ErrorCode.ErrorDomain.SnmpServer, (int)SNMPErrorCode.authorizationException), unanswered.ToString());
                Assert.Equal(1, manager.RetryCounter);
            }
        }

        /// <summary>
        /// A manager in offline mode asks no agent: each walk of a table ends at once with no rows.
        /// </summary>
        [Fact]
        public void WalksOfATableInOfflineModeEndWithNoRows()
        {
            var manager = new SNMPManager_Dart(1000, 1, 1000, 1, 0, 0, true);
            string table = "1.3.6.1.4.1.31850.3.36.2.1";
            var walks = System.Threading.Tasks.Task.Run(() =>
            {
                int errorCode = 0;
                var rows = manager.ReadTable("127.0.0.26", table, ref errorCode);
                var cells = new System.Data.DataTable();
                manager.ReadCompleteTable("127.0.0.26", table, cells, new Dictionary<string, string>(), new Dictionary<string, int>(), ref errorCode);
                var names = manager.ReadColumnTableRows<string>("127.0.0.26", table + ".1.2", (int)SNMPType.OctetString, ref errorCode);
                return rows.Count + cells.Rows.Count + names.Count();
            });
            try
            {
                Assert.True(walks.Wait(5000), "a walk in offline mode did not end");
                Assert.Equal(0, walks.Result);
            }
            finally
            {
                manager.StopPolling = true;
            }
        }

        /// <summary>AddRowToSNMPTable fills a row only when the data has one value per column, in the MIB's order.</summary>
        [Fact]
        public void NorthboundMibTablesHaveTheColumnsTheModelFills()
        {
            SnmpNorthboundAgent agent = new SnmpNorthboundAgent();
            agent.Mib.Reset();
            using (Stream mib = typeof(ISNMPNorthbound).Assembly.GetManifestResourceStream("BELROBEX.SNMPNorthbound.TXCareMIB.mib"))
            {
                agent.Mib.Parse(mib);
                agent.Mib.GenerateNodes();
            }

            var expected = new Dictionary<string, int>
            {
                { "xtranDeviceTable", 7 }, { "xtranModuleTable", 5 }, { "xtranPortTable", 5 }, { "xtranLinkTable", 6 },
                { "xtranTunnelTable", 4 }, { "xtranServiceTable", 4 }, { "xtranAlarmTable", 15 }, { "xtranPerformanceTable", 7 },
            };
            foreach (var table in expected)
            {
                Assert.Equal(table.Value, agent.GetMibTableColumns(table.Key).Length);
            }
            Assert.Equal(new[] { "xtranDeviceId", "xtranDeviceName", "xtranDeviceNumber", "xtranDeviceType", "xtranDeviceLineState", "xtranDeviceOperationalState", "xtranDeviceConnectionState" },
                agent.GetMibTableColumns("xtranDeviceTable").Select(c => c.Name));
            Assert.Equal("1.3.6.1.2.1.1.4", agent.Mib["sysContact"].Oid);
            Assert.Equal("1.3.6.1.4.1.31850.3.36.3.22", agent.Mib["xtranHeartbeat"].Oid);
        }
    }
}
