using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// A factory for measurement results.
    /// </summary>
    public interface IResultFactory : IRegisteredTypeCollection
    {
        /// <summary>
        /// Returns the result details with the given type name.
        /// </summary>
        /// <param name="typeName">
        /// The type name of the result details.
        /// </param>
        /// <returns>
        /// The result details object.
        /// </returns>
        ResultDetails CreateResultDetails(string typeName);
    }
}
