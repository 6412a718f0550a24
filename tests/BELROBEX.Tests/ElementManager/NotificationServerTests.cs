using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Threading;
using BELROBEX.Alarms;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.SNMP;
using BELROBEX.SNMP.DART;
using Xunit;
using SNMPType = BELROBEX.Common.SNMPType;

namespace BELROBEX.Tests.ElementManager
{
    /// <summary>
    /// The element manager's notification server (074): traps from a node's IP update the properties
    /// registered for their OIDs, syslog messages become log events and, when severe, alarms.
    /// </summary>
    public class NotificationServerTests
    {
        private const int TrapPort = 16163;
        private const string RegisteredOid = "1.3.6.1.4.1.31850.9.1";

        private class Node : ITrapOidRegistrationOwner
        {
            public Address Address = Address.CreateAddress(null, 7, "node", 7, AddressType.NodeAddress);
            public TrapOidRegistration TrapOidRegistration { get; } = new TrapOidRegistration();
            public Address GetElementAddress() => Address;
        }

        private class Property : ITrapProperty
        {
            public readonly List<Tuple<string, string>> Updates = new List<Tuple<string, string>>();
            public readonly ManualResetEventSlim Updated = new ManualResetEventSlim();

            public void UpdateSnmpValue(object value, string index)
            {
                lock (Updates) Updates.Add(Tuple.Create(value.ToString(), index));
                Updated.Set();
            }
        }

        /// <summary>Records the calls made on an interface (a log or alarm server client).</summary>
        private class Recorder<T> : RealProxy
        {
            public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();
            public readonly ManualResetEventSlim Called = new ManualResetEventSlim();

            public Recorder() : base(typeof(T)) { }

            public T Client => (T)GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                lock (Calls) Calls.Add(call);
                Called.Set();
                var args = call.Args.ToArray();
                var parameters = call.MethodBase.GetParameters();
                for (int i = 0; i < parameters.Length; i++)
                    if (parameters[i].IsOut) args[i] = new MethodResult();
                var returnType = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                var returnValue = returnType == typeof(void) ? null : Activator.CreateInstance(returnType);
                return new ReturnMessage(returnValue, args, args.Length, call.LogicalCallContext, call);
            }
        }

        private static void SendTrap(string oid, int value)
        {
            var agent = new SNMPAgent_Dart(new IPEndPoint(IPAddress.Loopback, 0));
            agent.SendTrap("1.3.6.1.4.1.31850.9", new IPEndPoint(IPAddress.Loopback, TrapPort), new[]
            {
                new SNMPAgent_Dart.SNMP_Variable<int> { Oid = oid, Value = value, SnmpType = SNMPType.Integer }
            });
        }

        [Fact]
        public void TrapFromARegisteredNodeUpdatesThePropertyRegisteredForItsOid()
        {
            var node = new Node();
            var property = new Property();
            node.TrapOidRegistration.RegisterOidPropertyTranslation(RegisteredOid + ".0", property);
            using (var server = new NotificationServer(1, false, null, null, new List<string>(), new NetworkElement()))
            {
                server.RegisterNodeIpTranslation("127.0.0.1", node.Address);
                server.RegisterTrapProperties(node);
                server.StartListening(TrapPort);

                SendTrap(RegisteredOid, 3);

                Assert.True(property.Updated.Wait(5000), "the trap did not reach the property");
                Assert.Equal(Tuple.Create("3", ""), property.Updates.Single());
            }
        }

