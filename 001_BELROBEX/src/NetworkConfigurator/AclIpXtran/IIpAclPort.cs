using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.AclIpXtran
{
    /// <summary>
    /// A port that can carry IP ACL rules: a service is offered for IP ACL only if it has at
    /// least one such port.
    /// </summary>
    public interface IIpAclPort : INCPort
    {
    }
}
