/*
 * Holds one script session's connections to the backend services and opens them from the client
 * endpoints in the application's configuration file. StartScript chooses which contracts are
 * expected, and StartScriptRef walks the configured endpoints, builds a client for each expected
 * contract through ClientFactory and pings it until it answers. It then checks that every expected
 * client exists before loading the node-to-element-manager map and marking the context Connected.
 * Connected is the shared state that gates repeated starts: a Connected or ConnectionFailed
 * context ignores further starts until StopScript disposes clients and resets it. Cookie carries
 * the logged-in session that IsAuthenticated, the keep-alive and log-off handlers and several
 * service calls use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel.Configuration;
using System.Threading;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.Common.Security;
using BELROBEX.UserManagement;

namespace TXCare_Script
{
    public class ScriptingContext : IScriptingContext
    {

        /// <summary>
        /// Set after the first authentication failure is printed, so IsAuthenticated reports its
        /// error once per instance even when polled repeatedly; nothing resets it.
        /// </summary>
        private bool authenticationStatusLogged = false;
        private WCFWizardData wizardData;
        private Guid emptyGuid;
        /// <summary>
        /// Random per-instance id passed as the first argument of every Ping this context makes.
        /// </summary>
        private Guid guid;

        /// <summary>
        /// (Bd)  = Boot Daemon
        /// (UM)  = User Manager
        /// (Dbs) = Database Server
        /// </summary>
        private string[] baseServers = { "BELROBEX.IWCFUserManagement", "BELROBEX.IWCFMasterBootDaemon", "BELROBEX.IWCFDatabaseServer", "BELROBEX.IWCFLicenseManager" };   

        /// <summary>
        /// Starts NotConnected with empty maps and no ClientFactory; the factory is created on the
        /// first start unless one was assigned before.
        /// </summary>
        public ScriptingContext()
        {
            NodeDict = new Dictionary<string, int>();
            ElementManagerDictionary = new Dictionary<string, IWCFElementManager>();
            Connected = ConnectStatus.NotConnected;
            emptyGuid = Guid.Empty;
            guid = Guid.NewGuid();
            IsWizardOpen = false;
        }

        /// <summary>
        /// Session of the logged-in user; null until set from outside, and read by IsAuthenticated,
        /// the keep-alive and log-off handlers, UpdateNodeDict and the alarm registration.
        /// </summary>
        public Cookie Cookie { get; set; }
        public Dictionary<string, IWCFElementManager> ElementManagerDictionary { get; private set; }
        /// <summary>
        /// Null when no element manager is connected; with several, which comes first follows
        /// Dictionary enumeration order, which is not guaranteed.
        /// </summary>
        public IWCFElementManager FirstElementManager
        {
            get
            {
                return ElementManagerDictionary.Values.FirstOrDefault();
            }
        }
        /// <summary>
        /// Node name to element-manager key, as built by UpdateNodeDict from the inventory
        /// manager's assignment.
        /// </summary>
        public Dictionary<string, int> NodeDict { get; private set; }
        
        public bool IsWizardOpen { get; set; }
        /// <summary>
        /// Setting this pushes the data into DataHandler at once, so DataHandler must be assigned
        /// first; data set while DataHandler is null is stored but not loaded, and assigning
        /// DataHandler later does not load it.
        /// </summary>
        public WCFWizardData WizardData
        {
            get { return wizardData; }
            set
            {
                wizardData = value;
                if (DataHandler != null)
                {
                    DataHandler.LoadWizardData(wizardData);
                }
            }
        }
        public WizardDataHandler DataHandler { get; set; }

        public IWCFUserManagement WcfSecurityServiceClient { get; set; }
        public IWCFNetworkConfigurator WcfNetworkConfiguratorClient { get; set; }
        public IWCFGui WcfGuiClient { get; set; }
        public IWCFInventoryManager WcfInventoryManagerClient { get; set; }
        public IWCFLogServer WcfLogClient { get; set; }
        public IWCFAlarmServer WcfAlarmServerClient { get; set; }
        public IWCFNetworkMonitor WcfNetworkMonitorClient { get; set; }
        public IWCFMasterBootDaemon WcfMasterBootDaemonClient { get; set; }
        public IWCFDatabaseServer WcfDatabaseServerClient { get; set; }
        public IWCFLicenseManager WcfLicenseManagerClient { get; set; }
        public IWCFSNMPNorthbound WcfSNMPNorthboundClient { get; set; }
        /// <summary>
        /// Read by StartScriptRef to decide whether to connect; only StopScript returns it to
        /// NotConnected.
        /// </summary>
        internal ConnectStatus Connected { get; set; }
        /// <summary>
        /// Internal so another IWCFClientFactory can be set before the first start; StopScript
        /// nulls it, so the next start falls back to a new WCFClientFactory.
        /// </summary>
        internal IWCFClientFactory ClientFactory { get; set; }

        /// <summary>
        /// Connects to every configured endpoint and adds any errors to the caller's existing
        /// result instead of resetting it to OK as StartScript does.
        /// </summary>
        public void StartScriptRef(ref MethodResult result)
        {
            StartScriptRef(null, ref result);
        }

        /// <summary>
        /// A null expectedServers means every contract is expected; an array limits both which
        /// endpoints are opened and which missing clients count as failures, and an empty array
        /// opens none.
        /// </summary>
        private void StartScriptRef(string[] expectedServers, ref MethodResult result)
        {
            if (ClientFactory == null)
            {
                ClientFactory = new WCFClientFactory();
            }

            // A failed start is sticky: no new attempt is made until StopScript returns the state
            // to NotConnected.
            if (Connected == ConnectStatus.ConnectionFailed)
            {
                return;
            }
            // When already Connected nothing happens and the existing clients are kept.
            if (Connected == ConnectStatus.NotConnected)
            {
                try
                {
                    Console.WriteLine("Script started" + DateTime.Now.ToLongTimeString());
                    // Drops references from any earlier start so the null checks after the loop
                    // only see clients built in this pass.
                    ElementManagerDictionary = new Dictionary<string, IWCFElementManager>();
                    WcfNetworkConfiguratorClient = null;
                    WcfGuiClient = null;
                    WcfInventoryManagerClient = null;
                    WcfAlarmServerClient = null;
                    WcfNetworkMonitorClient = null;
                    WcfMasterBootDaemonClient = null;
                    WcfDatabaseServerClient = null;
                    WcfLicenseManagerClient = null;
                    WcfSNMPNorthboundClient = null;
                    NodeDict = new Dictionary<string, int>();

                    // Reads the system.serviceModel client endpoints from the running executable's
                    // config file; each endpoint's Contract string selects which client to build
                    // and its Name is handed to the factory.
                    var section = System.ServiceModel.Configuration.ServiceModelSectionGroup
                        .GetSectionGroup(System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None));
                    if (section != null)
                    {
                        foreach (ChannelEndpointElement endpoint in section.Client.Endpoints)
                        {
                            // Contracts outside the expected set are skipped before matching, and
                            // contracts that match none of the branches below are ignored without
                            // a message.
                            if (expectedServers != null && !expectedServers.Contains(endpoint.Contract))
                            {
                                Console.WriteLine("Configured endpoint " + endpoint.Contract + " is not expected, skipping...");
                                continue;
                            }
                            else if (endpoint.Contract == "BELROBEX.IWCFElementManager")
                            {
                                // Element manager is the only contract that may appear many times;
                                // each endpoint adds its own entry keyed by endpoint name.
                                CreateElementManager(endpoint);
                            }
                            else if (endpoint.Contract == "BELROBEX.IWCFNetworkConfigurator")
                            {
                                // For the other contracts a second endpoint with the same contract
                                // replaces the client built from the first, except the network
                                // monitor, which keeps the first.
                                CreateNetworkConfigurator(endpoint);
                            }
                            else if (endpoint.Contract == "BELROBEX.IWCFGui")
                            {
                                CreateGui(endpoint);
                            }
                            else if (endpoint.Contract == "BELROBEX.IWCFInventoryManager")
                            {
                                CreateInventoryManager(endpoint);
                            }
                            else if (endpoint.Contract == "BELROBEX.IWCFLogServer")
                            {
                                CreateLogClient(endpoint);
                            }
                            else if (endpoint.Contract == "BELROBEX.IWCFAlarmServer")
                            {
                                CreateAlarmManager(endpoint);
                            }
                            else if (endpoint.Contract == "BELROBEX.IWCFUserManagement")
                            {
                                CreateSecurityService(endpoint);
                            }
                            else if (endpoint.Contract == "BELROBEX.IWCFNetworkMonitor")
                            {
                                CreateNetworkMonitor(endpoint);
                            }
                            else if (endpoint.Contract == "BELROBEX.IWCFMasterBootDaemon")
                            {
                                CreateMasterBootDaemon(endpoint);
                            }
                            else if (endpoint.Contract == "BELROBEX.IWCFDatabaseServer")
                            {
                                CreateDatabaseServer(endpoint);
                            }
                            else if (endpoint.Contract == "BELROBEX.IWCFLicenseManager")
                            {
                                CreateLicenseManager(endpoint);
                            }
                            else if (endpoint.Contract == "BELROBEX.IWCFSNMPNorthbound")
                            {
                                CreateSNMPNorthbound(endpoint);
                            }
                        }
                    }

                    // The checks run in this order and stop at the first missing expected client,
                    // so only its error code is added and the state becomes ConnectionFailed.
                    // Example: with bdUmDbsOnly true, the NC and IM checks are skipped because
                    // their contracts are not in baseServers, and UMA is the first one tested.
                    if (WcfNetworkConfiguratorClient == null && IsClientExpected(expectedServers, "BELROBEX.IWCFNetworkConfigurator"))
                    {
                        ReportError("NC client not started. No endpoint found in config.");
                        result.AddErrorCode(new ScriptMethodResult(ScriptErrorCode.NcNotStarted));
                        Connected = ConnectStatus.ConnectionFailed;
                        return;
                    }
                    if (WcfInventoryManagerClient == null && IsClientExpected(expectedServers, "BELROBEX.IWCFInventoryManager"))
                    {
                        ReportError("IM client not started. No endpoint found in config.");
                        result.AddErrorCode(new ScriptMethodResult(ScriptErrorCode.ImNotStarted));
                        Connected = ConnectStatus.ConnectionFailed;
                        return;
                    }
                    if (WcfSecurityServiceClient == null && IsClientExpected(expectedServers, "BELROBEX.IWCFUserManagement"))
                    {
                        ReportError("UMA client not started. No endpoint found in config file");
                        result.AddErrorCode(new ScriptMethodResult(ScriptErrorCode.UmaNotStarted));
                        Connected = ConnectStatus.ConnectionFailed;
                        return;
                    }
                    if (WcfAlarmServerClient == null && IsClientExpected(expectedServers, "BELROBEX.IWCFAlarmServer"))
                    {
                        ReportError("AS client not started. No endpoint found in config file");
                        result.AddErrorCode(new ScriptMethodResult(ScriptErrorCode.AsNotStarted));
                        Connected = ConnectStatus.ConnectionFailed;
                        return;
                    }
                    if (WcfNetworkMonitorClient == null && IsClientExpected(expectedServers, "BELROBEX.IWCFNetworkMonitor"))
                    {
                        ReportError("NM client not started. No endpoint found in config file");
                        result.AddErrorCode(new ScriptMethodResult(ScriptErrorCode.AsNotStarted));
                        Connected = ConnectStatus.ConnectionFailed;
                        return;
                    }
                    if (WcfMasterBootDaemonClient == null && IsClientExpected(expectedServers, "BELROBEX.IWCFMasterBootDaemon"))
                    {
                        ReportError("MBD client not started. No endpoint found in config file");
                        result.AddErrorCode(new ScriptMethodResult(ScriptErrorCode.AsNotStarted));
                        Connected = ConnectStatus.ConnectionFailed;
                        return;
                    }
                    if (WcfDatabaseServerClient == null && IsClientExpected(expectedServers, "BELROBEX.IWCFDatabaseServer"))
                    {
                        ReportError("DBS client not started. No endpoint found in config file");
                        result.AddErrorCode(new ScriptMethodResult(ScriptErrorCode.AsNotStarted));
                        Connected = ConnectStatus.ConnectionFailed;
                        return;
                    }
                    if (WcfLicenseManagerClient == null && IsClientExpected(expectedServers, "BELROBEX.IWCFLicenseManager"))
                    {
                        ReportError("LM client not started. No endpoint found in config file");
                        result.AddErrorCode(new ScriptMethodResult(ScriptErrorCode.AsNotStarted));
                        Connected = ConnectStatus.ConnectionFailed;
                        return;
                    }
                    // A missing SNMP northbound client is only printed; it does not fail the
                    // start.
                    if (WcfSNMPNorthboundClient == null && IsClientExpected(expectedServers, "BELROBEX.IWCFSNMPNorthbound"))
                    {
                        ReportError("SN client not started. No endpoint found in config file");
                    }
                    // Element managers are added only after their ping succeeds, so this count
                    // also catches endpoints that were configured but did not answer.
                    if (ElementManagerDictionary.Count == 0 && IsClientExpected(expectedServers, "BELROBEX.IWCFElementManager"))
                    {
                        ReportError("No element managers started. No endpoints found in config file");
                        result.AddErrorCode(new ScriptMethodResult(ScriptErrorCode.NoEmsStarted));
                        Connected = ConnectStatus.ConnectionFailed;
                        return;
                    }
                    // Uses the current Cookie; with no inventory client the map is just cleared.
                    // Example: StartScript(null) expects nothing, opens no clients, passes every
                    // check and still ends Connected with an empty map.
                    UpdateNodeDict(WcfInventoryManagerClient);
                    Connected = ConnectStatus.Connected;

                    ErrorCode.InitializeErrorTextsIfNeeded();
                }
                catch (Exception e)
                {
                    // Exceptions are only printed: no error code is added, so the result stays as
                    // it was, and unless the exception came after the state was set to Connected,
                    // the state stays NotConnected and the next start tries again.
                    ReportError(e.Message);
                }
            }
        }

        /// <summary>
        /// Null means no filter; otherwise the name must equal one of the contract strings exactly.
        /// </summary>
        private bool IsClientExpected(string[] expectedServers, string clientName)
        {
            return expectedServers == null || expectedServers.Contains(clientName);
        }

        /// <summary>
        /// Resets result to OK first, then connects every configured contract.
        /// </summary>
        public void StartScript(out MethodResult result)
        {
            result = MethodResult.OK;
            StartScriptRef(null, ref result);
        }

        /// <summary>
        /// Maps the three-valued flag to an expected set: true opens only the four contracts in
        /// baseServers, false opens all, and null opens nothing because the empty array matches no
        /// endpoint.
        /// </summary>
        public void StartScript(bool? bdUmDbsOnly, out MethodResult result)
        {
            result = MethodResult.OK;
            string[] expectedServers;
            if (bdUmDbsOnly == null)
            {
                expectedServers = new string[] {};
            }
            else if (bdUmDbsOnly == true)
            {
                expectedServers = baseServers;
            }
            else
            {
                expectedServers = null;
            }
            StartScriptRef(expectedServers, ref result);
        }

        /// <summary>
        /// Disposes the network configurator, inventory, security, alarm, network monitor, SNMP and
        /// element manager clients and nulls those references; the state returns to NotConnected,
        /// so the next StartScript rebuilds the clients with a fresh default factory.
        /// </summary>
        public void StopScript()
        {
            if (WcfNetworkConfiguratorClient != null)
            {
                WcfNetworkConfiguratorClient.Dispose();
            }
            if (WcfInventoryManagerClient != null)
            {
                WcfInventoryManagerClient.Dispose();
            }
            if (WcfSecurityServiceClient != null)
            {
                WcfSecurityServiceClient.Dispose();
            }
            if (WcfAlarmServerClient != null)
            {
                WcfAlarmServerClient.Dispose();
            }
            if (WcfNetworkMonitorClient != null)
            {
                WcfNetworkMonitorClient.Dispose();
            }
            if (WcfSNMPNorthboundClient != null)
            {
                WcfSNMPNorthboundClient.Dispose();
            }

            WcfNetworkConfiguratorClient = null;
            WcfInventoryManagerClient = null;
            WcfSecurityServiceClient = null;
            WcfAlarmServerClient = null;
            WcfNetworkMonitorClient = null;
            WcfSNMPNorthboundClient = null;

            foreach (var elementManager in ElementManagerDictionary.Values)
            {
                if (elementManager != null)
                {
                    elementManager.Dispose();
                }
            }
            ElementManagerDictionary.Clear();
            ClientFactory = null;
            Connected = ConnectStatus.NotConnected;
        }

        /// <summary>
        /// Builds the user-management client, waits for it to answer, then hooks the keep-alive and
        /// log-off events and subscribes to all changes. The events live on the concrete
        /// WCFUserManagementClient, so if the factory returns another implementation the cast
        /// yields null and the hookup throws; that exception is caught and printed after the client
        /// property is already set.
        /// </summary>
        internal void CreateSecurityService(ChannelEndpointElement endpoint)
        {
            try
            {
                WcfSecurityServiceClient = ClientFactory.CreateSecurityService(endpoint.Name);
                ConnectWcfClient(WcfSecurityServiceClient);
                (WcfSecurityServiceClient as WCFUserManagementClient).TriggerKeepSessionAliveEvent += ScriptingContext_TriggerKeepSessionAliveEvent;
                (WcfSecurityServiceClient as WCFUserManagementClient).UserLoggedOffEvent += ScriptingContext_UserLoggedOffEvent;
                MethodResult methodResult;
                // Subscribes with a new Cookie instance, not the context's Cookie property.
                WcfSecurityServiceClient.Subscribe(NotificationProfile.AllChanges, new Cookie(), out methodResult);

                Console.WriteLine("UMA client with endpoint '{0}' started on '{1}'", endpoint.Name, endpoint.Address);
            }
            catch (Exception e)
            {
                ReportError(e.Message);
            }
        }

        /// <summary>
        /// Pings until a call succeeds or one minute passes, sleeping 50 ms after each failure
        /// because pauseMs stays 1. With retry false the body runs once and a failed ping neither
        /// repeats nor throws, so the caller goes on as if connected. Example: a service that first
        /// answers after 2 s gets about 40 pings, fewer when each ping itself takes time.
        /// </summary>
        private void ConnectWcfClient(IWCFPingable client, bool retry = true)
        {
            MethodResult methodResult;

            TimeSpan retryTimeout = TimeSpan.FromMinutes(1.0);
            Stopwatch watch = Stopwatch.StartNew();
            int pauseMs = 1;
            do
            {
                client.Ping(guid, out methodResult);
                if (!methodResult.Success)
                {
                    Thread.Sleep(pauseMs * 50);
                }
            }
            while (!methodResult.Success && watch.Elapsed < retryTimeout && retry);

            // Only the retrying path throws; every Create method catches this and prints its
            // message.
            if (retry && !methodResult.Success)
            {
                throw new Exception(String.Format("Client {0} not connected within {1}s: {2}", client, retryTimeout, methodResult));
            }
        }

        /// <summary>
        /// The handler returns at once and the check runs later on a pool thread. The session id is
        /// cleared only when it equals the current Cookie's, so a log-off of another session is
        /// ignored; afterwards calls made with this Cookie carry Guid.Empty.
        /// </summary>
        private void ScriptingContext_UserLoggedOffEvent(Guid sessionId, string userName)
        {
            ThreadPool.QueueUserWorkItem(x =>
            {
                if (Cookie != null && Cookie.SessionId == sessionId)
                {
                    Cookie.SessionId = Guid.Empty;
                    Console.WriteLine("You have been automatically logged out. User '{0}' has logged in at a different location.", userName);
                }
            });
        }

        /// <summary>
        /// Queued on a pool thread, with any exception from KeepSessionAlive caught and printed
        /// there, because an exception escaping a thread-pool work item ends the process; with no
        /// Cookie nothing is sent.
        /// </summary>
        private void ScriptingContext_TriggerKeepSessionAliveEvent()
        {
            ThreadPool.QueueUserWorkItem(x =>
            {
                try
                {
                    if (Cookie != null)
                    {
                        MethodResult methodResult;
                        WcfSecurityServiceClient.KeepSessionAlive(Cookie.SessionId, out methodResult);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Unable to keep user session alive : {0}", e.ToString());
                }
            });
        }
        /// <summary>
        /// The property is assigned before the ping, so it stays set even when the ping times out
        /// and the exception is printed.
        /// </summary>
        internal void CreateNetworkConfigurator(ChannelEndpointElement endpoint)
        {
            try
            {
                WcfNetworkConfiguratorClient = ClientFactory.CreateWCFNetworkConfigurator(endpoint.Name);
                ConnectWcfClient(WcfNetworkConfiguratorClient);
                Console.WriteLine("NC client with endpoint '{0}' started on '{1}'", endpoint.Name, endpoint.Address);
            }
            catch (Exception e)
            {
                ReportError(e.Message);
            }
        }

        /// <summary>
        /// Pinged once without retry, so an unreachable GUI service is not reported and the started
        /// message still prints; StartScriptRef does not check for a missing GUI client.
        /// </summary>
        internal void CreateGui(ChannelEndpointElement endpoint)
        {
            try
            {
                WcfGuiClient = ClientFactory.CreateWCFGui(endpoint.Name);
                ConnectWcfClient(WcfGuiClient, false);
                Console.WriteLine("GUI client with endpoint '{0}' started on '{1}'", endpoint.Name, endpoint.Address);
            }
            catch (Exception e)
            {
                ReportError(e.Message);
            }
        }

        internal void CreateInventoryManager(ChannelEndpointElement endpoint)
        {
            try
            {
                WcfInventoryManagerClient = ClientFactory.CreateWCFInventoryManager(endpoint.Name);
                ConnectWcfClient(WcfInventoryManagerClient);
                Console.WriteLine("IM client with endpoint '{0}' started on '{1}'", endpoint.Name, endpoint.Address);
            }
            catch (Exception e)
            {
                ReportError(e.Message);
            }
        }

        internal void CreateLogClient(ChannelEndpointElement endpoint)
        {
            try
            {
                WcfLogClient = ClientFactory.CreateWCFLogClient(endpoint.Name);
                ConnectWcfClient(WcfLogClient);
                Console.WriteLine("Log client with endpoint '{0}' started on '{1}'", endpoint.Name, endpoint.Address);
            }
            catch (Exception e)
            {
                ReportError(e.Message);
            }
        }

        /// <summary>
        /// The client enters the dictionary only after ConnectWcfClient returns; a duplicate
        /// endpoint name makes Add throw, which is printed, and that connected client is left out
        /// of the dictionary.
        /// </summary>
        internal void CreateElementManager(ChannelEndpointElement endpoint)
        {
            try
            {
                IWCFElementManager client = ClientFactory.CreateWCFElementManager(endpoint.Name);
                ConnectWcfClient(client);
                ElementManagerDictionary.Add(endpoint.Name, client);
                Console.WriteLine("EM client with endpoint '{0}' started on '{1}'", endpoint.Name, endpoint.Address);
            }
            catch (Exception e)
            {
                ReportError(e.Message);
            }
        }

        /// <summary>
        /// Registers as the network-configurator alarm raiser with the context's current Cookie,
        /// which is null unless it was set before the start.
        /// </summary>
        internal void CreateAlarmManager(ChannelEndpointElement endpoint)
        {
            try
            {
                WcfAlarmServerClient = ClientFactory.CreateWCFAlarmServer(endpoint.Name);
                ConnectWcfClient(WcfAlarmServerClient);
                MethodResult result;
                WcfAlarmServerClient.RegisterAlarmRaiser(RegisteredAlarmRaisers.kNetworkConfigurator, Cookie, out result);

                Console.WriteLine("AS client with endpoint '{0}' started on '{1}'", endpoint.Name, endpoint.Address);
            }
            catch (Exception e)
            {
                ReportError(e.Message);
            }
        }

        /// <summary>
        /// StartScriptRef nulls this property before its endpoint loop, so this early return only
        /// skips later network-monitor endpoints in the same pass.
        /// </summary>
        internal void CreateNetworkMonitor(ChannelEndpointElement endpoint)
        {
            if (WcfNetworkMonitorClient != null)
            {
                return;
            }
            try
            {
                WcfNetworkMonitorClient = ClientFactory.CreateWCFNetworkMonitor(endpoint.Name);
                ConnectWcfClient(WcfNetworkMonitorClient);
                Console.WriteLine("NM client with endpoint '{0}' started on '{1}'", endpoint.Name, endpoint.Address);
            }
            catch (Exception e)
            {
                ReportError(e.Message);
            }
        }

        /// <summary>
        /// Same pattern as the network configurator: property set first, then pinged with retry for
        /// up to a minute.
        /// </summary>
        internal void CreateMasterBootDaemon(ChannelEndpointElement endpoint)
        {
            try
            {
                WcfMasterBootDaemonClient = ClientFactory.CreateWCFMasterBootDaemon(endpoint.Name);
                ConnectWcfClient(WcfMasterBootDaemonClient);
                Console.WriteLine("MBD client with endpoint '{0}' started on '{1}'", endpoint.Name, endpoint.Address);
            }
            catch (Exception e)
            {
                ReportError(e.Message);
            }
        }

        internal void CreateDatabaseServer(ChannelEndpointElement endpoint)
        {
            try
            {
                WcfDatabaseServerClient = ClientFactory.CreateWCFDatabaseServer(endpoint.Name);
                ConnectWcfClient(WcfDatabaseServerClient);
                Console.WriteLine("DBS client with endpoint '{0}' started on '{1}'", endpoint.Name, endpoint.Address);
            }
            catch (Exception e)
            {
                ReportError(e.Message);
            }
        }

        internal void CreateLicenseManager(ChannelEndpointElement endpoint)
        {
            try
            {
                WcfLicenseManagerClient = ClientFactory.CreateWCFLicenseManager(endpoint.Name);
                ConnectWcfClient(WcfLicenseManagerClient);
                Console.WriteLine("LM client with endpoint '{0}' started on '{1}'", endpoint.Name, endpoint.Address);
            }
            catch (Exception e)
            {
                ReportError(e.Message);
            }
        }

        /// <summary>
        /// Pinged once without retry; together with the print-only check in StartScriptRef, the
        /// SNMP service never makes a start fail.
        /// </summary>
        internal void CreateSNMPNorthbound(ChannelEndpointElement endpoint)
        {
            try
            {
                WcfSNMPNorthboundClient = ClientFactory.CreateWCFSNMPNorthbound(endpoint.Name);
                ConnectWcfClient(WcfSNMPNorthboundClient, retry: false);
                Console.WriteLine("SN client with endpoint '{0}' started on '{1}'", endpoint.Name, endpoint.Address);
            }
            catch (Exception e)
            {
                ReportError(e.Message);
            }
        }
        
        /// <summary>
        /// True only when a Cookie exists and GetClaim for Advanced_Configuration returns null; a
        /// non-null claim result is treated as insufficient rights. Each call makes a service round
        /// trip, and the error is printed on the first failure only.
        /// </summary>
        public bool IsAuthenticated
        {
            get
            {
                if (Cookie == null)
                {
                    if (!authenticationStatusLogged)
                    {
                        ReportError("User is not authenticated yet.");
                        authenticationStatusLogged = true;
                    }
                    return false;
                }

                var claim = new StaticPrivilege(StaticPrivileges.Advanced_Configuration);
                MethodResult result;
                if (WcfSecurityServiceClient.GetClaim(Cookie.SessionId, claim, out result) != null)
                {
                    if (!authenticationStatusLogged)
                    {
                        ReportError("Insufficient user rights.");
                        authenticationStatusLogged = true;
                    }
                    return false;
                }

                return true;
            }
        }
       
        /// <summary>
        /// Rebuilds NodeDict by inverting the inventory manager's map of element-manager key to
        /// node addresses into node name to key, skipping nodes without a name. Example: {1: [A,
        /// B], 2: [C]} gives A→1, B→1, C→2. A node name listed twice makes Add throw, which is
        /// caught, so entries after it are missing.
        /// </summary>
        public void UpdateNodeDict(IWCFInventoryManager im)
        {
            try
            {
                // Cleared before the call, so a null client, a null reply or a failure leaves the
                // map empty rather than stale.
                NodeDict.Clear();
                if (im != null)
                {
                    MethodResult result;
                    var dct = im.GetElementManagerNodeAssignment(Cookie, out result);
                    if (dct != null)
                    {
                        foreach (int key in dct.Keys)
                        {
                            foreach (Address nodeData in dct[key])
                            {
                                if (!nodeData.HasName)
                                {
                                    Console.WriteLine("nodeData.NodeAddress.NodeName == null");
                                    continue;
                                }
                                NodeDict.Add(nodeData.Name, key);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ReportError("UpdateNodeDict() failed.");
                ReportError(e.Message);
            }
        }

        /// <summary>
        /// Errors go to standard output with an ERROR: prefix; nothing is thrown or returned.
        /// </summary>
        public void ReportError(string message)
        {
            Console.WriteLine("ERROR: " + message);
        }

        public void ReportError(string methodName, string message)
        {
            Console.WriteLine("Unexpected error in method {0}: {1}", methodName, message);
        }

      }
}
