using System;
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.DatabaseServer;


namespace BELROBEX
{
    /// <summary>
    /// IWCFDatabaseServer interface
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed, CallbackContract = typeof(IWCFDbsServerCallback))]
    public interface IWCFDatabaseServer : IWCFTracer, IWCFPingable, IWCFServer, ILongRunningWcf
    {
        /// <summary>
        /// Subscribe all modules to database server
        /// </summary>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void Subscribe(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Unsubscribe module to database server
        /// </summary>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void Unsubscribe(Cookie cookie, out MethodResult result);

        /// <summary>
        /// GetDatabaseinformation
        /// </summary>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        /// <returns>Databaseinformation</returns>
        [OperationContract]
        Databaseinformation GetDatabaseinformation(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Sets the local database settings
        /// </summary>
        /// <param name="settings">new local database settings</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void SetDatabaseSettings(DbSettings settings, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Backup database to the given directory
        /// </summary>
        /// <param name="databaseServer">Database Server (IP Address)</param>
        /// <param name="datebaseName">Database Name</param>
        /// <param name="userName">UserName for database access</param>
        /// <param name="password">Password for database access</param>
        /// <param name="backupDirectory">directory to save database backup</param>
        /// <param name="comment">comment</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void BackupDatabase(string databaseServer, string datebaseName, string userName, string password, string backupDirectory, string comment, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Create database
        /// </summary>
        /// <param name="databaseServer">Database Server (IP Address)</param>
        /// <param name="datebaseName">Database Name</param>
        /// <param name="userName">UserName for database access</param>
        /// <param name="password">Password for database access</param>
        /// <param name="insertDefaults">insert default properties in test tables</param>
        /// <param name="featureToggles">feature toggle settings for the newly created database</param>
        /// <param name="version">The version to be set in the newly created database</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void CreateConfigurationDatabase(string databaseServer, string datebaseName, string userName, string password, bool insertDefaults, Dictionary<string, bool> featureToggles, string version, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Create user databse
        /// </summary>
        /// <param name="databaseServer">Database Server (IP Address)</param>
        /// <param name="datebaseName">Database Name</param>
        /// <param name="userName">UserName for database access</param>
        /// <param name="password">Password for database access</param>
        /// <param name="insertDefaults">insert default properties in test tables</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void CreateUserDatabase(string databaseServer, string datebaseName, string userName, string password, bool insertDefaults, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Create user
        /// </summary>
        /// <param name="databaseServer">Database Server (IP Address)</param>
        /// <param name="datebaseName">Database Name</param>
        /// <param name="userName">NEW UserName for database access</param>
        /// <param name="password">NEW Password for database access</param>
        /// <param name="userDatabase">USER database</param>
        /// <param name="userDbName">User to create in USER database</param>
        /// <param name="userDbPassword">Password for the given user</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void CreateUserForUserDatabase(string databaseServer, string datebaseName, string userName, string password, string userDatabase, string userDbName, string userDbPassword, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Insert user to database
        /// </summary>
        /// <param name="databaseServer">Database Server (IP Address)</param>
        /// <param name="datebaseName">Database Name</param>
        /// <param name="userName">UserName</param>
        /// <param name="password">Password</param>
        /// <param name="userDbName">Database username</param>
        /// <param name="userDbPassword">Databse password</param>
        /// <param name="userDbCulture">Database culture</param>
        /// <param name="groupId">UMS Groupid</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void InsertUser(string databaseServer, string datebaseName, string userName, string password, string userDbName, string userDbPassword, string userDbCulture, int groupId, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Delete configuration database
        /// </summary>
        /// <param name="databaseServer">Database Server (IP Address)</param>
        /// <param name="datebaseName">Database Name</param>
        /// <param name="userName">UserName for database access</param>
        /// <param name="password">Password for database access</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void DeleteConfigurationDatabase(string databaseServer, string datebaseName, string userName, string password, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Delete USER database
        /// </summary>
        /// <param name="databaseServer">Database Server (IP Address)</param>
        /// <param name="datebaseName">Database Name</param>
        /// <param name="userName">UserName for database access</param>
        /// <param name="password">Password for database access</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void DeleteUserDatabase(string databaseServer, string datebaseName, string userName, string password, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Get database version string for a given database
        /// </summary>
        /// <param name="selectedServer">database server</param>
        /// <param name="selectedDatabase">database</param>
        /// <param name="userName">UserName for database access</param>
        /// <param name="password">Password for database access</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        /// <returns>database version string</returns>
        [OperationContract]
        string GetDatabaseVersionForDatabase(string selectedServer, string selectedDatabase, string userName, string password, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// GetDatabasesOfServer
        /// </summary>
        /// <param name="databaseServer">Database Server (IP Address)</param>
        /// <param name="datebaseName">Database Name</param>
        /// <param name="userName">UserName for database access</param>
        /// <param name="password">Password for database access</param>
        /// <param name="filterBadDatabases">filter out databases that are not accepted by OMSxp</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        /// <returns>located databases</returns>
        [OperationContract]
        List<string> GetDatabasesOfServer(string databaseServer, string datebaseName, string userName, string password, bool filterBadDatabases, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// CheckValidDatabaseName
        /// </summary>
        /// <param name="databaseServer">Database Server (IP Address)</param>
        /// <param name="datebaseName">Database Name</param>
        /// <param name="userName">UserName for database access</param>
        /// <param name="password">Password for database access</param>
        /// <param name="databaseName">database name to check</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        /// <returns>true if dbname is valid</returns>
        [OperationContract]
        bool CheckValidDatabaseName(string databaseServer, string datebaseName, string userName, string password, string databaseName, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// From backup database file, check for possible OMScore database properties
        /// </summary>
        /// <param name="databaseServer">Database Server (IP Address)</param>
        /// <param name="datebaseName">Database Name</param>
        /// <param name="userName">UserName for database access</param>
        /// <param name="password">Password for database access</param>
        /// <param name="databaseName">database name</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        /// <returns>true if valid, false if nog</returns>
        [OperationContract]
        bool CheckValidBelrobexDatabase(string databaseServer, string datebaseName, string userName, string password, string databaseName, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// From backup database file, get some information from the OMScore database
        /// </summary>
        /// <param name="databaseServer">Database Server (IP Address)</param>
        /// <param name="datebaseName">Database Name</param>
        /// <param name="userName">UserName for database access</param>
        /// <param name="password">Password for database access</param>
        /// <param name="databaseName">database name</param>
        /// <param name="backupDateTime">out: last saved datetime</param>
        /// <param name="version">out: version of database</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void GetDatabaseinfo(string databaseServer, string datebaseName, string userName, string password, string databaseName, out string backupDateTime, out string version, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Check the connection with the MySQL server using the already configured credentials
        /// </summary>
        /// <param name="cookie">the cookie</param>
        /// <param name="result">the result</param>
        /// <returns>true if connection was succesfully set up, false if not</returns>
        [OperationContract]
        bool CheckDatabaseServerConnection(Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Check the current database server authentication (username / password) and returns the authorization value
        /// </summary>
        /// <param name="cookie">the cookie</param>
        /// <param name="result">the result</param>
        /// <returns>true if server authorization is valid and administrator, false if not</returns>
        [OperationContract]
        bool CheckDatabaseServerAuthentication(Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Returns the configured MySQL install path
        /// </summary>
        /// <param name="cookie">the cookie</param>
        /// <param name="result">the result</param>
        /// <returns>the MySQL install path</returns>
        [OperationContract]
        string GetConfiguredMySqlInstallPath(Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Set/Configures the MySQL Install Path
        /// </summary>
        /// <param name="mySqlInstallPath">the MySQL install path</param>
        /// <param name="cookie">the Cookie</param>
        /// <param name="result">the result</param>
        [OperationContract]
        void SetConfiguredMySqlInstallPath(string mySqlInstallPath, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Saves the given gui view data to the database.
        /// </summary>
        /// <param name="viewName">Name of the gui view.</param>
        /// <param name="guiViewData">GuiMainWindowData</param>
        /// <returns>true, if the user may overwrite a gui design that has the same name.</returns>
        [OperationContract]
        bool SaveGuiViewToDataBase(string viewName, GuiViewData guiViewData, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Sets the view with the given name as default view in the db.
        /// </summary>
        [OperationContract]
        void SetDefaultGuiView(string viewName, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Sets the 'Default view' again as default view in the db.
        /// </summary>
        [OperationContract]
        void ResetDefaultGuiView(Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Returns the list of available gui view names in the db.
        /// </summary>
        [OperationContract]
        Dictionary<string, bool> GetAllGuiViews(Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Retrieves the name of the default gui view.
        /// </summary>
        [OperationContract]
        bool RetrieveDefaultGuiViewFromDataBase(out string viewName, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Delete gui view from database
        /// </summary>
        /// <param name="viewName">Name of gui view to delete.</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void DeleteGuiViewFromDataBase(string viewName, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Renames the given gui view in the database.
        /// </summary>
        /// <param name="oldViewName">The old gui view name.</param>
        /// <param name="newViewName">The new gui view name.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The method result.</param>
        [OperationContract]
        void RenameGuiViewInDataBase(string oldViewName, string newViewName, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Retrieve layout from database
        /// </summary>
        /// <param name="viewName">The Gui View name to load.</param>
        /// <param name="guiViewData">out: GuiViewData</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void RetrieveGuiViewFromDataBase(string viewName, out GuiViewData guiViewData, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Gets all groups and returns a dictionary of id's with the names.
        /// </summary>
        /// <param name="groupNodeIdList">List of nodes in the groups</param>
        /// <param name="groupGroupIdList">List of groups in the groups</param>
        /// <param name="cookie">the cookie</param>
        /// <param name="result">the result</param>
        /// <returns>the dictionary</returns>
        [OperationContract]
        Dictionary<int, string> GetAllGroupsWithData(out Dictionary<int, List<int>> groupNodeIdList, out Dictionary<int, List<int>> groupGroupIdList, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Inserts or updates a layout for a user
        /// </summary>
        /// <param name="insertDatabaseRef">If set to true then insert layout in database, only works when layoutname matches default</param>
        /// <returns>layout Id</returns>
        [OperationContract]
        int InsertUpdateLayoutForUser(string layoutName, byte[] layoutXml, int userId, bool insertDatabaseRef, ref MethodResult result);

        /// <summary>
        /// Gets a layout of a user
        /// </summary>
        /// <param name="layoutName">name of the layout, pass null to get the only layout of the user. In case of more than one layout, exception will be thrown.</param>
        /// <param name="useDatabaseRef">Get layout from database when layoutname matches default</param>
        [OperationContract]
        byte[] GetLayoutForUser(string layoutName, int userId, bool useDatabaseRef, ref MethodResult result);

        /// <summary>
        /// Delete all layouts for a user
        /// </summary>
        /// <param name="userId">The UMS user id</param>
        /// <param name="result">The method result</param>
        [OperationContract]
        void DeleteLayoutsForUser(int userId, ref MethodResult result);

        /// <summary>
        /// Get backup database file list from database server computer
        /// </summary>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        List<BackupDatabaseinfo> GetLocalDatabaseBackupList(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Backup local database to a file and transfer to ftpBackupClient
        /// </summary>
        /// <param name="databaseServer">Database Server</param>
        /// <param name="databaseName">Database Name</param>
        /// <param name="userName">UserName for database access</param>
        /// <param name="password">Password for database access</param>
        /// <param name="comment">comment</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void BackupLocalDatabase(string databaseServer, string databaseName, string userName, string password, string comment, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Restore local database
        /// </summary>
        /// <param name="databaseServer">Database Server (IP Address)</param>
        /// <param name="backupFile">backup file</param>
        /// <param name="userName">UserName for database access</param>
        /// <param name="password">Password for database access</param>
        /// <param name="databaseName">Database Name to restore this file to</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void RestoreLocalDatabase(string databaseServer, string backupFile, string userName, string password, string databaseName, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Delete database backup file
        /// </summary>
        /// <param name="filename">file to be deleted</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void DeleteLocalDatabaseBackup(string filename, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Gets the backup database list from a node
        /// </summary>
        /// <param name="csmAddresses">list of CSM addresses to skip in connection check</param>
        /// <param name="nodeIpAddress">Node Ip to lookup in connectionMap</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        /// <returns>list of backup databases</returns>
        [OperationContract]
        List<BackupDatabaseinfo> GetDatabaseListFromNode(Address address, List<Address> csmAddresses, string nodeIpAddress, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Puts a backup database on the given nodes
        /// </summary>
        /// <param name="communicationId">communicationid belonging to this query</param>
        [OperationContract(IsOneWay = true)]
        void PutBackupDatabaseOnNodes(Dictionary<Address, string> ipAddresses, string filename, Cookie cookie, Guid communicationId);
        
        /// <summary>
        /// Gets a backup database from a node
        /// </summary>
        [OperationContract]
        void GetBackupDatabaseFromNode(string ipAddress, string filename, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Deletes a backup database on a node
        /// </summary>
        [OperationContract]
        void DeleteBackupDatabaseOnNode(string ipAddress, string filename, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Check the connection with the MySql server using the given credentials
        /// </summary>
        /// <param name="databaseServer">Database Server (IP Address)</param>
        /// <returns>true if connection was succesfully set up, false if not</returns>
        [OperationContract]
        bool CheckConnectionMySqlServer(string databaseServer, string userName, string password, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// GetDatabasesOfMySqlServer
        /// </summary>
        /// <param name="databaseServer">Database Server (IP Address)</param>
        /// <param name="filterBadDatabases">filter out databases that are not accepted by OMSxp</param>
        /// <param name="cookie">Cookie</param>
        /// <param name="result">Method result</param>
        /// <returns>located databases</returns>
        [OperationContract]
        List<string> GetDatabasesOfMySqlServer(string databaseServer, string userName, string password, bool filterBadDatabases, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Read the mysql-replication status on the servers passed as parameters and for the selected databases.
        /// Return whether the replication is on or off, also per database.
        /// </summary>
        /// <param name="dbserver1">the first database server</param>
        /// <param name="dbserver2">the second database server</param>
        /// <param name="replicationState">the state of the replication</param>
        /// <param name="result">the result</param>
        /// <returns>true if both database servers are reachable, false if not</returns>
        [OperationContract]
        bool GetGlobalReplicationStatus(string dbserver1, string dbserver2, out bool replicationState, ref MethodResult result);

        /// <summary>
        /// Read the global guid tracking status on the servers passed as parameters for monitoring
        /// </summary>
        /// <param name="masterServer">the ip of the master</param>
        /// <param name="slaveServer">the ip of the slave database server</param>
        /// <param name="guidState">the state of the global guid tracking</param>
        /// <param name="result">the result</param>
        /// <returns>true if both database servers are reachable, false if not</returns>
        [OperationContract]
        bool GetGlobalGuidStatus(string masterServer, string slaveServer, out bool guidState, ref MethodResult result);

        /// <summary>
        /// Stop/Start the mysql-server replication
        /// </summary>
        /// <param name="server">the IP of the database server</param>
        /// <param name="stop">true to stop replication, false to start replication</param>
        /// <param name="result">the result</param>
        /// <returns>true if mysql replicatoin is changed, false of not</returns>
        [OperationContract]
        bool StopStartReplication(string server, bool stop, ref MethodResult result);

        /// <summary>
        /// Setup the mysql-replication of the 2 database servers on all available database
        /// </summary>
        /// <param name="masterIpAddress">the ip address of the master</param>
        /// <param name="slaveIpAddress">the ip address of the slave</param>
        /// <param name="masterIndication">true to select "master" server to setup replication to remote slave, false to select "slave" server to setup replication to remote master</param>
        /// <param name="result">the result</param>
        [OperationContract]
        void SetupReplication(string masterIpAddress, string slaveIpAddress, bool masterIndication, ref MethodResult result);

        /// <summary>
        /// Restart the replication in master-master scenario on both servers
        /// </summary>
        /// <param name="masterIpAddress">the currently configured master server</param>
        /// <param name="slaveIpAddress">the currently configured slave server</param>
        /// <param name="result">the result</param>
        [OperationContract]
        void RestartMasterReplication(string masterIpAddress, string slaveIpAddress, ref MethodResult result);
    }

    /// <summary>
    /// IWCFDbsServerCallback interface
    /// Don't try to remove this or rename this interface, as this will break the whole platform! (even restart links won't work anymore)
    /// </summary>
    [ServiceContract]
    public interface IWCFDbsServerCallback : IWCFPingCallback
    {
        /// <summary>
        /// Indicates a change of the default graph layout.
        /// </summary>
        /// <param name="graphName">The graph name/view.</param>
        [OperationContract(IsOneWay = true)]
        void DefaultGraphChanged(string graphName);

        /// <summary>
        /// Indicates a change of a graph layout.
        /// </summary>
        /// <param name="graphName">The graph name/view.</param>
        /// <param name="guiViewData">The new gui data</param>
        [OperationContract(IsOneWay = true)]
        void GraphLayoutChanged(string graphName, GuiViewData guiViewData);
    }
}
