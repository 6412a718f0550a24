using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// Produces external LAN terminations; types are tried in ascending Priority, and Fits decides
    /// whether a type applies.
    /// </summary>
    public interface IServiceExternalLanTerminationType
    {

        /// <summary>
        /// Creates a termination for an external Lan attached to a service
        /// </summary>
        /// <param name="service">The service the external Lan is connected to</param>
        /// <param name="accessExternalLan">The external Lan to terminate</param>
        /// <returns>The termination</returns>
        IServiceExternalLanTermination CreateTermination(IService service, IAccessExternalLan accessExternalLan);

        /// <summary>
        /// Checks if a given service is capable of handling a specific External Lan
        /// </summary>
        /// <param name="service">The service</param>
        /// <param name="externalLan">The External Lan</param>
        bool Fits(IService service, IAccessExternalLan externalLan);

        /// <summary>
        /// Priority of the External LAN Tuple (lower should be evaluated first)
        /// </summary>
        int Priority { get; }

    }
}
