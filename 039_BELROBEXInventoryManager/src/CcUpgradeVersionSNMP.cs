using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// cc Version with the SNMP access.
    /// </summary>
    public class CcUpgradeVersionSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 8 of the controller card table; the row index follows.
            return FmCcCardTable.Oid + ".1.8.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }
}
