namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A node style of the graphs, as the node tags use it.
    /// </summary>
    public interface IDefaultNodeStyle
    {
    }
}
