using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.UserQos
{
    /// <summary>
    /// A switch port (front end, back end or LAG) that takes user QoS settings.
    /// </summary>
    public interface IUserQosPort : INCPort
    {
    }
}
