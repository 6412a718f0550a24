namespace TXCare_Script
{
    /// <summary>
    /// Every method returns an BELROBEX interface rather than a concrete proxy type, so code that uses
    /// the factory depends only on the service contracts.
    /// </summary>
    public interface IWCFClientFactory
    {
        /// <summary>
        /// Each call receives an endpoint name, so one factory can build proxies for several
        /// element managers with different endpoints.
        /// </summary>
        BELROBEX.IWCFElementManager CreateWCFElementManager(string endpointName);
        BELROBEX.IWCFNetworkConfigurator CreateWCFNetworkConfigurator(string endpointName);
        BELROBEX.IWCFGui CreateWCFGui(string endpointName);
        BELROBEX.IWCFInventoryManager CreateWCFInventoryManager(string endpointName);
        /// <summary>
        /// The name says "LogClient" but the method returns IWCFLogServer, the type of the
        /// WcfLogClient property.
        /// </summary>
        BELROBEX.IWCFLogServer CreateWCFLogClient(string endpointName);
        BELROBEX.IWCFAlarmServer CreateWCFAlarmServer(string endpointName);
        BELROBEX.IWCFNetworkMonitor CreateWCFNetworkMonitor(string endpointName);
        BELROBEX.IWCFMasterBootDaemon CreateWCFMasterBootDaemon(string endpointName);
        BELROBEX.IWCFDatabaseServer CreateWCFDatabaseServer(string endpointName);
        BELROBEX.IWCFLicenseManager CreateWCFLicenseManager(string endpointName);
        BELROBEX.IWCFSNMPNorthbound CreateWCFSNMPNorthbound(string endpointName);
        /// <summary>
        /// This method breaks the CreateWCF naming pattern. It returns IWCFUserManagement, the type
        /// held by WcfSecurityServiceClient.
        /// </summary>
        BELROBEX.IWCFUserManagement CreateSecurityService(string endpointName);
    }
}
