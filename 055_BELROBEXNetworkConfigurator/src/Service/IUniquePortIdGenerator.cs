using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// This interface can be used by services that need port ids.
    /// The service will then request new ids by calling this method.
    /// This way the service can be sure that it will create network unique 
    /// port Ids.
    /// </summary>
    public interface IUniquePortIdGenerator
    {
        /// <summary>
        /// Set new port ids for the given service
        /// </summary>
        void UpdatePortIds(IPortIdAwareService service);
    }
}
