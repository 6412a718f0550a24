namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The layout data of a DLL's graph information.
    /// </summary>
    public interface IDefaultData
    {
    }
}
