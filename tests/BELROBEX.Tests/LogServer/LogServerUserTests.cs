using System;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.Tests.Servers;
using BELROBEX.UserManagement;
using Xunit;

namespace BELROBEX.Tests.LogServer
{
    /// <summary>
    /// The log server as 089's Program builds it, connecting the user manager named WCFUserManagementClientConfig
    /// (here the hosted one of the user manager tests).
    /// </summary>
    [Collection("Database")]
    public class LogServerUserTests : IClassFixture<HostedUserManager>
    {
        private readonly HostedUserManager hosted;

        public LogServerUserTests(HostedUserManager hosted)
        {
            this.hosted = hosted;
        }

        [Fact]
        public void EventOfAUserManagerSessionCarriesItsUser()
        {
            // The log server waits for this ping to succeed: the user manager calls back on the client.
            hosted.client.Ping(Guid.NewGuid(), out MethodResult ping);
            Assert.True(ping.Success, ping.ToString());
            Cookie admin = hosted.client.Authenticate(new UserAuthenticationData { UserName = "admin", EncryptedPassword = Encryption.GetEncryptedPassword("secret") }, out MethodResult logon, true);
            Assert.True(logon.Success, logon.ToString());
            int adminId = hosted.client.GetUserInfoAllUsers(out MethodResult users).Single(u => u.Name == "admin").UserId;

            AppCommon.Initialize(false);
            BELROBEX.LogServer.LogServer logServer = new BELROBEX.LogServer.LogServer();
            long eventId = logServer.AddLogEvent(admin.SessionId, new WCFLogEvent(Address.CreateNodeAddress("Antwerp-1"), LogEventCode.testLogEvent), admin, out MethodResult added);

            Assert.True(added.Success, added.ToString());
            Assert.Equal(adminId, logServer.RetrieveLogRange(eventId, 1, admin, out MethodResult retrieved).Single().UserId);
        }
    }
}
