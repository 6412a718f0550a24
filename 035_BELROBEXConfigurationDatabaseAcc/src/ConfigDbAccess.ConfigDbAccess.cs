/*
 * Provides the configuration-database operations of the partial ConfigDbAccess class: reading
 * components and database metadata, creating a new database with schema, stored procedures,
 * defaults, feature toggles and a version row, and clearing an existing database. Most methods get
 * their data context from GetDatabaseContext, where a context id of -1 builds a fresh context and
 * any other id is looked up among open transaction contexts. Errors are not thrown to the caller;
 * they are appended to the shared MethodResult passed by ref, and the method returns null, an
 * empty string or nothing. Several methods check result.Success after getting the context, so a
 * result that already holds an error also stops the query.
 */
namespace BELROBEX.ConfigurationDatabaseAccess
{
    using Devart.Data.Linq;
    using Devart.Data.MySql;
    using Devart.Data.MySql.Linq;
    using BELROBEX.Common;
    using BELROBEX.CommonDatabaseAccess;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;

    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {
        /// <summary>
        /// Returns every component row via the compiled query, or null when the context could not
        /// be obtained, when the incoming result was already unsuccessful, or when an exception
        /// occurred; only the exception path adds its own error code here.
        /// </summary>
        public List<Belrobex_Component> GetAllComponents(int contextId, ref MethodResult result)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext databaseContext = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && databaseContext != null)
                {
                    // ToList forces the query to run inside the try block, so database errors are
                    // caught below rather than surfacing later during enumeration.
                    List<Belrobex_Component> ret = compiledGetAllComponents(databaseContext).ToList();

                    stopwatch.Stop();

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetAllComponents: time in method: {0} ms", stopwatch.ElapsedMilliseconds);

                    return ret;
                }

                stopwatch.Stop();

