/*
 * Declares the database service as an abstract WCF service whose subclasses supply every
 * operation: creating, backing up and restoring databases, user layouts, GUI views, group data,
 * MySQL checks and replication control. It derives from WCFLongRunningServer.
 * PutBackupDatabaseOnNodes reports through a communication Guid instead of a result parameter.
 * Most other operations report status through a MethodResult passed by out or ref; with ref the
 * caller must initialise the value it passes in, and with out the implementation must assign it.
 */
namespace BELROBEX
{
    using BELROBEX.Common;
    using BELROBEX.Common.Model;
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;

    /// <summary>
    /// One instance serves all clients and calls run concurrently on it, so implementations must
    /// guard shared state themselves. Calls are not posted to a synchronization context, and
    /// exception details are not sent to clients in faults.
    /// </summary>
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Multiple,
        UseSynchronizationContext = false,
        IncludeExceptionDetailInFaults = false)]
    public abstract class WCFDatabaseServerServer : WCFLongRunningServer, IWCFDatabaseServer
    {
        public abstract void Subscribe(Cookie cookie, out MethodResult result);

        public abstract void Unsubscribe(Cookie cookie, out MethodResult result);

        public abstract DatabaseServer.Databaseinformation GetDatabaseinformation(Cookie cookie, out MethodResult result);

        public abstract void SetDatabaseSettings(DbSettings settings, Cookie cookie, out MethodResult result);

        /// <summary>
        /// The parameter spelled datebaseName recurs throughout these signatures; WCF names message
        /// parts after parameters, so renaming it changes what goes over the wire.
        /// </summary>
        public abstract void BackupDatabase(string databaseServer, string datebaseName, string userName, string password, string backupDirectory, string version, Cookie cookie, ref MethodResult result);

        public abstract void CreateConfigurationDatabase(string databaseServer, string datebaseName, string userName, string password, bool insertDefaults, Dictionary<string, bool> featureToggles, string version, Cookie cookie, ref MethodResult result);

        public abstract void DeleteConfigurationDatabase(string databaseServer, string datebaseName, string userName, string password, Cookie cookie, ref MethodResult result);

        public abstract void DeleteUserDatabase(string databaseServer, string datebaseName, string userName, string password, Cookie cookie, ref MethodResult result);

        public abstract string GetDatabaseVersionForDatabase(string selectedServer, string selectedDatabase, string userName, string password, Cookie cookie, ref MethodResult result);

        public abstract List<string> GetDatabasesOfServer(string databaseServer, string datebaseName, string userName, string password, bool filterBadDatabases, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Takes both datebaseName and a separate databaseName argument; they are distinct
        /// parameters and must not be swapped.
        /// </summary>
        public abstract bool CheckValidDatabaseName(string databaseServer, string datebaseName, string userName, string password, string databaseName, Cookie cookie, ref MethodResult result);

        public abstract bool CheckValidBelrobexDatabase(string databaseServer, string datebaseName, string userName, string password, string databaseName, Cookie cookie, ref MethodResult result);

        public abstract void GetDatabaseinfo(string databaseServer, string datebaseName, string userName, string password, string databaseName, out string backupDateTime, out string version, Cookie cookie, ref MethodResult result);

        public abstract bool CheckDatabaseServerConnection(Cookie cookie, ref MethodResult result);

        public abstract bool CheckDatabaseServerAuthentication(Cookie cookie, ref MethodResult result);

        public abstract void CreateUserDatabase(string databaseServer, string datebaseName, string userName, string password, bool insertDefaults, Cookie cookie, ref MethodResult result);

        public abstract void CreateUserForUserDatabase(string databaseServer, string datebaseName, string userName, string password, string userDatabase, string userDbName, string userDbPassword, Cookie cookie, ref MethodResult result);

        public abstract void InsertUser(string databaseServer, string datebaseName, string userName, string password, string userDbName, string userPasword, string userDbCulture, int groupId, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// The layout operations take no Cookie, unlike most operations here, and pass the layout
        /// as raw bytes.
        /// </summary>
        public abstract int InsertUpdateLayoutForUser(string layoutName, byte[] layoutXml, int userId, bool insertDatabaseRef, ref MethodResult result);

        public abstract byte[] GetLayoutForUser(string layoutName, int userId, bool useDatabaseRef, ref MethodResult result);

        public abstract void DeleteLayoutsForUser(int userId, ref MethodResult result);

        public abstract bool SaveGuiViewToDataBase(string viewName, GuiViewData guiViewData, Cookie cookie, out MethodResult result);

        public abstract void SetDefaultGuiView(string viewName, Cookie cookie, ref MethodResult result);

        public abstract void RenameGuiViewInDataBase(string oldViewName, string newViewName, Cookie cookie, ref MethodResult result);

        public abstract void ResetDefaultGuiView(Cookie cookie, ref MethodResult result);

        public abstract Dictionary<string, bool> GetAllGuiViews(Cookie cookie, ref MethodResult result);

        public abstract bool RetrieveDefaultGuiViewFromDataBase(out string viewName, Cookie cookie, ref MethodResult result);

        public abstract void DeleteGuiViewFromDataBase(string viewName, Cookie cookie, ref MethodResult result);

        public abstract void RetrieveGuiViewFromDataBase(string viewName, out GuiViewData guiViewData, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Returns a map from int keys to strings and also fills two maps from int keys to lists of
        /// ints in the same call.
        /// </summary>
        public abstract Dictionary<int, string> GetAllGroupsWithData(out Dictionary<int, List<int>> groupNodeIdList, out Dictionary<int, List<int>> groupGroupIdList, Cookie cookie, ref MethodResult result);

        public abstract List<BackupDatabaseinfo> GetLocalDatabaseBackupList(Cookie cookie, out MethodResult result);

        public abstract void BackupLocalDatabase(string databaseServer, string databaseName, string userName, string password, string comment, Cookie cookie, out MethodResult result);

        public abstract void RestoreLocalDatabase(string databaseServer, string backupFile, string userName, string password, string databaseName, Cookie cookie, out MethodResult result);

        public abstract void DeleteLocalDatabaseBackup(string filename, Cookie cookie, out MethodResult result);

        public abstract List<BackupDatabaseinfo> GetDatabaseListFromNode(Address address, List<Address> csmAddresses, string nodeIpAddress, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Has no MethodResult parameter; progress and results are tied to communicationId, the
        /// same kind of Guid that LongRunningWcfCallStateHelper and LongRunningWcfCallHelper use as
        /// their key.
        /// </summary>
        public abstract void PutBackupDatabaseOnNodes(Dictionary<Address, string> ipAddresses, string filename, Cookie cookie, Guid communicationId);

        public abstract void GetBackupDatabaseFromNode(string ipAddress, string filename, Cookie cookie, out MethodResult result);

        public abstract void DeleteBackupDatabaseOnNode(string ipAddress, string filename, Cookie cookie, out MethodResult result);

        public abstract void Dispose();

        public abstract void Stop(out MethodResult result);

        public abstract void UpdateComponentSetting(string settingKey, string value, out MethodResult result);

        public abstract string GetComponentSetting(string settingKey, out MethodResult result);

        public abstract void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);

        public abstract void CheckWCFConnections(out MethodResult result);

        public abstract bool CheckConnectionMySqlServer(string databaseServer, string userName, string password, Cookie cookie, ref MethodResult result);

        public abstract List<string> GetDatabasesOfMySqlServer(string databaseServer, string userName, string password, bool filterBadDatabases, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Implementations must assign the out flag on every normally returning path, including
        /// failures, because C# requires out parameters to be set; the same applies to the method
        /// below.
        /// </summary>
        public abstract bool GetGlobalReplicationStatus(string dbserver1, string dbserver2, out bool replicationState, ref MethodResult result);

        public abstract bool GetGlobalGuidStatus(string dbserver1, string dbserver2, out bool guidState, ref MethodResult result);

        public abstract void SetupReplication(string masterIpAddress, string slaveIpAddress, bool masterIndication, ref MethodResult result);

        public abstract void RestartMasterReplication(string masterIpAddress, string slaveIpAddress, ref MethodResult result);

        public abstract bool StopStartReplication(string server, bool stop, ref MethodResult result);

        public abstract string GetConfiguredMySqlInstallPath(Cookie cookie, ref MethodResult result);

        public abstract void SetConfiguredMySqlInstallPath(string mySqlInstallPath, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Takes and returns plain strings, with no Cookie or MethodResult, unlike the other
        /// operations.
        /// </summary>
        public abstract string Trace(string tracer, string parameters);
    }
}
