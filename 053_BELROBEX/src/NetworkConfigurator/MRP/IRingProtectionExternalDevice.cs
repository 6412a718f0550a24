namespace BELROBEX.NetworkConfigurator.MRP
{
    /// <summary>
    /// A node outside the ring protection nodes that a ring runs through (an external device): the
    /// ring protection walks its connected links from the ring ports to find the monitored links.
    /// </summary>
    public interface IRingProtectionExternalDevice : INode
    {
    }
}