                return null;
            }
            catch (Exception ex)
            {
                stopwatch.Stop();

                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "GetAllComponents", ex.Message }));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAllComponents : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));

                return null;
            }
        }

        /// <summary>
        /// Parses the server and database names directly out of this.ConnectionString by text
        /// search rather than through a connection-string builder, so the keys must appear exactly
        /// as "Server=" and "Database=". The outputs are reset to empty first, so they stay empty
        /// when the connection string is missing.
        /// </summary>
        public void GetDatabaseinfo(ref string server, ref string database, ref MethodResult result)
        {
            server = string.Empty;
            database = string.Empty;

            Stopwatch stopwatch = Stopwatch.StartNew();

            if (!string.IsNullOrEmpty(this.ConnectionString))
            {
                // The offsets 7 and 9 are the lengths of "Server=" and "Database=", so startidx
                // points at the first character of the value. For example, with
                // "Server=db1;Database=cfg", startidx becomes 7 and the next ';' is at 10, giving
                // "db1".
                int startidx = this.ConnectionString.IndexOf("Server=") + 7;
                int endidx = this.ConnectionString.IndexOf(';', startidx);
                // When the key is the last entry there is no trailing ';', so the value runs to
                // the end of the string. In the example above, "Database=" starts at 11, so
                // startidx is 20, no ';' follows, endidx becomes 23 and the database name is
                // "cfg".
                if (endidx < 0)
                {
                    endidx = this.ConnectionString.Length;
                }

                server = this.ConnectionString.Substring(startidx, endidx - startidx);

                startidx = this.ConnectionString.IndexOf("Database=") + 9;
                endidx = this.ConnectionString.IndexOf(';', startidx);
                if (endidx < 0)
                {
                    endidx = this.ConnectionString.Length;
                }
                database = this.ConnectionString.Substring(startidx, endidx - startidx);
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetDatabaseinfo returns {0} ({1})", server, database);

                stopwatch.Stop();

                Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetDatabaseinfo: time in method: {0} ms", stopwatch.ElapsedMilliseconds);
            }
            else
            {
                stopwatch.Stop();
                // An empty or null connection string is reported as an invalidConnectionString
                // error, and both outputs stay empty.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.invalidConnectionString));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "Invalid connection string");
            }
        }

        /// <summary>
        /// Reads the Databaseinfo table and returns its first row. It returns null with DBNotFound
        /// when the table is empty, and null with no new error when the context lookup failed or
        /// the result was already unsuccessful.
        /// </summary>
        public Databaseinfo GetDatabaseinfo(int contextId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetDatabaseinfo");

            Stopwatch stopwatch = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext databaseContext = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && databaseContext != null)
                {
                    // The whole table is materialised and only element 0 is used; no ordering is
                    // applied, so with several rows the row returned is whatever the database
                    // yields first.
                    List<Databaseinfo> ret = databaseContext.Databaseinfos.Select(i => i).ToList();

                    if (ret.Count != 0)
                    {
                        stopwatch.Stop();

                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: GetDatabaseinfo: time in method: {0} ms", stopwatch.ElapsedMilliseconds);

                        return ret[0];
                    }
                    else
                    {
                        stopwatch.Stop();

                        result.AddErrorCode(new DBMethodResult(DBErrorCode.DBNotFound));

                        Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetDatabaseinfo", "Databaseinfo not found");

                        return null;
                    }
                }

                stopwatch.Stop();

                return null;
            }
            catch (Exception ex)
            {
                stopwatch.Stop();

                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "GetDatabaseinfo", ex.Message }));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetDatabaseinfo : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));

                return null;
            }
        }

        /// <summary>
        /// Returns the DatabaseVersion text of the first Databaseinfo row. An empty string is
        /// returned whenever the version cannot be produced: no rows, a null version, a failed
        /// context lookup or an exception. The no-rows and null-version cases add
        /// generalExceptionInMethod without an exception message.
        /// </summary>
        public string GetDatabaseVersion(int contextId, ref MethodResult result)
        {
            try
            {
                ConfigDatabaseDataContext databaseContext = this.GetDatabaseContext(contextId, ref result);

                if (result.Success && databaseContext != null)
                {
                    MySqlConnection connection = new MySqlConnection(databaseContext.Connection.ConnectionString);
                    // Clears every MySQL connection pool in the process before the query, so the
                    // read below opens a new physical connection.
                    MySqlConnection.ClearAllPools();
                    List<Databaseinfo> ret = databaseContext.Databaseinfos.Select(info => info).ToList();

                    if (ret.Count != 0)
                    {
                        if (ret[0].DatabaseVersion == null)
                        {
                            result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "GetDatabaseVersion" }));
                        }
                        else
                        {
                            return ret[0].DatabaseVersion;
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "GetDatabaseVersion" }));
                    }
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "GetDatabaseVersion", ex.Message }));

                return string.Empty;
            }
        }

        /// <summary>
        /// Builds a new configuration database in a fixed order: check that it does not exist,
        /// create the schema via CommonDbAccess, create the tables through the data context, add
        /// stored procedures, optionally add defaults, insert feature toggles, then write the
        /// version row. Schema and stored-procedure failures return at once. An empty connection
        /// string makes the method do nothing and add no error.
        /// </summary>
        public void CreateConfigurationDatabase(string connectionString, bool insertDefaults, Dictionary<string, bool> featureToggles, ref MethodResult result, string version)
        {
            if (connectionString != string.Empty)
            {
                ConfigDatabaseDataContext databaseContext = TxcareDataContext.CreateContext(connectionString, true);

                // An existing database is reported as databaseAlreadyExists and nothing is
                // changed.
                if (databaseContext.DatabaseExists())
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.databaseAlreadyExists));
                    return;
                }

                try
                {
                    DbSettings settings = DbSettings.FromConnectionString(connectionString);

                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: CreateConfigurationDatabase begin, database: {0}", settings.DatabaseFile);

                    ICommonDbAccess database = new CommonDbAccess();

                    // The schema must exist before CreateDatabase on the data context can create
                    // its tables inside it.
                    database.SqlDatabaseCreateSchema(settings.DatabaseServer, settings.DatabaseFile, settings.User, settings.Password, ref result);

                    if (result.Success == false)
                    {
                        Logging.Write(KnownTracer.Database, TracingLevel.Error, "DB: CreateConfigurationDatabase error, result: {0}", result.Errors[0].ToString());
                        return;
                    }

                    databaseContext.CreateDatabase();

                    this.InsertStoredProcedures(connectionString, ref result);

                    if (result.Success == false)
                    {
                        Logging.Write(KnownTracer.Database, TracingLevel.Error, "DB: CreateConfigurationDatabase error, result: {0}", result.Errors[0].ToString());
                        return;
                    }

                    // The result of InsertDatabaseDefaults is not checked here. A failure there
                    // still lets the feature toggles be inserted, and it only stops the version
                    // row at the result.Success check below.
                    if (insertDefaults)
                    {
                        this.InsertDatabaseDefaults(connectionString, ref result);
                    }

                    // The null-conditional operator makes a null dictionary compare as false, so
                    // null and empty toggle sets both skip this block.
                    if (featureToggles?.Count > 0)
                    {
                        // A separate explicitly opened connection is used for the toggle inserts.
                        // It is closed, removed from the pool and disposed afterwards, so it is
                        // not reused later.
                        MySqlConnection connection = new MySqlConnection(connectionString);

                        ConfigDatabaseDataContext ctx = TxcareDataContext.CreateContext(connection, true);

                        connection.Open();

                        // Each dictionary entry becomes one toggle row, with the key as its
                        // description and the value as its enabled flag. All rows are sent
                        // together in the single SubmitChanges call.
                        foreach (KeyValuePair<string, bool> toggle in featureToggles)
                        {
                            ctx.Belrobex_Feature_Toggles.InsertOnSubmit(new Belrobex_Feature_Toggle
                            {
                                FeatureToggle_Description = toggle.Key,
                                FeatureToggle_Enabled = toggle.Value
                            });
                        }

                        ctx.SubmitChanges();

                        connection.Close();
                        MySqlConnection.ClearPool(connection);
                        connection.Dispose();
                        ctx.Dispose();
                    }

                    if (result.Success)
                    {
                        if (string.IsNullOrEmpty(version))
                        {
                            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);

                            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Setting database version to {0}", versionInfo);
                            version = string.Format("{0}.{1}.{2}", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart);
                        }

                        MySqlConnection conn = new MySqlConnection(connectionString);

                        ConfigDatabaseDataContext context = TxcareDataContext.CreateContext(conn, true);

                        conn.Open();

                        // The version row is written last, so it is only present when every
                        // earlier step left the result successful.
                        context.Databaseinfos.InsertOnSubmit(new Databaseinfo
                        {
                            DatabaseVersion = version
                        });

                        context.SubmitChanges();

                        conn.Close();
                        MySqlConnection.ClearPool(conn);
                        conn.Dispose();
                        context.Dispose();

                        Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: CreateConfigurationDatabase End");
                    }
                    else
                    {
                        Logging.Write(KnownTracer.Database, TracingLevel.Error, "DB: CreateConfigurationDatabase error, result: {0}", result.Errors[0].ToString());
                    }
                }
                catch (Exception ex)
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "CreateConfigurationDatabase", ex.Message }));

                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "CreateConfigurationDatabase : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                }

                databaseContext.Dispose();
            }
        }

        /// <summary>
        /// Creates the database with no feature toggles and an empty version, which makes the full
        /// overload derive the version from the assembly file version.
        /// </summary>
        public void CreateConfigurationDatabase(string connectionString, bool insertDefaults, ref MethodResult result)
        {
            this.CreateConfigurationDatabase(connectionString, insertDefaults, new Dictionary<string, bool>(), ref result, "");
        }

        /// <summary>
        /// With contextId -1, a new context is created on the current connection string and stored
        /// in this.context, replacing any previous one; the optional load options are applied to
        /// it. Any other id must already be registered among the transaction contexts. An unknown
        /// id adds transactionContextNotFound and returns null.
        /// </summary>
        internal ConfigDatabaseDataContext GetDatabaseContext(int contextId, ref MethodResult result, DataLoadOptions options = null)
        {
            if (contextId == -1) // no transaction
            {
                this.context = TxcareDataContext.CreateContext(this.GetConnectionString(), true);
                this.context.LoadOptions = options;
                return context;
            }

            Dictionary<int, ConfigDatabaseDataContext> contexts = this.GetTransactionsContexts();

            if (contexts.ContainsKey(contextId))
            {
                return contexts[contextId];
            }
            else
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.transactionContextNotFound));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "Transaction context not found");

                return null;
            }
        }

        /// <summary>
        /// The context obtained here is used only to check that the id is valid. RefreshContext is
        /// then called without it, and with id -1 the lookup has already replaced this.context with
        /// a new instance.
        /// </summary>
        public void RefreshDatabaseContext(int contextId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "RefreshDatabaseContext");

            Stopwatch stopwatch = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext databaseContext = this.GetDatabaseContext(contextId, ref result);

                // Only a null context skips the refresh; result.Success is not checked, so an
                // error already in the result does not prevent it.
                if (databaseContext != null)
                {
                    this.RefreshContext();
                }

                stopwatch.Stop();

                Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: RefreshDatabaseContext: time in method: {0} ms", stopwatch.ElapsedMilliseconds);
            }
            catch (Exception ex)
            {
                stopwatch.Stop();

                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "RefreshDatabaseContext", ex.Message }));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "RefreshDatabaseContext : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Clears the database behind the given context without inserting defaults, unlike the
        /// connection-string overload. The connection string is captured beforehand so that the
        /// catch block can include it in the error log.
        /// </summary>
        public void ClearDatabase(int contextId, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "ClearDatabase");

            Stopwatch stopwatch = Stopwatch.StartNew();

            string connectionString = string.Empty;

            try
            {
                ConfigDatabaseDataContext databaseContext = this.GetDatabaseContext(contextId, ref result);

                if (databaseContext != null)
                {
                    connectionString = databaseContext.Connection.ConnectionString;
                    this.Cleardatabase(databaseContext);
                }

                stopwatch.Stop();

                Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: ClearDatabase: time in method: {0} ms", stopwatch.ElapsedMilliseconds);
            }
            catch (Exception ex)
            {
                stopwatch.Stop();

                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "ClearDatabase", ex.Message }));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ClearDatabase : ctx: {0}, error {1}: ", connectionString, ex.Message);
            }
        }

        /// <summary>
        /// Clears the database named by the connection string on a new context, then inserts the
        /// default data again, so the database ends up in its initial state. Errors from the
        /// default insertion are added to result by InsertDatabaseDefaults.
        /// </summary>
        public void ClearDatabase(string connectionString, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "ClearDatabase");

            Stopwatch stopwatch = Stopwatch.StartNew();

            try
            {
                ConfigDatabaseDataContext databaseContext = TxcareDataContext.CreateContext(connectionString, true);

                if (databaseContext != null)
                {
                    this.Cleardatabase(databaseContext);
                    this.InsertDatabaseDefaults(connectionString, ref result);
                }

                stopwatch.Stop();

                Logging.Write(KnownTracer.Database, TracingLevel.Information, "DB: ClearDatabase: time in method: {0} ms", stopwatch.ElapsedMilliseconds);
            }
            catch (Exception ex)
            {
                stopwatch.Stop();

                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "ClearDatabase", ex.Message }));

                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ClearDatabase : {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Does the same clear-then-insert-defaults sequence as the overload above, but without a
        /// try block, so any exception reaches the caller instead of being added to result. The
        /// elapsed time is measured but never logged.
        /// </summary>
        public void ClearBelrobexDatabase(string connectionstring, ref MethodResult result)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            ConfigDatabaseDataContext databaseContext = TxcareDataContext.CreateContext(connectionstring, true);

            if (databaseContext != null)
            {
                this.Cleardatabase(databaseContext);
            }

            // The clearing context's connection is closed before the defaults are inserted through
            // their own connection-string-based path.
            databaseContext.Connection.Close();

            this.InsertDatabaseDefaults(connectionstring, ref result);

            stopwatch.Stop();
        }
    }
}
