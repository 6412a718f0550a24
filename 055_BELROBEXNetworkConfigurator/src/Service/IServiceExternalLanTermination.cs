using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// Describes the termination of an external Lan. This interface shall be used bay concrete external Lan termination objects derived from 
    /// generic service objects. This is normally defined within the service wizard.
    /// </summary>
    public interface IServiceExternalLanTermination : INCPropertyContainer
    {
        /// <summary>
        /// Gets/sets the reference to the external Lan in termination for
        /// </summary>
        IConnection ExternalLan { get; set; }

        /// <summary>
        /// Gets/sets the reference to the service, the external Lan is connected to
        /// </summary>
        IService Service { get; set; }

    }
}
