namespace BELROBEX.Common.Model
{
    /// <summary>
    /// An element of the network model (node, card, port, ...), held in a tree of parents and
    /// children and addressed by its Address.
    /// </summary>
    public interface INetworkElement
    {
    }
}
