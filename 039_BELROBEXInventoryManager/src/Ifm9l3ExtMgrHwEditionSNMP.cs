using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// Ifm9l3ExtMgrHwEdition with the SNMP access.
    /// </summary>
    public class Ifm9l3ExtMgrHwEditionSNMP : IPropertyImplementationSNMP
    {
        /// <summary>
        /// Column 5 of the status table; the row index is appended after the dot.
        /// </summary>
        public override string GetOid()
        {
            return Ifm9l3ExtMgrStatusTable.Oid + ".1.5.";
        }

        public override SNMPType GetSNMPType()
        {
            // Long rather than Int so unsigned values above the signed range still fit.
            return SNMPType.Integer;
        }
    }
}
