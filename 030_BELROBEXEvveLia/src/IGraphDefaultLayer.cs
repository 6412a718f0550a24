namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The graph of the default layer.
    /// </summary>
    public interface IGraphDefaultLayer : IMyGraphBase
    {
    }
}
