namespace BELROBEX
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.Runtime.InteropServices;

    using BELROBEX.Common;
    using BELROBEX.DatabaseServer;

    #endregion

    /// <summary>
    /// The Database server wcf client.
    /// </summary>
    [Guid("D84C234E-2FC3-4430-9998-5689EECFCDD1")]
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class WCFDatabaseServerClient : WCFLongRunningClient<IWCFDatabaseServer>, IWCFDatabaseServerClient, IWCFDbsServerCallback
    {
        #region Delegates

        public delegate void DefaultGraphChangedDelegate(string graphName);

        public delegate void GraphLayoutChangedDelegate(string graphName, GuiViewData guiViewData);

        #endregion

        #region Public Events

        public event DefaultGraphChangedDelegate DefaultGraphChangedEvent;
        public event GraphLayoutChangedDelegate GraphLayoutChangedEvent;

        #endregion

        #region Constructors and Destructors

        public WCFDatabaseServerClient(string endpointName)
            : base(endpointName, true)
        {
        }

        public WCFDatabaseServerClient(WCFDatabaseServerClient client) : base(client)
        {
        }

        /// <summary>
        /// Finalizer path of the dispose pattern. It passes false, so only unmanaged cleanup may
        /// happen here and other managed objects must not be touched.
        /// </summary>
        ~WCFDatabaseServerClient()
        {
            Dispose(false);
        }

        #endregion

        #region Public Methods and Operators

        #region Implementation of IWCFDatabaseServer

        /// <summary>
        /// The subscribe.
        /// </summary>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void Subscribe(Cookie cookie, out MethodResult result)
        {
            // Preset to OK because an out parameter keeps no value when the remote call throws.
            // The catch block then has an object to attach the error to.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                // Every method follows the same order: Connect first, so a channel closed by an
                // earlier failure is reopened, then the remote call.
                this.Client.Subscribe(cookie, out result);
            }
            catch (Exception ex)
            {
                // Closing the connection after any exception drops a possibly faulted channel, so
                // the next call's Connect starts fresh. Errors are reported through result, never
                // thrown.
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "Subscribe", ex.ToString()));
            }
        }

        /// <summary>
        /// The unsubscribe.
        /// </summary>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void Unsubscribe(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.Unsubscribe(cookie, out result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "Unsubscribe", ex.ToString()));
            }
        }

        /// <summary>
        /// Gets the Databaseinformation.
        /// </summary>
        public DatabaseServer.Databaseinformation GetDatabaseinformation(Cookie cookie, out MethodResult result)
        {
            // Preset so the catch block can add an error. If the call throws, the method returns
            // null.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.GetDatabaseinformation(cookie, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "GetDatabaseinformation", e.ToString()));
            }
            // Reached only after an exception. The result then carries
            // ExceptionWhileCallingMethod, and the null return is not a valid answer.
            return null;
        }

        /// <summary>
        /// The set database settings.
        /// </summary>
        /// <param name="settings">
        /// The settings.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void SetDatabaseSettings(DbSettings settings, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.SetDatabaseSettings(settings, cookie, out result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "SetDatabaseinformation", ex.ToString()));
            }
        }

        /// <summary>
        /// The create configuration database.
        /// </summary>
        /// <param name="databaseServer">
        /// The database server.
        /// </param>
        /// <param name="databaseName">
        /// The database name.
        /// </param>
        /// <param name="userName">
        /// The user name.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <param name="insertDefaults">
        /// The insert defaults.
        /// </param>
        /// <param name="featureToggles">
        /// The feature toggles.
        /// </param>
        /// <param name="version">
        /// The version.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void CreateConfigurationDatabase(string databaseServer, string databaseName, string userName, string password, bool insertDefaults, Dictionary<string, bool> featureToggles, string version, Cookie cookie, ref MethodResult result)
        {
            // Unlike the other ref-result methods, this one resets the caller's result to OK
            // first. Any errors the caller had already collected in it are discarded.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.CreateConfigurationDatabase(databaseServer, databaseName, userName, password, insertDefaults, featureToggles, version, cookie, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "CreateConfigurationDatabase", ex.ToString()));
            }
        }

        /// <summary>
        /// The backup database.
        /// </summary>
        /// <param name="databaseServer">
        /// The database server.
        /// </param>
        /// <param name="databaseName">
        /// The database name.
        /// </param>
        /// <param name="userName">
        /// The user name.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <param name="backupDirectory">
        /// The backup directory.
        /// </param>
        /// <param name="comment">
        /// The published comment for database backup
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void BackupDatabase(string databaseServer, string databaseName, string userName, string password, string backupDirectory, string comment, Cookie cookie, ref MethodResult result)
        {
            // The ref result is not reset here, so errors from this call are appended to whatever
            // the caller passed in.
            try
            {
                this.Connect();
                this.Client.BackupDatabase(databaseServer, databaseName, userName, password, backupDirectory, comment, cookie, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "BackupDatabase", ex.ToString()));
            }
        }

        /// <summary>
        /// The delete configuration database.
        /// </summary>
        /// <param name="databaseServer">
        /// The database server.
        /// </param>
        /// <param name="databaseName">
        /// The database name.
        /// </param>
        /// <param name="userName">
        /// The user name.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void DeleteConfigurationDatabase(string databaseServer, string databaseName, string userName, string password, Cookie cookie, ref MethodResult result)
        {
            try
            {
                this.Connect();
                this.Client.DeleteConfigurationDatabase(databaseServer, databaseName, userName, password, cookie, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "DeleteConfigurationDatabase", ex.ToString()));
            }
        }

        /// <summary>
        /// The delete user database.
        /// </summary>
        /// <param name="databaseServer">
        /// The database server.
        /// </param>
        /// <param name="databaseName">
        /// The database name.
        /// </param>
        /// <param name="userName">
        /// The user name.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void DeleteUserDatabase(string databaseServer, string databaseName, string userName, string password, Cookie cookie, ref MethodResult result)
        {
            try
            {
                this.Connect();
                this.Client.DeleteUserDatabase(databaseServer, databaseName, userName, password, cookie, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "DeleteUserDatabase", ex.ToString()));
            }
        }

        /// <summary>
        /// The get database version for database.
        /// </summary>
        /// <param name="selectedServer">
        /// The selected server.
        /// </param>
        /// <param name="selectedDatabase">
        /// The selected database.
        /// </param>
        /// <param name="userName">
        /// The user name.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The get database version for database.
        /// </returns>
        public string GetDatabaseVersionForDatabase(string selectedServer, string selectedDatabase, string userName, string password, Cookie cookie, ref MethodResult result)
        {
            try
            {
                this.Connect();
                return this.Client.GetDatabaseVersionForDatabase(selectedServer, selectedDatabase, userName, password, cookie, ref result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "GetDatabaseVersionForDatabase", e.ToString()));
            }

            // Fallback after an exception. An empty version string alone does not signal failure,
            // so check result.
            return string.Empty;
        }

        /// <summary>
        /// The get databases of server.
        /// </summary>
        /// <param name="databaseServer">
        /// The database server.
        /// </param>
        /// <param name="databaseName">
        /// The database name.
        /// </param>
        /// <param name="userName">
        /// The user name.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <param name="filterBadDatabases">
        /// The filter bad databases.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The databases of server.
        /// </returns>
        public List<string> GetDatabasesOfServer(string databaseServer, string databaseName, string userName, string password, bool filterBadDatabases, Cookie cookie, ref MethodResult result)
        {
            try
            {
                this.Connect();
                return this.Client.GetDatabasesOfServer(databaseServer, databaseName, userName, password, filterBadDatabases, cookie, ref result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "GetDatabasesOfServer", e.ToString()));
            }

            // A new empty list on failure lets callers iterate without a null check. Only result
            // tells a failure apart from a server with no databases.
            return new List<string>();
        }

        /// <summary>
        /// The get replication states.
        /// </summary>
        /// <param name="dbserver1">
        /// The dbserver1.
        /// </param>
        /// <param name="dbserver2">
        /// The dbserver2.
        /// </param>
        public bool GetGlobalReplicationStatus(string dbserver1, string dbserver2, out bool replicationState, ref MethodResult result)
        {
            try
            {
                this.Connect();
                return this.Client.GetGlobalReplicationStatus(dbserver1, dbserver2, out replicationState, ref result);
            }
            catch (Exception e)
            {
                // An out parameter must be assigned on every path, and the remote call did not
                // assign it because it threw.
                replicationState = false;
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "GetGlobalReplicationStatus", e.ToString()));
            }
            // False is also a legitimate server answer, so callers must inspect result to tell
            // failure from a false status.
            return false;
        }

        /// <summary>
        /// The get Guid states.
        /// </summary>
        /// <param name="masterServer">
        /// The first dbserver.
        /// </param>
        /// <param name="slaveServer">
        /// The second dbserver.
        /// </param>
        public bool GetGlobalGuidStatus(string masterServer, string slaveServer, out bool guidState, ref MethodResult result)
        {
            try
            {
                this.Connect();
                return this.Client.GetGlobalGuidStatus(masterServer, slaveServer, out guidState, ref result);
            }
            catch (Exception e)
            {
                // Assigned here because the throwing remote call left the out parameter unset.
                guidState = false;
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "GetGlobalGuidStatus", e.ToString()));
            }
            return false;
        }

        /// <summary>
        /// The stop start replication.
        /// </summary>
        /// <param name="server">
        /// The server.
        /// </param>
        /// <param name="stop">
        /// The stop.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public bool StopStartReplication(string server, bool stop, ref MethodResult result)
        {
            try
            {
                this.Connect();
                return this.Client.StopStartReplication(server, stop, ref result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "StopStartReplication", e.ToString()));
                // The fallback return sits inside the catch here, but the outcome matches the
                // other methods: false plus an error in result.
                return false;
            }
        }

        /// <summary>
        /// The setup replication.
        /// </summary>
        /// <param name="masterIpAddress">
        /// The master ip address.
        /// </param>
        /// <param name="slaveIpAddress">
        /// The slave ip address.
        /// </param>
        /// <param name="masterIndication">
        /// The master to slave indication.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void SetupReplication(string masterIpAddress, string slaveIpAddress, bool masterIndication, ref MethodResult result)
        {
            try
            {
                this.Connect();
                this.Client.SetupReplication(masterIpAddress, slaveIpAddress, masterIndication, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "SetupReplication", ex.ToString()));
            }
        }

        /// <summary>
        /// The restart master replication.
        /// </summary>
        /// <param name="masterIpAddress">
        /// The master ip address.
        /// </param>
        /// <param name="slaveIpAddress">
        /// The slave ip address.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void RestartMasterReplication(string masterIpAddress, string slaveIpAddress, ref MethodResult result)
        {
            try
            {
                this.Connect();
                this.Client.RestartMasterReplication(masterIpAddress, slaveIpAddress, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "RestartMasterReplication", ex.ToString()));
            }
        }

        /// <summary>
        /// The get databases of MySql server.
        /// </summary>
        /// <param name="databaseServer">
        /// The database server.
        /// </param>
        /// <param name="userName">
        /// The user Name.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <param name="filterBadDatabases">
        /// The filter Bad Databases.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The databases of server.
        /// </returns>
        public List<string> GetDatabasesOfMySqlServer(string databaseServer, string userName, string password, bool filterBadDatabases, Cookie cookie, ref MethodResult result)
        {
            try
            {
                this.Connect();
                return this.Client.GetDatabasesOfMySqlServer(databaseServer, userName, password, filterBadDatabases, cookie, ref result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "GetDatabasesOfMySqlServer", e.ToString()));
            }

            return new List<string>();
        }

        /// <summary>
        /// The check valid database name.
        /// </summary>
        /// <param name="databaseServer">
        /// The database server.
        /// </param>
        /// <param name="databaseName">
        /// The database name.
        /// </param>
        /// <param name="userName">
        /// The user name.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <param name="checkDatabaseName">
        /// The check database name.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The check valid database name.
        /// </returns>
        public bool CheckValidDatabaseName(string databaseServer, string databaseName, string userName, string password, string checkDatabaseName, Cookie cookie, ref MethodResult result)
        {
            try
            {
                this.Connect();
                return this.Client.CheckValidDatabaseName(databaseServer, databaseName, userName, password, checkDatabaseName, cookie, ref result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "CheckValidDatabaseName", e.ToString()));
            }

            // False on failure is indistinguishable from an invalid name unless result is checked.
            return false;
        }

        /// <summary>
        /// Is database an BELROBEX 4 database
        /// </summary>
        /// <param name="databaseServer">
        /// The database server.
        /// </param>
        /// <param name="databaseName">
        /// The database name.
        /// </param>
        /// <param name="userName">
        /// The user name.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <param name="checkDatabaseName">
        /// The check database name.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// Database is BELROBEX database
        /// </returns>
        public bool CheckValidBelrobexDatabase(string databaseServer, string databaseName, string userName, string password, string checkDatabaseName, Cookie cookie, ref MethodResult result)
        {
            try
            {
                this.Connect();
                return this.Client.CheckValidBelrobexDatabase(databaseServer, databaseName, userName, password, checkDatabaseName, cookie, ref result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "CheckValidBelrobexDatabase", e.ToString()));
            }

            // False after an exception, the same value as "not a valid database", so result
            // decides which it was.
            return false;
        }

        public void GetDatabaseinfo(string databaseServer, string databaseName, string userName, string password, string checkDatabaseName, out string backupDateTime, out string version, Cookie cookie, ref MethodResult result)
        {
            // Both outputs are preset to empty so they are defined even when the remote call
            // throws before returning them.
            backupDateTime = string.Empty;
            version = string.Empty;
            try
            {
                this.Connect();
                this.Client.GetDatabaseinfo(databaseServer, databaseName, userName, password, checkDatabaseName, out backupDateTime, out version, cookie, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "GetDatabaseinfo", ex.ToString()));
            }
        }

        /// <summary>
        /// The check database server connection.
        /// </summary>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The check database server connection.
        /// </returns>
        public bool CheckDatabaseServerConnection(Cookie cookie, ref MethodResult result)
        {
            try
            {
                this.Connect();
                return this.Client.CheckDatabaseServerConnection(cookie, ref result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "CheckDatabaseServerConnection", e.ToString()));
            }

            // False here means the call itself failed, which result records. A false from the
            // server means the connection check failed.
            return false;
        }

        /// <summary>
        /// The check if the database server can be authenticated with the database
        /// </summary>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The check database server authentication.
        /// </returns>
        public bool CheckDatabaseServerAuthentication(Cookie cookie, ref MethodResult result)
        {
            try
            {
                this.Connect();
                return this.Client.CheckDatabaseServerAuthentication(cookie, ref result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "CheckDatabaseServerAuthentication", e.ToString()));
            }

            // As above: result distinguishes a transport failure from a failed authentication
            // check.
            return false;
        }

        /// <summary>
        /// The create user database.
        /// </summary>
        /// <param name="databaseServer">
        /// The database server.
        /// </param>
        /// <param name="databaseName">
        /// The database name.
        /// </param>
        /// <param name="userName">
        /// The user name.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <param name="insertDefaults">
        /// The insert defaults.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void CreateUserDatabase(string databaseServer, string databaseName, string userName, string password, bool insertDefaults, Cookie cookie, ref MethodResult result)
        {
            try
            {
                this.Connect();
                this.Client.CreateUserDatabase(databaseServer, databaseName, userName, password, insertDefaults, cookie, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "CreateUserDatabase", ex.ToString()));
            }
        }

        /// <summary>
        /// The create user for user database.
        /// </summary>
        /// <param name="databaseServer">
        /// The database server.
        /// </param>
        /// <param name="databaseName">
        /// The database name.
        /// </param>
        /// <param name="userName">
        /// The user name.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <param name="userDatabase">
        /// The user database.
        /// </param>
        /// <param name="userDbName">
        /// The user db name.
        /// </param>
        /// <param name="userDbPassword">
        /// The user db password.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void CreateUserForUserDatabase(string databaseServer, string databaseName, string userName, string password, string userDatabase, string userDbName, string userDbPassword, Cookie cookie, ref MethodResult result)
        {
            try
            {
                this.Connect();
                this.Client.CreateUserForUserDatabase(databaseServer, databaseName, userName, password, userDatabase, userDbName, userDbPassword, cookie, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "CreateUserForUserDatabase", ex.ToString()));
            }
        }

        /// <summary>
        /// The insert user.
        /// </summary>
        /// <param name="databaseServer">
        /// The database server.
        /// </param>
        /// <param name="databaseName">
        /// The database name.
        /// </param>
        /// <param name="userName">
        /// The user name.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <param name="userDbName">
        /// The user db name.
        /// </param>
        /// <param name="userDbPassword">
        /// The user db password.
        /// </param>
        /// <param name="userDbCulture">
        /// The user culture name.
        /// </param>
        /// <param name="groupId">
        /// The group id.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void InsertUser(string databaseServer, string databaseName, string userName, string password, string userDbName, string userDbPassword, string userDbCulture, int groupId, Cookie cookie, ref MethodResult result)
        {
            try
            {
                this.Connect();
                this.Client.InsertUser(databaseServer, databaseName, userName, password, userDbName, userDbPassword, userDbCulture, groupId, cookie, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "InsertUser", ex.ToString()));
            }
        }

        /// <summary>
        /// The insert update layout.
        /// </summary>
        /// <param name="layoutName">
        /// The layout name.
        /// </param>
        /// <param name="layoutXml">
        /// The layout xml.
        /// </param>
        /// <param name="userId">
        /// The user id.
        /// </param>
        /// <param name="insertDatabaseRef">
        /// Insert the database to which the connection has been established to the database
        /// </param>
        public int InsertUpdateLayoutForUser(string layoutName, byte[] layoutXml, int userId, bool insertDatabaseRef, ref MethodResult result)
        {
            try
            {
                this.Connect();
                return this.Client.InsertUpdateLayoutForUser(layoutName, layoutXml, userId, insertDatabaseRef, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "InsertUpdateLayoutForUser", ex.ToString()));
            }

            // -1 is the failure value for this call, together with the error added to result.
            return -1;
        }

        /// <summary>
        /// The get layout for user.
        /// </summary>
        /// <param name="layoutName">
        /// The layout name.
        /// </param>
        /// <param name="userId">
        /// The user id.
        /// </param>
        /// <param name="useDatabaseRef">
        /// Use the layout stored in the database to which the connection has been established
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The layout.
        /// </returns>
        public byte[] GetLayoutForUser(string layoutName, int userId, bool useDatabaseRef, ref MethodResult result)
        {
            try
            {
                this.Connect();
                return this.Client.GetLayoutForUser(layoutName, userId, useDatabaseRef, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "GetLayoutForUser", ex.ToString()));
            }

            // Null means the call failed here. Whether the server can also return null for a
            // missing layout is decided remotely.
            return null;
        }

        /// <summary>
        /// The delete layouts for user.
        /// </summary>
        /// <param name="userId">
        /// The user id.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void DeleteLayoutsForUser(int userId, ref MethodResult result)
        {
            try
            {
                this.Connect();
                this.Client.DeleteLayoutsForUser(userId, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "DeleteLayoutsForUser", ex.ToString()));
            }
        }

        /// <summary>
        /// The function saves the GuiViewData together with the viewname to the database.
        /// </summary>
        /// <param name="viewName">
        /// The viewname.
        /// </param>
        /// <param name="guiViewData">
        /// The gui view data - must be serializable with XmlSerializer.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public bool SaveGuiViewToDataBase(string viewName, GuiViewData guiViewData, Cookie cookie, out MethodResult result)
        {
            // Preset so the catch block can add the error, since the out parameter is not assigned
            // when the call throws.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.SaveGuiViewToDataBase(viewName, guiViewData, cookie, out result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "SaveGuiViewToDataBase", ex.ToString()));
            }
            // False is also returned when the call throws, so result tells whether the save was
            // rejected or never reached the server.
            return false;
        }

        /// <summary>
        /// The funtion sets the given gui view to be the starting view on application startup.
        /// </summary>
        /// <param name="viewName">
        /// The viewname.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void SetDefaultGuiView(string viewName, Cookie cookie, ref MethodResult result)
        {
            try
            {
                this.Connect();
                this.Client.SetDefaultGuiView(viewName, cookie, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "SetDefaultGuiView", ex.ToString()));
            }
        }

        /// <summary>
        /// The function renames the view with the given name.
        /// </summary>
        /// <param name="oldViewName">
        /// The original viewname.
        /// </param>
        /// <param name="newViewName">
        /// The new viewname.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void RenameGuiViewInDataBase(string oldViewName, string newViewName, Cookie cookie, ref MethodResult result)
        {
            try
            {
                this.Connect();
                this.Client.RenameGuiViewInDataBase(oldViewName, newViewName, cookie, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "RenameGuiViewInDataBase", ex.ToString()));
            }
        }

        /// <summary>
        /// The funtion resets the default view name.
        /// </summary>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void ResetDefaultGuiView(Cookie cookie, ref MethodResult result)
        {
            try
            {
                this.Connect();
                this.Client.ResetDefaultGuiView(cookie, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "ResetDefaultGuiView", ex.ToString()));
            }
        }

        /// <summary>
        /// The function returns all gui views stored in the database. 
        /// </summary>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns> 
        /// A dictionary with the viewname as a key and a bool indicating if this is 
        /// default as a value
        /// </returns>
        public Dictionary<string, bool> GetAllGuiViews(Cookie cookie, ref MethodResult result)
        {
            try
            {
                this.Connect();
                return this.Client.GetAllGuiViews(cookie, ref result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "GetAllGuiViews", e.ToString()));
            }
            // An empty dictionary on failure means "no views" and "call failed" look alike, so
            // check result.
            return new Dictionary<string, bool>();
        }

        /// <summary>
        /// The function retrieves the name of a default view
        /// </summary>
        /// <param name="viewName">
        /// The viewName.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns> 
        /// True ... retrieve successful
        /// False ... retrieve not successful
        /// </returns>
        public bool RetrieveDefaultGuiViewFromDataBase(out string viewName, Cookie cookie, ref MethodResult result)
        {
            // Preset to empty so the out value is defined if the remote call throws.
            viewName = string.Empty;
            try
            {
                this.Connect();
                return this.Client.RetrieveDefaultGuiViewFromDataBase(out viewName, cookie, ref result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "RetrieveDefaultGuiViewFromDataBase", e.ToString()));
            }
            return false;
        }

        /// <summary>
        /// The function deletes the gui view stored in the database with the given name.
        /// </summary>
        /// <param name="viewName">
        /// The viewname.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void DeleteGuiViewFromDataBase(string viewName, Cookie cookie, ref MethodResult result)
        {
            try
            {
                this.Connect();
                this.Client.DeleteGuiViewFromDataBase(viewName, cookie, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "DeleteGuiViewFromDataBase", ex.ToString()));
            }
        }

        /// <summary>
        /// The function retrieves the gui view data stored in the database with the given name.
        /// </summary>
        /// <param name="viewName">
        /// The viewname.
        /// </param>
        /// <param name="guiViewData">
        /// The guiviewdata.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void RetrieveGuiViewFromDataBase(string viewName, out GuiViewData guiViewData, Cookie cookie, ref MethodResult result)
        {
            // Preset to null, which is what callers receive when the call throws.
            guiViewData = null;
            try
            {
                this.Connect();
                this.Client.RetrieveGuiViewFromDataBase(viewName, out guiViewData, cookie, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "RetrieveGuiViewFromDataBase", ex.ToString()));
            }
        }

        /// <summary>
        /// Gets  all groups with data
        /// </summary>
        public Dictionary<int, string> GetAllGroupsWithData(out Dictionary<int, List<int>> groupNodeIdList, out Dictionary<int, List<int>> groupGroupIdList, Cookie cookie, ref MethodResult result)
        {
            // Both outputs start as empty dictionaries, so callers get non-null collections even
            // on failure.
            groupNodeIdList = new Dictionary<int, List<int>>();
            groupGroupIdList = new Dictionary<int, List<int>>();
            try
            {
                this.Connect();
                return this.Client.GetAllGroupsWithData(out groupNodeIdList, out groupGroupIdList, cookie, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "GetAllGroupsWithData", ex.ToString()));
            }

            // An empty map on failure, again distinguishable from "no groups" only through result.
            return new Dictionary<int, string>();
        }

        /// <summary>
        /// Gets the list of local database backups
        /// </summary>
        /// <returns>
        /// List of available database backups
        /// </returns>
        public List<BackupDatabaseinfo> GetLocalDatabaseBackupList(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.GetLocalDatabaseBackupList(cookie, out result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "GetLocalDatabaseBackupList", ex.ToString()));
            }

            // Null on failure, unlike the empty list returned by the database-listing methods
            // above.
            return null;
        }

        /// <summary>
        /// Creates database backup of configured database
        /// </summary>
        /// <param name="databaseServer"></param>
        /// <param name="databaseName"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="comment">
        /// The published comment for database backup
        /// </param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public void BackupLocalDatabase(string databaseServer, string databaseName, string userName, string password, string comment, Cookie cookie, out MethodResult result)
        {
            // Preset so the catch block has a result to attach the error to.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.BackupLocalDatabase(databaseServer, databaseName, userName, password, comment, cookie, out result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "BackupLocalDatabase", ex.ToString()));
            }
        }

        /// <summary>
        /// Restores the local database with a selected backup.
        /// </summary>
        /// <param name="databaseServer"></param>
        /// <param name="backupFile"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="databaseName"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public void RestoreLocalDatabase(string databaseServer, string backupFile, string userName, string password, string databaseName, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.RestoreLocalDatabase(databaseServer, backupFile, userName, password, databaseName, cookie, out result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "RestoreLocalDatabase", ex.ToString()));
            }
        }

        /// <summary>
        /// Deletes a local backup object if it exists
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public void DeleteLocalDatabaseBackup(string filename, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.DeleteLocalDatabaseBackup(filename, cookie, out result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "DeleteLocalDatabaseBackup", ex.ToString()));
            }
        }

        /// <summary>
        /// Gets a list of database backup informations stored on the NCC or KPCC
        /// If the address is not available, it is contacted via the csmAddresses
        /// </summary>
        /// <param name="address"></param>
        /// <param name="csmAddresses"></param>
        /// <param name="nodeIpAddress"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public List<BackupDatabaseinfo> GetDatabaseListFromNode(Address address, List<Address> csmAddresses, string nodeIpAddress, Cookie cookie, out MethodResult result)
        {
            // Preset for the error path. Callers receive null if the call throws.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.GetDatabaseListFromNode(address, csmAddresses, nodeIpAddress, cookie, out result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "GetDatabaseListFromNode", ex.ToString()));
            }

            // Null on failure, so callers must null-check before using the list.
            return null;
        }

        /// <summary>
        /// Transfers the selected backup database to the target computers.
        /// </summary>
        /// <param name="ipAddresses">The ip address and name of the target node</param>
        /// <param name="filename">The name of the source backup file</param>
        /// <param name="cookie"></param>
        /// <param name="communicationId">The id to identify the partner in the progress report</param>
        public void PutBackupDatabaseOnNodes(Dictionary<Address, string> ipAddresses, string filename, Cookie cookie, Guid communicationId)
        {
            try
            {
                this.Connect();
                // This call has no result parameter, so no error is handed back to the caller from
                // this client.
                this.Client.PutBackupDatabaseOnNodes(ipAddresses, filename, cookie, communicationId);
            }
            catch (Exception)
            {
                // The exception is dropped after closing the connection. Nothing here reports it
                // to the caller.
                this.CloseConnection();
            }
        }

        /// <summary>
        /// Transfers a local sotred database to the current NCC or KPCC
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="filename">the filename of the source database</param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public void GetBackupDatabaseFromNode(string ipAddress, string filename, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.GetBackupDatabaseFromNode(ipAddress, filename, cookie, out result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "GetBackupDatabaseFromNode", ex.ToString()));
            }
        }

        /// <summary>
        /// Deletes a backup database on a node
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="filename"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public void DeleteBackupDatabaseOnNode(string ipAddress, string filename, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.DeleteBackupDatabaseOnNode(ipAddress, filename, cookie, out result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "DeleteBackupDatabaseOnNode", ex.ToString()));
            }
        }

        /// <summary>The stop.</summary>
        /// <param name="result">The result.</param>
        public void Stop(out MethodResult result)
        {
            // Preset so the catch block can attach an error to it.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.Stop(out result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "Ping", ex.ToString()));
            }
        }

        /// <summary>
        /// The update component setting.
        /// </summary>
        /// <param name="settingKey">
        /// The setting key.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.UpdateComponentSetting(settingKey, value, out result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "UpdateComponentSetting", ex.ToString()));
            }
        }

        /// <summary>
        /// The get component setting.
        /// </summary>
        /// <param name="settingKey">
        /// The setting key.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The component setting.
        /// </returns>
        public string GetComponentSetting(string settingKey, out MethodResult result)
        {
            // Preset so the catch block can attach an error to it. An empty string is returned on
            // failure.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                return this.Client.GetComponentSetting(settingKey, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "GetComponentSetting", e.ToString()));
            }
            // Empty string on failure. A setting whose stored value is empty looks the same, so
            // check result.
            return string.Empty;
        }

        public void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            // Preset so the error path has a result to append to.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                this.Client.SwitchServer(componentId, ipAddress, port, out result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "SwitchServer", ex.ToString()));
            }
        }

        public void CheckWCFConnections(out MethodResult result)
        {
            // Preset so the error path has a result to append to.
            result = MethodResult.OK;
            try
            {
                this.Connect();
                Client.CheckWCFConnections(out result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "CheckWCFConnections", ex.ToString()));
            }
        }

        #endregion

        #region Implementation of IWCFTracer

        /// <summary>
        /// The trace.
        /// </summary>
        /// <param name="tracer">
        /// The tracer.
        /// </param>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <returns>
        /// The trace.
        /// </returns>
        public string Trace(string tracer, string parameters)
        {
            // Has no result parameter. Failure is returned as a fixed message string in place of
            // the trace output.
            try
            {
                this.Connect();
                return this.Client.Trace(tracer, parameters);
            }
            catch (Exception)
            {
                this.CloseConnection();
                // Callers receive this text instead of an exception, so it must not be parsed as
                // real trace output.
                return "Exception while connecting to server!";
            }
        }

        #endregion

        #region Implementation of IWCFDbsServerCallback

        /// <summary>
        /// Inherited via IWCFDbsServerCallback
        /// </summary>
        public void DefaultGraphChanged(string graphName)
        {
            try
            {
                // With ConcurrencyMode.Multiple this callback can run on several threads at once,
                // so subscribed handlers must tolerate concurrent invocation.
                if (this.DefaultGraphChangedEvent != null)
                {
                    this.DefaultGraphChangedEvent(graphName);
                }
            }
            catch (Exception ex)
            {
                // Handler exceptions are caught and logged here so they do not propagate back into
                // the WCF callback dispatch. One failing subscriber can therefore not fault the
                // duplex channel.
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", new object[] { ex.ToString() });
            }
        }

        /// <summary>
        /// Inherited via IWCFDbsServerCallback
        /// </summary>
        public void GraphLayoutChanged(string graphName, GuiViewData guiViewData)
        {
            try
            {
                // Runs on a WCF callback thread and may overlap with other callbacks, so handlers
                // must not assume they run on the UI thread.
                if (this.GraphLayoutChangedEvent != null)
                {
                    this.GraphLayoutChangedEvent(graphName, guiViewData);
                }
            }
            catch (Exception ex)
            {
                // Handler exceptions are logged instead of rethrown, so the server's notification
                // does not come back as a fault on the callback channel.
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Exception in callback : {0}", new object[] { ex.ToString() });
            }
        }

        #endregion

        #region MySql Server Methods

        /// <summary>
        /// Check MySql Server Connection
        /// </summary>
        /// <param name="databaseServer"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool CheckConnectionMySqlServer(string databaseServer, string userName, string password, Cookie cookie, ref MethodResult result)
        {
            // Same wrapper pattern: Connect, remote call, and on exception close the connection
            // and record the error in result.
            try
            {
                this.Connect();
                return this.Client.CheckConnectionMySqlServer(databaseServer, userName, password, cookie, ref result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "InsertUser", e.ToString()));
            }

            // False on failure, and also when the server reports no connection, so result tells
            // them apart.
            return false;
        }

        /// <summary>
        /// The get install path of my sql database server
        /// </summary>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public string GetConfiguredMySqlInstallPath(Cookie cookie, ref MethodResult result)
        {
            try
            {
                this.Connect();
                return this.Client.GetConfiguredMySqlInstallPath(cookie, ref result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "GetConfiguredMySqlInstallPath", e.ToString()));
            }

            // Empty string on failure, the same as an unconfigured path, so result tells them
            // apart.
            return string.Empty;
        }

        /// <summary>
        /// The set configured my sql install path.
        /// </summary>
        /// <param name="mySqlInstallPath">
        /// The my sql install path.
        /// </param>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public void SetConfiguredMySqlInstallPath(string mySqlInstallPath, Cookie cookie, ref MethodResult result)
        {
            // The ref result is appended to, not reset, so the caller's earlier errors are kept.
            try
            {
                this.Connect();
                this.Client.SetConfiguredMySqlInstallPath(mySqlInstallPath, cookie, ref result);
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalDBSException, "SetConfiguredMySqlInstallPath", ex.ToString()));
            }
        }

        #endregion
        #endregion
    }
}
