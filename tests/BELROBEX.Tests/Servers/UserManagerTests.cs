using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.CommonDatabaseAccess;
using BELROBEX.UserDatabaseAccess;
using BELROBEX.UserManagement;
using Xunit;

namespace BELROBEX.Tests.Servers
{
    /// <summary>
    /// The user manager as 099's Program hosts it, over a fresh user database, called through
    /// WCFUserManagementClient. The local (TXCare) authentication provider is configured through the
    /// service and an administrator of that provider is put in the database, as an installation does.
    /// </summary>
    public class HostedUserManager : IDisposable
    {
        private readonly UserManager.UserManager manager;
        private readonly ServiceHost host;
        public readonly WCFUserManagementClient client;
        public readonly int providerId;

        public HostedUserManager()
        {
            new Database.DatabaseFixture();
            // A fresh container with the bindings AppCommon.Initialize gives a program. Under Mono the scan of the
            // core's types fails once a GuiPropertyBehaviour was loaded (PresentationFramework), as earlier tests
            // do in this process: the bindings the service needs are loaded by name.
            AppCommon.Initialize(false);
            IocContainer.IoContainer.Container.Clear();
            IocContainer.IoContainer.Container.LoadBindingFromAssembly(AssemblyScanner.GetBrandAssembly());
            new UserManager.DefaultBindings().LoadBindings();
            MethodResult result = new MethodResult();
            new CommonDbAccess().DeleteDatabase(Utils.GetConnString(), ref result);
            result = new MethodResult();
            new UserDbAccess().CreateUserDatabase(Utils.GetConnString(), true, ref result);
            Assert.True(result.Success, result.ToString());

            manager = new UserManager.UserManager();
            host = ServiceHostHelper.Create(manager);
            host.Open();
            client = new WCFUserManagementClient("WCFUserManagementClientConfig");
            client.CreateChannel();
            ((ICommunicationObject)client.Client).Open();

            client.SetConfiguredAuthenticationProviders(new List<AuthenticationProviderData> { new TXCareAuthenticationProviderData { Name = "Local" } }, new Cookie(), out result);
            Assert.True(result.Success, result.ToString());
            providerId = client.GetConfiguredAuthenticationProviders(new Cookie(), out result).Single().DatabaseId;
            new UserDbAccess().InsertUser(-1, "admin", "Ada", "Admin", Encryption.GetEncryptedPassword("secret"), false, null, "en-US", 1, providerId, ref result);
            Assert.True(result.Success, result.ToString());
        }

        public void Dispose()
        {
            client.Dispose();
            host.Close();
            manager.Dispose();
            // The user database access keeps one shared context: its cached users must not outlive this database.
            MethodResult result = new MethodResult();
            new UserDbAccess().RefreshDatabaseContext(-1, ref result);
        }
    }

    [Collection("Database")]
    public class UserManagerTests : IClassFixture<HostedUserManager>
    {
        private readonly WCFUserManagementClient client;
        private readonly int providerId;

        public UserManagerTests(HostedUserManager hosted)
        {
            client = hosted.client;
            providerId = hosted.providerId;
        }

        private Cookie LogOn(string userName, string password, out MethodResult result)
        {
            return client.Authenticate(new UserAuthenticationData { UserName = userName, EncryptedPassword = Encryption.GetEncryptedPassword(password) }, out result, true);
        }

        [Fact]
        public void AdministratorLogsOn()
        {
            Cookie cookie = LogOn("admin", "secret", out MethodResult result);

            Assert.True(result.Success, result.ToString());
            Assert.NotEqual(Guid.Empty, cookie.SessionId);
            Assert.True(cookie.IsAdmin);
        }

        [Fact]
        public void AddedUserLogsOnWithItsPassword()
        {
            Cookie admin = LogOn("admin", "secret", out MethodResult result);
            UserInfo operatorInfo = new UserInfo { Name = "operator", FirstName = "Otto", LastName = "Operator", Password = Encryption.GetEncryptedPassword("op-pass"), Culture = "en-US", AuthenticationProvider = providerId };

            client.AddUser(operatorInfo, 1, admin, out result);
            Assert.True(result.Success, result.ToString());

            LogOn("operator", "op-pass", out result);
            Assert.True(result.Success, result.ToString());
        }

