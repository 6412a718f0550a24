using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Port
{
    /// <summary>
    /// A front port that the device makes itself (it has no link and no connection): a virtual router
    /// uses it as a router port, and the device creates it when the port is loaded.
    /// </summary>
    public interface IVirtualFrontPort :
        INCPort
    {
    }
}
