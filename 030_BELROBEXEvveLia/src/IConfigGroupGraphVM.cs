namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The group graph of the configuration views.
    /// </summary>
    public interface IConfigGroupGraphVM : ICommonGroupGraphVM
    {
    }
}
