/*
 * Lists ring protection protocols with fixed values: RGERP 0, MSTP 1, L2CP 2.
 */
namespace BELROBEX.NetworkConfigurator
{
    public enum RingProtectionProtocolType
    {
        RGERP = 0,
        MSTP = 1,
        L2CP = 2
    }
}
