using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.CodeGeneration.HelperClasses;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Interface that exposes all methods related to the MasterBootDaemon.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed,
         CallbackContract = typeof(IWCFMasterBootDaemonCallback))]
    public interface IWCFMasterBootDaemon : IWCFTracer, IWCFPingable
    {
        /// <summary>
        /// Retrieves the ServerStatus of the running MBD.
        /// </summary>
        [OperationContract]
        ServerStatus PingStatus(out MethodResult result);

        /// <summary>
        /// Initialize the state of the MBD with the specified database settings.
        /// </summary>
        [OperationContract]
        void Initialize(DbSettings databaseSettings, bool start, out MethodResult result);

        /// <summary>
        /// Start all servers/daemons/components that are configured.
        /// </summary>
        [OperationContract]
        void Start(out MethodResult result);

        /// <summary>
        /// Stop all servers/daemons/components.
        /// </summary>
        [OperationContract]
        void Stop(out MethodResult result);

        /// <summary>
        /// Unlike most operations on this contract, subscription requires a Cookie.
        /// </summary>
        [OperationContract]
        void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        [OperationContract]
        void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Retrieves all possible servers/daemons and user repository WCF endpoints.
        /// </summary>
        [OperationContract]
        List<EndPoint> GetWcfEndpoints(out MethodResult result);

        /// <summary>
        /// Retrieves all currently configured servers/daemons.
        /// </summary>
        [OperationContract]
        List<EndPoint> GetConfiguredComponents(out MethodResult result);

        /// <summary>
        /// Adds a server/daemon.
        /// </summary>
        [OperationContract]
        EndPoint AddComponent(int daemonId, ComponentType componentType, out MethodResult result);

        /// <summary>
        /// Adds a server/daemon, with the given settings (if set in the change request)
        /// </summary>
        [OperationContract]
        EndPoint AddComponentWithSettings(CreateComponentSettings createComponentSettings, out MethodResult result);

        /// <summary>
        /// Removes the given server/daemon as configured component.
        /// </summary>
        [OperationContract]
        void RemoveComponent(int componentId, out MethodResult result);

        /// <summary>
        /// Gets the value for the given setting name of the given server/daemon.
        /// </summary>
        [OperationContract]
        string GetComponentSetting(int componentId, string name, out MethodResult result);

        /// <summary>
        /// Retrieves all settings of a given server/daemon.
        /// </summary>
        [OperationContract]
        Dictionary<string, string> GetComponentSettings(int componentId, out MethodResult result);

        /// <summary>
        /// Adds or update the value for the given setting name of the given server/daemon.
        /// </summary>
        [OperationContract]
        void AddOrUpdateComponentSetting(int componentId, string name, string value, out MethodResult result);

        /// <summary>
        /// Adds or update the settings of the given server/daemon.
        /// </summary>
        [OperationContract]
        void AddOrUpdateComponentSettings(int componentId, Dictionary<string, string> componentSettings, out MethodResult result);

        /// <summary>
        /// Removes the setting of the given server/daemon with the given name.
        /// </summary>
        [OperationContract]
        void RemoveComponentSetting(int componentId, string name, out MethodResult result);

        /// <summary>
        /// Removes all the settings of the given server/daemon.
        /// </summary>
        [OperationContract]
        void RemoveComponentSettings(int componentId, out MethodResult result);

        /// <summary>
        /// Retrieves the connectionsettings.
        /// </summary>
        [OperationContract]
        DbSettings GetConnectionsettings(out MethodResult result);

        /// <summary>
        /// Changes the ip address of the specified boot daemon to the new ip address.
        /// </summary>
        [OperationContract]
        void SetBootDaemonIpAddress(int bootDaemonId, string ipAddress, out MethodResult result);

        /// <summary>
        /// Changes the ip address of the database to the new ip address.
        /// </summary>
        [OperationContract]
        void SetDatabaseIpAddress(string ipAddress, out MethodResult result);

        /// <summary>
        /// Retrieves the ip address of the specified boot daemon.
        /// </summary>
        [OperationContract]
        string GetBootDaemonIpAddress(int bootDaemonId, out MethodResult result);

        /// <summary>
        /// Retrieves if the user repository has been configured.
        /// </summary>
        /// <returns>True if it has been configured.</returns>
        [OperationContract]
        bool UserRepositoryConfigured(out MethodResult result);

        /// <summary>
        /// Adds or changes the configuration for the uer repository.
        /// </summary>
        [OperationContract]
        void SetUserRepository(DbSettings previousSettings, DbSettings newSettings, out MethodResult result);

        /// <summary>
        /// Checks if redundancy is possible and if so, starts it on the active server.
        /// Includes configuring the replication.
        /// </summary>
        [OperationContract]
        void StartRedundancy(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Stops redundancy on the active server.
        /// </summary>
        [OperationContract]
        void StopRedundancy(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Initializes and calls reconnect on all active components, that's
        /// supposed to run on the redundant server.
        /// </summary>
        [OperationContract]
        void InitializeAsRedundantBootDaemon(DbSettings databaseSettings, DbSettings userDatabaseSettings, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Setup replication to have the redundant server use the master as replication master
        /// and the active server as replication slave.
        /// </summary>
        [OperationContract]
        void SetupReplication(string masterIpAddress, string slaveIpAddress, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Contains the logic of the heartbeat.
        /// </summary>
        [OperationContract]
        ServerStatus HeartBeat(ServerStatus redundantStatus, out MethodResult result);

        /// <summary>
        /// Sets the Ip addresses for the master and redundant boot daemon
        /// </summary>
        [OperationContract]
        void ConfigureRedundantBootDaemon(IPAddresses ipAddresses, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Removes the configured redundant boot daemon
        /// </summary>
        [OperationContract]
        void RemoveRedundantBootDaemon(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Change the IP addresses of the master and redundant boot daemon
        /// </summary>
        [OperationContract]
        void ChangeRedundancyIPAddresses(bool isMaster, IPAddresses ipAddresses, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Retrieves the redundancy Ip addresses
        /// </summary>
        [OperationContract]
        void GetRedundancyIPAddresses(out IPAddresses masterIPAddresses, out IPAddresses redundantIPAddresses, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Perform a switchover between the master boot daemon and the redundant boot daemon
        /// </summary>
        [OperationContract]
        void SwitchOver(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Switch to the active server to the master if master is selected
        /// or to the redundant if redundant is selected
        /// </summary>
        [OperationContract]
        void SelectActiveServer(bool master, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Indicates that the user is selecting the active server;
        /// i.e. changes are being made within the gui.
        /// Unless there are other interested parties, changes
        /// from the redundant server should be rejected while in this state.
        /// </summary>
        [OperationContract]
        void SetSelectingActiveServer(bool selectingActiveServer, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Change the DCN folder to the backup DCN folder or normal DCN folder.
        /// </summary>
        [OperationContract]
        bool ChangeDCNPath(bool useBackupPath, Cookie cookie, out MethodResult result);

        /// <summary>
        /// The generic device operations take no Cookie.
        /// </summary>
        [OperationContract]
        List<GenericDeviceDescription> GetGenericDeviceDescriptions(out MethodResult result);

        [OperationContract]
        void SaveGenericDeviceDescriptions(List<GenericDeviceDescription> genericDeviceDescriptions, out MethodResult result);

        [OperationContract]
        void GenerateGenericDevices(out MethodResult result);

        [OperationContract]
        Dictionary<string, string> GetGeneratedGenericDeviceFileHashes(out MethodResult result);

        /// <summary>
        /// Given a list of file paths, returns each file's bytes;
        /// GetGeneratedGenericDeviceFileHashes can be used to decide which paths to fetch.
        /// </summary>
        [OperationContract]
        Dictionary<string, byte[]> GetGeneratedGenericDeviceFiles(List<string> generatedGenericDeviceFilePaths, out MethodResult result);

        [OperationContract]
        Dictionary<string, byte[]> GetGenericDeviceImages(out MethodResult result);

        [OperationContract]
        byte[] GetGenericDeviceImage(string fileName, out MethodResult result);

        [OperationContract]
        void SaveGenericDeviceImage(string fileName, byte[] bytes, out MethodResult result);

        [OperationContract]
        void DeleteGenericDeviceImage(string fileName, out MethodResult result);

        /// <summary>
        /// Works only out which images are unused; the caller names no files.
        /// </summary>
        [OperationContract]
        void DeleteUnusedGenericDeviceImages(out MethodResult result);

        /// <summary>
        /// Returns each feature toggle name with its overruling value.
        /// </summary>
        [OperationContract]
        Dictionary<string, bool> GetCurrentFeatureToggleOverrules(out MethodResult result);
    }
}
