/*
 * Exposes static operations that script code calls to manage configuration and user databases,
 * servers, nodes, modules, links and static MAC tables through one shared scripting context. Most
 * string-taking entry points turn their text into addresses, numbers or booleans, then call
 * Context.StartScript and check Context.IsAuthenticated. They forward the work to a service client
 * along with Context.Cookie and hand the MethodResult to Report. Many methods come in pairs: a
 * script-facing overload that takes strings and catches exceptions into Context.ReportError, and a
 * typed overload that returns its MethodResult to other code. Context is resolved lazily and
 * shared by every call, and the static constructor runs AppCommon.Initialize before any member is
 * used.
 */
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.CommonDatabaseAccess;
using BELROBEX.UserDatabaseAccess;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.IWCF;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using BELROBEX.Common.Model;
using ErrorCode = BELROBEX.Common.ErrorCode;
using BELROBEX.StaticMacTable.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.IocContainer;
using BELROBEX.GuiRD;

namespace TXCare_Script
{
    /// <summary>
    /// Class modelling TXCare edit setup environment.
    /// </summary>
    public static partial class PythonTXCare
    {
        #region Private Members

        /// <summary>
        /// Builds script lines that replay the static MAC table of one port. Entries are read
        /// through RetrieveStaticMacTable, and the delete flag decides whether each entry becomes
        /// an add line or a remove line.
        /// </summary>
        private static List<string> ExportStaticMacTable(BELROBEX.Common.Address serviceAddress, BELROBEX.Common.Address portAddress, bool delete)
        {
            // Prepare output            
            List<string> output = new List<string>();

            // Get static mac table data
            MethodResult result;
            // GetNonDeleted keeps only entries that are not marked deleted, so entries marked
            // deleted are never exported.
            List<StaticMacAddress> items =
                RetrieveStaticMacTable(serviceAddress, portAddress, out result).
                StaticMacTable.
                GetNonDeleted();

            // When there are no entries or the wizard step failed, nothing is emitted and the
            // caller gets an empty list instead of a header with no body.
            if (items.Any() && result.Success)
            {
                // The header opens the wizard for the given service and port. For example,
                // addresses S and P give ConfigureStaticMACTable("S", "P"), followed by one line
                // per entry and then Finish().
                output.Add(string.Format(@"ConfigureStaticMACTable(""{0}"", ""{1}"")", serviceAddress, portAddress));

                foreach (StaticMacAddress entry in items)
                {
                    // With delete set, the same entries are written as RemoveStaticMACAddress
                    // calls, which gives a script that removes what the add form would create.
                    if (delete)
                    {
                        output.Add(string.Format(@"RemoveStaticMACAddress(""{0}"")", entry.MacData));
                    }
                    else
                    {
                        output.Add(string.Format(@"AddStaticMACAddress(""{0}"")", entry.MacData));
                    }
                }

                // Finish() closes the wizard opened by the header line, so it is written only
                // inside the non-empty branch.
                output.Add("Finish()");
                // The trailing empty string leaves a blank line, which separates this block from
                // whatever the caller appends next.
                output.Add(string.Empty);
            }
            return output;
        }

        /// <summary>
        /// Get StaticMacTableDataHandler
        /// </summary>
        /// <returns>IStaticMacTableWizardDataHandler</returns>
        public static IStaticMacTableWizardDataHandler GetStaticMacTableDataHandler()
        {
            // Returns the handler of type StaticMacTableWizardDataHandler through the shared
            // lookup helper, typed as the wizard interface.
            return GetDataHandlerOfType<StaticMacTableWizardDataHandler>();
        }

        /// <summary>
        /// Retrieve static mac table.
        /// </summary>
        /// <param name="serviceAddress"></param>
        /// <param name="portAddress"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static IStaticMacTableWizardDataHandler RetrieveStaticMacTable(BELROBEX.Common.Address serviceAddress, BELROBEX.Common.Address portAddress, out MethodResult result)
        {
            // Create SMACT WizardDataHandler
            StaticMacTableWizardDataHandler dataHandler = CreateDataHandlerOfType<StaticMacTableWizardDataHandler>(StaticMacTableWizard.WizardType);

            // Set View Step
            dataHandler.WizardStep = StaticMacTableWizardStep.RetrieveStaticMacTableConfig;

            // Set service address
            dataHandler.SelectedServiceAddress = serviceAddress;

            // Set port address
            dataHandler.SelectedPortAddress = portAddress;

            // Get smact table data
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

            // The handler configured above is returned. The caller reads its StaticMacTable, while
            // the outcome of the wizard step reaches the caller through the out result.
            return dataHandler;
        }

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Gets or sets the script context.
        /// </summary>
        public static IScriptingContext Context
        {
            // Lazy getter: the first read resolves IScriptingContext from the IoC container, and
            // later reads reuse the cached instance.
            get
            {
                // A null field, whether never set or set to null through the setter, makes the
                // next read resolve from the container again.
                if (context == null)
                {
                    context = IoContainer.Container.GetInstanceOf<IScriptingContext>();
                }
                return context;
            }

            // Replaces the shared context for every later call in this class, because all methods
            // read Context rather than a local copy.
            set
            {
                context = value;
            }
        }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        public static ConsoleLogger CustomLogger { get; } = new ConsoleLogger();

        #endregion Public Properties

        #region static ctor
        /// <summary>
        /// A static constructor runs once, before the first access to any member of the class, so
        /// AppCommon is initialized before any script call.
        /// </summary>
        static PythonTXCare()
        {
            AppCommon.Initialize(true);
        }
        #endregion static ctor

        #region Debugging

        /// <summary>
        /// Launches debugger
        /// </summary>
        public static void DebuggerLaunch()
        {
            // Attaching a debugger is requested only when DebugHelper.IsDebug is true; otherwise
            // the call does nothing.
            if (DebugHelper.IsDebug)
            {
                Debugger.Launch();
            }
        }

        #endregion Debugging

        #region Database

