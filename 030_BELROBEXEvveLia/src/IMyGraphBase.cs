namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A graph view model: the graph, its elements and their layout, as the layouts and mini apps use it.
    /// </summary>
    public interface IMyGraphBase
    {
    }
}
