namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The graph layout of the configuration views.
    /// </summary>
    public interface ILayoutConfig : ILayoutDefault
    {
    }
}
