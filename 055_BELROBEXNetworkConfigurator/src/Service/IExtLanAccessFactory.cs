/*
 * Creates a termination that joins one service to one external LAN access.
 */
using BELROBEX.NetworkConfigurator.Connection;

namespace BELROBEX.NetworkConfigurator.Service
{
    public interface IExtLanAccessFactory
    {
        IServiceExternalLanTermination CreateTermination(IService service, IAccessExternalLan accessExtLan);
    }
}
