namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A node style that draws a node or card with its ports in a detail graph.
    /// </summary>
    public interface IDetailNodePortStyle
    {
    }
}