        /// <summary>
        /// Backup given database to the server.
        /// </summary>
        /// <param name="server">Database server</param>
        /// <param name="databaseName">Database name</param>
        /// <param name="userName">User name</param>
        /// <param name="password">Password</param>
        /// <param name="backupPath">Backup path</param>
        /// <param name="comment">Comment</param>
        /// <param name="result">Result</param>
        public static void BackupDatabase(string server,
                                          string databaseName,
                                          string userName,
                                          string password,
                                          string backupPath,
                                          string comment,
                                          ref MethodResult result)
        {
            // Exceptions are caught and their message is passed to ReportError, so the caller's
            // result is not changed by a thrown error.
            try
            {
                // The connection string is built from the four separate arguments. The backup then
                // runs locally through ConfigDbAccess rather than through a service client.
                string connectionString = CommonDbAccess.GetConnectionString(server, databaseName, userName, password);
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                dbAccess.BackupDatabase(connectionString, backupPath, comment, ref result, false);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Delete database.
        /// </summary>
        /// <param name="server">Database server</param>
        /// <param name="databaseName">Database name</param>
        /// <param name="userName">Username</param>
        /// <param name="password">Password</param>
        /// <param name="result">Result</param>
        public static void DeleteDatabase(string server,
                                          string databaseName,
                                          string userName,
                                          string password,
                                          ref MethodResult result)
        {
            // The outcome of the delete reaches the caller through the ref result. A thrown
            // exception is only reported and leaves that result as it was.
            try
            {
                string connectionString = CommonDbAccess.GetConnectionString(server, databaseName, userName, password);
                // The delete goes through the ICommonDbAccess interface of a new CommonDbAccess
                // instance.
                ICommonDbAccess dbAccess = new CommonDbAccess();
                dbAccess.DeleteDatabase(connectionString, ref result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Create a configuration database.
        /// </summary>
        /// <param name="server">Server</param>
        /// <param name="databaseName">Database name</param>
        /// <param name="userName">username</param>
        /// <param name="password">Password</param>
        /// <param name="updateConfigFile">Boolean indicating the config file should be updated</param>
        public static void CreateDatabase(string server,
                                          string databaseName,
                                          string userName,
                                          string password,
                                          string updateConfigFile)
        {
            // This script overload starts from an OK result and never hands it back. The caller
            // sees the outcome only through the Report call inside the typed overload.
            BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
            // ToBool turns the script's text flag into the bool that decides whether the app
            // config and registry are rewritten.
            CreateDatabase(server, databaseName, userName, password, ToBool(updateConfigFile), result);
        }

        /// <summary>
        /// Create a configuration database.
        /// </summary>
        /// <param name="server">Server</param>
        /// <param name="databaseName">Database name</param>
        /// <param name="userName">username</param>
        /// <param name="password">Password</param>
        /// <param name="updateConfigFile">Boolean indicating the config file should be updated</param>
        public static void CreateDatabase(string server,
                                          string databaseName,
                                          string userName,
                                          string password,
                                          bool updateConfigFile,
                                          MethodResult result,
                                          Dictionary<string, bool> featureToggles = null)
        {
            // Three steps run in order: validate the name, create the database, and update the
            // config file. Each step runs only if the result is still successful after the one
            // before.
            try
            {
                // A null toggle dictionary is replaced by an empty one, so the service call always
                // receives a dictionary.
                if (featureToggles == null)
                {
                    featureToggles = new Dictionary<string, bool>();
                }

                // The name check writes into the same result, so a rejected name stops the create
                // and is what Report shows.
                Context.WcfDatabaseServerClient.CheckValidDatabaseName(server, null, userName, password, databaseName, Context.Cookie, ref result);
                if (result.Success)
                {
                    Context.WcfDatabaseServerClient.CreateConfigurationDatabase(server, databaseName, userName, password, true, featureToggles, "", Context.Cookie, ref result);
                }

                // The config file is rewritten only after the check and the create have both
                // succeeded, so a failed create never points the settings at a missing database.
                if (result.Success & updateConfigFile)
                {
                    UpdateConfigFile(server, databaseName, userName, password);
                }
                // The password is masked as "***" in the reported arguments, while server,
                // database name and user are shown as given.
                Report("CreateDatabase", new[] { server, databaseName, userName, "***" }, result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Select the given database.
        /// </summary>
        /// <param name="databaseName"></param>
        /// <param name="server"></param>
        /// <param name="result"></param>
        public static void SelectDatabase(string databaseName, string server, ref MethodResult result)
        {
            try
            {
                // The settings come from the shared DB_SETTINGS value and are edited before being
                // passed to the boot daemon.
                DbSettings databaseSettings = BELROBEX.ConfigurationDatabaseAccess.Utils.DB_SETTINGS;

                // A null server keeps the server already in the settings. The database name is
                // always replaced.
                if (server != null)
                {
                    databaseSettings.DatabaseServer = server;
                }

                databaseSettings.DatabaseFile = databaseName;
                // Initialize overwrites the caller's result through its out parameter, so any
                // earlier value of the ref result is lost.
                Context.WcfMasterBootDaemonClient.Initialize(databaseSettings, false, out result);

                // The report shows the settings that were actually sent, including a server
                // carried over when the server argument was null.
                Report("SelectDatabase", new[] { databaseSettings.DatabaseFile, databaseSettings.DatabaseServer }, result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Start all servers.
        /// </summary>
        /// <param name="result"></param>
        public static void StartServers(ref MethodResult result)
        {
            try
            {
                // The boot daemon's out result replaces the caller's value before it is reported.
                Context.WcfMasterBootDaemonClient.Start(out result);
                Report("StartServers", new string[] { }, result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Stop all servers.
        /// </summary>
        /// <param name="result"></param>
        public static void StopServers(ref MethodResult result)
        {
            try
            {
                // Mirrors StartServers: Stop overwrites the caller's result, and that outcome is
                // reported with no arguments.
                Context.WcfMasterBootDaemonClient.Stop(out result);
                Report("StopServers", new string[] { }, result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Creates a local configuration database.
        /// </summary>
        /// <param name="server"></param>
        /// <param name="databaseName"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="updateConfigFile"></param>
        public static void CreateLocalDatabase(string server,
                                               string databaseName,
                                               string userName,
                                               string password,
                                               bool updateConfigFile)
        {
            try
            {
                // The connection string names the target database directly, and ConfigDbAccess
                // creates it from that string.
                string connectionString = CommonDbAccess.GetConnectionString(server, databaseName, userName, password);
                // This local variant creates the database directly without the name check. Its
                // result is reported, and exceptions surface through ReportError.
                MethodResult result = BELROBEX.Common.MethodResult.OK;
                ConfigDbAccess dbAccess = new ConfigDbAccess();

                // An empty feature-toggle dictionary and an empty string are passed, so no toggles
                // are set.
                dbAccess.CreateConfigurationDatabase(connectionString, true, new Dictionary<string, bool>(), ref result, "");
                // The config file is only updated after a successful create.
                if (result.Success && updateConfigFile)
                {
                    UpdateConfigFile(server, databaseName, userName, password);
                }
                // The password is masked in the report, as in CreateDatabase.
                Report("CreateLocalDatabase", new[] { server, databaseName, userName, "***" }, result);
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Writes new connection settings to both the app config file and the registry. The file
        /// write is guarded by the app-config mutex.
        /// </summary>
        private static void UpdateConfigFile(string server,
                                             string databaseName,
                                             string userName,
                                             string password)
        {
            // Update config file
            var dbSettings = new DbSettings
            {
                DatabaseServer = server,
                DatabaseFile = databaseName,
                User = userName,
                Password = password,
            };

            // The mutex is shared through AppConfig.Mutex, so config-file writers are serialized.
            // 10000 is passed as the wait limit.
            using (MutexHelper mutexHelper = new MutexHelper(AppConfig.Mutex, 10000))
            {
                // If the mutex is not acquired, the config file is left unchanged, but the
                // registry update and the settings reset below still run.
                if (mutexHelper.MutexAcquired)
                {
                    // Load, update and Save are chained, so the file is read, merged with the new
                    // settings and written back within one hold of the mutex.
                    AppConfig.Load().
                        UpdateAppSettings(dbSettings.ToAppSettings()).
                        Save();
                }
            }

            // Update registry
            CommonDbAccess.UpdateRegistrySettings(dbSettings.ToRegistrySettings());
            // The DB settings are reset last, after both the config file and the registry have
            // been written.
            BELROBEX.ConfigurationDatabaseAccess.Utils.ResetDbSettings();
        }

        /// <summary>
        /// Migrates the database.
        /// </summary>
        /// <param name="databaseserver"></param>
        /// <param name="databaseName"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="backupPath"></param>
        /// <param name="scriptPath"></param>
        /// <param name="version"></param>
        public static void MigrateDatabase(string databaseserver,
                                           string databaseName,
                                           string userName,
                                           string password,
                                           string backupPath,
                                           string scriptPath,
                                           string version)
        {
            // The script overload hands the work to the shared Try helper, which supplies the
            // result passed by ref to the typed overload.
            Try(result => MigrateDatabase(databaseserver, databaseName, userName, password, backupPath, scriptPath, version, ref result));
        }

        /// <summary>
        /// Migrates the database.
        /// </summary>
        public static void MigrateDatabase(string databaseserver,
                                          string databaseName,
                                          string userName,
                                          string password,
                                          string backupPath,
                                          string scriptPath,
                                          string version,
                                          ref MethodResult result)
        {
            // Restores a backup as 'migrate_test', reads its version, and runs the migration
            // scripts between that version and the target in order. The version number is written
            // only if every script succeeds.
            try
            {
                // The caller's result is reset to OK first, so errors it already held do not
                // affect this run.
                result = BELROBEX.Common.MethodResult.OK;

                // Get version number if necessary
                if (string.IsNullOrEmpty(version))
                {
                    // With no version given, the target version is taken from the product version
                    // of the executing assembly.
                    FileVersionInfo version1 = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                    version = version1.ProductMajorPart + "." + version1.ProductMinorPart + "." + version1.ProductBuildPart;
                }

                // Restore database
                string backupFileName = databaseName;
                // A name with no extension gets ".bak". For example, "config" becomes
                // "config.bak", while "config.bak" stays as it is.
                if (string.IsNullOrEmpty(Path.GetExtension(databaseName)))
                {
                    backupFileName = databaseName + ".bak";
                }

                // This connection string names 'migrate_test', which is the name the restore uses
                // for the copy.
                string connectionString = CommonDbAccess.GetConnectionString(databaseserver, "migrate_test", userName, password);

                Console.WriteLine("");
                Console.WriteLine(string.Format("Restoring database '{0}' on server '{1}' as 'migrate_test' ", databaseName, databaseserver));

                // This access object is built for the source database and is used only to perform
                // the restore.
                ConfigDbAccess dbAccess = new ConfigDbAccess(databaseserver, databaseName, userName, password);
                // RestoreDatabase writes into the ref result, and the failure branch below reads
                // it.
                dbAccess.RestoreDatabase(connectionString, backupPath, backupFileName, "migrate_test", ref result);
                // On failure the restore's own errors are reported first. DatabaseRestoreFailed is
                // added afterwards, so the code reaches the caller but is not part of the report.
                if (result.Success == false)
                {
                    // Set result
                    Report("MigrateDatabase, RestoreDatabase", new[] { databaseName }, result);
                    result.AddErrorCode(new BELROBEX.Common.DBMethodResult(BELROBEX.Common.DBErrorCode.DatabaseRestoreFailed, string.Empty));
                    return;
                }
                Console.WriteLine(string.Format("Restored database '{0}' on server '{1}' as 'migrate_test' ", databaseName, databaseserver));
                Console.WriteLine("");

                // Get database version
                dbAccess = new ConfigDbAccess(databaseserver, "migrate_test", userName, password);
                // From here on, the access object points at 'migrate_test', so the version read,
                // the scripts and the version update all use the restored copy. -1 is passed as
                // given.
                string dbVersion = dbAccess.GetDatabaseVersion(-1, ref result);
                if (result.Success == false)
                {
                    // Set result
                    Report("MigrateDatabase, GetDatabaseVersion", new[] { databaseName }, result);
                    result.AddErrorCode(new BELROBEX.Common.DBMethodResult(BELROBEX.Common.DBErrorCode.generalExceptionInMethod, string.Empty));
                    return;
                }
                Console.WriteLine(string.Format("Database version '{0}', upgrading to version '{1}'", dbVersion, version));
                Console.WriteLine("");

                // Get migration scripts
                Console.WriteLine("Scanning for migration scripts");

                // Scripts are collected for the SQL Server database type between the restored
                // version and the target version, from scriptPath. The returned collection is
                // keyed, and its values hold the script paths.
                var migrationScripts = BELROBEX.CommonDatabase.DatabaseMigration.GetMigrationsScripts(null,
                                                                dbVersion,
                                                                version,
                                                                BELROBEX.CommonDatabase.DatabaseMigration.DatabaseType.SQLSERVER,
                                                                scriptPath);

                // With no scripts the method returns with the result still OK and does not write
                // the version number.
                if (migrationScripts.Count == 0)
                {
                    Console.WriteLine("No migration scripts found");
                    Console.WriteLine("");
                    return;
                }

                // Lists every script found before any script runs, so the console shows the whole
                // plan first.
                foreach (var script in migrationScripts.Values)
                {
                    Console.WriteLine("   * " + script.FullPath);
                }

                Console.WriteLine("{0} migration scripts found", migrationScripts.Count);
                Console.WriteLine("");
                Console.WriteLine("Migrating ...");

                // Cleared on the first failing script. It decides between the failure exit and the
                // version update.
                bool success = true;

                // Execute scripts
                foreach (var script in migrationScripts)
                {
                    // The translated template is formatted with the script path. Write, not
                    // WriteLine, keeps the path and its outcome on one console line.
                    Console.Write(string.Format(" " + BELROBEX.GuiRD.GuiTranslation.Translate("DBExecMigrationScript", ModuleType.MainApp) + " ", script.Value.FullPath));
                    // An empty or null string means the script succeeded, and any other text is
                    // its error message.
                    string executeResult = BELROBEX.CommonDatabase.DatabaseMigration.ExecuteMigrationScript(script.Value, dbAccess.ConnectionString);

                    // Scripts run in the collection's enumeration order, against the connection of
                    // the 'migrate_test' access object.
                    if (string.IsNullOrEmpty(executeResult))
                    {
                        Console.WriteLine("=> OK");
                    }
                    else
                    {
                        // The error text is formatted into a translated message. The break then
                        // stops the loop, so the remaining scripts are skipped.
                        Console.WriteLine(string.Format(BELROBEX.GuiRD.GuiTranslation.Translate("DBExecMigrationScriptError", ModuleType.MainApp), executeResult));
                        success = false;
                        break;
                    }
                }

                Console.WriteLine("End migration");
                Console.WriteLine("");

                // A failed script leaves 'migrate_test' partly migrated. The caller gets
                // generalExceptionInMethod, and the version number is not updated.
                if (success == false)
                {
                    Console.WriteLine("Migration failed, database 'migrate_test' not valid ");
                    result.AddErrorCode(new BELROBEX.Common.DBMethodResult(BELROBEX.Common.DBErrorCode.generalExceptionInMethod, string.Empty));
                    return;
                }

                // The version number is written only after all scripts have succeeded, so the
                // copy's stored version changes together with a complete set of migrations.
                string updateResult = BELROBEX.CommonDatabase.DatabaseMigration.UpdateDatabaseVersionNumber(version, dbAccess.ConnectionString);
                // A non-empty return means the version update failed. The message is shown, and
                // the method exits with an error code added.
                if (string.IsNullOrEmpty(updateResult) == false)
                {
                    // Show result
                    Console.WriteLine(string.Format(BELROBEX.GuiRD.GuiTranslation.Translate("DBExecMigrationScriptError", ModuleType.MainApp), updateResult));
                    result.AddErrorCode(new BELROBEX.Common.DBMethodResult(BELROBEX.Common.DBErrorCode.generalExceptionInMethod, string.Empty));
                    return;
                }
                Console.WriteLine("Migration succesful!");
            }
            catch (Exception e)
            {
                // An exception adds generalExceptionInMethod carrying the exception message to the
                // result and also reports it through the context.
                result.AddErrorCode(new BELROBEX.Common.DBMethodResult(BELROBEX.Common.DBErrorCode.generalExceptionInMethod, e.Message));
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Gets the current database connection settings.
        /// </summary>
        /// <returns>Database settings</returns>
        public static DbSettings GetDatabaseSettings()
        {
            MethodResult result;

            // The null-conditional call returns null when MasterBootDaemon is null. The out result
            // of the lookup is discarded either way.
            return MasterBootDaemon?.GetConnectionsettings(out result);
        }
        #endregion Database

        #region UserDatabase

        /// <summary>
        /// Create a user database.
        /// </summary>
        /// <param name="server">Database server</param>
        /// <param name="userName">User name</param>
        /// <param name="password">Database password</param>
        /// <param name="oldAdminPassword">Old admin password</param>
        /// <param name="newAdminPassword">New admin password</param>
        public static void CreateUserDatabase(string server,
                                              string userName,
                                              string password,
                                              string oldAdminPassword,
                                              string newAdminPassword)
        {
            // Rebuilds the TXCARE_USERS database. It checks the old admin password, deletes and
            // recreates the database, creates the admin login, inserts the admin user, and finally
            // records the new password in the registry.
            try
            {
                MethodResult result = MethodResult.OK;

                // Check if the existing admin password is correct
                string encodedOldAdminPassword = CommonDbAccess.GetRegistryValue("UserRepositoryPassword", "");

                // An empty stored value skips the check, so a first setup needs no old password.
                // Otherwise the encrypted form of the given old password must equal the stored
                // value.
                if (encodedOldAdminPassword != "" && encodedOldAdminPassword != Encryption.GetEncryptedPassword(oldAdminPassword))
                {
                    Context.ReportError("Wrong existing admin password.");
                    return;
                }

                // Delete user database
                CommonDbAccess dbAccess = new CommonDbAccess();
                // This connection string for TXCARE_USERS uses the supplied database credentials
                // and is shared by the delete, the create and the login creation.
                string connectionString = CommonDbAccess.GetConnectionString(server, "TXCARE_USERS", userName, password);
                ((ICommonDbAccess)dbAccess).DeleteDatabase(connectionString, ref result);
                // Clearing the result after the delete means a failed delete does not stop the
                // create that follows.
                result.Clear();

                // Create user database
                IUserDbAccess userDbAccess = new UserDbAccess();
                // Each later step runs only if this one succeeded, and each failure is reported
                // under the name of the failing step.
                userDbAccess.CreateUserDatabase(connectionString, true, ref result);
                if (!result.Success)
                {
                    Report("CreateUserDatabase", new[] { server, userName, "***", "***" }, result);
                    return;
                }

                // Creates the TXCare_Admin login for TXCARE_USERS with the new admin password,
                // which the insert below then uses to connect.
                userDbAccess.CreateUserForUserDatabase(connectionString, "TXCARE_USERS", "TXCare_Admin", newAdminPassword, ref result);
                if (!result.Success)
                {
                    Report("CreateUserForUserDatabase", new[] { server, userName, "***", "***" }, result);
                    return;
                }

                // Insert admin
                string dbServer = CommonDbAccess.GetConnectionString(server, "TXCARE_USERS", "TXCare_Admin", newAdminPassword);
                // The admin row is inserted through a connection that logs in as TXCare_Admin, so
                // it depends on the login created just before. The stored password is the
                // encrypted form.
                userDbAccess.InsertUser(dbServer, "TXCare_Admin", "TXCare_Admin", "TXCare_Admin", Encryption.GetEncryptedPassword(newAdminPassword), DEFINES.TXCARE_ADMIN_DEFAULT_CULTURE, 1, ref result);

                // The registry is updated only when the insert succeeds, so the stored admin
                // password changes only after a complete rebuild.
                if (!result.Success)

                {
                    // Passwords are masked as "***" in every failure report of this method.
                    Report("InsertUser", new[] { server, userName, "***", "***" }, result);
                    return;
                }

                // Update registry
                CommonDbAccess.UpdateRegistrySettings(new Dictionary<string, string>()
                {
                    { "UserRepositoryDatabaseServer", server },
                    { "UserRepositoryPassword", Encryption.GetEncryptedPassword(newAdminPassword) }
                });
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        #endregion UserDatabase

        #region Node Functions
        /// <summary>
        /// Create a node.
        /// </summary>
        /// <param name="nodetype">Node type</param>
        /// <param name="name">Name</param>
        /// <param name="number">Number</param>
        /// <returns>Node address</returns>
        public static string CreateNode(string nodetype, string name, string number)
        {
            // Parses the node number and checks its range before creating the node. A non-numeric
            // string makes int.Parse throw, and the catch reports it and returns an empty string.
            try
            {
                int num = int.Parse(number);
                // Only 1 to 8999 is accepted. For example, "0" and "9000" are reported as invalid
                // and give "", while "42" goes on to the typed overload.
                if (num < 1 || num > 8999)
                {
                    // Error
                    Context.ReportError(string.Format("Invalid node number: {0}. Valid node numbers: (1-8999)", num));
                    return string.Empty;
                }
                MethodResult result;
                var ipAddress = "";
                // Script-created nodes are given an empty IP address.
                return CreateNode(nodetype, name, num, out result, ipAddress);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Create node.
        /// </summary>
        /// <param name="nodetype">Node type</param>
        /// <param name="name">Name</param>
        /// <param name="number">Number</param>
        /// <param name="result">Result</param>
        /// <returns>Node address</returns>
        public static string CreateNode(string nodetype, string name, int number, out MethodResult result, string ipAddress = "")
        {
            // StartScript sets the result first. If it fails, or the context is not authenticated,
            // no node is created and an empty string is returned.
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                BELROBEX.IWCFInventoryManager im = Context.WcfInventoryManagerClient;

                // The node is created under a newly made network address and identified by type,
                // name, IP address and number.
                Address theAddress = im.CreateNode(Address.CreateAddress(AddressType.NetworkAddress), nodetype, name, ipAddress, number, Context.Cookie, out result);
                Report("CreateNode", new[] { nodetype, name, string.Empty, number.ToString() }, result);
                if (result.Success)
                {
                    // Update node dictionary
                    Context.UpdateNodeDict(im);

                    // Only on success is the node dictionary refreshed from the inventory manager
                    // and the new address returned as text.
                    return theAddress.ToString();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Delete a node.
        /// </summary>
        /// <param name="address">Node to delete</param>
        public static void DeleteNode(string address)
        {
            // The string is resolved through GetNodeAddress before the typed overload runs.
            Try(result => DeleteNode(GetNodeAddress(address), out result));
        }

        /// <summary>
        /// Delete a node.
        /// </summary>
        /// <param name="address">Node to delete</param>
        /// <param name="result">Result</param>
        public static void DeleteNode(Address address, out MethodResult result)
        {
            // The result starts as OK, so a null address leaves nothing deleted, nothing reported
            // and the result still successful.
            result = BELROBEX.Common.MethodResult.OK;

            if (address != null)
            {
                // Deletion goes through NetworkConfigurator, and the result is reported with the
                // address text.
                NetworkConfigurator.DeleteNode(address, Context.Cookie, out result);
                Report("DeleteNode", new[] { address.ToString() }, result);
            }
        }

        /// <summary>
        /// Clear connection.
        /// </summary>
        /// <param name="address">Node</param>
        /// <param name="includeDcn">Delete DCN connection</param>
        public static void ClearNode(string address, string includeDcn)
        {
            // Clears the connections of a single node, after StartScript and the authentication
            // check, through the list-based ClearNodes.
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // The single address is wrapped in a list, and ToBool turns the script's text
                    // into the flag that controls DCN connections.
                    ClearNodes(new List<Address> { GetAddress(address) }, ToBool(includeDcn), out result);
                    Report("ClearNode", new[] { address, ToBool(includeDcn).ToString() }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Clear connections.
        /// </summary>
        /// <param name="nodeAddresses">Node</param>
        /// <param name="includeDcn">Delete DCN connection</param>
        /// <param name="result">Result</param>
        public static void ClearNodes(List<Address> nodeAddresses, bool includeDcn, out MethodResult result)
        {
            // All addresses go to the first element manager in one call, which writes the outcome
            // into the result.
            Context.FirstElementManager.ClearNode(nodeAddresses, Context.Cookie, includeDcn, out result);
        }
        #endregion Node Functions

        #region SNMP Agent

        /// <summary>
        /// Save SNMP agent.
        /// </summary>
        /// <param name="address">SNMP agent address</param>
        public static void SaveSNMPAgent(string address)
        {
            // Both branches report, so a failed start or a missing authentication is reported
            // under SaveSNMPAgent with the same arguments as a save.
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // The address string is resolved with GetAddress, and the save runs on the
                    // first element manager.
                    Context.FirstElementManager.SaveSNMPAgent(GetAddress(address), Context.Cookie, out result);
                    Report("SaveSNMPAgent", new[] { address }, result);
                }
                else
                {
                    Report("SaveSNMPAgent", new[] { address }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        #endregion SNMP Agent

        #region Device Functions
        /// <summary>
        /// Reboot node.
        /// </summary>
        /// <param name="address">Node</param>
        /// <param name="type">Type: IM or Node</param>
        public static void RebootNode(string address, string type)
        {
            // The script overload passes through Try, which supplies the result for the ref
            // overload.
            Try(result => RebootNode(address, type, ref result));
        }

        /// <summary>
        /// Reboot node.
        /// </summary>
        /// <param name="address">Node</param>
        /// <param name="type">Type: IM or Node</param>
        internal static void RebootNode(string address, string type, ref MethodResult result)
        {
            // The exact, case-sensitive value "IM" routes the reboot to InventoryManager with the
            // raw address string, and the method returns right after reporting.
            if (type == "IM")
            {
                InventoryManager.RebootNode(address, Context.Cookie, out result);
                Report("RebootNode", new[] { address, type }, result);
                return;
            }

            // Any other type uses the first element manager, either for a typed reboot or for a
            // plain reboot.
            BELROBEX.IWCFElementManager em = Context.FirstElementManager;

            // This checks the result that was passed in. If the caller's result is already failed,
            // no reboot happens and only a report is made.
            if (result.Success)
            {
                RebootType parsedType;
                // The type is parsed case-insensitively into RebootType. For example, "nocapture"
                // and "NOCAPTURE" give the same value.
                bool isParsed = Enum.TryParse(type, true, out parsedType);

                if (isParsed)
                {
                    // scenario: RebootNode nodename NOCAPTURE
                    Address rebootAddress = GetAddress(address);
                    // A parsed type leads to a typed reboot of a single address through
                    // DoRebootNode.
                    DoRebootNode(new List<Address> { rebootAddress }, parsedType, out result);
                    Report("RebootNode", new[] { address, type }, result);
                }
                else
                {
                    // scenario: RebootNode nodename NORMAL
                    em.RebootNode(GetAddress(address), Context.Cookie, out result);
                    Report("RebootNode", new[] { address }, result);
                }
            }
            else
            {
                Report("RebootNode", new[] { address, type }, result);
            }
        }

        /// <summary>
        /// Wraps a single address in a list and uses the reporting list overload.
        /// </summary>
        internal static void RebootNode(Address address, RebootType parsedType, out MethodResult result)
        {
            RebootNode(new List<Address>() { address }, parsedType, out result);
        }

        /// <summary>
        /// Reboots every listed address with the same type and reports all of them as one
        /// comma-separated argument.
        /// </summary>
        internal static void RebootNode(List<Address> address, RebootType parsedType, out MethodResult result)
        {
            DoRebootNode(address, parsedType, out result);
            Report("RebootNode", new[] { address.ToCommaSeparatedString(), parsedType.ToString() }, result);
        }

        /// <summary>
        /// Builds the map that RebootNodeWithType expects, in which each address is given a
        /// one-item list holding the requested type.
        /// </summary>
        private static void DoRebootNode(List<Address> address, RebootType parsedType, out MethodResult result)
        {
            // ToDictionary throws if two addresses in the list compare equal, so each address may
            // appear only once.
            var addressList = address.ToDictionary(a => a, a => new List<RebootType> { parsedType });

            // The dictionary keys are passed as the address list, so the addresses and the map
            // always match.
            Context.FirstElementManager.RebootNodeWithType(addressList.Keys.ToList(), addressList, Context.Cookie, out result);
        }

        /// <summary>
        /// SwitchOver a NE
        /// </summary>
        /// <param name="address">Node</param>
        public static void SwitchOverNode(string address)
        {
            // Triggers a switchover on one node after StartScript and the authentication check.
            // Exceptions are only reported through the context.
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    BELROBEX.IWCFElementManager em = Context.FirstElementManager;
                    if (result.Success)
                    {
                        // The address string is resolved once, and the switchover result is
                        // reported under the original text.
                        Address theAddress = GetAddress(address);

                        em.SwitchOver(theAddress, Context.Cookie, out result);
                        Report("SwitchOverNode", new[] { address }, result);
                    }
                    else
                    {
                        Report("SwitchOverNode", new[] { address }, result);
                    }
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Print node.
        /// </summary>
        /// <param name="address">Node</param>
        public static void PrintNode(string address)
        {
            // Fetches the node's element tree and prints it indented. The report carries no
            // arguments.
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // The address string is resolved, and the tree is read through GetNodeData
                    // with the same result variable.
                    NetworkElementData neData = GetNodeData(GetAddress(address), out result);
                    Report("PrintNode", null, result);
                    // Printing starts at depth 0, so the node itself has no indent and each child
                    // level adds three spaces.
                    ReportNetworkElement(neData, 0);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Retrieve node data.
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static NetworkElementData GetNodeData(Address address, out MethodResult result)
        {
            // Get node data
            NetworkElementData ne = null;
            // A single-address list is built because GetChildren takes a list of addresses.
            List<Address> cardAddresses = new List<Address>() { address };
            // The element manager lookup's result is overwritten by GetChildren, so only the
            // second call's outcome is kept; a failed lookup keeps its result and gives null.
            List<NetworkElementData> elementList = GetElementManager(out result)?.GetChildren(cardAddresses, Context.Cookie, out result);
            // A null or empty list gives null, and otherwise the first returned element is used.
            if (elementList != null && elementList.Count > 0)
            {
                ne = elementList[0];
            }
            return ne;
        }

        /// <summary>
        /// Retrieve card data.
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static NetworkElementData GetCardData(Address address, out MethodResult result)
        {
            // Same lookup as GetNodeData: the first child entry for the single address, or null.
            List<Address> cardAddresses = new List<Address>() { address };
            List<NetworkElementData> elementList = GetElementManager(out result)?.GetChildren(cardAddresses, Context.Cookie, out result);
            if (elementList != null && elementList.Count > 0)
            {
                return elementList[0];
            }
            return null;
        }

        /// <summary>
        /// Lists all properties of a non-hardware element through NetworkConfigurator and prints
        /// one name and value line per property.
        /// </summary>
        private static MethodResult PrintAllPropertiesNC(Address theAddress)
        {
            Console.WriteLine(string.Format("Properties for {0}", GetEscapeStringForScripting(theAddress)));
            MethodResult propertiesResult;
            // An empty collection of property names is passed to ask for the element's property
            // values.
            List<PropertyData> properties = NetworkConfigurator.GetPropertyValues(theAddress, new Collection<string>(), Context.Cookie, out propertiesResult);
            // The returned result reflects only this list call; the results of the per-property
            // reads below are ignored.
            MethodResult result = propertiesResult;
            if (result.Success && properties != null)
            {
                foreach (PropertyData property in properties)
                {
                    MethodResult valueResult;
                    // Each value is read again as a string, one call per property.
                    string value = NetworkConfigurator.GetPropertyValueAsString(theAddress, property.PropertyName, Context.Cookie, out valueResult);
                    string noValue = "*";
                    // A null or empty value is printed as "*".
                    WriteReportLine(property.PropertyName, string.IsNullOrEmpty(value) ? noValue : value);
                }
            }
            return result;
        }

        /// <summary>
        /// Lists the properties of a hardware element through the element manager and prints each
        /// one as "configured / measured".
        /// </summary>
        private static MethodResult PrintAllPropertiesEM(Address theAddress)
        {
            MethodResult result;
            List<PropertyIdentifier> propertyIdentifiers = new List<PropertyIdentifier>();
            // If no element manager is found, its failed result is returned and nothing is printed
            // beyond the earlier output.
            BELROBEX.IWCFElementManager em = GetElementManager(out result);
            if (result.Success)
            {
                Console.WriteLine(string.Format("Properties for {0}  (Configured / Measured)", GetEscapeStringForScripting(theAddress)));
                // The element is first fetched through NetworkConfigurator. If that fails, its
                // result is returned and no properties are read.
                NetworkConfigurator.GetNetworkElement(theAddress, Context.Cookie, out result);
                if (result.Success)
                {
                    // The property list is taken from the Configured selection, with an empty
                    // identifier list.
                    List<PropertyData> properties = em.GetPropertyValues(theAddress, propertyIdentifiers, Selection.Configured, Context.Cookie, out result);
                    // A SimpleCode of 2 is accepted as well as success. Once in this branch, OK is
                    // returned no matter what the per-property reads produce.
                    if (result.Success || result.SimpleCode == 2)
                    {
                        if (properties != null)
                        {
                            foreach (PropertyData property in properties)
                            {
                                MethodResult configuredResult;
                                string configured = em.GetPropertyValueAsString(theAddress, new PropertyIdentifier(property.PropertyName), Selection.Configured, Context.Cookie, out configuredResult);
                                MethodResult measuredResult;
                                string measured = em.GetPropertyValueAsString(theAddress, new PropertyIdentifier(property.PropertyName), Selection.Measured, Context.Cookie, out measuredResult);
                                string noValue = "*";
                                // Each side falls back to "*" on its own. For example, configured
                                // "12" with an empty measured value prints "12 / *".
                                WriteReportLine(property.PropertyName, (string.IsNullOrEmpty(configured) ? noValue : configured) + " / " + (string.IsNullOrEmpty(measured) ? noValue : measured));
                            }
                        }
                        return MethodResult.OK;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Print all properties of an element.
        /// </summary>
        /// <param name="address">Element address</param>
        public static void PrintAllProperties(string address)
        {
            // GetAddress may return null. That case is reported as an invalidAddress error
            // carrying the raw string.
            Address theAddress = GetAddress(address);
            MethodResult result;
            if (theAddress != null)
            {
                // Hardware elements are printed through the element manager with configured and
                // measured values, and all other elements through NetworkConfigurator.
                result = IsHardwareElement(theAddress) ? PrintAllPropertiesEM(theAddress) : PrintAllPropertiesNC(theAddress);
            }
            else
            {
                result = new MethodResult();
                result.AddErrorCode(new NCMethodResult(NCErrorCode.invalidAddress, address));
            }
            Report("PrintAllProperties", new[] { address }, result);
            // A blank line separates this listing from the next output.
            Console.WriteLine(Environment.NewLine);
        }

        /// <summary>
        /// Print network element.
        /// </summary>
        /// <param name="address">Element address</param>
        public static void PrintNetworkElement(string address)
        {
            MethodResult result;
            // The element is resolved and fetched in one step. The tree is printed only on
            // success, but the result is always reported.
            NetworkElementData neData = NetworkConfigurator.GetNetworkElement(GetAddress(address), Context.Cookie, out result);
            if (result.Success)
            {
                ReportNetworkElement(neData, 0);
            }
            Report("PrintNetworkElement", new[] { address }, result);
        }

        /// <summary>
        /// Prints the element and its children recursively, with the indent growing by three spaces
        /// for each level.
        /// </summary>
        private static void ReportNetworkElement(NetworkElementData data, int depth)
        {
            string indent = "";
            // Depth n gives 3n spaces. For example, depth 2 indents by six spaces.
            for (int i = 0; i < depth; i++)
            {
                indent += "   ";
            }
            // The depth is raised before the loop, so every child is printed one level deeper than
            // its parent.
            depth++;
            // Each line reads as the element address followed by its type in parentheses.
            Console.WriteLine(indent + data.ElementAddress + " (" + data.Type + ")");
            foreach (NetworkElementData child in data.Children)
            {
                ReportNetworkElement(child, depth);
            }
        }
        #endregion Device Functions

        #region Module Functions

        /// <summary>
        /// Create module
        /// </summary>
        /// <param name="address">Node</param>
        /// <param name="slotName">Slot name</param>
        /// <param name="cardType">Card type</param>
        /// <returns>Card address</returns>
        public static string CreateModule(string address, string slotName, string cardType)
        {
            // The script overload returns the card address as text on success and an empty string
            // on failure or exception.
            try
            {
                MethodResult result;
                Address cardAddress = CreateModule(GetAddress(address), slotName, cardType, out result);
                // On failure the returned card address is never read, so a null from the typed
                // overload is not dereferenced.
                return result.Success ? cardAddress.ToString() : string.Empty;
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Create module
        /// </summary>
        /// <param name="address">Node</param>
        /// <param name="slotName">Slot name</param>
        /// <param name="cardType">Card type</param>
        /// <param name="result">result</param>
        /// <returns>Card address</returns>
        public static Address CreateModule(Address address, string slotName, string cardType, out MethodResult result)
        {
            // A failed start, or a missing authentication, returns null without creating a card.
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                // The card is created in the named slot of the given node on the first element
                // manager, and the call is reported whatever its outcome.
                Address cardAddress = Context.FirstElementManager.CreateCard(address, slotName, cardType, Context.Cookie, out result);
                Report("CreateModule", new[] { address.ToString(), slotName, cardType }, result);
                return cardAddress;
            }
            return null;
        }

        /// <summary>
        /// Delete module
        /// </summary>
        /// <param name="address">Module</param>
        public static void DeleteModule(string address)
        {
            // The card address is resolved with GetCardAddress and deleted through the typed
            // overload under Try.
            Try(result => DeleteModule(GetCardAddress(address), out result));
        }

        /// <summary>
        /// Delete module
        /// </summary>
        /// <param name="address">Module</param>
        /// <param name="result">Result</param>
        public static void DeleteModule(Address address, out MethodResult result)
        {
            // As with DeleteNode, a null address leaves the result OK and triggers no deletion and
            // no report.
            result = BELROBEX.Common.MethodResult.OK;

            if (address != null)
            {
                NetworkConfigurator.DeleteCard(address, Context.Cookie, out result);
                Report("DeleteModule", new[] { address.ToString() }, result);
            }
        }

        #endregion Module Functions

        #region Links
        /// <summary>
        /// Create link.
        /// </summary>
        /// <param name="fromPortAddress">From address</param>
        /// <param name="toPortAddress">To address</param>
        /// <param name="name">Name</param>
        /// <param name="linkType">_ne_wan_ptp</param>
        public static void CreateLink(string fromPortAddress,
                                      string toPortAddress,
                                      string name,
                                      string linkType)
        {
            // Creates a link from two port address strings after StartScript and the
            // authentication check. Reporting is left to the typed overload.
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // The typed overload takes linkType before name, so the arguments are passed
                    // in a different order from this method's parameters.
                    CreateLink(GetAddress(fromPortAddress), GetAddress(toPortAddress), linkType, name, out result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Create link.
        /// </summary>
        /// <param name="sourceAddress">From address</param>
        /// <param name="destinationPortAddress">To address</param>
        /// <param name="linkType">_ne_wan_ptp</param>
        /// <param name="name">Name</param>
        /// <param name="result">result</param>
        /// <returns>LinkAddress</returns>
        public static BELROBEX.Common.LinkAddress CreateLink(BELROBEX.Common.Address sourceAddress,
                                                         BELROBEX.Common.Address destinationPortAddress,
                                                         string linkType,
                                                         string name,
                                                         out MethodResult result)
        {
            // The source, destination and name are packed into a LinkAddress along with -1, and
            // the link is created through NetworkConfigurator.
            BELROBEX.Links.LinkData linkData = NetworkConfigurator.CreateLink(new BELROBEX.Common.LinkAddress(sourceAddress, destinationPortAddress, name, -1),
                                                                          linkType,
                                                                          Context.Cookie,
                                                                          out result);
            // The report lists both port addresses, then the link type and the name.
            Report("CreateLink", new[] { sourceAddress.ToString(), destinationPortAddress.ToString(), linkType, name }, result);
            // A null LinkData gives a null link address, so callers must check the result or the
            // return value before using it.
            return linkData?.LinkAddress;
        }
        #endregion Links
    }
}
