/*
 * Data contracts and an abstract WCF service base for the master boot daemon. IPAddresses and
 * CreateComponentSettings are DataContract classes whose DataMember properties are what WCF
 * serializes between caller and service. WCFMasterBootDaemonServer declares every operation
 * abstract, so a subclass supplies all behaviour, while the ServiceBehavior attribute fixes how
 * WCF hosts it. Almost every operation returns its outcome through an out MethodResult, and many
 * redundancy operations also take a Cookie.
 */
namespace BELROBEX
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using BELROBEX.Common;
    using BELROBEX.CodeGeneration.HelperClasses;

    #region IP Addresses for redundancy

    /// <summary>
    /// The five addresses of one boot daemon node travel together as one serialized object; the
    /// redundancy operations below take or return it.
    /// </summary>
    [DataContract]
    public class IPAddresses
    {
        /// <summary>
        /// Only properties marked DataMember are serialized, so a new property without this
        /// attribute is silently dropped on the wire.
        /// </summary>
        [DataMember]
        public string LANIpAddress { get; set; }
        [DataMember]
        public string DCNIpAddress { get; set; }
        [DataMember]
        public string NodeIpAddress { get; set; }
        [DataMember]
        public string BackupDCNIpAddress { get; set; }
        [DataMember]
        public string BackupNodeIpAddress { get; set; }
    }

    #endregion

    #region New feature: Set settings as well when creating components

    /// <summary>
    /// Bundles AddComponent's daemon id and component type with the name, port, client endpoint
    /// name, revive and critical flags, and startup arguments, so all of them reach
    /// AddComponentWithSettings in one call.
    /// </summary>
    [DataContract]
    public class CreateComponentSettings
    {
        [DataMember]
        public int DaemonId { get; set; }

        [DataMember]
        public ComponentType ComponentType { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Port { get; set; }

        [DataMember]
        public string ClientEndpointName { get; set; }

        [DataMember]
        public bool CanBeRevived { get; set; }

        [DataMember]
        public bool CriticalProcess { get; set; }

        [DataMember]
        public string StartupArgs { get; set; }
    }

    #endregion

    /// <summary>
    /// InstanceContextMode.Single makes WCF route every call to one server object, and
    /// ConcurrencyMode.Multiple lets those calls run at the same time. Subclass fields are
    /// therefore shared by all callers and need their own locking. UseSynchronizationContext =
    /// false dispatches calls off any UI context, and exception details are kept out of faults.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
                     ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false,
                     IncludeExceptionDetailInFaults = false)]
    public abstract class WCFMasterBootDaemonServer : IWCFMasterBootDaemon, IWCFTracer, IWCFPingable
    {
        #region IWCFMasterBootDaemon Members

        /// <summary>
        /// PingStatus returns a ServerStatus, while Ping takes a Guid and returns only a
        /// MethodResult.
        /// </summary>
        public abstract ServerStatus PingStatus(out MethodResult result);

        public abstract void Ping(System.Guid guid, out MethodResult result);

        /// <summary>
        /// The start flag lets one call both initialise from the database settings and start,
        /// instead of a separate Start call.
        /// </summary>
        public abstract void Initialize(DbSettings databaseSettings, bool start, out MethodResult result);

        public abstract void Start(out MethodResult result);

        public abstract void Stop(out MethodResult result);

        public abstract void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        public abstract void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        public abstract List<EndPoint> GetWcfEndpoints(out MethodResult result);

        public abstract List<EndPoint> GetConfiguredComponents(out MethodResult result);

        /// <summary>
        /// Returns the EndPoint of the created component, so callers learn its address without
        /// querying GetConfiguredComponents.
        /// </summary>
        public abstract EndPoint AddComponent(int daemonId, ComponentType componentType, out MethodResult result);

        public abstract EndPoint AddComponentWithSettings(CreateComponentSettings createComponentSettings,
                                                          out MethodResult result);

        public abstract void RemoveComponent(int componentId, out MethodResult result);

        public abstract string GetComponentSetting(int componentId, string name, out MethodResult result);

        public abstract Dictionary<string, string> GetComponentSettings(int componentId, out MethodResult result);

        /// <summary>
        /// The single-setting and dictionary forms both add or update, so writing an existing name
        /// replaces its value rather than failing.
        /// </summary>
        public abstract void AddOrUpdateComponentSetting(int componentId, string name, string value,
                                                         out MethodResult result);

        public abstract void AddOrUpdateComponentSettings(int componentId, Dictionary<string, string> componentSettings,
                                                          out MethodResult result);

        public abstract void RemoveComponentSetting(int componentId, string name, out MethodResult result);

        public abstract void RemoveComponentSettings(int componentId, out MethodResult result);

        public abstract DbSettings GetConnectionsettings(out MethodResult result);

        public abstract void SetBootDaemonIpAddress(int bootDaemonId, string ipAddress, out MethodResult result);

        public abstract string GetBootDaemonIpAddress(int bootDaemonId, out MethodResult result);

        public abstract void SetDatabaseIpAddress(string ipAddress, out MethodResult result);

        public abstract bool UserRepositoryConfigured(out MethodResult result);

        public abstract void SetUserRepository(DbSettings previousSettings, DbSettings newSettings,
                                               out MethodResult result);

        public abstract void StartRedundancy(Cookie cookie, out MethodResult result);

        public abstract void StopRedundancy(Cookie cookie, out MethodResult result);

        public abstract void InitializeAsRedundantBootDaemon(DbSettings databaseSettings, DbSettings userDatabaseSettings, Cookie cookie, out MethodResult result);
        public abstract void SetupReplication(string masterIpAddress, string slaveIpAddress, Cookie cookie, out MethodResult result);
        /// <summary>
        /// The caller sends its own ServerStatus in and receives this server's status back in the
        /// same call.
        /// </summary>
        public abstract ServerStatus HeartBeat(ServerStatus redundantStatus, out MethodResult result);
        public abstract void ConfigureRedundantBootDaemon(IPAddresses ipAddresses, Cookie cookie, out MethodResult result);

        public abstract void RemoveRedundantBootDaemon(Cookie cookie, out MethodResult result);

        public abstract void ChangeRedundancyIPAddresses(bool isMaster, IPAddresses ipAddresses, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Both nodes' address sets come back through separate out parameters, and result reports
        /// whether they were filled.
        /// </summary>
        public abstract void GetRedundancyIPAddresses(out IPAddresses masterIPAddresses, out IPAddresses redundantIPAddresses, Cookie cookie, out MethodResult result);

        public abstract void SwitchOver(Cookie cookie, out MethodResult result);

        public abstract void SelectActiveServer(bool master, Cookie cookie, out MethodResult result);

        public abstract void SetSelectingActiveServer(bool selectingActiveServer, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Unlike most operations here, this one returns a bool as well as its MethodResult.
        /// </summary>
        public abstract bool ChangeDCNPath(bool useBackupPath, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Get the generic device description in a list
        /// </summary>
        /// <exception cref="FaultException&lt;WCFFaultException&gt;">on server error</exception>
        /// <returns>Generic device description list</returns>
        public abstract List<GenericDeviceDescription> GetGenericDeviceDescriptions(out MethodResult result);

        /// <summary>
        /// Commit the generic device description in a list
        /// </summary>       
        /// <exception cref="FaultException&lt;WCFFaultException&gt;">on server error</exception>
        public abstract void SaveGenericDeviceDescriptions(List<GenericDeviceDescription> genericDeviceDescriptions,
                                                           out MethodResult result);

        public abstract void GenerateGenericDevices(out MethodResult result);

        /// <summary>
        /// Hashes are keyed by string, matching the Dictionary&lt;string, string&gt; the boot
        /// daemon client's GetGeneratedGenericDeviceFilesToUpdate accepts.
        /// </summary>
        public abstract Dictionary<string, string> GetGeneratedGenericDeviceFileHashes(out MethodResult result);

        /// <summary>
        /// Takes a list of file paths and returns file contents keyed by string, the same shapes as
        /// the boot daemon's update list and SaveGeneratedGenericDeviceFiles input.
        /// </summary>
        public abstract Dictionary<string, byte[]> GetGeneratedGenericDeviceFiles(List<string> generatedGenericDeviceFilePaths, out MethodResult result);

        public abstract Dictionary<string, byte[]> GetGenericDeviceImages(out MethodResult result);

        public abstract byte[] GetGenericDeviceImage(string fileName, out MethodResult result);

        /// <summary>
        /// Images are addressed by file name, the same key used by GetGenericDeviceImage and
        /// DeleteGenericDeviceImage.
        /// </summary>
        public abstract void SaveGenericDeviceImage(string fileName, byte[] bytes, out MethodResult result);

        public abstract void DeleteGenericDeviceImage(string fileName, out MethodResult result);

        public abstract void DeleteUnusedGenericDeviceImages(out MethodResult result);

        public abstract Dictionary<string, bool> GetCurrentFeatureToggleOverrules(out MethodResult result);
        #endregion

        /// <summary>
        /// trace extension functionallity, returns string
        /// </summary>
        /// <param name="tracer">string tracer, "GenericDeviceTracer" optional</param>
        /// <param name="parameters">parameters as string, in case of GD traxcer "DeviceName=device1; RCType=LASS_EVT; ServiceName=service1"</param>
        /// <exception cref="FaultException&lt;WCFFaultException&gt;">on server error</exception>
        /// <returns>requested trace as string</returns>
        public abstract string Trace(string tracer, string parameters);
    }
}