        [Fact]
        public void ChangedPasswordReplacesTheOldOne()
        {
            Cookie admin = LogOn("admin", "secret", out MethodResult result);
            client.AddUser(new UserInfo { Name = "changer", Password = Encryption.GetEncryptedPassword("old"), Culture = "en-US", AuthenticationProvider = providerId }, 1, admin, out result);
            int userId = client.GetUserInfoAllUsers(out result).Single(u => u.Name == "changer").UserId;

            client.ChangePassword(userId, Encryption.GetEncryptedPassword("old"), Encryption.GetEncryptedPassword("n3w"), admin, out result);
            Assert.True(result.Success, result.ToString());

            LogOn("changer", "old", out result);
            Assert.True(result.Contains(ErrorCode.ErrorDomain.UserManagementAuthentification, (int)UMAErrorCode.InvalidPassword));
            LogOn("changer", "n3w", out result);
            Assert.True(result.Success, result.ToString());
        }

        [Fact]
        public void UserListAndSessionCarryNoPassword()
        {
            Cookie admin = LogOn("admin", "secret", out MethodResult result);

            Assert.Null(client.GetUserInfoAllUsers(out result).Single(u => u.Name == "admin").Password);
            Assert.Null(client.GetUserInfo(admin.SessionId, out result).Password);
            // The modify user dialog fills its password boxes from this list.
            Assert.Equal("secret", client.GetAllUsersOrderedByGroup(out result).SelectMany(g => g.Value).Single(u => u.Name == "admin").Password);
        }

        [Fact]
        public void UserManagerStartedAgainReadsItsUserLogBack()
        {
            Cookie admin = LogOn("admin", "secret", out MethodResult result);

            // Started again on the same database, as 099's Program starts it; its session thread ends with the
            // fixture's manager, which shares its thread manager.
            UserManager.UserManagerImpl restarted = new UserManager.UserManagerImpl(new UserDbAccess());

            Assert.Contains(restarted.RetrieveLogRange(100, admin, out result), e => e.EventCode == LogEventCode.userLoggedIn);
        }

        [Fact]
        public void SwitchoverReadsTheUserLogBackWithoutRepeatingIt()
        {
            Cookie admin = LogOn("admin", "secret", out MethodResult result);
            UserManager.UserManagerImpl restarted = new UserManager.UserManagerImpl(new UserDbAccess());
            int events = restarted.RetrieveLogRange(5000, admin, out result).Count;

            // A switchover to a remote user manager reads the log back into the same cache.
            restarted.CloseOpenUserSessions();

            Assert.Equal(events, restarted.RetrieveLogRange(5000, admin, out result).Count);
        }

        [Fact]
        public void WrongPasswordAndUnknownUserAreRefused()
        {
            Cookie cookie = LogOn("admin", "not-the-password", out MethodResult wrong);
            Assert.True(wrong.Contains(ErrorCode.ErrorDomain.UserManagementAuthentification, (int)UMAErrorCode.InvalidPassword));
            Assert.Equal(Guid.Empty, cookie.SessionId);

            LogOn("nobody", "secret", out MethodResult unknown);
            Assert.True(unknown.Contains(ErrorCode.ErrorDomain.UserManagementAuthentification, (int)UMAErrorCode.UnknownUser));
        }
    }

    /// <summary>
    /// Switching to a remote user manager points this process's user manager endpoint at the remote one
    /// while it tries it, and a server started meanwhile would wait on that address for ever: so these
    /// run alone, never beside the other tests.
    /// </summary>
    [CollectionDefinition("Alone", DisableParallelization = true)]
    public class AloneCollection
    {
    }

    [Collection("Alone")]
    public class RemoteUserManagerTests : IClassFixture<HostedUserManager>
    {
        [Fact]
        public void SwitchToAnUnreachableRemoteUserManagerEndsInAnError()
        {
            EndPoint local = AppConfig.Load().GetClientEndpoint("WCFUserManagementClientConfig");
            using (var manager = new UserManager.UserManager())
            {
                try
                {
                    // Nothing listens on 127.0.0.2: each ping is refused.
                    MethodResult result = null;
                    Task call = Task.Run(() => manager.UseRemoteUserManager("127.0.0.2", new Cookie { IsTrusted = true }, out result));

                    Assert.True(call.Wait(TimeSpan.FromSeconds(60)), "UseRemoteUserManager did not return");
                    Assert.False(result.Success);
                }
                finally
                {
                    AppConfig.Load().UpdateClientEndpoints(new List<EndPoint> { local }).Save().RefreshClientEndPoints();
                }
            }
        }
    }
}
