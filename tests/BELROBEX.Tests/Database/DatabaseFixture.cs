using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.CommonDatabaseAccess;
using BELROBEX.ConfigurationDatabaseAccess;
using Xunit;

namespace BELROBEX.Tests.Database
{
    /// <summary>
    /// Points the database settings at this machine's MariaDB the way the suite stores them (the registry values
    /// that ConfigurationDatabaseAccess.Utils and UserDatabaseAccess.Utils read; the password encrypted), and
    /// creates the configuration database afresh through ConfigDbAccess. .ci/run starts MariaDB and creates the
    /// user TXCare_Admin with this password.
    /// </summary>
    public class DatabaseFixture
    {
        public const string Password = "belrobex";

        public DatabaseFixture()
        {
            // This one process hosts the servers of many programs at once; their blocking calls would starve the
            // thread pool that Quartz jobs and the SNMP agent answer on, which grows only slowly under Mono.
            System.Threading.ThreadPool.SetMinThreads(64, 64);
            CommonDbAccess.UpdateRegistrySettings(new Dictionary<string, string>
            {
                { "ConfDatabaseServer", "127.0.0.1" },
                { "ConfDatabaseUser", "TXCare_Admin" },
                { "ConfDatabasePassword", Encryption.GetEncryptedPassword(Password) },
                { "UserRepositoryDatabaseServer", "127.0.0.1" },
                { "UserRepositoryPassword", Encryption.GetEncryptedPassword(Password) },
            });
            Utils.ResetDbSettings();
            UserDatabaseAccess.Utils.ResetDbSettings();

            MethodResult result = new MethodResult();
            new CommonDbAccess().DeleteDatabase(Utils.GetConnString(), ref result);
            result = new MethodResult();
            new ConfigDbAccess().CreateConfigurationDatabase(Utils.GetConnString(), false, ref result);
            Assert.True(result.Success, result.ToString());
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
