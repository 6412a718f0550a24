namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A graph layout, as the graph view models use it.
    /// </summary>
    public interface ILayoutBase
    {
    }
}
