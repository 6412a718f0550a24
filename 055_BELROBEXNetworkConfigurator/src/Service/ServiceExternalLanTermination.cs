/*
 * Holds a termination that pairs one external LAN connection with one service. Its properties are
 * kept by the base container, which is set up with the external LAN termination property handler.
 */
using static BELROBEX.ConfigurationDatabaseAccess.ConfigDbAccess;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class ServiceExternalLanTermination :NCPropertyContainer, IServiceExternalLanTermination
    {
        public ServiceExternalLanTermination(IConnection externalLan, IService service) : 
            base(PropertyHandlerType.ExtLanTerminationPropertyHandler)
        {
            ExternalLan = externalLan;
            Service = service;
        }

        public IConnection ExternalLan { get; set; }

        public IService Service { get; set; }
    }
}
