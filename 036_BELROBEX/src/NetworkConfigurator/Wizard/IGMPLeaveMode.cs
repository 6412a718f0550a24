/*
 * Leave behaviour for IGMP: normal leave or fast leave.
 */
namespace BELROBEX.NetworkConfigurator.Wizard
{
    public enum IGMPLeaveMode
    {
        Normal,
        Fast
    }
}
