namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A view model of a group graph.
    /// </summary>
    public interface ICommonGroupGraphVM
    {
    }
}
