namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The default graph layout.
    /// </summary>
    public interface ILayoutDefault : ILayoutBase
    {
    }
}
