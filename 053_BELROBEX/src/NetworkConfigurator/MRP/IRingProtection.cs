using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.MRP
{
    /// <summary>
    /// Interface to allow a network element to be used in ring protection.
    /// </summary>
    public interface IRingProtection
    {
        /// <summary>
        /// The service of the managed ring protection.
        /// </summary>
        IVlanService Service { get; }
    }
}
