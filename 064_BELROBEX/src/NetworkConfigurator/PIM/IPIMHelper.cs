namespace BELROBEX.NetworkConfigurator.PIM
{
    /// <summary>
    /// The helpers that carry what a PIM scenario needs (PIMCreateHelper, PIMModifyHelper).
    /// </summary>
    public interface IPIMHelper
    {
    }
}
