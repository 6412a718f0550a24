namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The graph of a network element's detail.
    /// </summary>
    public interface IGraphNetworkDetail : IMyGraphBase
    {
    }
}
