using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// CcDiCardName with the SNMP access.
    /// </summary>
    public class CcDiCardNameSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 9 of the controller card table; the row index follows.
            return FmCcCardTable.Oid + ".1.9.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }
    }
}
