using BELROBEX.Common;
using System.Collections.Generic;

namespace BELROBEX.CommonDatabaseAccess
{
    /// <summary>
    /// Database administration contract. Replication members take server IP addresses; failures are
    /// reported either through the bool return or through the MethodResult passed by ref.
    /// </summary>
    public interface ICommonDbAccess
    {
        /// <summary>
        /// Setup Replication
        /// </summary>
        void SetupReplication(string masterIpAddress, string slaveIpAddress, bool masterIndication, ref MethodResult result);

        /// <summary>
        /// Restart replication for the master
        /// </summary>
        void RestartMasterReplication(string masterIpAddress, string slaveIpAddress, ref MethodResult result);

        /// <summary>
        /// Stop replication for the server
        /// </summary>
        bool StopReplication(string serverIpAddress);

        /// <summary>
        /// Start replication for the server
        /// </summary>
        bool StartReplication(string serverIpAddress);

        /// <summary>
        /// Save the replication guids for the error detector
        /// </summary>
        bool SaveReplicationGuids(string serverIpAddress);

        /// <summary>
        /// Read master status of each server
        /// </summary>
        bool GetGlobalReplicationStatus(string dbserver1, string dbserver2);

        /// <summary>
        /// Get the guid status for a server pair
        /// </summary>
        bool GetGlobalGuidStatus(string dbserver1, string dbserver2);

        /// <summary>
        /// Get the server guids
        /// </summary>
        bool GetServerGuidsStatus(string serverIpAddress);
        /// <summary>
        /// Runs a command against the named server; output is always assigned before return, as the
        /// out parameter requires.
        /// </summary>
        bool ExecMySqlCommand(string commandDescription, string server, string command, out string output);
        /// <summary>
        /// replication defaults to false, so callers that omit it take the non-replication backup
        /// path.
        /// </summary>
        bool BackupDatabase(DbSettings dbSettings, string ipAddress, string path, string database, ref MethodResult result, bool replication = false);

        /// <summary>
        /// Create the schema for the database
        /// </summary>
        void SqlDatabaseCreateSchema(string server, string newDatabaseName, string user, string password, ref MethodResult result);
        /// <summary>
        /// Restores into restoreDatabase from restorePath on the server at ipAddress; success is
        /// returned and details go to result.
        /// </summary>
        bool RestoreDatabase(DbSettings dbSettings, string ipAddress, string restorePath, string restoreDatabase, ref MethodResult result);
        
        /// <summary>
        /// Delete the user database
        /// </summary>
        void DeleteDatabase(string connectionString, ref MethodResult result);

        /// <summary>
        /// Forces the database to drop 
        /// </summary>
        void DeleteUserDatabaseForced(string connectionString, ref MethodResult result);
        /// <summary>
        /// Connection check reports details through result, while the authentication check below
        /// returns only a bool.
        /// </summary>
        bool ICheckDatabaseServerConnection(string connectionString, ref MethodResult result);
        bool ICheckDatabaseServerAuthentication(string connectionString);
        /// <summary>
        /// Takes the full set of key/value settings in one call.
        /// </summary>
        void IUpdateRegistrySettings(Dictionary<string, string> registrySettings);
        /// <summary>
        /// defaultValue is returned when the key has no stored value.
        /// </summary>
        string IGetRegistryValue(string key, string defaultValue);
    }

}
