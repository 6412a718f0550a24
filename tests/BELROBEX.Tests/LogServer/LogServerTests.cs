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
    }
}
