using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// Ifm9l3ExtMgrDetectedCardType with the SNMP access.
    /// </summary>
    public class Ifm9l3ExtMgrDetectedCardTypeSNMP : IPropertyImplementationSNMP
    {
        /// <summary>
        /// Column 3 of the same table; the trailing dot leaves room for the row index.
        /// </summary>
        public override string GetOid()
        {
            return Ifm9l3ExtMgrStatusTable.Oid + ".1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            // Integer matching the detected card type codes.
            return SNMPType.Integer;
        }
    }
}
