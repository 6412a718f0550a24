using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// This class is a part of the OTN_SYSTEM_MIB. This defines the common parameter
    /// PldStatusThisControllerSlot version with the SNMP access.
    /// </summary>
    public class PldStatusThisControllerSlotSNMP : IPropertyImplementationSNMP
    {
        public override string GetOid()
        {
            // Column 2 of the PLD status table; the row index is appended by the caller.
            return PldStatusTable.Oid + ".1.2.";
        }

        public override SNMPType GetSNMPType()
        {
            // The slot is read as a plain integer.
            return SNMPType.Integer;
        }
    }
}
