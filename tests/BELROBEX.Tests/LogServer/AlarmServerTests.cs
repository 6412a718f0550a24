using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using BELROBEX.Alarms;
using BELROBEX.Common;
using BELROBEX.LogServer;
using Xunit;

namespace BELROBEX.Tests.LogServer
{
    /// <summary>
    /// The alarm server (049) hosted as 089's Program hosts it, its raisers and listeners being the project's
    /// WCFAlarmServerClient. It writes its alarm changes to a log server of its own.
    /// </summary>
    [Collection("Database")]
    public class AlarmServerTests : IDisposable
    {
        private readonly ServiceHost host;
        private readonly List<WCFAlarmServerClient> clients = new List<WCFAlarmServerClient>();

        public AlarmServerTests()
        {
            host = ServiceHostHelper.Create(new AlarmServer(new AlarmServerStartupParameters { LogServer = LogServerTests.NewLogServer() }));
            host.Open();
        }

        public void Dispose()
        {
            clients.ForEach(client => client.Dispose());
            host.Close();
        }

        /// <summary>A pinged client whose alarm change callbacks are collected.</summary>
        private WCFAlarmServerClient Connect(BlockingCollection<List<AlarmCallback>> told = null)
        {
            WCFAlarmServerClient client = new WCFAlarmServerClient("AlarmServerTestClient");
            clients.Add(client);
            client.Ping(client.AlarmServerId, out MethodResult ping);
            Assert.True(ping.Success, ping.ToString());
            if (told != null)
            {
                client.AlarmChangesEvent += (sender, callbacks) => told.Add(callbacks);
            }
            return client;
        }

        private WCFAlarmServerClient Raiser(int componentId, BlockingCollection<List<AlarmCallback>> told = null)
        {
            WCFAlarmServerClient raiser = Connect(told);
            raiser.RegisterAlarmRaiser(componentId, new Cookie(), out MethodResult registered);
            Assert.True(registered.Success, registered.ToString());
            return raiser;
        }

        private static AlarmData NewAlarm(string node, AlarmSeverity severity, AlarmCode code = null) =>
            new AlarmData(AlarmType.None, code ?? new AlarmCode(3, 7), severity, Address.CreateNodeAddress(node), "Fan failure", "Fan 2 stopped", "Replace the fan");

        private static List<AlarmCallback> Next(BlockingCollection<List<AlarmCallback>> told)
        {
            Assert.True(told.TryTake(out List<AlarmCallback> callbacks, 5000), "listener not told");
            return callbacks;
        }

        private static AlarmData Retrieve(WCFAlarmServerClient client, ulong alarmId)
        {
            List<AlarmData> alarms = client.RetrieveAlarms(new[] { alarmId }, new Cookie(), out MethodResult result);
            Assert.True(result.Success, result.ToString());
            return alarms.Single();
        }

        [Fact]
        public void AlarmRaisedAcknowledgedAndClearedThroughTheServiceTellsItsListeners()
        {
            WCFAlarmServerClient raiser = Raiser(42);
            BlockingCollection<List<AlarmCallback>> told = new BlockingCollection<List<AlarmCallback>>();
            WCFAlarmServerClient listener = Connect(told);
            listener.Subscribe(SubscriptionProfile.AllChanges(), new Cookie(), out MethodResult subscribed);
            Assert.True(subscribed.Success, subscribed.ToString());

            ulong alarmId = raiser.AddAlarm(NewAlarm("Antwerp-1", AlarmSeverity.Major), new Cookie(), out MethodResult raised);
            Assert.True(raised.Success, raised.ToString());
            Assert.Equal((AlarmChangeType.AlarmAdded, alarmId), Next(told).Select(c => (c.ChangeType, c.AlarmID)).Single());
            Assert.Equal(AlarmSeverity.Major, Retrieve(listener, alarmId).Severity);

            listener.AcknowledgeAlarms(new[] { alarmId }, new Cookie(), out MethodResult acknowledged);
            Assert.True(acknowledged.Success, acknowledged.ToString());
            Assert.Equal((AlarmChangeType.AlarmChanged, alarmId), Next(told).Select(c => (c.ChangeType, c.AlarmID)).Single());
            Assert.True(Retrieve(listener, alarmId).Acked);

            // Acknowledged and cleared, the alarm is gone.
            raiser.ClearAlarms(new[] { alarmId }, new Cookie(), out MethodResult cleared);
            Assert.True(cleared.Success, cleared.ToString());
            Assert.Equal((AlarmChangeType.AlarmDeleted, alarmId), Next(told).Select(c => (c.ChangeType, c.AlarmID)).Single());
            Assert.DoesNotContain(alarmId, listener.RetrieveAlarmIDs(new Cookie(), out MethodResult ids));
            Assert.True(ids.Success, ids.ToString());
        }
    
