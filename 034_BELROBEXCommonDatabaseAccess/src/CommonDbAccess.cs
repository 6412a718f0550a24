using BELROBEX.Common;
using Devart.Data.MySql;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace BELROBEX.CommonDatabaseAccess
{
    /// <summary>
    /// Database administration on the MySQL servers: registry settings, schema creation, backup and restore,
    /// replication between the two servers of a redundant pair and the replication guids that tell whether their
    /// data is the same. Server statements run with the configuration database's user.
    /// </summary>
    public partial class CommonDbAccess : ICommonDbAccess
    {
        /// <summary>
        /// The registry key holding the suite's settings (database servers, users, encrypted passwords).
        /// </summary>
        private const string RegistryKey = @"SOFTWARE\DRAVATRO Systems\TXCare";

        /// <summary>
        /// The schema of the configuration database, shipped beside the assemblies.
        /// </summary>
        private static readonly string SchemaFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "database", "xtran.sql");

        private const int ConnectTimeoutSeconds = 5;

        /// <summary>
        /// The header a backup file begins with, before the dump: the MySql backup magic and 0x11, the bytes the
        /// database server's GetLocalDatabaseBackupList checks before it lists a backup (the layout is in its
        /// comment). A restore reads past it.
        /// </summary>
        private static readonly byte[] BackupHeader = { 0xCC, 0x0E, 0xA2, 0x28, 0x11 };

        /// <summary>
        /// The value stored under key, or defaultValue when the key or the value is missing.
        /// </summary>
        public static string GetRegistryValue(string key, string defaultValue)
        {
            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(RegistryKey))
            {
                return registryKey?.GetValue(key, defaultValue)?.ToString() ?? defaultValue;
            }
        }

        /// <summary>
        /// Writes every key/value pair; a key already present gets the new value.
        /// </summary>
        public static void UpdateRegistrySettings(Dictionary<string, string> registrySettings)
        {
            using (RegistryKey registryKey = Registry.LocalMachine.CreateSubKey(RegistryKey))
            {
                foreach (KeyValuePair<string, string> setting in registrySettings)
                {
                    registryKey.SetValue(setting.Key, setting.Value ?? string.Empty);
                }
            }
        }

        public string IGetRegistryValue(string key, string defaultValue)
        {
            return GetRegistryValue(key, defaultValue);
        }

        public void IUpdateRegistrySettings(Dictionary<string, string> registrySettings)
        {
            UpdateRegistrySettings(registrySettings);
        }

        /// <summary>
        /// A connection string to the server with the configuration database's user, on no database.
        /// </summary>
        private static string ServerConnectionString(string server)
        {
            DbSettings settings = ConfigurationDatabaseAccess.Utils.DB_SETTINGS;
            return ConfigurationDatabaseAccess.Utils.GetConnString(server, string.Empty, settings.User, settings.Password);
        }

        /// <summary>
        /// The same connection string without its database, for statements on the server itself.
        /// </summary>
        private static string WithoutDatabase(string connectionString)
        {
            DbSettings settings = DbSettings.FromConnectionString(connectionString);
            settings.DatabaseFile = string.Empty;
            return settings.ToConnectionString();
        }

        private static string QuoteName(string name)
        {
            return "`" + name.Replace("`", "``") + "`";
        }

        private static string QuoteText(string text)
        {
            return "'" + (text ?? string.Empty).Replace("\\", "\\\\").Replace("'", "''") + "'";
        }

        /// <summary>
        /// Runs the statements on the server; rows are returned as lines of tab separated values.
        /// </summary>
        private static string Execute(string connectionString, params string[] statements)
        {
            StringBuilder output = new StringBuilder();
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                connection.QuickOpen(ConnectTimeoutSeconds);
                foreach (string statement in statements)
                {
                    using (DbDataReader reader = new MySqlCommand(statement, connection).ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            object[] values = new object[reader.FieldCount];
                            reader.GetValues(values);
                            output.AppendLine(string.Join("\t", values));
                        }
                    }
                }
            }
            return output.ToString();
        }

        /// <summary>
        /// The row of SHOW SLAVE STATUS as column name to value; empty when the server replicates from no master.
        /// </summary>
        private static Dictionary<string, string> SlaveStatus(string server)
        {
            Dictionary<string, string> status = new Dictionary<string, string>();
            using (MySqlConnection connection = new MySqlConnection(ServerConnectionString(server)))
            {
                connection.QuickOpen(ConnectTimeoutSeconds);
                using (DbDataReader reader = new MySqlCommand("SHOW SLAVE STATUS", connection).ExecuteReader())
                {
                    if (reader.Read())
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            status[reader.GetName(i)] = Convert.ToString(reader.GetValue(i));
                        }
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// Points the slave at the master and starts replicating (GTID based). CHANGE MASTER takes no
        /// parameters: the host must be an IP address and the credentials are quoted.
        /// </summary>
        private static void ReplicateFrom(string masterIpAddress, string slaveIpAddress)
        {
            DbSettings settings = ConfigurationDatabaseAccess.Utils.DB_SETTINGS;
            Execute(ServerConnectionString(slaveIpAddress),
                "STOP SLAVE",
                string.Format("CHANGE MASTER TO MASTER_HOST={0}, MASTER_USER={1}, MASTER_PASSWORD={2}, MASTER_USE_GTID=slave_pos",
                    QuoteText(IPAddress.Parse(masterIpAddress).ToString()), QuoteText(settings.User), QuoteText(settings.Password)),
                "START SLAVE");
        }

        private static bool CheckAddresses(string masterIpAddress, string slaveIpAddress, ref MethodResult result)
        {
            IPAddress address;
            if (!IPAddress.TryParse(masterIpAddress, out address))
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.InvalidMasterIpAddress, masterIpAddress));
            }
            if (!IPAddress.TryParse(slaveIpAddress, out address))
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.InvalidSlaveIpAddress, slaveIpAddress));
            }
            return result.Success;
        }

        /// <summary>
        /// The slave replicates from the master; with masterIndication the master also replicates from the slave
        /// (both servers take changes).
        /// </summary>
        public void SetupReplication(string masterIpAddress, string slaveIpAddress, bool masterIndication, ref MethodResult result)
        {
            if (!CheckAddresses(masterIpAddress, slaveIpAddress, ref result))
            {
                return;
            }
            try
            {
                ReplicateFrom(masterIpAddress, slaveIpAddress);
                if (masterIndication)
                {
                    ReplicateFrom(slaveIpAddress, masterIpAddress);
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "SetupReplication", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "SetupReplication : {0}", ex.Message);
            }
        }

        public void RestartMasterReplication(string masterIpAddress, string slaveIpAddress, ref MethodResult result)
        {
            if (!CheckAddresses(masterIpAddress, slaveIpAddress, ref result))
            {
                return;
            }
            try
            {
                ReplicateFrom(masterIpAddress, slaveIpAddress);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "RestartMasterReplication", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "RestartMasterReplication : {0}", ex.Message);
            }
        }

        public bool StopReplication(string serverIpAddress)
        {
            string output;
            return ExecMySqlCommand("StopReplication", serverIpAddress, "STOP SLAVE", out output);
        }

        public bool StartReplication(string serverIpAddress)
        {
            string output;
            return ExecMySqlCommand("StartReplication", serverIpAddress, "START SLAVE", out output);
        }

        /// <summary>
        /// Keeps the server's current replication guid (Sp_SafeDatabaseHistory), to be compared later.
        /// </summary>
        public bool SaveReplicationGuids(string serverIpAddress)
        {
            string output;
            return ExecMySqlCommand("SaveReplicationGuids", serverIpAddress, "CALL " + QuoteName(ConfigurationDatabaseAccess.Utils.DB_SETTINGS.DatabaseFile) + ".Sp_SafeDatabaseHistory()", out output);
        }

        /// <summary>
        /// Gives the configuration database a new replication guid after a change (Sp_UpdateDatabaseHistory);
        /// with saveGuids it is also kept as the saved one.
        /// </summary>
        public void SetReplicationGuids(bool saveGuids)
        {
            try
            {
                string database = QuoteName(ConfigurationDatabaseAccess.Utils.DB_SETTINGS.DatabaseFile);
                Execute(ServerConnectionString(ConfigurationDatabaseAccess.Utils.DB_SETTINGS.DatabaseServer), "CALL " + database + ".Sp_UpdateDatabaseHistory()");
                if (saveGuids)
                {
                    Execute(ServerConnectionString(ConfigurationDatabaseAccess.Utils.DB_SETTINGS.DatabaseServer), "CALL " + database + ".Sp_SafeDatabaseHistory()");
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "SetReplicationGuids : {0}", ex.Message);
            }
        }

        /// <summary>
        /// The current replication guid of the server's configuration database, or null when it cannot be read.
        /// </summary>
        private static string CurrentGuid(string server, string table)
        {
            string database = QuoteName(ConfigurationDatabaseAccess.Utils.DB_SETTINGS.DatabaseFile);
            string column = table == "belrobex_database_history" ? "Database_History_Guid" : "Database_History_Kept_Guid";
            string id = table == "belrobex_database_history" ? "Database_History_Id" : "Database_History_Kept_Id";
            try
            {
                return Execute(ServerConnectionString(server), string.Format("SELECT {0} FROM {1}.{2} ORDER BY {3} DESC LIMIT 1", column, database, table, id)).Trim();
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "CurrentGuid({0}) : {1}", server, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// True when any of the two servers does not replicate (its slave threads are not both running).
        /// </summary>
        public bool GetGlobalReplicationStatus(string dbserver1, string dbserver2)
        {
            foreach (string server in new[] { dbserver1, dbserver2 })
            {
                try
                {
                    Dictionary<string, string> status = SlaveStatus(server);
                    if (status.GetOrDefault("Slave_IO_Running") != "Yes" || status.GetOrDefault("Slave_SQL_Running") != "Yes")
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetGlobalReplicationStatus({0}) : {1}", server, ex.Message);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the two servers' current replication guids differ (or one cannot be read).
        /// </summary>
        public bool GetGlobalGuidStatus(string dbserver1, string dbserver2)
        {
            string guid1 = CurrentGuid(dbserver1, "belrobex_database_history");
            string guid2 = CurrentGuid(dbserver2, "belrobex_database_history");
            return guid1 == null || guid1 != guid2;
        }

        /// <summary>
        /// True when the server's current replication guid is the one saved on it.
        /// </summary>
        public bool GetServerGuidsStatus(string serverIpAddress)
        {
            string current = CurrentGuid(serverIpAddress, "belrobex_database_history");
            return current != null && current == CurrentGuid(serverIpAddress, "belrobex_database_history_kept");
        }

        public bool ExecMySqlCommand(string commandDescription, string server, string command, out string output)
        {
            try
            {
                output = Execute(ServerConnectionString(server), command);
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, "{0} on {1} : {2}", commandDescription, server, output);
                return true;
            }
            catch (Exception ex)
            {
                output = ex.Message;
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "{0} on {1} failed : {2}", commandDescription, server, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs a MySQL client program (mysqldump, mysql) against the server; the password goes through the
        /// environment, not the command line. The output file gets the backup header before the dump; an input
        /// file is read past it.
        /// </summary>
        private static void RunClient(string program, DbSettings dbSettings, string ipAddress, string arguments, string inputFile, string outputFile)
        {
            ProcessStartInfo start = new ProcessStartInfo(ClientPath(program), string.Format("--host={0} --user={1} {2}", ipAddress, dbSettings.User, arguments))
            {
                UseShellExecute = false,
                RedirectStandardInput = inputFile != null,
                RedirectStandardOutput = outputFile != null,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["MYSQL_PWD"] = dbSettings.Password ?? string.Empty;
            using (Process process = Process.Start(start))
            {
                if (inputFile != null)
                {
                    using (Stream input = File.OpenRead(inputFile))
                    {
                        byte[] header = new byte[BackupHeader.Length];
                        if (input.Read(header, 0, header.Length) != header.Length || !header.SequenceEqual(BackupHeader))
                        {
                            input.Position = 0;
                        }
                        input.CopyTo(process.StandardInput.BaseStream);
                    }
                    process.StandardInput.Close();
                }
                if (outputFile != null)
                {
                    using (Stream output = File.Create(outputFile))
                    {
                        output.Write(BackupHeader, 0, BackupHeader.Length);
                        process.StandardOutput.BaseStream.CopyTo(output);
                    }
                }
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException(program + ": " + error);
                }
            }
        }

        /// <summary>
        /// Paths come in Windows form; elsewhere the separators are turned round.
        /// </summary>
        private static string LocalPath(string path)
        {
            return Path.DirectorySeparatorChar == '\\' ? path : path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Dumps the database (tables, data and stored procedures) to the file at path, after the backup header; with
        /// replication the dump also records the master's position.
        /// </summary>
        public bool BackupDatabase(DbSettings dbSettings, string ipAddress, string path, string database, ref MethodResult result, bool replication = false)
        {
            try
            {
                RunClient("mysqldump", dbSettings, ipAddress, (replication ? "--master-data=2 " : string.Empty) + "--routines --single-transaction " + database, null, LocalPath(path));
                return true;
            }
            catch (Exception ex)
            {
                // A failed dump leaves no file that its header would make look like a backup.
                if (File.Exists(LocalPath(path))) File.Delete(LocalPath(path));
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "BackupDatabase", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "BackupDatabase : {0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Creates restoreDatabase and reads the dump at restorePath (past its backup header) into it; a failed
        /// restore drops it again, so it leaves no database behind.
        /// </summary>
        public bool RestoreDatabase(DbSettings dbSettings, string ipAddress, string restorePath, string restoreDatabase, ref MethodResult result)
        {
            try
            {
                DbSettings server = dbSettings.DeepCopy();
                server.DatabaseServer = ipAddress;
                server.DatabaseFile = string.Empty;
                Execute(server.ToConnectionString(), "CREATE DATABASE IF NOT EXISTS " + QuoteName(restoreDatabase));
                RunClient("mysql", dbSettings, ipAddress, restoreDatabase, LocalPath(restorePath), null);
                return true;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.DatabaseRestoreFailed, ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "RestoreDatabase : {0}", ex.Message);
                MethodResult dropped = new MethodResult();
                DeleteDatabase(ConfigurationDatabaseAccess.Utils.GetConnString(ipAddress, restoreDatabase, dbSettings.User, dbSettings.Password), ref dropped);
                return false;
            }
        }

        /// <summary>
        /// Creates the database and its tables from the shipped schema (database/xtran.sql).
        /// </summary>
        public void SqlDatabaseCreateSchema(string server, string newDatabaseName, string user, string password, ref MethodResult result)
        {
            try
            {
                Execute(ConfigurationDatabaseAccess.Utils.GetConnString(server, string.Empty, user, password), "CREATE DATABASE " + QuoteName(newDatabaseName));
                Execute(ConfigurationDatabaseAccess.Utils.GetConnString(server, newDatabaseName, user, password), File.ReadAllText(SchemaFile));
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "SqlDatabaseCreateSchema", ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "SqlDatabaseCreateSchema : {0}", ex.Message);
            }
        }

        public void DeleteDatabase(string connectionString, ref MethodResult result)
        {
            try
            {
                Execute(WithoutDatabase(connectionString), "DROP DATABASE " + QuoteName(DbSettings.FromConnectionString(connectionString).DatabaseFile));
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.databaseDeleteFailed, ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "DeleteDatabase : {0}", ex.Message);
            }
        }

        /// <summary>
        /// Ends the other sessions on the database first, so that none holds the drop back.
        /// </summary>
        public void DeleteUserDatabaseForced(string connectionString, ref MethodResult result)
        {
            try
            {
                using (MySqlConnection connection = new MySqlConnection(WithoutDatabase(connectionString)))
                {
                    connection.QuickOpen(ConnectTimeoutSeconds);
                    MySqlCommand sessions = new MySqlCommand("SELECT ID FROM information_schema.PROCESSLIST WHERE DB = @db AND ID <> CONNECTION_ID()", connection);
                    sessions.Parameters.AddWithValue("@db", DbSettings.FromConnectionString(connectionString).DatabaseFile);
                    List<long> ids = new List<long>();
                    using (DbDataReader reader = sessions.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ids.Add(Convert.ToInt64(reader.GetValue(0)));
                        }
                    }
                    foreach (long id in ids)
                    {
                        new MySqlCommand("KILL " + id, connection).ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "DeleteUserDatabaseForced : {0}", ex.Message);
            }
            DeleteDatabase(connectionString, ref result);
        }

        public bool ICheckDatabaseServerConnection(string connectionString, ref MethodResult result)
        {
            try
            {
                Execute(WithoutDatabase(connectionString), "SELECT 1");
                return true;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.InvalidDatabaseServer, ex.Message));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "CheckDatabaseServerConnection : {0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// True when the user of the connection string logs on to the database it names.
        /// </summary>
        public bool ICheckDatabaseServerAuthentication(string connectionString)
        {
            try
            {
                Execute(connectionString, "SELECT 1");
                return true;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "CheckDatabaseServerAuthentication : {0}", ex.Message);
                return false;
            }
        }
    }
}
