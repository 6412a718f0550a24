using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BELROBEX.Common;
using Devart.Data.MySql;

namespace BELROBEX.CommonDatabase
{
    /// <summary>
    /// Database migration: the SQL scripts named after the version they bring a database to ("3.2.1.sql"),
    /// kept by database type in DatabaseMigration/&lt;type&gt; beside the program (or in a given folder), and the
    /// version number in the database's databaseinfo table.
    /// </summary>
    public static class DatabaseMigration
    {
        public enum DatabaseType
        {
            User,
            MSSql,
            SQLSERVER
        }

        /// <summary>
        /// The scripts for the versions above databaseVersion up to exeVersion, lowest version first.
        /// </summary>
        public static Dictionary<CustomVersion, DatabaseMigrationScript> GetMigrationsScripts(DbSettings dbSettings, string databaseVersion, string exeVersion, DatabaseType databaseType, string scriptPath = "")
        {
            string folder = string.IsNullOrEmpty(scriptPath) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DatabaseMigration", databaseType.ToString()) : scriptPath;
            CustomVersion from = new CustomVersion(databaseVersion);
            CustomVersion to = new CustomVersion(exeVersion);
            var scripts = new Dictionary<CustomVersion, DatabaseMigrationScript>();
            if (Directory.Exists(folder))
            {
                foreach (var script in Directory.GetFiles(folder, "*.sql").Select(f => new DatabaseMigrationScript(f, new CustomVersion(Path.GetFileNameWithoutExtension(f))))
                                                 .Where(s => s.Version > from && s.Version <= to).OrderBy(s => s.Version))
                {
                    scripts[script.Version] = script;
                }
            }
            return scripts;
        }

        /// <summary>
        /// True when there are scripts to bring the database from its version up to exeVersion (the
        /// configuration database's scripts, those the GUI's migration runs).
        /// </summary>
        public static bool CheckMigration(DbSettings dbSettings, string databaseVersion, string exeVersion)
        {
            return GetMigrationsScripts(dbSettings, databaseVersion, exeVersion, DatabaseType.MSSql).Count > 0;
        }

        /// <summary>
        /// Runs the script on the database; null when it ran, else the error.
        /// </summary>
        public static string ExecuteMigrationScript(DatabaseMigrationScript script, string connectionString)
        {
            return Execute(connectionString, File.ReadAllText(script.FullPath), null);
        }

        /// <summary>
        /// Sets the version in the database's databaseinfo table; null when set, else the error.
        /// </summary>
        public static string UpdateDatabaseVersionNumber(string version, string connectionString)
        {
            return Execute(connectionString, "UPDATE databaseinfo SET DatabaseVersion = @version", version);
        }

        private static string Execute(string connectionString, string sql, string version)
        {
            try
            {
                using (MySqlConnection connection = new MySqlConnection(connectionString))
                {
                    connection.Open();
                    MySqlCommand command = new MySqlCommand(sql, connection);
                    if (version != null)
                    {
                        command.Parameters.AddWithValue("@version", version);
                    }
                    command.ExecuteNonQuery();
                }
                return null;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "Database migration failed : {0}", ex.Message);
                return ex.Message;
            }
        }
    }
}
