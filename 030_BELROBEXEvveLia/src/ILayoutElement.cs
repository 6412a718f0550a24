namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The graph layout of an element's detail.
    /// </summary>
    public interface ILayoutElement : ILayoutBase
    {
    }
}
