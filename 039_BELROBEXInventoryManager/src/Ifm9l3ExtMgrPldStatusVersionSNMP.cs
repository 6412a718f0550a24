using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// Ifm9l3ExtMgrPldStatusTable version with the SNMP access.
    /// </summary>
    public class Ifm9l3ExtMgrPldStatusVersionSNMP : IPropertyImplementationSNMP
    {
        /// <summary>
        /// Column 2 of the PLD status table; the caller appends the row index.
        /// </summary>
        public override string GetOid()
        {
            return Ifm9l3ExtMgrPldStatusTable.Oid + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            // Version is carried as text, not as a number.
            return SNMPType.OctetString;
        }
    }
}
