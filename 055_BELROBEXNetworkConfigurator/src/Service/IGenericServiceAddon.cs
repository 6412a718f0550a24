using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// Provides functionality to access the services this addon should extend and implements
    /// the IServiceAddon interface. 
    /// </summary>
    /// <typeparam name="T">The specific service, the addon should extend</typeparam>
    public interface IGenericServiceAddon<T> :
        IServiceAddon
         where T : class, IService
    {
        /// <summary>
        /// Gets the service instance referenced by the addon
        /// </summary>
        T Service { get; }
    }
}
