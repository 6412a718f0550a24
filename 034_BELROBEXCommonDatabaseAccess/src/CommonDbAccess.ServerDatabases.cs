using BELROBEX.Common;
using Devart.Data.MySql;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace BELROBEX.CommonDatabaseAccess
{
    /// <summary>
    /// The database server's administration calls: connection strings, the databases of a server and their
    /// checks, the version and backup time a database records, its character set, and where the MySQL
    /// client programs are installed.
    /// </summary>
    public partial class CommonDbAccess
    {
        private const string MySqlInstallPathKey = "MySqlInstallPath";

        private static readonly string[] SystemDatabases = { "information_schema", "mysql", "performance_schema", "sys" };

        public static string GetConnectionString(string server, string database, string user, string password)
        {
            return ConfigurationDatabaseAccess.Utils.GetConnString(server, database, user, password);
        }

        public static bool CheckDatabaseServerConnection(string connectionString, ref MethodResult result)
        {
            return new CommonDbAccess().ICheckDatabaseServerConnection(connectionString, ref result);
        }

        public static bool CheckDatabaseServerAuthentication(string connectionString)
        {
            return new CommonDbAccess().ICheckDatabaseServerAuthentication(connectionString);
        }

        public static bool CheckConnectionMySqlServer(string connectionString, ref MethodResult result)
        {
            return CheckDatabaseServerConnection(connectionString, ref result);
        }

        /// <summary>
        /// The databases on the server of the connection string, without the server's own; filtered: only the
        /// configuration databases.
        /// </summary>
        public static List<string> GetDatabasesOfServer(string connectionString, ref MethodResult result, bool filterBadDatabases)
        {
            try
            {
                List<string> databases = Execute(WithoutDatabase(connectionString), "SHOW DATABASES")
                    .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                    .Where(d => !SystemDatabases.Contains(d, StringComparer.OrdinalIgnoreCase)).ToList();
                return filterBadDatabases ? databases.Where(d => IsValidOmsDatabase(connectionString, d)).ToList() : databases;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.InvalidDatabaseServer, ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetDatabasesOfServer : {0}", ex.Message);
                return new List<string>();
            }
        }

        /// <summary>
        /// True for a MySQL database name (letters, digits, _ and $, at most 64) that no database on the server has.
        /// </summary>
        public static bool IsValidNewDatabaseName(string connectionString, string databaseName)
        {
            MethodResult result = new MethodResult();
            return !string.IsNullOrEmpty(databaseName) && databaseName.Length <= 64 && Regex.IsMatch(databaseName, "^[0-9A-Za-z_$]+$")
                && !GetDatabasesOfServer(connectionString, ref result, false).Contains(databaseName, StringComparer.OrdinalIgnoreCase) && result.Success;
        }

        /// <summary>
        /// True when the database holds a configuration database: its components and its databaseinfo tables.
        /// </summary>
        public static bool IsValidOmsDatabase(string connectionString, string databaseName)
        {
            try
            {
                return Convert.ToInt32(Query(WithoutDatabase(connectionString), "SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA = @db AND TABLE_NAME IN ('belrobex_components', 'databaseinfo')", databaseName).Single()[0]) == 2;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "IsValidOmsDatabase : {0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The version and the last backup time that the database's databaseinfo table records (empty: none).
        /// </summary>
        public static void GetDatabaseinfo(string connectionString, string databaseName, out string backupDateTime, out string version)
        {
            object[] info = Query(WithoutDatabase(connectionString), "SELECT DatabaseVersion, DatabaseBackupInfo FROM " + QuoteName(databaseName) + ".databaseinfo LIMIT 1", null).FirstOrDefault();
            version = info == null ? string.Empty : Convert.ToString(info[0]);
            backupDateTime = info == null || info[1] is DBNull ? string.Empty : Convert.ToString(info[1]);
        }

        /// <summary>
        /// Converts the database and its tables that are not in UTF-8 to UTF-8.
        /// </summary>
        public static void UpdateToUTF8Coding(string connectionString, ref MethodResult result)
        {
            try
            {
                string database = DbSettings.FromConnectionString(connectionString).DatabaseFile;
                var statements = Query(WithoutDatabase(connectionString), "SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA = @db AND TABLE_TYPE = 'BASE TABLE' AND TABLE_COLLATION NOT LIKE 'utf8%'", database)
                    .Select(t => "ALTER TABLE " + QuoteName(database) + "." + QuoteName(Convert.ToString(t[0])) + " CONVERT TO CHARACTER SET utf8").ToList();
                statements.Add("ALTER DATABASE " + QuoteName(database) + " CHARACTER SET utf8");
                Execute(WithoutDatabase(connectionString), statements.ToArray());
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "UpdateToUTF8Coding", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "UpdateToUTF8Coding : {0}", ex.Message);
            }
        }

        public static string GetConfiguredMySqlInstallPath(ref MethodResult result)
        {
            return GetRegistryValue(MySqlInstallPathKey, string.Empty);
        }

        public static void SetConfiguredMySqlInstallPath(string mySqlInstallPath, ref MethodResult result)
        {
            UpdateRegistrySettings(new Dictionary<string, string> { { MySqlInstallPathKey, mySqlInstallPath } });
        }

        /// <summary>
        /// The MySQL client program in the bin folder of the configured install path; without one, found on the PATH.
        /// </summary>
        private static string ClientPath(string program)
        {
            string installPath = GetRegistryValue(MySqlInstallPathKey, string.Empty);
            return string.IsNullOrEmpty(installPath) ? program : Path.Combine(installPath, "bin", program);
        }

        /// <summary>
        /// The rows of a query with the database name as its parameter @db.
        /// </summary>
        private static List<object[]> Query(string connectionString, string sql, string database)
        {
            List<object[]> rows = new List<object[]>();
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                connection.QuickOpen(ConnectTimeoutSeconds);
                MySqlCommand command = new MySqlCommand(sql, connection);
                command.Parameters.AddWithValue("@db", database);
                using (DbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        rows.Add(values);
                    }
                }
            }
            return rows;
        }
    }
}
