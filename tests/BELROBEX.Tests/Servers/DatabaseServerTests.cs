using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.CommonDatabaseAccess;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Tests.Database;
using Xunit;

namespace BELROBEX.Tests.Servers
{
    /// <summary>
    /// The database server as 087's Program hosts it, called through WCFDatabaseServerClient on the
    /// app.config endpoint; its backups go to a fresh folder named by the registry value backupDir.
    /// </summary>
    public class HostedDatabaseServer : IDisposable
    {
        public const string Server = "127.0.0.1";
        public const string User = "TXCare_Admin";
        public const string NewDatabase = "xtran_dbs_tests";
        public readonly string backupDirectory = Path.Combine(Path.GetTempPath(), "belrobex-dbs-" + Guid.NewGuid().ToString("N"));
        private readonly DatabaseServer.DatabaseServer server;
        private readonly ServiceHost host;
        public readonly WCFDatabaseServerClient client;

        public HostedDatabaseServer()
        {
            new DatabaseFixture();
            // A fresh container with the bindings AppCommon.Initialize gives a program. Under Mono the scan of the
            // core's types fails once a GuiPropertyBehaviour was loaded (PresentationFramework), as earlier tests
            // do in this process: the bindings the service needs are loaded by name.
            AppCommon.Initialize(false);
            IocContainer.IoContainer.Container.Clear();
            IocContainer.IoContainer.Container.LoadBindingFromAssembly(AssemblyScanner.GetBrandAssembly());
            new ConfigurationDatabaseAccess.DefaultBindings().LoadBindings();
            new TxcareFeatureToggles.DefaultBindings().LoadBindings();
            Directory.CreateDirectory(backupDirectory);
            CommonDbAccess.UpdateRegistrySettings(new Dictionary<string, string> { { "backupDir", backupDirectory } });
            MethodResult result = new MethodResult();
            new CommonDbAccess().DeleteDatabase(Utils.GetConnString(Server, NewDatabase, User, DatabaseFixture.Password), ref result);

            server = new DatabaseServer.DatabaseServer();
            host = ServiceHostHelper.Create(server);
            host.Open();
            client = new WCFDatabaseServerClient("WCFDatabaseServerClientConfig");
            client.CreateChannel();
            ((ICommunicationObject)client.Client).Open();
        }

        public void Dispose()
        {
            client.Dispose();
            host.Close();
            server.Dispose();
            CommonDbAccess.UpdateRegistrySettings(new Dictionary<string, string> { { "backupDir", string.Empty } });
            // Reading a database's version points the shared configuration cache at it: back to the tests' database.
            new ConfigDbAccess();
        }
    }

    [Collection("Database")]
    public class DatabaseServerTests : IClassFixture<HostedDatabaseServer>
    {
        private const string Server = HostedDatabaseServer.Server;
        private const string User = HostedDatabaseServer.User;
        private const string NewDatabase = HostedDatabaseServer.NewDatabase;
        private readonly string backupDirectory;
        private readonly WCFDatabaseServerClient client;
        private readonly Cookie cookie = new Cookie();

        public DatabaseServerTests(HostedDatabaseServer hosted)
        {
            backupDirectory = hosted.backupDirectory;
            client = hosted.client;
        }

        [Fact]
        public void CreatedConfigurationDatabaseIsValidAndReportsItsVersion()
        {
            MethodResult result = new MethodResult();
            Assert.True(client.CheckValidDatabaseName(Server, "", User, DatabaseFixture.Password, NewDatabase, cookie, ref result));

            client.CreateConfigurationDatabase(Server, NewDatabase, User, DatabaseFixture.Password, true, null, "1.0.0", cookie, ref result);
            Assert.True(result.Success, result.ToString());

            Assert.False(client.CheckValidDatabaseName(Server, "", User, DatabaseFixture.Password, NewDatabase, cookie, ref result));
            Assert.True(client.CheckValidBelrobexDatabase(Server, "", User, DatabaseFixture.Password, NewDatabase, cookie, ref result));
            Assert.Equal("1.0.0", client.GetDatabaseVersionForDatabase(Server, NewDatabase, User, DatabaseFixture.Password, cookie, ref result));
            Assert.True(result.Success, result.ToString());
        }

        [Fact]
        public void BackupWritesTheDumpAndItsDescriptionIntoTheBackupFolder()
        {
            client.BackupLocalDatabase(Server, "xtran_tests", User, DatabaseFixture.Password, "before the upgrade", cookie, out MethodResult result);

            Assert.True(result.Success, result.ToString());
            string description = Assert.Single(Directory.GetFiles(backupDirectory, "xtran_tests_*.xml"));
            Assert.Contains("<Comment>before the upgrade</Comment>", File.ReadAllText(description));
            Assert.Contains("CREATE TABLE `belrobex_components`", File.ReadAllText(Path.ChangeExtension(description, ".bak")));
        }

        [Fact]
        public void VersionOfAMissingDatabaseIsAnError()
        {
            MethodResult result = new MethodResult();

            Assert.Equal(string.Empty, client.GetDatabaseVersionForDatabase(Server, "xtran_no_such_database", User, DatabaseFixture.Password, cookie, ref result));
            Assert.False(result.Success);
        }
    }
}
