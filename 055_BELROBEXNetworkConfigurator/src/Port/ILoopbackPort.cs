using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// An internal loopback port of a layer 2 element (its number names it on the device).
    /// </summary>
    public interface ILoopbackPort : INCPort
    {
    }
}
