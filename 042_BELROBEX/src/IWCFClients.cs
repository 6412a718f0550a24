namespace BELROBEX
{
    /// <summary>
    /// Client side of the user management service, as the boot daemon resolves it.
    /// </summary>
    public interface IWCFUserManagementClient : IWCFUserManagement, IWCFEndpoint
    {
    }

    /// <summary>
    /// Client side of the database server service, as the boot daemon resolves it.
    /// </summary>
    public interface IWCFDatabaseServerClient : IWCFDatabaseServer, IWCFEndpoint
    {
    }

    /// <summary>
    /// Client side of the master boot daemon service, as the boot daemon resolves it.
    /// </summary>
    public interface IWCFMasterBootDaemonClient : IWCFMasterBootDaemon, IWCFEndpoint
    {
    }

    /// <summary>
    /// Client side of the licence manager service, as the boot daemon resolves it.
    /// </summary>
    public interface IWCFLicenseManagerClient : IWCFLicenseManager, IWCFEndpoint
    {
    }
}
