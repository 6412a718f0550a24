/*
 * Pairs a property container with one network element and its owning service.
 */
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.Service
{
    public interface IServiceNetworkElementProperties  : INCPropertyContainer
    {
        IElementNc NetworkElement { get; }

        IService Service { get; }
    }
}
