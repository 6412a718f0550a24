namespace BELROBEX
{
    /// <summary>
    /// Client side of the user management service, as the boot daemon resolves it.
    /// </summary>
    public interface IWCFUserManagementClient : IWCFUserManagement
    {
    }

    /// <summary>
    /// Client side of the database server service, as the boot daemon resolves it.
    /// </summary>
    public interface IWCFDatabaseServerClient : IWCFDatabaseServer
    {
    }

    /// <summary>
    /// Client side of the master boot daemon service, as the boot daemon resolves it.
    /// </summary>
    public interface IWCFMasterBootDaemonClient : IWCFMasterBootDaemon
    {
    }

    /// <summary>
    /// Client side of the licence manager service, as the boot daemon resolves it.
    /// </summary>
    public interface IWCFLicenseManagerClient : IWCFLicenseManager
    {
    }
}