        /// <summary>
        /// An OID under a registered one updates its property with the rest of the OID as index; a
        /// trap from an unknown IP, or after the property was unregistered, updates nothing.
        /// </summary>
        [Fact]
        public void TrapsAreMatchedByNodeIpAndOidPrefix()
        {
            var node = new Node();
            var property = new Property();
            node.TrapOidRegistration.RegisterOidPropertyTranslation(RegisteredOid, property);
            using (var server = new NotificationServer(1, false, null, null, new List<string>(), new NetworkElement()))
            {
                server.RegisterNodeIpTranslation("127.0.0.2", node.Address);
                server.RegisterTrapProperties(node);
                server.StartListening(TrapPort);

                SendTrap(RegisteredOid + ".4", 1);
                Assert.False(property.Updated.Wait(1000), "a trap from an unregistered IP updated the property");

                server.RegisterNodeIpTranslation("127.0.0.1", Address.CreateAddress(null, 7, "node", 7, AddressType.NodeAddress));
                SendTrap(RegisteredOid + ".4", 1);
                Assert.True(property.Updated.Wait(5000), "the trap did not reach the property");
                Assert.Equal(Tuple.Create("1", ".4.0"), property.Updates.Single());

                property.Updated.Reset();
                node.TrapOidRegistration.UnregisterOidPropertyTranslation(RegisteredOid, property);
                SendTrap(RegisteredOid + ".4", 2);
                Assert.False(property.Updated.Wait(1000), "an unregistered property was updated");
            }
        }

        /// <summary>
        /// A server without syslog (as the inventory manager runs it) closes its trap listener when
        /// disposed: a later trap updates nothing.
        /// </summary>
        [Fact]
        public void DisposedServerWithoutSyslogReceivesNoMoreTraps()
        {
            var node = new Node();
            var property = new Property();
            node.TrapOidRegistration.RegisterOidPropertyTranslation(RegisteredOid + ".0", property);
            var server = new NotificationServer(1, false, null, null, new List<string>(), new NetworkElement());
            server.RegisterNodeIpTranslation("127.0.0.1", node.Address);
            server.RegisterTrapProperties(node);
            server.StartListening(TrapPort);
            server.Dispose();

            SendTrap(RegisteredOid, 3);
            Assert.False(property.Updated.Wait(1000), "a disposed server still received a trap");
        }

        /// <summary>
        /// Every syslog message of a registered node is logged; an error or worse also raises the
        /// syslog alarm (1, 8) on the node, cleared automatically.
        /// </summary>
        [Fact]
        public void SyslogMessagesAreLoggedAndSevereOnesRaiseAnAlarm()
        {
            var logServer = new Recorder<IWCFLogServer>();
            var alarmServer = new Recorder<IWCFAlarmServer>();
            var nodeAddress = Address.CreateAddress(null, 7, "node", 7, AddressType.NodeAddress);
            using (var server = new NotificationServer(1, true, alarmServer.Client, logServer.Client, new List<string>(), new NetworkElement()))
            using (var sender = new UdpClient())
            {
                server.RegisterNodeIpTranslation("127.0.0.1", nodeAddress);

                var notice = Encoding.ASCII.GetBytes("<13>link up");   // user.notice
                sender.Send(notice, notice.Length, new IPEndPoint(IPAddress.Loopback, 6020));
                Assert.True(logServer.Called.Wait(5000), "no log event");
                logServer.Called.Reset();

                var error = Encoding.ASCII.GetBytes("<11>fan failed");  // user.error
                sender.Send(error, error.Length, new IPEndPoint(IPAddress.Loopback, 6020));
                Assert.True(alarmServer.Called.Wait(5000), "no alarm");
                Assert.True(logServer.Called.Wait(5000), "no second log event");

                Assert.Equal(new[] { "link up", "fan failed" },
                    logServer.Calls.Select(c => ((WCFLogEvent)c.Args[1]).Parameters.Single()));
                var alarm = (AlarmData)alarmServer.Calls.Single(c => c.MethodName == "AddAlarm").Args[0];
                Assert.Equal(new AlarmCode(1, 8), alarm.AlarmCode);
                Assert.Equal("fan failed", alarm.Message);
                Assert.True(alarm.AutoClear);
                Assert.Equal(nodeAddress, alarm.ElementAddress);
            }
        }
    }
}
