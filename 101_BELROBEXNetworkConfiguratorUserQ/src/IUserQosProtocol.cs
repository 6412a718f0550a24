/*
 * Declares a protocol that exposes per-port User QoS settings keyed by the port object.
 */
using BELROBEX.NetworkConfigurator.Protocol;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.UserQos
{
    public interface IUserQosProtocol : INCProtocol
    {
        Dictionary<IUserQosPort, UserQosPortProperty> UserQosPorts { get; set; }
    }
}
