namespace BELROBEX.NetworkConfigurator.Layer2
{
    /// <summary>
    /// A node that can run E-Tree (rooted multipoint) Ethernet services.
    /// </summary>
    public interface IETreeEnabledNode : INode
    {
    }
}
