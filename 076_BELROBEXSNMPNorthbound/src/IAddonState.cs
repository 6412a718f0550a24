/*
 * Contract for an add-on status: a normal flag, an info text and SNMP initialisation.
 */
namespace BELROBEX.SNMPNorthbound
{
    public interface IAddonState
    {
        bool IsNormal { get; set; }
        string Info { get; set; }
        void InitInSnmp();
    }
}
