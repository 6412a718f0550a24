using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// cc Status with the SNMP access.
    /// </summary>
    public class CcUpgradeStatusSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 5 of the controller card table; the row index follows.
            return FmCcCardTable.Oid + ".1.5.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.Integer;
        }
    }
}
