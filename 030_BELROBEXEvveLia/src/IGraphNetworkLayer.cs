namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The graph of the network layer.
    /// </summary>
    public interface IGraphNetworkLayer : IMyGraphBase
    {
    }
}