        private static bool Refused(MethodResult result, AlarmErrorCode code) => result.Contains(ErrorCode.ErrorDomain.AlarmServer, (int)code);

        [Fact]
        public void MistakesOfRaisersAndListenersAreRefused()
        {
            WCFAlarmServerClient owner = Raiser(42);
            ulong alarmId = owner.AddAlarm(NewAlarm("Antwerp-1", AlarmSeverity.Minor), new Cookie(), out MethodResult raised);
            Assert.True(raised.Success, raised.ToString());

            owner.RegisterAlarmRaiser(42, new Cookie(), out MethodResult again);
            Assert.True(Refused(again, AlarmErrorCode.clientAlreadyRegistered), again.ToString());

            WCFAlarmServerClient listener = Connect();
            listener.AddAlarm(NewAlarm("Antwerp-2", AlarmSeverity.Minor), new Cookie(), out MethodResult notRaiser);
            Assert.True(Refused(notRaiser, AlarmErrorCode.clientNotRegistered), notRaiser.ToString());

            AlarmData update = Retrieve(listener, alarmId);
            update.Severity = AlarmSeverity.Critical;
            Raiser(43).UpdateAlarm(update, new Cookie(), out MethodResult notOwner);
            Assert.True(Refused(notOwner, AlarmErrorCode.alarmCanOnlyBeUpdateByOwner), notOwner.ToString());
            Assert.Equal(AlarmSeverity.Minor, Retrieve(listener, alarmId).Severity);

            ulong unknown = alarmId + 1000;
            listener.AcknowledgeAlarms(new[] { unknown, alarmId }, new Cookie(), out MethodResult acknowledged);
            Assert.True(Refused(acknowledged, AlarmErrorCode.alarmNotFound), acknowledged.ToString());
            Assert.True(Retrieve(listener, alarmId).Acked);
            listener.ClearAlarms(new[] { unknown }, new Cookie(), out MethodResult cleared);
            Assert.True(Refused(cleared, AlarmErrorCode.alarmNotFound), cleared.ToString());
            Assert.Empty(listener.RetrieveAlarms(new[] { unknown }, new Cookie(), out MethodResult retrieved));
            Assert.True(Refused(retrieved, AlarmErrorCode.alarmNotFound), retrieved.ToString());
        }

        /// <summary>The element manager's connection alarm as its node raises it (013), texts read for its code.</summary>
        [Fact]
        public void ElementManagersAlarmIsAddedWithTheTextsOfItsCode()
        {
            AlarmData connection = BELROBEX.ElementManager.Extensions.GetAlarmData(BELROBEX.ElementManager.AlarmCodes.ConnectionAlarm);
            connection.AlarmType = AlarmType.Connection;
            connection.ElementAddress = Address.CreateNodeAddress("SW1");
            WCFAlarmServerClient raiser = Raiser(42);
            ulong alarmId = raiser.AddAlarm(connection, new Cookie(), out MethodResult raised);
            Assert.True(raised.Success, raised + string.Concat(raised.Errors.SelectMany(e => e.Parameters)));
            Assert.Equal("Alarm_1_3_msg", Retrieve(raiser, alarmId).Message);
        }

