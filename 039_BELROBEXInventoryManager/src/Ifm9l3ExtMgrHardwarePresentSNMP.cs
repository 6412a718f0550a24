using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// Ifm9l3ExtMgrHardwarePresent with the SNMP access.
    /// </summary>
    public class Ifm9l3ExtMgrHardwarePresentSNMP : IPropertyImplementationSNMP
    {
        /// <summary>
        /// Trailing dot leaves the row index for the caller to append to column 2.
        /// </summary>
        public override string GetOid()
        {
            return Ifm9l3ExtMgrStatusTable.Oid + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            // Read as an integer matching the present and not-present codes.
            return SNMPType.Integer;
        }
    }
}
