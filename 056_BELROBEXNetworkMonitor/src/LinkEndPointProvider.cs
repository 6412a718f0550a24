using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// Callback for querying a link end point for its address.
    /// </summary>
    /// <param name="address">
    /// The address of the requested element.
    /// </param>
    /// <returns>
    /// The end point with the given address or null if the element can not be
    /// found.
    /// </returns>
    public delegate IPort LinkEndPointProvider(Address address);
}
