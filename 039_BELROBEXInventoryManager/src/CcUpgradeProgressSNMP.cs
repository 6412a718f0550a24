using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// cc Progress with the SNMP access.
    /// </summary>
    public class CcUpgradeProgressSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 6 of the controller card table; the row index follows.
            return FmCcCardTable.Oid + ".1.6.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }
}
