namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A group graph that shows a group.
    /// </summary>
    public interface IShowGroupGraphVM : ICommonGroupGraphVM
    {
    }
}
