using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// Ifm9l3PldStatusTable version with the SNMP access.
    /// </summary>
    public class Ifm9l3PldStatusVersionSNMP : IPropertyImplementationSNMP
    {
        /// <summary>
        /// The OID ends with a dot so the caller can append the row index; the base OID plus
        /// ".1.3." and index "2" gives column 3 of row 2.
        /// </summary>
        public override string GetOid()
        {
            return Ifm9l3PldStatusTable.Oid + ".1.3.";
        }

        public override SNMPType GetSNMPType()
        {
            return SNMPType.OctetString;
        }

        /// <summary>
        /// True marks this value as one the device also reports through traps.
        /// </summary>
        public override bool HasTrap()
        {
            return true;
        }
    }
}
