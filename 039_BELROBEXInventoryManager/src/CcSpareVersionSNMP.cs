using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// CcSpareVersion with the SNMP access.
    /// </summary>
    public class CcSpareVersionSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 4 of the controller card table; the row index follows.
            return FmCcCardTable.Oid + ".1.4.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }
}
