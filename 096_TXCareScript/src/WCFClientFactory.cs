/*
 * Default IWCFClientFactory that ScriptingContext creates when no factory is set; each method
 * builds the matching WCF client from the named endpoint in the application configuration. Every
 * call returns a new client, so the caller owns its lifetime, and the factory itself keeps no
 * state.
 */
using BELROBEX;

namespace TXCare_Script
{
    public class WCFClientFactory : IWCFClientFactory
    {
        public WCFClientFactory()
        {
        }
        public IWCFElementManager CreateWCFElementManager(string endpointName)
        {
            return new WCFElementManagerClient(endpointName);
        }

        public IWCFNetworkConfigurator CreateWCFNetworkConfigurator(string endpointName)
        {
            return new WCFNetworkConfiguratorClient(endpointName);
        }

        public IWCFGui CreateWCFGui(string endpointName)
        {
            return new WCFGuiClient(endpointName);
        }

        public IWCFInventoryManager CreateWCFInventoryManager(string endpointName)
        {
            return new WCFInventoryManagerClient(endpointName);
        }

        public IWCFLogServer CreateWCFLogClient(string endpointName)
        {
            return new WCFLogServerClient(endpointName);
        }

        /// <summary>
        /// Unlike the others, the alarm client is a queued-callback type whose constructor takes a
        /// second argument besides the endpoint name.
        /// </summary>
        public IWCFAlarmServer CreateWCFAlarmServer(string endpointName)
        {
            return new WCFAlarmServerQueuedCallbackClient(endpointName, string.Empty);
        }

        public IWCFNetworkMonitor CreateWCFNetworkMonitor(string endpointName)
        {
            return new WCFNetworkMonitorClient(endpointName);
        }

        public IWCFMasterBootDaemon CreateWCFMasterBootDaemon(string endpointName)
        {
            return new WCFMasterBootDaemonClient(endpointName);
        }

        public IWCFDatabaseServer CreateWCFDatabaseServer(string endpointName)
        {
            return new WCFDatabaseServerClient(endpointName);
        }

        public IWCFLicenseManager CreateWCFLicenseManager(string endpointName)
        {
            return new WCFLicenseManagerClient(endpointName);
        }
        
        public IWCFSNMPNorthbound CreateWCFSNMPNorthbound(string endpointName)
        {
            return new WCFSNMPNorthboundClient(endpointName);
        }
                           
        /// <summary>
        /// Returns the concrete WCFUserManagementClient that ScriptingContext.CreateSecurityService
        /// casts to when hooking its events, so a replacement factory must return that type for
        /// those hooks to work.
        /// </summary>
        public IWCFUserManagement CreateSecurityService(string endpointName)
        {
            return new WCFUserManagementClient(endpointName);
        }
    }
}
