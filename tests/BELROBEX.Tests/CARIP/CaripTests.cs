using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using BELROBEX.Alarms;
using BELROBEX.CARIP;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.IocContainer;
using BELROBEX.LogServer;
using BELROBEX.Tests.Database;
using BELROBEX.Tests.LogServer;
using Xunit;
using Cookie = BELROBEX.Common.Cookie;
using UdpClient = System.Net.Sockets.UdpClient;

namespace BELROBEX.Tests.CARIP
{
    /// <summary>
    /// CARIP (003) hosted as 086's Program hosts it: it hands the alarms of the configuration database's alarm
    /// server (the tests', 049) on to a CAS station, here a UDP endpoint on 127.0.0.1:15555 that says it is
    /// there and acknowledges every alarm message, as Carip.cfg in the working folder sets it.
    /// </summary>
    [Collection("Database")]
    public class CaripTests : IDisposable
    {
        private const string Config = "[Ip]\nIp_address=127.0.0.1\nIp_port=15555\nReceiveIp_port=15556\n[Protocol]\nProtocolVersion=1\nSubSystemCode=7\n"
            + "[Flow]\ndelay=1000\n[Heartbeat]\nHeartbeat=no\n[Alarms]\n3.31=933\n[Node]\n0=12\n";
        private readonly string configFile = Path.Combine(Directory.GetCurrentDirectory(), "Carip.cfg");
        private readonly BlockingCollection<byte[]> received = new BlockingCollection<byte[]>();
        private readonly CancellationTokenSource stop = new CancellationTokenSource();
        private readonly ServiceHost alarmHost;
        private readonly WCFAlarmServerClient raiser = new WCFAlarmServerClient("AlarmServerTestClient");
        private readonly Carip carip;
        private readonly ServiceHost host;

        public CaripTests()
        {
            File.WriteAllText(configFile, Config);
            Task.Run(() => Station());
            alarmHost = ServiceHostHelper.Create(new AlarmServer(new AlarmServerStartupParameters { LogServer = LogServerTests.NewLogServer() }));
            alarmHost.Open();
            new BELROBEX.CARIP.DefaultBindings().LoadBindings();
            Components.Configure(ComponentType.ALARM, "Alarm server", "AlarmServerTestClient");
            carip = new Carip();
            host = ServiceHostHelper.Create(carip);
            host.Open();
            raiser.Ping(raiser.AlarmServerId, out MethodResult ping);
            raiser.RegisterAlarmRaiser(61, new Cookie(), out MethodResult registered);
            Assert.True(registered.Success, registered.ToString());
        }

        public void Dispose()
        {
            raiser.Dispose();
            host.Close();
            carip.Dispose();
            alarmHost.Abort();
            stop.Cancel();
            File.Delete(configFile);
        }

        /// <summary>The CAS station: tells CARIP it is there, records and acknowledges the alarm messages.</summary>
        private void Station()
        {
            using (var station = new UdpClient(new IPEndPoint(IPAddress.Loopback, 15555)))
            {
                station.Client.ReceiveTimeout = 200;
                var carip = new IPEndPoint(IPAddress.Loopback, 15556);
                while (!stop.IsCancellationRequested)
                {
                    station.Send(new byte[] { 0xFF, 7, 20, 26, 1, 1, 0, 0, 0 }, 9, carip);
                    try
                    {
                        var from = new IPEndPoint(IPAddress.Any, 0);
                        byte[] message = station.Receive(ref from);
                        if (message.Length == 13)
                        {
                            received.Add(message);
                            station.Send(new byte[] { 0xFE }, 1, carip);
                        }
                    }
                    catch (System.Net.Sockets.SocketException)
                    {
                    }
                }
            }
        }

        private ulong Raise(int code)
        {
            var alarm = new AlarmData(AlarmType.None, new AlarmCode(3, code), AlarmSeverity.Major, Address.CreateNodeAddress("Ghent-1"), "Fan failure", "Fan 2 stopped", "Replace the fan");
            ulong id = raiser.AddAlarm(alarm, new Cookie(), out MethodResult added);
            Assert.True(added.Success, added.ToString());
            return id;
        }

        private byte[] Next()
        {
            Assert.True(received.TryTake(out byte[] message, 5000), "no alarm message at the station");
            return message;
        }

        /// <summary>
        /// A raised alarm goes out as a protocol 1 message (subsystem 7, node code 12 of node 0, slot 0, code 933 =
        /// 0x3A5 with the raised bit 0x10); once acknowledged and cleared it is deleted and goes out cleared.
        /// </summary>
        [Fact]
        public void AlarmsRaisedAndDeletedAtTheAlarmServerReachTheStation()
        {
            ulong id = Raise(31);
            Assert.Equal(new byte[] { 7, 12, 0, 0, 0x13, 0xA5 }, Next().Take(6));

            raiser.AcknowledgeAlarms(new[] { id }, new Cookie(), out MethodResult acknowledged);
            raiser.ClearAlarms(new[] { id }, new Cookie(), out MethodResult cleared);
            Assert.True(cleared.Success, cleared.ToString());
            Assert.Equal(new byte[] { 7, 12, 0, 0, 0x03, 0xA5 }, Next().Take(6));
        }

        /// <summary>Carip.cfg maps no CAS code to 3.32: that alarm is not handed on, nor its deletion.</summary>
        [Fact]
        public void AlarmOfAnUnmappedCodeIsNotHandedOn()
        {
            ulong id = Raise(32);
            raiser.AcknowledgeAlarms(new[] { id }, new Cookie(), out MethodResult acknowledged);
            raiser.ClearAlarms(new[] { id }, new Cookie(), out MethodResult cleared);
            Raise(31);
            Assert.Equal(0x13, Next()[4]);
            Assert.False(received.TryTake(out byte[] more, 1500), "an unmapped alarm was sent");
        }

        [Fact]
        public void ServiceAnswersItsCallsAndStops()
        {
            using (var client = new WCFServerClient("CARIPTestClient"))
            using (var tracer = new WCFTracerClient("CARIPTracerTestClient"))
            {
                client.Ping(Guid.NewGuid(), out MethodResult ping);
                Assert.True(ping.Success, ping.ToString());
                client.CheckWCFConnections(out MethodResult checkedResult);
                Assert.True(checkedResult.Success, checkedResult.ToString());
                Assert.Equal("", client.GetComponentSetting("Flow_delay", out MethodResult setting));
                tracer.CreateChannel();
                ((ICommunicationObject)tracer.Client).Open();
                Assert.Equal("Reloaded all tracers!", tracer.Trace("@", "reload"));

                client.Stop(out MethodResult stopped);
                Assert.True(stopped.Success && carip.IsDisposed, stopped.ToString());
                client.Ping(Guid.NewGuid(), out ping);
                Assert.True(ping.Contains(ErrorCode.ErrorDomain.OctopusCardInterface, (int)CIErrorCode.caripNotFullyStarted), ping.ToString());
            }
        }
    }
}
