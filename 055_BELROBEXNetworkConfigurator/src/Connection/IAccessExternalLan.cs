namespace BELROBEX.NetworkConfigurator.Connection
{
    /// <summary>
    /// An external LAN through which a service is reached (the service terminates on it through
    /// an IServiceExternalLanTermination).
    /// </summary>
    public interface IAccessExternalLan : IConnection
    {
    }
}
