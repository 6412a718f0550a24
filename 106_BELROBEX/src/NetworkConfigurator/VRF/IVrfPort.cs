using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.VRF
{
    /// <summary>
    /// A port that can be a router port of a virtual router (VRF instance): the router gives it an IP
    /// address and routes on it instead of bridging.
    /// </summary>
    public interface IVrfPort : INCPort
    {
    }
}
