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
        private readonly WCFDatabaseServerClient client;
        private readonly Cookie cookie = new Cookie();

        public DatabaseServerTests(HostedDatabaseServer hosted)
        {
            client = hosted.client;
        }

        [Fact]
        public void CreatedConfigurationDatabaseIsValidAndReportsItsVersion()
        {
            MethodResult result = new MethodResult();
            Assert.True(client.CheckValidDatabaseName(Server, "", User, DatabaseFixture.Password, NewDatabase, cookie, ref result));

            client.CreateConfigurationDatabase(Server, NewDatabase, User, DatabaseFixture.Password, true, null, "2.5.1", cookie, ref result);
            Assert.True(result.Success, result.ToString());

            Assert.False(client.CheckValidDatabaseName(Server, "", User, DatabaseFixture.Password, NewDatabase, cookie, ref result));
            Assert.True(client.CheckValidBelrobexDatabase(Server, "", User, DatabaseFixture.Password, NewDatabase, cookie, ref result));
            Assert.Equal("2.5.1", client.GetDatabaseVersionForDatabase(Server, NewDatabase, User, DatabaseFixture.Password, cookie, ref result));
            Assert.True(result.Success, result.ToString());
        }

        [Fact]
        public void BackupIsListedAndRestoresTheDatabaseAsItWasThen()
        {
            const string Source = "xtran_dbs_backup", Restored = "xtran_dbs_restored";
            MethodResult result = new MethodResult();
            new CommonDbAccess().DeleteDatabase(Utils.GetConnString(Server, Source, User, DatabaseFixture.Password), ref result);
            new CommonDbAccess().DeleteDatabase(Utils.GetConnString(Server, Restored, User, DatabaseFixture.Password), ref result);
            client.CreateConfigurationDatabase(Server, Source, User, DatabaseFixture.Password, false, null, "3.0.0", cookie, ref result);

            client.BackupLocalDatabase(Server, Source, User, DatabaseFixture.Password, "before the upgrade", cookie, out result);
            Assert.True(result.Success, result.ToString());
            using (var connection = new Devart.Data.MySql.MySqlConnection(Utils.GetConnString(Server, Source, User, DatabaseFixture.Password)))
            {
                connection.Open();
                new Devart.Data.MySql.MySqlCommand("UPDATE databaseinfo SET DatabaseVersion = '3.1.0'", connection).ExecuteNonQuery();
            }

            BackupDatabaseinfo backup = Assert.Single(client.GetLocalDatabaseBackupList(cookie, out result));
            Assert.Equal(new[] { Source, "3.0.0", "before the upgrade" }, new[] { backup.DatabaseFile, backup.TxCareVersion, backup.Comment });
            // The file name as the client's databases screen builds it from the listed backup.
            string file = backup.DatabaseFile + "_" + backup.BackupDate.Replace("/", "") + "_" + backup.BackupTime.Replace(":", "") + ".bak";
            client.RestoreLocalDatabase(Server, file, User, DatabaseFixture.Password, Restored, cookie, out result);

            Assert.True(result.Success, result.ToString());
            Assert.Equal("3.0.0", client.GetDatabaseVersionForDatabase(Server, Restored, User, DatabaseFixture.Password, cookie, ref result));
            // Onto the database it came from, which the restore drops first.
            client.RestoreLocalDatabase(Server, file, User, DatabaseFixture.Password, Source, cookie, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Equal("3.0.0", client.GetDatabaseVersionForDatabase(Server, Source, User, DatabaseFixture.Password, cookie, ref result));
            new CommonDbAccess().DeleteDatabase(Utils.GetConnString(Server, Source, User, DatabaseFixture.Password), ref result);
            new CommonDbAccess().DeleteDatabase(Utils.GetConnString(Server, Restored, User, DatabaseFixture.Password), ref result);
        }

        [Fact]
        public void FailedRestoreLeavesNoDatabase()
        {
            MethodResult result = new MethodResult();

            client.RestoreLocalDatabase(Server, "xtran_01012026_000000.bak", User, DatabaseFixture.Password, "xtran_dbs_missing", cookie, out result);

            Assert.True(result.Contains(ErrorCode.ErrorDomain.Database, (int)DBErrorCode.DatabaseRestoreFailed), result.ToString());
            Assert.True(client.CheckValidDatabaseName(Server, "", User, DatabaseFixture.Password, "xtran_dbs_missing", cookie, ref result));
        }

        [Fact]
        public void GroupsAreListedThroughTheService()
        {
            MethodResult result = new MethodResult();
            var database = new ConfigDbAccess();
            int groupId = database.AddGroup(-1, new Belrobex_Group { Group_Name = "North" }, ref result);
            Assert.True(result.Success, result.ToString());
            try
            {
                Dictionary<int, List<int>> groupNodes, groupGroups;
                Dictionary<int, string> groups = client.GetAllGroupsWithData(out groupNodes, out groupGroups, cookie, ref result);

                Assert.True(result.Success, result.ToString());
                Assert.Equal("North", groups[groupId]);
            }
            finally
            {
                database.DeleteGroup(-1, groupId, ref result);
            }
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
