namespace BELROBEX.NetworkConfigurator.IGMP
{
    /// <summary>
    /// The helpers that carry what an IGMP scenario needs (IgmpCreateHelper, IgmpModifyHelper).
    /// </summary>
    public interface IIgmpHelper
    {
    }
}
