using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.NetworkConfigurator.Service
{
    public abstract class ServiceNC : ElementNc, IService
    {
        protected ServiceNC() : base(ConfigDbAccess.PropertyHandlerType.Service, true)
        {
        }
    }
}
