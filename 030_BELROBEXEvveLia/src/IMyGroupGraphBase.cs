namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A graph view model that shows groups.
    /// </summary>
    public interface IMyGroupGraphBase : IMyGraphBase
    {
    }
}
