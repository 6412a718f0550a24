namespace BELROBEX
{
    using Common;
    using Common.Util;
    using CodeGeneration.HelperClasses;
    using System;
    using System.ServiceModel;
    using System.Collections.Generic;
    /// <summary>
    /// Every service call on this client wraps the proxy the same way. It connects first, forwards
    /// the call and returns the service's own result. On any exception it closes the connection, so
    /// the next call connects again. It then appends an ExceptionOccured error code, with the
    /// operation name and exception text, to the result that was preset to OK, and returns a
    /// fallback value. Callers must check the result rather than expect exceptions.
    /// </summary>
    public class WCFMasterBootDaemonClient : WCFClient<IWCFMasterBootDaemon>, IWCFMasterBootDaemonCallback, IWCFMasterBootDaemonClient
    {
        public event StatusChangeDelegate StatusChangeEvent;
        public event EndpointsChangDelegate EndpointsChangeEvent;
        public event GeneratedGenericDeviceFilesChangedDelegate GeneratedGenericDeviceFilesChangedEvent;

        /// <summary>
        /// The true passed to the base constructor goes with this class also implementing
        /// IWCFMasterBootDaemonCallback. The server's status, endpoint and device-file notices
        /// arrive through the methods in the Callbacks region.
        /// </summary>
        public WCFMasterBootDaemonClient(string endpointName = "WCFMasterBootDaemonClientConfig") : base(endpointName, true) { }

        public WCFMasterBootDaemonClient(WCFMasterBootDaemonClient client) : base(client) { }

        /// <summary>
        /// Runs only if Dispose was never called. It passes false so that other managed objects are
        /// not touched during finalization.
        /// </summary>
        ~WCFMasterBootDaemonClient()
        {
            Dispose(false);
        }
        #region IWCFPing.cs

        /// <summary>
        /// A failed ping is not reported as an exception. It is logged and answered with a status
        /// of Unavailable, so callers can treat the daemon as down without checking for null.
        /// </summary>
        public ServerStatus PingStatus(out MethodResult result)
        {
            // Preset so the out parameter is assigned even if Connect throws. The catch block
            // appends its error to this value.
            result = MethodResult.OK;
            try
            {
                Connect();
                // When the call succeeds, the service's own result replaces the OK preset.
                return Client.PingStatus(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                Logging.Write(KnownTracer.WCF, TracingLevel.Error, "Failed to ping master agent");
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "PingStatus", e.ToString() }));
                return new ServerStatus { Status = Common.Status.Unreachable };
            }
        }

        #endregion 

        #region IWCFMasterBootDaemon.cs
        /// <summary>
        /// Initialize the server to be ready to accept requests. Initialize is only needed when the master bootdeamon server is started for the
        /// first time, the initialization will create a database and add and initialize a bootdaemon databaseentry. Also it will create the
        /// default network
        /// </summary>
        /// <param name="databaseSettings">the settings of the database</param>
        /// <param name="start">true if the bootdaemon must be started after initialization</param>
        /// <param name="result">will contain the result of the operation</param>
        public void Initialize(DbSettings databaseSettings, bool start, out MethodResult result)
        {
            // Initialize is meant only for the first start of the master boot daemon. The service
            // then creates the database, the boot daemon entry and the default network.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Initialize(databaseSettings, start, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "Initialize", e.ToString() }));
            }
        }


        /// <summary>
        /// Start the masterbootdeamon server and all bootdaemons
        /// </summary>
        /// <param name="result">will contain the results of the operation</param>
        public void Start(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Start(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "Start", e.ToString() }));
            }
        }

        /// <summary>
        /// Stop he masterbootdeamon server and all bootdeamons
        /// </summary>
        public void Stop(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Stop(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "Stop", e.ToString() }));
            }
        }

        /// <summary>
        /// Subscribe to evens issued by the BootDaemon, using the specified profile
        /// </summary>
        /// <param name="profile">a profile describing the subscription</param>
        public void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Subscribe(profile, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "Subscribe", e.ToString() }));
            }
        }


        /// <summary>
        /// Unsubscribe from events issued by the BootDaemon, using the specified profile
        /// </summary>
        /// <param name="profile">a profile describing the subscription</param>
        public void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Unsubscribe(profile, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "Unsubscribe", e.ToString() }));
            }
        }

        /// <summary>   
        /// Returns a list of configured WcfEndpoints
        /// </summary>
        public List<EndPoint> GetWcfEndpoints(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetWcfEndpoints(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "GetWcfEndpoints", e.ToString() }));
            }
            // Reached only after an exception. A null list therefore means failure, and result
            // carries the cause.
            return null;
        }

        /// <summary>
        /// Return a list of configured components
        /// </summary>
        public List<EndPoint> GetConfiguredComponents(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetConfiguredComponents(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "GetConfiguredComponents", e.ToString() }));
            }
            return null;
        }

        /// <summary>
        /// Add a new component to that the BootDaemon can access. Only protector and seismic components are supported.
        /// </summary>
        /// <param name="daemonId">id of the BotDaemon</param>
        /// <param name="componentType">type of the new component</param>
        /// <param name="result">will contain the results of the operation</param>
        public EndPoint AddComponent(Int32 daemonId, ComponentType componentType, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.AddComponent(daemonId, componentType, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "AddComponent", e.ToString() }));
            }
            // Null is returned only when the call failed. A successful call returns the endpoint
            // of the new component.
            return null;
        }

        /// <summary>
        /// Add a new component to that the BootDaemon can access. Only protector and seismic components are supported.
        /// </summary>
        /// <param name="createComponentSettings">object containing all settings for the new component</param>
        /// <param name="result">will contain the results of the operation</param>
        public EndPoint AddComponentWithSettings(CreateComponentSettings createComponentSettings, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.AddComponentWithSettings(createComponentSettings, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                // The error is logged under the name "AddComponent", not AddComponentWithSettings.
                // Anything that matches on the operation name sees the same name for both methods.
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "AddComponent", e.ToString() }));
            }
            return null;
        }

        /// <summary>
        /// Remove a component from the Bootdaemon
        /// </summary>
        /// <param name="componentId">the id of the component</param>
        /// <param name="result">will contain the results of the operation</param>
        public void RemoveComponent(Int32 componentId, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.RemoveComponent(componentId, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "RemoveComponent", e.ToString() }));
            }
        }

        /// <summary>
        /// Get the settings of the components from the database.
        /// </summary>
        /// <param name="componentId">the id of the component</param>
        /// <param name="name">the name of the settings to get</param>
        /// <param name="result">will contain the results of the operation</param>
        public string GetComponentSetting(Int32 componentId, string name, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetComponentSetting(componentId, name, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "GetComponentSetting", e.ToString() }));
            }
            // Null here means the call failed. It does not mean the setting was absent, which the
            // service may report in its own way.
            return null;
        }

        /// <summary>
        /// Get multiple component settings.
        /// </summary>
        /// <param name="componentId">the id of the component</param>
        /// <param name="result">will contain the results of the operation</param>
        public Dictionary<string, string> GetComponentSettings(Int32 componentId, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetComponentSettings(componentId, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "GetComponentSettings", e.ToString() }));
            }
            return null;
        }

        /// <summary>
        /// Add or update a single component setting
        /// </summary>
        public void AddOrUpdateComponentSetting(Int32 componentId, string name, string value, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.AddOrUpdateComponentSetting(componentId, name, value, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "AddOrUpdateComponentSetting", e.ToString() }));
            }
        }

        /// <summary>
        /// Add or update multiple component settings
        /// </summary>
        /// <param name="componentId">the id of the component</param>
        /// <param name="componentSettings">the settings to add or update</param>
        /// <param name="result">will contain the results of the operation</param>
        public void AddOrUpdateComponentSettings(Int32 componentId, Dictionary<string, String> componentSettings, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.AddOrUpdateComponentSettings(componentId, componentSettings, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "AddOrUpdateComponentSettings", e.ToString() }));
            }
        }

        /// <summary>
        /// Removes a component setting with specified name from the database. If the DefaultValue property is not null then the row will not
        /// be deleted, but the Value property is set to the DefaultValue
        /// </summary>
        /// <param name="componentId">The id of the component</param>
        /// <param name="name">the name of the setting the remove</param>
        /// <param name="result">will contain the results of the operation</param>
        public void RemoveComponentSetting(Int32 componentId, string name, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.RemoveComponentSetting(componentId, name, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "RemoveComponentSetting", e.ToString() }));
            }
        }

        /// <summary>
        /// Removes all component settings for the specified componentId from the database. If the DefaultValue property of any setting is not null
        /// then the row will not be deleted, but the Value property is set to the DefaultValue
        /// </summary>
        /// <param name="componentId">The id of the component</param>
        /// <param name="result">will contain the results of the operation</param>
        public void RemoveComponentSettings(Int32 componentId, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.RemoveComponentSettings(componentId, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "RemoveComponentSettings", e.ToString() }));
            }
        }

        /// <summary>
        /// Returns the connectionsetting to connect to the database
        /// </summary>
        /// <param name="result">will contain the results of the operation</param>
        public DbSettings GetConnectionsettings(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetConnectionsettings(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "GetConnectionsettings", e.ToString() }));
            }
            return null;
        }

        /// <summary>
        /// Returns the IP address for the BootDaemon with the specified id.
        /// </summary>
        /// <param name="bootDaemonId">The id the BootDaemon for which you want the IP adres</param>
        public string GetBootDaemonIpAddress(int bootDaemonId, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetBootDaemonIpAddress(bootDaemonId, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "GetBootDaemonIpAddress", e.ToString() }));
            }
            return null;
        }

        /// <summary>
        /// Set the IP address for the BootDaemon with the specified id.
        /// </summary>
        /// <param name="bootDaemonId">the id of the BootDaemon for wich you want to set the IP address</param>
        /// <param name="ipAddress">The IP address</param>
        public void SetBootDaemonIpAddress(int bootDaemonId, string ipAddress, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SetBootDaemonIpAddress(bootDaemonId, ipAddress, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "SetBootDaemonIpAddress", e.ToString() }));
            }
        }

        /// <summary>
        /// Set the IP address for the database.
        /// </summary>
        /// <param name="ipAddress">The IP address</param>
        public void SetDatabaseIpAddress(string ipAddress, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SetDatabaseIpAddress(ipAddress, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "SetDatabaseIpAddress", e.ToString() }));
            }
        }

        /// <summary>
        /// Checks if a connection with the user database can be made.
        /// </summary>
        public bool UserRepositoryConfigured(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.UserRepositoryConfigured(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "UserRepositoryConfigured", e.ToString() }));
            }
            // False is returned on failure as well. Only the result tells "not configured" apart
            // from "could not ask".
            return false;
        }

        /// <summary>
        /// Set the database settings where the users are stored (for the LDAP). The settings in the .belrobexConfig are updated, 
        /// and the communication and datacollector will use these values. When the settings are incorrect an error code is returned, 
        /// but the new settings are written to the database.
        /// </summary>
        /// <param name="previousSettings">The settings of the previously active user server</param>
        /// <param name="newSettings">The new settings of the user database</param>
        public void SetUserRepository(DbSettings previousSettings, DbSettings newSettings, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SetUserRepository(previousSettings, newSettings, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "SetUserRepository", e.ToString() }));
            }
        }

        /// <summary>
        /// Starts the redundant bootdaemon
        /// </summary>
        public void StartRedundancy(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.StartRedundancy(cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "StartRedundancy", e.ToString() }));
            }
        }

        /// <summary>
        /// Stops the redundancy
        /// </summary>
        public void StopRedundancy(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.StopRedundancy(cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "StopRedundancy", e.ToString() }));
            }
        }

        /// <summary>
        /// IInitialize the server to be ready to accept requests. InitializeASRedundantBootDaemon is only needed when the master bootdeamon server is started for the
        /// first time when adding a redundant boot daemon to a running server, the initialization will create a database and add and initialize a bootdaemon databaseentry. Also it will create the
        /// default network
        /// </summary>
        public void InitializeAsRedundantBootDaemon(DbSettings databaseSettings, DbSettings userDatabaseSettings, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.InitializeAsRedundantBootDaemon(databaseSettings, userDatabaseSettings, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "InitializeAsRedundantBootDaemon", e.ToString() }));
            }
        }

        /// <summary>
        /// Initialize the database to be replicated
        /// </summary>
        public void SetupReplication(string masterIpAddress, string slaveIpAddress, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SetupReplication(masterIpAddress, slaveIpAddress, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "SetupReplication", e.ToString() }));
            }
        }

        /// <summary>
        /// Send server specific status details to the other server
        /// </summary>
        public ServerStatus HeartBeat(ServerStatus redundantStatus, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                // Unlike every other call, HeartBeat always discards and recreates the channel
                // instead of reusing it through Connect. This way one stale or faulted channel
                // cannot block the redundancy heartbeat.
                CloseChannel();
                CreateChannel();
                return Client.HeartBeat(redundantStatus, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "HeartBeat", e.ToString() }));
            }
            // On failure this returns a default-constructed ServerStatus, not null. Callers cannot
            // tell failure from an empty status without checking result.
            return new ServerStatus();
        }

        /// <summary>
        /// Configures a link for redundancy between two computers. The receiving server will be configured as the redundant server and will be
        /// given access to the primary server with the provided credentials. 
        /// </summary>
        /// <param name="ipAddresses">IP addresses of the two servers that should be configured.</param>
        /// <param name="result">Will contain the results of the operation</param>
        public void ConfigureRedundantBootDaemon(IPAddresses ipAddresses, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.ConfigureRedundantBootDaemon(ipAddresses, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "ConfigureRedundantBootDaemon", e.ToString() }));
            }
        }

        /// <summary>
        /// Remove a link that was created for redundancy between two computers. 
        /// </summary>
        /// <param name="result">Will contain the results of the operation</param>
        public void RemoveRedundantBootDaemon(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.RemoveRedundantBootDaemon(cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "RemoveRedundantBootDaemon", e.ToString() }));
            }
        }

        /// <summary>
        /// Set the IP addresses used for redundancy communication
        /// </summary>
        public void ChangeRedundancyIPAddresses(bool isMaster, IPAddresses ipAddresses, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.ChangeRedundancyIPAddresses(isMaster, ipAddresses, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "ChangeRedundancyIPAddresses", e.ToString() }));
            }
        }

        /// <summary>
        /// Gets the IP addresses from the database
        /// </summary>
        public void GetRedundancyIPAddresses(out IPAddresses masterIPAddresses, out IPAddresses redundantIPAddresses, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            // Both out parameters are set to null before the call so they are assigned even if
            // Connect throws. After a failure they stay null.
            masterIPAddresses = null;
            redundantIPAddresses = null;
            try
            {
                Connect();
                Client.GetRedundancyIPAddresses(out masterIPAddresses, out redundantIPAddresses, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "GetRedundancyIPAddresses", e.ToString() }));
            }
        }

        /// <summary>
        /// Immediately redirects the workstation to the active master/redundant BootDaemon, but doesn't start the redundancy procedure
        /// </summary>
        public void SwitchOver(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SwitchOver(cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "SwitchOver", e.ToString() }));
            }
        }

        /// <summary>
        /// Select the master or redundant server to be the active server
        /// </summary>
        public void SelectActiveServer(bool master, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SelectActiveServer(master, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "SelectActiveServer", e.ToString() }));
            }
        }

        /// <summary>
        /// Enable or disable selectActiveServer
        /// </summary>
        public void SetSelectingActiveServer(bool selectingActiveServer, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SetSelectingActiveServer(selectingActiveServer, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "SetSelectingActiveServer", e.ToString() }));
            }
        }

        /// <summary>
        /// Change the DCN path for recording
        /// </summary>
        public bool ChangeDCNPath(bool useBackupPath, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.ChangeDCNPath(useBackupPath, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "ChangeDCNPath", e.ToString() }));
                // On failure this returns false, the same value as a path change that did not
                // happen. The result shows which of the two it was.
                return false;
            }
        }

        /// <summary>
        /// Gets the description of all the generic devices
        /// </summary>
        public List<GenericDeviceDescription> GetGenericDeviceDescriptions(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetGenericDeviceDescriptions(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "GetGenericDeviceDescriptions", e.ToString() }));
                return null;
            }
        }

        /// <summary>
        /// Saves the descriptions of the generic devices.
        /// </summary>
        public void SaveGenericDeviceDescriptions(List<GenericDeviceDescription> genericDeviceDescriptions, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SaveGenericDeviceDescriptions(genericDeviceDescriptions, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "SaveGenericDeviceDescriptions", e.ToString() }));
            }
        }

        /// <summary>
        /// Asks the server to generate the files for the generic decives
        /// </summary>
        public void GenerateGenericDevices(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.GenerateGenericDevices(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "GenerateGenericDevices", e.ToString() }));
            }
        }

        /// <summary>
        /// Retrieves hashes for all generic device files that have been generated
        /// </summary>
        public Dictionary<string, string> GetGeneratedGenericDeviceFileHashes(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetGeneratedGenericDeviceFileHashes(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "GetGeneratedGenericDeviceFileHashes", e.ToString() }));
                return null;
            }
        }

        /// <summary>
        /// Retrieves generic device files
        /// </summary>
        public Dictionary<string, byte[]> GetGeneratedGenericDeviceFiles(List<string> generatedGenericDeviceFilePaths, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetGeneratedGenericDeviceFiles(generatedGenericDeviceFilePaths, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "GetGeneratedGenericDeviceFiles", e.ToString() }));
                return null;
            }
        }

        /// <summary>
        /// Gets all generic device images, contained in a dictionary (fileName, image)
        /// </summary>
        public Dictionary<string, byte[]> GetGenericDeviceImages(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetGenericDeviceImages(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "GetGenericDeviceImages", e.ToString() }));
                return null;
            }
        }

        /// <summary>
        /// Gets a generic device image with the specified fileName
        /// </summary>
        public byte[] GetGenericDeviceImage(string fileName, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetGenericDeviceImage(fileName, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "GetGenericDeviceImage", e.ToString() }));
                return null;
            }
        }

        /// <summary>
        /// Saves a generic device image
        /// </summary>
        public void SaveGenericDeviceImage(string fileName, byte[] bytes, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SaveGenericDeviceImage(fileName, bytes, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "SaveGenericDeviceImage", e.ToString() }));
            }
        }

        /// <summary>
        /// Deletes a generic device image with the specified fileName
        /// </summary>
        public void DeleteGenericDeviceImage(string fileName, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.DeleteGenericDeviceImage(fileName, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "DeleteGenericDeviceImage", e.ToString() }));
            }
        }

        /// <summary>
        /// Deletes generic device images not used by any generic dummy description
        /// </summary>
        public void DeleteUnusedGenericDeviceImages(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.DeleteUnusedGenericDeviceImages(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "DeleteUnusedGenericDeviceImages", e.ToString() }));
            }
        }
        /// <summary>
        /// Gets the current feature toggle overrules
        /// </summary>
        public Dictionary<string, bool> GetCurrentFeatureToggleOverrules(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetCurrentFeatureToggleOverrules(out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalBDException, new object[] { "GetCurrentFeatureToggleOverrules", e.ToString() }));
                return null;
            }
        }
        #endregion
        #region IWCFTracer.cs
        /// <summary>
        /// Tell the application to print out some internal debugging info specified by the tracer as a string
        /// </summary>
        /// <param name="tracer">The tracer that should print the info</param>
        /// <param name="parameters">A string representing the parameters needed to print more details</param>
        /// <returns>A string that is returned from the tracer in question</returns>
        public string Trace(string tracer, string parameters)
        {
            // Trace has no result parameter. A connection failure shows up only as the returned
            // text, so callers cannot tell it apart from tracer output.
            try
            {
                Connect();
                return Client.Trace(tracer, parameters);
            }
            catch (Exception)
            {
                CloseConnection();
                // The exception details are dropped here and nothing is logged, unlike in
                // PingStatus.
                return "Exception while connecting to server!";
            }
        }
        #endregion

        #region Callbacks

        /// <summary>
        /// These delegate types are nested in this class, so subscribers outside it refer to them
        /// as WCFMasterBootDaemonClient.StatusChangeDelegate and so on.
        /// </summary>
        public delegate void StatusChangeDelegate(ServerStatus status);

        public delegate void EndpointsChangDelegate(List<EndPoint> endPoints);

        public delegate void GeneratedGenericDeviceFilesChangedDelegate();

        /// <summary>
        /// Callback from the server to notify of a status change (overidable for easier testing)
        /// </summary>
        public virtual void StatusChange(ServerStatus status)
        {
            try
            {
                // The null-conditional invoke makes a notice with no subscribers a no-op. The
                // catch keeps a throwing subscriber from letting the exception escape into the WCF
                // callback dispatch. It is only logged at Debug level, and any handlers after the
                // failing one in the invocation list are skipped.
                StatusChangeEvent?.Invoke(status);
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "Exception in callback : {0}", e.ToString());
            }
        }

        /// <summary>
        /// Callback from the server to notify of a endpoints change
        /// </summary>
        public virtual void EndpointsChange(List<EndPoint> endpoints)
        {
            try
            {
                // A throwing handler is handled the same way as in StatusChange: the exception is
                // logged and swallowed.
                EndpointsChangeEvent?.Invoke(endpoints);
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "Exception in callback : {0}", e.ToString());
            }
        }

        /// <summary>
        /// Callback from the server to notify that the generic device files have been updated
        /// </summary>
        public virtual void GeneratedGenericDeviceFilesChanged()
        {
            try
            {
                // A throwing handler is handled the same way as in StatusChange: the exception is
                // logged and swallowed.
                GeneratedGenericDeviceFilesChangedEvent?.Invoke();
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "Exception in callback : {0}", e.ToString());
            }
        }

        #endregion
  }
}