        [Fact]
        public void RaisingAnAlarmAgainReopensItAndCountsIt()
        {
            WCFAlarmServerClient raiser = Raiser(42);
            AlarmData alarm = NewAlarm("Antwerp-1", AlarmSeverity.Major);
            ulong alarmId = raiser.AddAlarm(alarm, new Cookie(), out MethodResult raised);
            raiser.ClearAlarms(new[] { alarmId }, new Cookie(), out MethodResult cleared);
            Assert.True(raised.Success && cleared.Success, raised + " " + cleared);
            Assert.True(Retrieve(raiser, alarmId).Cleared);

            alarm.AlarmId = alarmId;
            Assert.Equal(alarmId, raiser.AddAlarm(alarm, new Cookie(), out MethodResult again));
            Assert.True(again.Success, again.ToString());
            AlarmData reopened = Retrieve(raiser, alarmId);
            Assert.False(reopened.Cleared);
            Assert.Equal(2u, reopened.Counter);
        }

        [Fact]
        public void TileSummaryLeavesSyslogAlarmsOutAndARepeatedSyslogIsOneAlarm()
        {
            WCFAlarmServerClient raiser = Raiser(42);
            BlockingCollection<(int, AlarmSeverity, bool)> tiles = new BlockingCollection<(int, AlarmSeverity, bool)>();
            WCFAlarmServerClient tile = Connect();
            tile.TileNotificationEvent += (sender, count, severity, unacknowledged) => tiles.Add((count, severity, unacknowledged));
            tile.Subscribe(SubscriptionProfile.TileNotifications(), new Cookie(), out MethodResult subscribed);
            Assert.True(subscribed.Success, subscribed.ToString());

            ulong major = raiser.AddAlarm(NewAlarm("Antwerp-1", AlarmSeverity.Major), new Cookie(), out MethodResult raised);
            ulong syslog = raiser.AddAlarm(NewAlarm("Antwerp-1", AlarmSeverity.Critical, AlarmServer.SyslogAlarmCode), new Cookie(), out raised);
            Assert.Equal(syslog, raiser.AddAlarm(NewAlarm("Antwerp-1", AlarmSeverity.Critical, AlarmServer.SyslogAlarmCode), new Cookie(), out raised));
            Assert.Equal(new[] { major, syslog }, raiser.RetrieveAlarmIDs(new Cookie(), out MethodResult ids).OrderBy(id => id));
            raiser.AcknowledgeAlarms(new[] { major }, new Cookie(), out MethodResult acknowledged);

            foreach (var expected in new[] { (0, AlarmSeverity.None, false), (1, AlarmSeverity.Major, true), (1, AlarmSeverity.Major, false) })
            {
                Assert.True(tiles.TryTake(out var told, 5000), "tile not told");
                Assert.Equal(expected, told);
            }
        }

        [Fact]
        public void OwnersHearOnlyOfTheirAlarmsAndClearOnlyThem()
        {
            BlockingCollection<List<AlarmCallback>> told = new BlockingCollection<List<AlarmCallback>>();
            WCFAlarmServerClient owner = Raiser(42, told);
            owner.Subscribe(SubscriptionProfile.OnlyMyAlarms(), new Cookie(), out MethodResult subscribed);
            Assert.True(subscribed.Success, subscribed.ToString());
            WCFAlarmServerClient other = Raiser(43);

            ulong othersAlarm = other.AddAlarm(NewAlarm("Antwerp-2", AlarmSeverity.Minor), new Cookie(), out MethodResult raised);
            ulong ownAlarm = owner.AddAlarm(NewAlarm("Antwerp-1", AlarmSeverity.Minor), new Cookie(), out raised);
            Assert.Equal((AlarmChangeType.AlarmAdded, ownAlarm), Next(told).Select(c => (c.ChangeType, c.AlarmID)).Single());

            owner.ClearAllMyAlarms(new Cookie(), out MethodResult cleared);
            Assert.True(cleared.Success, cleared.ToString());
            Assert.True(Retrieve(owner, ownAlarm).Cleared);
            Assert.False(Retrieve(owner, othersAlarm).Cleared);
        }
    }
}
