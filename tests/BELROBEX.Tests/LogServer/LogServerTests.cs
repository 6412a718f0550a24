using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.LogServer;
using Xunit;

namespace BELROBEX.Tests.LogServer
{
    /// <summary>
    /// The log server (049) hosted as 089's Program hosts it, called through the project's WCFLogServerClient;
    /// its events go to the configuration database on MariaDB. No user manager listens on UserManagerTestClient.
    /// </summary>
    [Collection("Database")]
    public class LogServerTests
    {
        internal static BELROBEX.LogServer.LogServer NewLogServer()
        {
            AppCommon.Initialize(false);
            return new BELROBEX.LogServer.LogServer(new LogServerStartupParameters { UserManager = new WCFUserManagementClient("UserManagerTestClient") });
        }

        private static void WithHostedLogServer(Action<WCFLogServerClient> test)
        {
            ServiceHost host = ServiceHostHelper.Create(NewLogServer());
            host.Open();
            try
            {
                using (WCFLogServerClient client = new WCFLogServerClient("LogServerTestClient"))
                {
                    client.Ping(Guid.NewGuid(), out MethodResult ping);
                    Assert.True(ping.Success, ping.ToString());
                    test(client);
                }
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void LogEventWrittenThroughTheServiceIsStoredAndReadBack()
        {
            WithHostedLogServer(client =>
            {
                BlockingCollection<WCFLogEvent> told = new BlockingCollection<WCFLogEvent>();
                client.LogEventAddedEvent += told.Add;
                client.Subscribe(NotificationProfile.AllChanges, new Cookie(), out MethodResult subscribed);
                Assert.True(subscribed.Success, subscribed.ToString());

                WCFLogEvent logEvent = new WCFLogEvent(Address.CreateMeasurementAddress("Gent-Brugge"), LogEventCode.testLogEvent, "first", 2);
                long eventId = client.AddLogEvent(Guid.Empty, logEvent, new Cookie(), out MethodResult added);
                Assert.True(added.Success, added.ToString());

                List<WCFLogEvent> readBack = client.RetrieveLogRange(eventId, 1, new Cookie(), out MethodResult retrieved);
                Assert.True(retrieved.Success, retrieved.ToString());
                Assert.Equal(new[] { "first", "2" }, readBack.Single().Parameters);
                Assert.True(told.TryTake(out WCFLogEvent notified, 5000), "no EventAdded callback");
                Assert.Equal(eventId, notified.EventId);

                // A new log server fills its cache from the database.
                WCFLogEvent stored = NewLogServer().RetrieveLogRange(eventId, 1, new Cookie(), out MethodResult fromDatabase).Single();
                Assert.True(fromDatabase.Success, fromDatabase.ToString());
                Assert.Equal(LogEventCode.testLogEvent, stored.EventCode);
                Assert.Equal("Gent-Brugge", stored.ElementAddress.Name);
                Assert.Equal(new[] { "first", "2" }, stored.Parameters);
            });
        }
    
        private static long Add(WCFLogServerClient client, Guid sessionId, WCFLogEvent logEvent)
        {
            long eventId = client.AddLogEvent(sessionId, logEvent, new Cookie(), out MethodResult added);
            Assert.True(added.Success, added.ToString());
            return eventId;
        }

        [Fact]
        public void EventsOfALoggedInSessionCarryItsUserUntilItLogsOut()
        {
            WithHostedLogServer(client =>
            {
                Guid session = Guid.NewGuid();
                Address node = Address.CreateNodeAddress("Antwerp-1");
                long loggedIn = Add(client, session, new WCFLogEvent(7, node, LogEventCode.userLoggedIn, "secret"));
                long during = Add(client, session, new WCFLogEvent(node, LogEventCode.testLogEvent));
                long loggedOut = Add(client, session, new WCFLogEvent(node, LogEventCode.userLoggedOut));
                // Afterwards the server asks the user manager, which does not answer here.
                long after = Add(client, session, new WCFLogEvent(node, LogEventCode.testLogEvent));

                List<WCFLogEvent> events = client.RetrieveLogRange(loggedIn, 4, new Cookie(), out MethodResult retrieved);
                Assert.True(retrieved.Success, retrieved.ToString());
                Assert.Equal(new[] { loggedIn, during, loggedOut, after }, events.Select(e => e.EventId));
                Assert.Equal(new int?[] { 7, 7, 7, null }, events.Select(e => e.UserId));
            });
        }

        [Fact]
        public void ALoginOfASessionAlreadyLoggedInIsStored()
        {
            WithHostedLogServer(client =>
            {
                Guid session = Guid.NewGuid();
                Address node = Address.CreateNodeAddress("Antwerp-1");
                Add(client, session, new WCFLogEvent(7, node, LogEventCode.userLoggedIn, "secret"));
                Add(client, session, new WCFLogEvent(7, node, LogEventCode.userLoggedIn, "secret"));
            });
        }

        [Fact]
        public void RangesEndAtTheNewestEventAndAnUnknownEventIsRefused()
        {
            WithHostedLogServer(client =>
            {
                Address node = Address.CreateNodeAddress("Antwerp-1");
                long[] ids = Enumerable.Range(1, 3).Select(i => Add(client, Guid.Empty, new WCFLogEvent(node, LogEventCode.testLogEvent, i))).ToArray();

                Assert.Equal(ids[2], client.GetTopEventId(new Cookie(), out MethodResult top));
                Assert.Equal(ids.Skip(1), client.RetrieveLogRange(2, new Cookie(), out MethodResult newest).Select(e => e.EventId));
                Assert.Equal(ids, client.RetrieveLogRange(ids[0], 100, new Cookie(), out MethodResult fromFirst).Select(e => e.EventId));
                Assert.True(top.Success && newest.Success && fromFirst.Success, top + " " + newest + " " + fromFirst);

                Assert.Empty(client.RetrieveLogRange(ids[2] + 1000, 1, new Cookie(), out MethodResult unknown));
                Assert.True(unknown.Contains(ErrorCode.ErrorDomain.Logging, (int)LOGErrorCode.logEventNotFound), unknown.ToString());
            });
        }
    }
}
